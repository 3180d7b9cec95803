/*
 * Models a policy's settings for editing in a property grid and for saving to and loading from
 * XML. GeneralPolicySetting owns six sections: it builds them in its constructors, reads them all
 * from one XML node and writes them in the same order. SystemCtrl, EncryptWifi and DeviceStgs
 * receive the owning GeneralPolicySetting. NetworkApSetting keeps nine allow/deny values for WiFi
 * authentication modes. Its AllowWifi and AllowAdhoc store nothing themselves and instead read and
 * write the parent's WorkstationCtrl, so that section is shared state between the two types.
 * ToConfXml writes each stored mode under a numeric id that is a fixed offset from a base the
 * caller supplies.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Catalogs;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex
{
	using DalsaVio.VelraBex._Forms;

namespace _Types
{
	/// <summary>
	/// Base type for Policy editiing (and Logpolicy editing) - Contains a collection of items
	/// Object properties are separated by category ; they are displayed in a propgrid and configured like a Policy.
	/// </summary>
	public sealed class GeneralPolicySetting :
			XmlGenerable
	{
		/// <summary>
		/// Hidden from the grid, yet still live state: NetworkApSetting.AllowWifi and AllowAdhoc
		/// read and write this object, so replacing it through the setter also changes what those
		/// two grid rows show.
		/// </summary>
		WorkstationControl	_WorkstationCtrl;											[Browsable(false)]		public WorkstationControl WorkstationCtrl		{ get { return _WorkstationCtrl;	} set { _WorkstationCtrl = value; } }
		SystemControl		_SystemCtrl;					[Module(eModules.WORKSTATION)]	[LocalizableCategory("Control of System Behavior", 1, 165)]	public SystemControl SystemCtrl		{ get { return _SystemCtrl;			} set { _SystemCtrl = value; } }
		ProcessControl 		_ProcessCtrl;					[Module(eModules.WORKSTATION)]	[LocalizableCategory("Control of Process Behavior", 2, 104)]	public ProcessControl ProcessCtrl	{ get { return _ProcessCtrl;		} set { _ProcessCtrl = value; } }
		/// <summary>
		/// These three sections carry DynamicBrowsable in addition to the attributes that
		/// SystemCtrl and ProcessCtrl have.
		/// </summary>
		DeviceSettings		_DeviceStgs;		[DynamicBrowsable()]	[Module(eModules.WORKSTATION)]	[LocalizableCategory("__policy_settings_devicecontrolsystem__", 3, 154)]	public DeviceSettings DeviceStgs	{ get { return _DeviceStgs;			} set { _DeviceStgs = value; } }
		NetworkApSetting	_EncryptWifi;		[DynamicBrowsable()]	[Module(eModules.WORKSTATION)]	[LocalizableCategory("WiFi Encryption and Authentication", 4, 177)]		public NetworkApSetting EncryptWifi	{ get { return _EncryptWifi;		} set { _EncryptWifi = value; } }
		NetworkControl		_NetworkCtrl;		[DynamicBrowsable()]	[Module(eModules.WORKSTATION)]	[LocalizableCategory("Control of Network Activity", 5, 183)]			public NetworkControl NetworkCtrl	{ get { return _NetworkCtrl;		} set { _NetworkCtrl = value; } }

		/// <summary>
		/// Starts as an empty string rather than null. The copy constructor copies it and
		/// ToXmlCallBack writes it as the Version attribute, but FromXml in this class does not set
		/// it.
		/// </summary>
		String				_Version = string.Empty;	[Browsable(false)]		public String Version							{ get { return _Version;			} set { _Version = value; } }

		/// <summary>
		/// Member Constructor
		/// </summary>
		public GeneralPolicySetting()
		{
			// Attention: Ordre de création
			// ------------------------------
			_WorkstationCtrl	= new WorkstationControl();
			// SystemCtrl, EncryptWifi and DeviceStgs are handed this before the constructor
			// finishes. WorkstationCtrl is assigned first so that a child reading the parent's
			// WorkstationCtrl finds it set, as NetworkApSetting's AllowWifi and AllowAdhoc do.
			_SystemCtrl			= new SystemControl(this);
			_ProcessCtrl		= new ProcessControl();
			_NetworkCtrl		= new NetworkControl();
			
			// NEW FROM STORM v1.4 ___________________________________________________________
			_EncryptWifi		= new NetworkApSetting(this);
			_DeviceStgs			= new DeviceSettings(this);
		}
		/// <summary>
		/// CopyFrom member Constructor
		/// -SPECIALLY USED IN PROPERTY EVENTS.
		/// (a new object is passed - then a 'CopyFrom(*from, true);' IS MADE)
		/// </summary>
		public GeneralPolicySetting(GeneralPolicySetting from)
		{
			// Builds a new instance of every section from the source's section instead of sharing
			// it. The sections that take a parent get this, not from, so their back-references
			// point at the copy. A null from throws here, before any field is set.
			_WorkstationCtrl	= new WorkstationControl(from.WorkstationCtrl);
			_Version			= from.Version;
			_SystemCtrl			= new SystemControl(this, from.SystemCtrl);
			_ProcessCtrl		= new ProcessControl(from.ProcessCtrl);
			_NetworkCtrl		= new NetworkControl(from.NetworkCtrl);
			
			// NEW FROM STORM v1.4 ___________________________________________________________
			_EncryptWifi		= new NetworkApSetting(this, from.EncryptWifi);
			_DeviceStgs			= new DeviceSettings(this, from.DeviceStgs);
		}

		/// <summary>
		/// The content of STMACUIPolicy fields is from serialized string 
		/// (read from the local repository - /local/policies/policies).
		/// (i.e 'old policy contents').
		/// Please check 'STMACUIPolicy.SerializeTo' function.
		/// NOTE not v. dependend
		/// </summary>
		public override void FromXml(XmlNode n, XmlGenerableEvent ev)
		{
			// The base reads first, then every section reads from the same node n, in the order
			// ToXmlCallBack writes them. Version is not read here.
			base.FromXml(n, ev);

			XmlUtils.CallFromXmlFor(_WorkstationCtrl, n);
			XmlUtils.CallFromXmlFor(_SystemCtrl, n);
			XmlUtils.CallFromXmlFor(_ProcessCtrl, n);
			XmlUtils.CallFromXmlFor(_NetworkCtrl, n);

			XmlUtils.CallFromXmlFor(_EncryptWifi, n);
			XmlUtils.CallFromXmlFor(_DeviceStgs, n);
		}
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The attribute is written before any section's output, because an XmlTextWriter
			// accepts attributes on the open element only until other content is written.
			XmlUtils.WriteAttribute(this, "Version", Version, w);

			// WorkstationCtrl is written before the sections; FromXml reads them back in this same
			// order.
			_WorkstationCtrl.ToXml(w);

			_SystemCtrl.ToXml(w);
			_ProcessCtrl.ToXml(w);
			_NetworkCtrl.ToXml(w);
			_EncryptWifi.ToXml(w);
			_DeviceStgs.ToXml(w);
		}
	}

	/// <summary>
	/// Base type for Policy editiing (and Logpolicy editing) - Contains a collection of items
	/// Object properties are separated by category ; they are displayed in a propgrid and configured like a Policy.
	/// </summary>
	// STORM v1.4 -> Policies - Control of WiFi networks
	// ATTENTION THIS TYPE IS SIMILAR TO NetworkControl(Wireless is handled in Storm v2.0)
	public sealed class NetworkApSetting :
			XmlGenerable
	{
		// Apply settings (defined in WorkstationCtrl class)
		/// <summary>
		/// WiFi v1.3
		/// Control of wireless activity - PUBLIC GETTER,SETTER MapToRegistry
		/// </summary>
		// ________________________________________________
		// AllowWifi -> m_parent.WorkstationCtrl.AllowWifi
		[LocalizableName("WiFi connections")]		[Rank(0)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied AllowWifi			{ get { return m_parent.WorkstationCtrl.AllowWifi;		} set { m_parent.WorkstationCtrl.AllowWifi = value; } }
			/// <summary>
			/// WiFi v1.3
			/// Control of wireless activity - PUBLIC GETTER,SETTER MapToRegistry
			/// </summary>
			// ___________________________________________________________
			// AllowAdhoc -> m_parent.WorkstationCtrl.AllowAdhoc
			[LocalizableName("WiFi ad hoc connections")][Rank(1)]	[Module(eModules.WORKSTATION)]
				[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
				[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
				public eAllowedDenied AllowAdhoc	{ get { return m_parent.WorkstationCtrl.AllowAdhoc;	} set { m_parent.WorkstationCtrl.AllowAdhoc = value; } }

		// DECLARATIONS
		private eAllowedDenied _com_open;										[LocalizableName("Open authentication mode")]	[Rank(2)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_open			{ get { return _com_open; } set { _com_open = value; } }

		/// <summary>
		/// Declared second but ranked 10, so it appears last in the grid. Display order follows
		/// Rank (0 to 10), not declaration order.
		/// </summary>
		private eAllowedDenied _com_unknown;									[LocalizableName("Other authentication mode")]	[Rank(10)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_unknown		{ get { return _com_unknown; } set { _com_unknown = value; } }

		private eAllowedDenied _com_shared;										[LocalizableName("WEP authentication mode")]	[Rank(3)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_shared		{ get { return _com_shared; } set { _com_shared = value; } }

		private eAllowedDenied _com_autoswitch;									[LocalizableName("Open or WEP authentication mode")]	[Rank(4)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_autoswitch	{ get { return _com_autoswitch; } set { _com_autoswitch = value; } }

		private eAllowedDenied _com_wpa;										[LocalizableName("WPA authentication mode")]	[Rank(5)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_wpa			{ get { return _com_wpa; } set { _com_wpa = value; } }

		private eAllowedDenied _com_wpapsk;										[LocalizableName("WPA (PSK) authentication mode")][Rank(6)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_wpapsk		{ get { return _com_wpapsk; } set { _com_wpapsk = value; } }

		private eAllowedDenied _com_wpanone;									[LocalizableName("WPA (ADHOC) authentication mode")]	[Rank(7)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_wpanone		{ get { return _com_wpanone; } set { _com_wpanone = value; } }

		private eAllowedDenied _com_wpa2;										[LocalizableName("WPA2 authentication mode")] [Rank(8)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_wpa2			{ get { return _com_wpa2; } set { _com_wpa2 = value; } }

		private eAllowedDenied _com_wpa2psk;									[LocalizableName("WPA2 (PSK) authentication mode")]	[Rank(9)]	[Module(eModules.WORKSTATION)]
			[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
			[EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
			public eAllowedDenied com_wpa2psk		{ get { return _com_wpa2psk; } set { _com_wpa2psk = value; } }

		/// <summary>
		/// Set once by the constructor and never checked for null. AllowWifi and AllowAdhoc
		/// dereference it, and its WorkstationCtrl, on every get and set.
		/// </summary>
		private GeneralPolicySetting m_parent; // access to the WorkstationControl section to apply settings
		
		/// <summary>
		/// Member Constructor
		/// </summary>
		public NetworkApSetting(GeneralPolicySetting parent)
		{
			// Only the parent is stored. The nine mode fields keep the default value of
			// eAllowedDenied until set.
			m_parent = parent;
		}
		/// <summary>
		/// CopyFrom member Constructor
		/// -SPECIALLY USED IN PROPERTY EVENTS.
		/// (a new object is passed - then a 'CopyFrom(*from, true);' IS MADE)
		/// </summary>
		public NetworkApSetting(GeneralPolicySetting parent, NetworkApSetting from) : this(parent)
		{
			// Copies only the nine stored modes. AllowWifi and AllowAdhoc are not copied here
			// because they live in the parent's WorkstationCtrl, which GeneralPolicySetting's copy
			// constructor copies separately before this runs.
			_com_autoswitch	= from.com_autoswitch;
			_com_shared		= from.com_shared;
			_com_open		= from.com_open;
			_com_unknown	= from.com_unknown;
			_com_wpa		= from.com_wpa;
			_com_wpa2		= from.com_wpa2;
			_com_wpa2psk	= from.com_wpa2psk;
			_com_wpanone	= from.com_wpanone;
			_com_wpapsk		= from.com_wpapsk;
		}

		/// <summary>
		/// For serializing capabilities
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Writes the nine stored modes as attributes. AllowWifi and AllowAdhoc are not written
			// here, so they are saved only through WorkstationCtrl's own serialization.
			XmlUtils.WriteAttribute(this, "com_autoswitch",	com_autoswitch,		w);
			XmlUtils.WriteAttribute(this, "com_shared",		com_shared,			w);
			XmlUtils.WriteAttribute(this, "com_open", 		com_open,			w);
			XmlUtils.WriteAttribute(this, "com_unknown",	com_unknown,		w);
			XmlUtils.WriteAttribute(this, "com_wpa",		com_wpa,			w);
			XmlUtils.WriteAttribute(this, "com_wpa2",		com_wpa2,			w);
			XmlUtils.WriteAttribute(this, "com_wpa2psk",	com_wpa2psk,		w);
			XmlUtils.WriteAttribute(this, "com_wpanone",	com_wpanone,		w);
			XmlUtils.WriteAttribute(this, "com_wpapsk",		com_wpapsk,			w);
		}

		/// <summary>
		/// ToConfXml - Writes the configuration values
		/// </summary>
		public void ToConfXml(XmlTextWriter writer, uint firstRID)
		{ 
			// Each mode gets the id firstRID plus a fixed offset from 50 to 58. For example, with
			// firstRID 1000, com_open is 1050, com_unknown 1051, com_wpa2 1057 and com_wpa2psk
			// 1058. The addition is unchecked uint arithmetic, so a firstRID within 58 of
			// uint.MaxValue wraps around to small ids.
			try
			{
				// The write order does not follow the offsets (com_unknown at 51 comes before
				// com_open at 50, and com_wpa2psk at 58 comes before com_wpa2 at 57), so the
				// output is not sorted by id.
				WriteValue ("com_unknown"	, "status", com_unknown	, (firstRID+51).ToString(), writer);
				WriteValue ("com_open"		, "status", com_open	, (firstRID+50).ToString(), writer);
				WriteValue ("com_shared"	, "status", com_shared	, (firstRID+52).ToString(), writer);
				WriteValue ("com_autoswitch", "status", com_autoswitch,(firstRID+53).ToString() , writer);
				WriteValue ("com_wpa"		, "status", com_wpa		, (firstRID+54).ToString(), writer);
				WriteValue ("com_wpapsk"	, "status", com_wpapsk	, (firstRID+55).ToString(), writer);
				WriteValue ("com_wpanone"	, "status", com_wpanone	, (firstRID+56).ToString(), writer);
				WriteValue ("com_wpa2psk"	, "status", com_wpa2psk	, (firstRID+58).ToString(), writer);
				WriteValue ("com_wpa2"		, "status", com_wpa2	, (firstRID+57).ToString(), writer);
			}
			catch(Exception ex)
			{
				// A failure in any write is logged to the log file and swallowed. Values already
				// written stay in the writer, the remaining modes are skipped, and the caller gets
				// no sign that the output is incomplete.
				Logger.Instance.ShowException(ex, Logger.eLogMode.LogFile);
			}
		}
	}
}
}
