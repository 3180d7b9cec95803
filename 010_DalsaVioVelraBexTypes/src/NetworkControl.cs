/*
 * Holds the network protection settings of a policy. There are nine on/off switches: stateful
 * tracking for TCP and ICMP, integrity checks for Ethernet, IPv4, TCP, UDP and ICMP, fragmented
 * headers, and port scans. There is also one three-level IDS sensitivity. Each property simply
 * reads or writes its backing field, with no validation or change notification. The attributes on
 * every property carry a rank number, a display name, the names of the enum values and the images
 * listed in their arguments. The copy constructor duplicates an instance, and ToXmlCallBack writes
 * all ten values out as XML attributes.
 */
#region Using directives

using System.Xml;

using DalsaVio.VelraBex;
using DalsaVio._Controls;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Sealed and, unlike OverflowCategories, not ICloneable, so duplicates are made with the copy
	/// constructor.
	/// </summary>
	public sealed class NetworkControl
		: XmlGenerable
	{
		#region _Stateful

		/// <summary>
		/// Every one of the nine on/off fields starts as Enabled, so a freshly built instance has
		/// all checks switched on until a setter or the copy constructor changes them.
		/// </summary>
		private eEnabledDisabledSetting _Stateful = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _ICMPStateful

		private eEnabledDisabledSetting _ICMPStateful = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _EthernetSanity

		private eEnabledDisabledSetting _EthernetSanity = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _Ipv4Sanity

		private eEnabledDisabledSetting _Ipv4Sanity = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _TCPSanity

		private eEnabledDisabledSetting _TCPSanity = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _UDPSanity

		private eEnabledDisabledSetting _UDPSanity = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _ICMPSanity

		private eEnabledDisabledSetting _ICMPSanity = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _FragmentedHeader

		private eEnabledDisabledSetting _FragmentedHeader = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _SilentScan

		private eEnabledDisabledSetting _SilentScan = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _IdsLevel

		/// <summary>
		/// _IdsLevel has no initializer, so a new instance holds the zero value of
		/// eSecurityPolicyLevel rather than an explicitly chosen level.
		/// </summary>
		private eSecurityPolicyLevel _IdsLevel;

		#endregion

		#region Stateful

		/// <summary>
		/// The switches take Rank 1 to 9 in declaration order, while IdsLevel, declared last, takes
		/// Rank 0 and so has the lowest rank number of the ten.
		/// </summary>
		[Rank(1)]
		[LocalizableName("TCP stateful integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting Stateful
		{
			get
			{
				return _Stateful;
			}
			set
			{
				// No check is made that value is Enabled or Disabled; an integer cast to the enum
				// is stored unchanged, and the same holds for every setter in this class.
				_Stateful = value;
			}
		}

		#endregion
		
		#region ICMPStateful

		[Rank(2)]
		[LocalizableName("ICMP stateful integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting ICMPStateful
		{
			get
			{
				return _ICMPStateful;
			}
			set
			{
				_ICMPStateful = value;
			}
		}

		#endregion
		
		#region EthernetSanity

		[Rank(3)]
		[LocalizableName("Integrity check of Ethernet frames")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting EthernetSanity
		{
			get
			{
				return _EthernetSanity;
			}
			set
			{
				_EthernetSanity = value;
			}
		}

		#endregion
		
		#region Ipv4Sanity

		[Rank(4)]
		[LocalizableName("IPv4 integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting Ipv4Sanity
		{
			get
			{
				return _Ipv4Sanity;
			}
			set
			{
				_Ipv4Sanity = value;
			}
		}

		#endregion
		
		#region TCPSanity

		[Rank(5)]
		[LocalizableName("TCP integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting TCPSanity
		{
			get
			{
				return _TCPSanity;
			}
			set
			{
				_TCPSanity = value;
			}
		}

		#endregion
		
		#region UDPSanity

		[Rank(6)]
		[LocalizableName("UDP integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting UDPSanity
		{
			get
			{
				return _UDPSanity;
			}
			set
			{
				_UDPSanity = value;
			}
		}

		#endregion
		
		#region ICMPSanity

		[Rank(7)]
		[LocalizableName("ICMP integrity check")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting ICMPSanity
		{
			get
			{
				return _ICMPSanity;
			}
			set
			{
				_ICMPSanity = value;
			}
		}

		#endregion
		
		#region FragmentedHeader

		[Rank(8)]
		[LocalizableName("Protection against fragmented headers")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting FragmentedHeader
		{
			get
			{
				return _FragmentedHeader;
			}
			set
			{
				_FragmentedHeader = value;
			}
		}

		#endregion
		
		#region Silent scan

		/// <summary>
		/// The property and its XML attribute are both named SilentScan while the display name
		/// speaks of port scans; the attribute name is a separate string literal in ToXmlCallBack.
		/// </summary>
		[Rank(9)]
		[LocalizableName("Protection against port scan")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting SilentScan
		{
			get
			{
				return _SilentScan;
			}
			set
			{
				_SilentScan = value;
			}
		}

		#endregion

		#region IdsLevel

		/// <summary>
		/// A three-value enum, so its converter lists three names and its display control three
		/// images, against two of each on the switches.
		/// </summary>
		[Rank(0)]
		[LocalizableName("IDS sensitivity")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eSecurityPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eSecurityPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eSecurityPolicyLevel IdsLevel
		{
			get
			{
				return _IdsLevel;
			}
			set
			{
				_IdsLevel = value;
			}
		}

		#endregion

		#region construtors

		/// <summary>
		/// Leaves the field initializers in force: the nine switches Enabled and IdsLevel at zero.
		/// </summary>
		public NetworkControl()
		{
		}

		/// <summary>
		/// Copies all ten settings through the getters of from; every field is an enum value, so
		/// the new instance shares no state with the source. A null from throws
		/// NullReferenceException at the first read.
		/// </summary>
		public NetworkControl(NetworkControl from)
		{
			_Stateful = from.Stateful;
			_ICMPStateful = from.ICMPStateful;
			_EthernetSanity = from.EthernetSanity;
			_Ipv4Sanity = from.Ipv4Sanity;
			_TCPSanity = from.TCPSanity;
			_UDPSanity = from.UDPSanity;
			_ICMPSanity = from.ICMPSanity;
			_FragmentedHeader = from.FragmentedHeader;
			_SilentScan = from.SilentScan;
			_IdsLevel = from.IdsLevel;
		}

		#endregion

		/// <summary>
		/// Writes the ten settings as attributes named after their properties, in declaration order
		/// rather than Rank order, so IdsLevel comes last though it ranks first.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Each call passes this, the attribute name, the current value and the writer to
			// XmlUtils.WriteAttribute; adding a setting means adding a field, a property, a line
			// in the copy constructor and a line here.
			XmlUtils.WriteAttribute(this, "Stateful", Stateful, w);
			XmlUtils.WriteAttribute(this, "ICMPStateful", ICMPStateful, w);
			XmlUtils.WriteAttribute(this, "EthernetSanity", EthernetSanity, w);
			XmlUtils.WriteAttribute(this, "Ipv4Sanity", Ipv4Sanity, w);
			XmlUtils.WriteAttribute(this, "TCPSanity", TCPSanity, w);
			XmlUtils.WriteAttribute(this, "UDPSanity", UDPSanity, w);
			XmlUtils.WriteAttribute(this, "ICMPSanity", ICMPSanity, w);
			XmlUtils.WriteAttribute(this, "FragmentedHeader", FragmentedHeader, w);
			XmlUtils.WriteAttribute(this, "SilentScan", SilentScan, w);
			XmlUtils.WriteAttribute(this, "IdsLevel", IdsLevel, w);
		}
	}
}
