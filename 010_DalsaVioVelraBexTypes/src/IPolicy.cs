/*
 * Declares a policy that counts and assigns rule IDs, gathers blocked rules, and writes its
 * application, extension, trusted, network, Ap and device sections as configuration XML.
 */
using System.Collections;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Interface IPolicy.
	/// </summary>
	public interface IPolicy : IXmlGenerable
	{
		int CountRIDs();
		/// <summary>
		/// policyRid is passed by reference, so whatever value the implementation leaves in it is
		/// visible to the caller afterwards.
		/// </summary>
		void PopulateRid(ref long policyRid);

		void FillBlockedRules(ArrayList BlockedRules);

		void Application_ToConfXml(XmlTextWriter writer, eAllowedDenied installAllowed, ArrayList BlockedRules, uint policyRid);
		void Extension_ToConfXml(XmlTextWriter writer, eAllowedDenied installAllowed, ArrayList BlockedRules, uint policyRid);
		void Trusted_ToConfXml(XmlTextWriter writer, eAllowedDenied installAllowed, ArrayList BlockedRules, uint policyRid);
		void Network_ToConfXml(XmlTextWriter writer, NetworkConfigurationArgs args);
		void Ap_ToConfXml(XmlTextWriter writer, ApConfigurationArgs args);
		void Device_ToConfXml(XmlTextWriter writer, DeviceConfigurationArgs args);
	}
}
