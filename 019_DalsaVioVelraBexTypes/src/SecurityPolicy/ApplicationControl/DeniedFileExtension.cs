/*
 * Builds a fixed list of denied file extension patterns from an install-software setting and
 * writes each pattern as a Value attribute. The list is decided only in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public class DeniedFileExtension : XmlGenerable
	{
		#region property

		private string _value;

		#endregion property

		#region constructors

		public DeniedFileExtension(string value)
		{
			_value = value;
		}

		#endregion constructors

		#region XmlGenerable overrides

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Value", _value, w);
		}

		#endregion XmlGenerable overrides
	}

	[SuppressMessage ("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class DeniedFileExtensionCollection : XmlGenerableCollection
	{
		#region property overrides

		public override System.Type Type
		{
			get { return typeof(DeniedFileExtension); }
		}

		#endregion property overrides

		#region constructor

		/// <summary>
		/// Field initializers run before the constructor body, so both arrays are set when it reads
		/// them; the first holds 7 patterns and the second 12.
		/// </summary>
		private readonly string[] _staticFileConf = { "*.exe", "*.dll", "*.msi", "*.com", "*.mst", "*.scr", "*.cpl" };
		private readonly string[] _staticFileConfCritical = { "*.drv", "*.sys", "*.bat", "*.cmd", "*.chm", "*.inf", "*.pif", "*.reg", "*.vbe", "*.vbs", "*.ws", "*.wsm" };

		public DeniedFileExtensionCollection(EInstallSoft value)
		{
			// Allowed leaves the list empty; Critical adds both arrays, 19 entries in all; any
			// other value adds only the first 7.
			if (value != EInstallSoft.Allowed)
			{
				foreach (var fileConf in _staticFileConf)
				{
					List.Add(new DeniedFileExtension(fileConf));
				}

				if (value == EInstallSoft.Critical)
				{
					foreach (var fileConf in _staticFileConfCritical)
					{
						List.Add(new DeniedFileExtension(fileConf));
					}
				}
			}
		}

		#endregion constructor

		#region XmlGenerable overrides

		/// <summary>
		/// The body is empty, so loading from XML leaves the constructor-built list unchanged.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent xmlevent)
		{
		}

		#endregion XmlGenerable overrides
	}
}
