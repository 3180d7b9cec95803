/*
 * Pairs an operating system name with an index and writes both as XML attributes. The collection
 * type gathers such pairs, and its Add builds one item from the two values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public class WhiteListingCertificateInformation : XmlGenerable
	{
		#region field members

		public String OperatingSystem { get; set; }

		public long Index { get; set; }

		#endregion

		#region XmlGenerable overrides

		public override void ToXmlCallBack(Object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "OperatingSystem", OperatingSystem, w);
			XmlUtils.WriteAttribute(this, "Index", Index, w);
		}

		#endregion
	}

	[SuppressMessage ("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class WhiteListingCertificateInformationCollection : XmlGenerableCollection
	{
		#region XmlGenerableCollection overrides

		[Browsable(false)]
		public override Type Type
		{
			get
			{
				// Tells the XmlGenerableCollection base that its elements are
				// WhiteListingCertificateInformation items.
				return typeof(WhiteListingCertificateInformation);
			}
		}

		#endregion

		#region methods 

		public void Add(String operatingSystem, long index)
		{
			List.Add(new WhiteListingCertificateInformation
			{
				OperatingSystem = operatingSystem,
				Index = index
			});
		}

		#endregion
	}
}
