/*
 * Holds network-protection settings and groups them with WiFi encryption settings and two
 * rule-group collections into one policy object that can be written to and read from XML.
 * GeneralNetworkActivityProtectionSettings keeps enable/disable switches and an IDS level; setting
 * that level also sets the SynMax and ProtectionLevel values written beside it. SKNetworkSecurity
 * builds its four parts in its constructor and routes their change notices to its own
 * NotifyCurrentPanel handler. It serializes and loads the parts in one fixed order. It gives the
 * two settings objects back-to-back ranges of numeric ids, and ContainsId searches its parts to
 * find which one owns an id.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Globalization;
    using System.Xml;
    using System.Linq;

    using DalsaVio._Controls;
    using ComponentModel;
    using SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
    using RuleUtilities;
    using _Utils;

    /// <summary>
    /// DataStorage for network security
    /// </summary>
    public class GeneralNetworkActivityProtectionSettings : SKObject, IReservedId, IIdBrowsable, INotifyMemberChanged, IBrowsable<GeneralNetworkActivityProtectionSettings>, IBrowsable
    {
        /// <summary>
        /// Only the IdsLevel setter and the copy constructor assign this; it is 0 until a level
        /// with its own case is set.
        /// </summary>
        private int _synMax;

        /// <summary>
        /// Number of syn per second, limit from which signalization is risen
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Syn")]
        [Browsable(false)]
        public int SynMax
        {
            get { return _synMax; }
            set { _synMax = value; }
        }

        /// <summary>
        /// Set together with SynMax by the IdsLevel setter: 0 for Normal and 1 for High or
        /// Critical.
        /// </summary>
        private int _protectionLevel;

        /// <summary>
        /// Protection level f the IDS system
        /// </summary>
        [Browsable(false)]
        public int ProtectionLevel
        {
            get { return _protectionLevel; }
            set { _protectionLevel = value; }
        }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value; the other switches below
        /// start as Disabled.
        /// </summary>
        private EEnabledDisabledSetting _thorState;

        /// <summary>
        /// Sets or returns whether the network activity protection is enabled
        /// </summary>
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("__thor_State__")]
        [Rank(0)]
        public EEnabledDisabledSetting ThorState
        {
            get { return _thorState; }
            // Of all the properties in this class, only this setter raises a change notice; the
            // other setters just store the value.
            set
            {
                _thorState = value;
                // The cancel result returned by SettingChanged is ignored, so the new value stays
                // stored even if a handler cancels.
                SettingChanged(@"ThorState");
            }
        }

        /// <summary>
        /// The stored level and the two derived numbers are separate fields, so a loader that sets
        /// SynMax or ProtectionLevel after IdsLevel replaces the derived values.
        /// </summary>
        private ESecurityPolicyLevel _idsLevel;

        /// <summary>
        /// Sets or returns the security policy level
        /// updates the SynMax and Protection level depending on it
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_level_low",
			"generic_notification_level_high",
			"generic_notification_level_critical"},
            typeof(ESecurityPolicyLevel),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableName("IDS sensitivity")]
        [Rank(1)]
        [LocalizableEnumTypeConverter(new object[] {
			"Low",
			"High",
			"Critical"},
            typeof(ESecurityPolicyLevel),
            typeof(GenericEnumTypeConverter))]
        public ESecurityPolicyLevel IdsLevel
        {
            get { return _idsLevel; }
            // Stores the level first, so the switch below reads the new value through the getter.
            set
            {
                _idsLevel = value;

                switch (IdsLevel)
                {
                    // Normal sets both derived values to 0, the same values a new object starts
                    // with.
                    case ESecurityPolicyLevel.Normal:
                        SynMax = 0;
                        ProtectionLevel = 0;
                        break;

                    // High sets SynMax to 20, a higher limit than Critical's 10; both levels use
                    // ProtectionLevel 1.
                    case ESecurityPolicyLevel.High:
                        SynMax = 20;
                        ProtectionLevel = 1;
                        break;

                    // Critical sets the lowest non-zero SynMax, 10, so fewer SYNs per second reach
                    // the limit.
                    case ESecurityPolicyLevel.Critical:
                        SynMax = 10;
                        ProtectionLevel = 1;
                        break;

                    // Any other enum value keeps SynMax and ProtectionLevel as they were. For
                    // example, after High then an unlisted value, SynMax stays 20.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each integrity and scan switch from here on starts as Disabled unless it is copied or
        /// loaded.
        /// </summary>
        private EEnabledDisabledSetting _stateful = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network stateful status
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("TCP stateful integrity check")]
        [Rank(2)]
        public EEnabledDisabledSetting Stateful
        {
            get { return _stateful; }
            set { _stateful = value; }
        }

        private EEnabledDisabledSetting _icmpStateful = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network stateful status
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("ICMP stateful integrity check")]
        [Rank(3)]
        public EEnabledDisabledSetting IcmpStateful
        {
            get { return _icmpStateful; }
            set { _icmpStateful = value; }
        }

        private EEnabledDisabledSetting _ethernetSanity = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network sanity state
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("Integrity check of Ethernet frames")]
        [Rank(4)]
        public EEnabledDisabledSetting EthernetSanity
        {
            get { return _ethernetSanity; }
            set { _ethernetSanity = value; }
        }

        private EEnabledDisabledSetting _ipv4Sanity = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network sanity state
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("IPv4 integrity check")]
        [Rank(5)]
        public EEnabledDisabledSetting Ipv4Sanity
        {
            get { return _ipv4Sanity; }
            set { _ipv4Sanity = value; }
        }

        private EEnabledDisabledSetting _tcpSanity = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network sanity state
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("TCP integrity check")]
        [Rank(6)]
        public EEnabledDisabledSetting TcpSanity
        {
            get { return _tcpSanity; }
            set { _tcpSanity = value; }
        }

        private EEnabledDisabledSetting _udpSanity = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network sanity state
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("UDP integrity check")]
        [Rank(7)]
        public EEnabledDisabledSetting UdpSanity
        {
            get { return _udpSanity; }
            set { _udpSanity = value; }
        }

        private EEnabledDisabledSetting _icmpSanity = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the network sanity state
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("ICMP integrity check")]
        [Rank(8)]
        public EEnabledDisabledSetting IcmpSanity
        {
            get { return _icmpSanity; }
            set { _icmpSanity = value; }
        }

        private EEnabledDisabledSetting _fragmentedHeader = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the protection against fragmented headers
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("Protection against fragmented headers")]
        [Rank(9)]
        public EEnabledDisabledSetting FragmentedHeader
        {
            get { return _fragmentedHeader; }
            set { _fragmentedHeader = value; }
        }

        private EEnabledDisabledSetting _silentScan = EEnabledDisabledSetting.Disabled;

        /// <summary>
        /// Sets or returns the protection against port scan
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.STATIC)]
        [EnumDisplayControl(new object[] {
			"generic_notification_enabled",
			"generic_notification_disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(EnumDisplayControl),
            true, false, false, false)]
        [LocalizableEnumTypeConverter(new object[] {
			"Enabled",
			"Disabled"},
            typeof(EEnabledDisabledSetting),
            typeof(GenericEnumTypeConverter))]
        [LocalizableName("Protection against port scan")]
        [Rank(10)]
        public EEnabledDisabledSetting SilentScan
        {
            get { return _silentScan; }
            set { _silentScan = value; }
        }

        #region IMemberNotifier
        /// <summary>
        /// Signals a modification for a property.
        /// </summary>
        /// <param name="info">The property's name.</param>
        /// <returns>Returns false if the signalization is canceled.</returns>
        private bool SettingChanged(string info)
        {
            // The event args carry the property name, and a handler can set Cancel on them.
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);

            // With no handler attached the notice is dropped, and the method then returns true
            // because Cancel is never set.
            if (_NotifyCurrentPanel != null)
            {
                _NotifyCurrentPanel(this, e);
            }

            return (e.Cancel == false);
        }

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // The handler can only be set, not read; SKNetworkSecurity assigns it in its
            // constructor to forward notices upward.
            set { _NotifyCurrentPanel = value; }
        }

        MemberChangedEventHandler _NotifyCurrentPanel;
        #endregion

        /// <summary>
        /// CTOR
        /// </summary>
        public GeneralNetworkActivityProtectionSettings()
        {
        }

        /// <summary>
        /// Copyctor
        /// </summary>
        /// <param name="from">source</param>
        public GeneralNetworkActivityProtectionSettings(GeneralNetworkActivityProtectionSettings from)
        {
            // A null source leaves every field at its default. Id and the notification handler are
            // not copied in either case.
            if (from != null)
            {
                _stateful = from.Stateful;
                _icmpStateful = from.IcmpStateful;
                _ethernetSanity = from.EthernetSanity;
                _ipv4Sanity = from.Ipv4Sanity;
                _tcpSanity = from.TcpSanity;
                _udpSanity = from.UdpSanity;
                _icmpSanity = from.IcmpSanity;
                _fragmentedHeader = from.FragmentedHeader;
                _silentScan = from.SilentScan;
                // Copies the level field directly instead of going through the IdsLevel setter, so
                // SynMax and ProtectionLevel take the source's stored numbers, not values derived
                // from the level.
                _idsLevel = from.IdsLevel;
                _synMax = from.SynMax;
                _protectionLevel = from.ProtectionLevel;
                _thorState = from.ThorState;
            }
        }


#region IXmlGenerable
        /// <summary>
        /// Writes every setting as an attribute, then writes a matching "...Id" attribute whose
        /// value is this object's Id plus an offset from EGeneralNetworkId.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, @"ThorState", ThorState, w);
            XmlUtils.WriteAttribute(this, @"Stateful", Stateful, w);
            XmlUtils.WriteAttribute(this, @"IcmpStateful", IcmpStateful.ToString(), w);
            XmlUtils.WriteAttribute(this, @"EthernetSanity", EthernetSanity, w);
            XmlUtils.WriteAttribute(this, @"Ipv4Sanity", Ipv4Sanity, w);
            XmlUtils.WriteAttribute(this, @"TcpSanity", TcpSanity.ToString(), w);
            XmlUtils.WriteAttribute(this, @"UdpSanity", UdpSanity.ToString(), w);
            XmlUtils.WriteAttribute(this, @"IcmpSanity", IcmpSanity.ToString(), w);
            XmlUtils.WriteAttribute(this, @"FragmentedHeader", FragmentedHeader, w);
            XmlUtils.WriteAttribute(this, @"SilentScan", SilentScan, w);
            // The level is written as its integer value in invariant culture, so the attribute
            // holds a number, not the enum name.
            XmlUtils.WriteAttribute(this, @"IdsLevel", ((int)IdsLevel).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, @"IdsSynMax", SynMax.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, @"IdsProtectionLevel", ProtectionLevel.ToString(CultureInfo.InvariantCulture), w);





            // ThorState gets no id attribute here. Each of the other twelve written settings gets
            // one.
            WriteId(@"Stateful", EGeneralNetworkId.Stateful, w);
            WriteId(@"IcmpStateful", EGeneralNetworkId.IcmpStateful, w);
            WriteId(@"EthernetSanity", EGeneralNetworkId.EthernetSanity, w);
            WriteId(@"Ipv4Sanity", EGeneralNetworkId.Ipv4Sanity, w);
            WriteId(@"TcpSanity", EGeneralNetworkId.TcpSanity, w);
            WriteId(@"UdpSanity", EGeneralNetworkId.UdpSanity, w);
            WriteId(@"IcmpSanity", EGeneralNetworkId.IcmpSanity, w);
            WriteId(@"FragmentedHeader", EGeneralNetworkId.FragmentedHeader, w);
            WriteId(@"SilentScan", EGeneralNetworkId.SilentScan, w);
            WriteId(@"IdsLevel", EGeneralNetworkId.IdsLevel, w);
            // IdsSynMax and IdsProtectionLevel use the same offset as IdsLevel, so all three id
            // attributes hold the same number.
            WriteId(@"IdsSynMax", EGeneralNetworkId.IdsLevel, w);
            WriteId(@"IdsProtectionLevel", EGeneralNetworkId.IdsLevel, w);
        }

        private void WriteId(string name, EGeneralNetworkId id, XmlTextWriter w)
        {
            // Appends "Id" to the name and adds the enum offset to Id. For example, with Id 500
            // and an offset of 2, it writes "TcpSanityId" as "502".
            XmlUtils.WriteAttribute(this, name + @"Id", (Id + (uint)id).ToString(CultureInfo.InvariantCulture), w);
        }
#endregion

#region IReservedId

        [Browsable(false)]
        public long Id { get; set; }

        /// <summary>
        /// Computes the number of ID reserved by this object
        /// </summary>
        [Browsable(false)]
        public uint ReservedIdsCount
        {
            get
            {
                // The count is the number of values Enum.GetValues returns for EGeneralNetworkId,
                // so adding a member to that enum grows the id block.
                return (uint)Enum.GetValues(typeof(EGeneralNetworkId)).Length;
            }
        }

        /// <summary>
        /// Checks if this object has id rid
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public Collection<object> ContainsId(long rid)
        {
            // The owned range is half-open, [Id, Id + count). For example, with Id 100 and a count
            // of 12, ids 100 to 111 match and 112 does not.
            if (rid < Id || rid >= Id + ReservedIdsCount)
            {
                return null;
            }

            // Returns a new one-item collection so a caller such as SKNetworkSecurity can append
            // its own entries to it.
            return new Collection<object>(){this};
        }
#endregion

#region IIdBrowsable
        public bool IsBrowsable(GeneralNetworkActivityProtectionSettings sender, string name)
        {
            // for id and ids generation
            if (sender == null || string.IsNullOrEmpty(name))
            {
                // A null sender or a null or empty name is never browsable.
                return false;
            }

            // This reads this instance's ThorState, not the sender's, so every property checked
            // here is shown only while the protection is Enabled.
            return ThorState == EEnabledDisabledSetting.Enabled;
        }

        public bool IsBrowsable(object sender, string name)
        {
            if (sender == null)
            {
                return false;
            }

            // A sender of another type becomes null through the as-cast and then returns false in
            // the typed overload.
            return IsBrowsable(sender as GeneralNetworkActivityProtectionSettings, name);
        }
#endregion
    }

    /// <summary>
    /// The 'SKNetworkSecurity' is a container class grouping structures related with network security.
    /// </summary>
    public class SKNetworkSecurity : SKGpo, INotifyMemberChanged, IDynamicBrowsable, IRuleContainer, IReservedId, IIdBrowsable
    {
        #region Property 'SKGeneralNetworkActivityProtectionSettings'
        /// <summary>
        /// The constructor creates this and hooks its change notices to MemberChanged. An object
        /// assigned through the setter has no handler attached by this class.
        /// </summary>
        private GeneralNetworkActivityProtectionSettings _generalNetworkActivityProtectionSettings;

        /// <summary>
        /// Sets or returns the 'SKGeneralNetworkActivityProtectionSettings' structure.
        /// </summary>
        [LocalizableCategory(@"Control of Network Activity", 1, @"generic_network_network_small")]
        [Rank(1)]
        public GeneralNetworkActivityProtectionSettings GeneralNetworkActivityProtectionSettings
        {
            get { return _generalNetworkActivityProtectionSettings; }
            set { _generalNetworkActivityProtectionSettings = value; }
        }

        #endregion
		
		#region Property 'WifiEncryptionSettings'

        private WifiEncryptionSettings _wifiEncryptionSettings;

        /// <summary>
        /// Sets or returns the 'SKWifiEncryption' structure.
        /// </summary>
        [LocalizableCategory(@"WiFi Encryption and Authentication", 2, @"generic_network_wifi_secured")]
        [Rank(2)]
        public WifiEncryptionSettings WifiEncryptionSettings
        {
            get { return _wifiEncryptionSettings; }
            set { _wifiEncryptionSettings = value; }
        }

        #endregion
		
        #region Property 'NetworkFirewallRuleGroupCollection'
        private NetworkFirewallRuleGroupCollection _networkFirewallRuleGroupCollection;

        /// <summary>
        /// Sets or returns the collection of NetworkFirewallRuleSet.
        /// </summary>
        [SuppressMessage(@"Microsoft.Usage", @"CA2227:CollectionPropertiesShouldBeReadOnly")]
        [LocalizableCategory(@"Network Firewall Rules", 2, @"generic_network_firewall")]
        [Browsable(false)]
        [Rank(3)]
        public NetworkFirewallRuleGroupCollection NetworkFirewallRuleGroupCollection
        {
            get { return _networkFirewallRuleGroupCollection; }
            set { _networkFirewallRuleGroupCollection = value; }
        }

        #endregion

        #region Property 'WifiAccessPointRuleGroupCollection'
        /// <summary>
        /// Has no public setter, so the instance created in the constructor is the one used for the
        /// object's whole life.
        /// </summary>
        private WifiAccessPointRuleGroupCollection _wifiAccessPointRuleGroupCollection;

        /// <summary>
        /// Returns the collection of WifiAccessPointRuleSet.
        /// </summary>
        [SuppressMessage(@"Microsoft.Usage", @"CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wifi")]
        [LocalizableCategory(@"Wifi AccessPoint Rules", 2, @"generic_network_wifi_access_point")]
        [Browsable(false)]
        [Rank(4)]
        public WifiAccessPointRuleGroupCollection WifiAccessPointRuleGroupCollection
        {
            get { return _wifiAccessPointRuleGroupCollection; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an 'SKGpo' object from the stored database information.
        /// </summary>
        /// <returns>The 'SKGpo' object.</returns>
        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            // Builds a fresh object, copies this one's base data into it, then loads the stored
            // configuration over it.
            SKNetworkSecurity gpo = new SKNetworkSecurity();
            // Clone runs before loading so that the loaded XML replaces the copied values instead
            // of the reverse.
            gpo.Clone(this);

            // Uses the stored database text as the configuration source for the copy; this object
            // is not changed.
            XmlUtils.LoadConfiguration(gpo, GetDatabaseData());
            // Runs after loading, so it works on the loaded state and not the cloned state.
            gpo.UpdateMD5();

            return gpo;
        }

        public NetworkFirewallRuleCollection AddNetworkFirewallGroup(string newGroupName)
        {
            // Returns null without adding anything when the collection is missing or the name is
            // null or empty.
            if ((_networkFirewallRuleGroupCollection == null) || string.IsNullOrEmpty(newGroupName))
            {
                return null;
            }

            // The new group is linked to the collection, named, then added, and the same instance
            // is returned to the caller.
            NetworkFirewallRuleCollection groupRule = new NetworkFirewallRuleCollection();
            groupRule.ParentCollection = _networkFirewallRuleGroupCollection;
            // The group is set as its own ParentRuleGroup.
            groupRule.ParentRuleGroup = groupRule;
            groupRule.Name = newGroupName;
            _networkFirewallRuleGroupCollection.Add(groupRule);

            return groupRule;
        }

        public void AddNetworkFirewallGroup()
        {
            // The collection proposes the name. A null answer means no group is added.
            string str = _networkFirewallRuleGroupCollection.GetNewGroupName();
            // Calls the named overload, whose result is discarded here.
            if (str != null)
            {
                AddNetworkFirewallGroup(str);
            }
        }

        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wifi")]
        public WifiAccessPointRuleCollection AddWifiAccessPointGroup(string newGroupName)
        {
            // Same guard as the firewall version: a missing collection or an empty name gives
            // null.
            if ((_wifiAccessPointRuleGroupCollection == null)  || string.IsNullOrEmpty(newGroupName))
            {
                return null;
            }

            WifiAccessPointRuleCollection groupRule = new WifiAccessPointRuleCollection();
            groupRule.ParentCollection = _wifiAccessPointRuleGroupCollection;
            groupRule.ParentRuleGroup = groupRule;
            groupRule.Name = newGroupName;
            _wifiAccessPointRuleGroupCollection.Add(groupRule);

            return groupRule;
        }

        public void AddWifiAccessPointGroup()
        {
            // Lets the access-point collection choose the name, then reuses the named overload
            // when a name is returned.
            string str = _wifiAccessPointRuleGroupCollection.GetNewGroupName();
            if (str != null)
            {
                AddWifiAccessPointGroup(str);
            }
        }
        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SKNetworkSecurity()
        {
            // Each settings object gets MemberChanged as its handler, so a change inside a part
            // reaches this object's NotifyCurrentPanel.
            _generalNetworkActivityProtectionSettings = new GeneralNetworkActivityProtectionSettings();
            _generalNetworkActivityProtectionSettings.NotifyCurrentPanel = new MemberChangedEventHandler(MemberChanged);
            _wifiEncryptionSettings = new WifiEncryptionSettings();
            _wifiEncryptionSettings.NotifyCurrentPanel = new MemberChangedEventHandler(MemberChanged);
            // Both rule-group collections get a back-reference to this object through
            // ParentNetworkSecurity.
            _networkFirewallRuleGroupCollection = new NetworkFirewallRuleGroupCollection { ParentNetworkSecurity = this };

            _wifiAccessPointRuleGroupCollection = new WifiAccessPointRuleGroupCollection { ParentNetworkSecurity = this }; ;
        }
        #endregion

#region IXmlGenerable
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Fills this object's own attributes first, then lets each part read the same node in
            // the same order used by ToXmlCallBack.
            XmlUtils.FillObjectFromXml(this, node);

            XmlUtils.CallFromXmlFor(_generalNetworkActivityProtectionSettings, node);
            XmlUtils.CallFromXmlFor(_wifiEncryptionSettings, node);
            XmlUtils.CallFromXmlFor(_networkFirewallRuleGroupCollection, node);
            XmlUtils.CallFromXmlFor(_wifiAccessPointRuleGroupCollection, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Base attributes are written first, then the four parts in a fixed order: general
            // settings, WiFi encryption, firewall groups, access-point groups.
            base.ToXmlCallBack(sender, w);

            _generalNetworkActivityProtectionSettings.ToXml(w);
            _wifiEncryptionSettings.ToXml(w);
            _networkFirewallRuleGroupCollection.ToXml(w);
            _wifiAccessPointRuleGroupCollection.ToXml(w);
        }
#endregion

        #region IDynamicBrowsable
        /// <summary>
        /// Leaves the browsable attributes unchanged.
        /// </summary>
        public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
        }
        #endregion

        #region IMemberNotifier
        /// <summary>
        /// Handles modifications emitted by the subclasses.
        /// </summary>
        /// <param name="sender">The class that emits the signal.</param>
        /// <param name="e">The event arguments.</param>
        void MemberChanged(Object sender, MemberChangedEventArgs e)
        {
            // Passes on the original sender, not this object, so the handler can tell which part
            // changed.
            if (_notifyCurrentPanel != null)
            {
                _notifyCurrentPanel(sender, e);
            }
        }

        /// <summary>
        /// Signals a modification for a property.
        /// </summary>
        /// <param name="info">The property's name.</param>
        public void SettingChanged(string info)
        {
            // Unlike the private version in the settings class, this one returns nothing and
            // offers no way to see a cancel.
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);

            if (_notifyCurrentPanel != null)
            {
                _notifyCurrentPanel(this, e);
            }
        }

        /// <summary>
        /// Sets the notification event handler for the properties.
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            get { return _notifyCurrentPanel; }
            set { _notifyCurrentPanel = value; }
        }

        MemberChangedEventHandler _notifyCurrentPanel;
        #endregion

#region IRuleContainer
        /// <summary>
        /// Rules that do not have an ID
        /// </summary>
        public IEnumerable<Rule> RulesWithoutId
        {
            get
            {
                // Concat is deferred, so the two collections are read only when the result is
                // enumerated. Firewall rules come first, then access-point rules.
                return _networkFirewallRuleGroupCollection.RulesWithoutId
                    .Concat(_wifiAccessPointRuleGroupCollection.RulesWithoutId);
            }
        }

        /// <summary>
        /// Removes all rules identifier
        /// </summary>
        public void ClearAllRulesRids()
        {
            // Clears ids in both rule collections. The ids of the two settings objects are not
            // touched.
            _networkFirewallRuleGroupCollection.ClearAllRulesRids();
            _wifiAccessPointRuleGroupCollection.ClearAllRulesRids();
        }

        /// <summary>
        /// Rules present in this object
        /// </summary>
        public IEnumerable<Rule> Rules
        {
            get
            {
                // Same order as RulesWithoutId: firewall rules first, then access-point rules.
                return _networkFirewallRuleGroupCollection.Rules
                    .Concat(_wifiAccessPointRuleGroupCollection.Rules);
            }
        }

        /// <summary>
        /// Ensuere that family and profile subcollections have valid ranks
        /// </summary>
        public void EnsureRanksAreValid()
        {
            // Goes through the public properties, which return the same instances as the fields.
            NetworkFirewallRuleGroupCollection.EnsureRanksAreValid();
            WifiAccessPointRuleGroupCollection.EnsureRanksAreValid();
        }

        /// <summary>
        /// Generates a rank for this object
        /// </summary>
        /// <returns></returns>
        public int GenerateRank()
        {
            // This container has no rank of its own, so every call throws.
            throw new InvalidOperationException();
        }
#endregion

#region IReservedId
        public Collection<object> ContainsId(long rid)
        {
            // Searches in order: firewall groups, access-point groups, general settings, WiFi
            // encryption. The first non-empty match wins and gets this object appended as its
            // outer owner.
            Collection<object> col = _networkFirewallRuleGroupCollection.ContainsId(rid);
            if (col != null && col.Count > 0)
            {
                // The match is extended in place, so the returned collection lists the innermost
                // owner first and this object last.
                col.Add(this);
                return col;
            }

            col = _wifiAccessPointRuleGroupCollection.ContainsId(rid);
            if (col != null && col.Count > 0)
            {
                col.Add(this);
                return col;
            }

            // A null or empty result from one part moves the search on to the next part.
            col = _generalNetworkActivityProtectionSettings.ContainsId(rid);
            if (col != null && col.Count > 0)
            {
                col.Add(this);
                return col;
            }

            col = _wifiEncryptionSettings.ContainsId(rid);
            if (col != null && col.Count > 0)
            {
                col.Add(this);
                return col;
            }

            // This covers the combined block that the Id setter hands to the two settings objects.
            // It is reached only when no part claims the id.
            if (rid >= Id && rid < ReservedIdsCount + Id)
            {
                return new Collection<object>() { this };
            }

            return null;
        }

        [Browsable(false)]
        public long Id
        {
            // This object has no separate Id field. Its Id is the general settings' Id, which is
            // the start of the combined block.
            get { return _generalNetworkActivityProtectionSettings.Id; }
            set
            {
                long newId = value;
                // The general settings take the first part of the block, starting at the given
                // value.
                _generalNetworkActivityProtectionSettings.Id = newId;
                // The WiFi encryption settings start right after. For example, with Id 1000 and a
                // general count of 12, they start at 1012.
                newId += _generalNetworkActivityProtectionSettings.ReservedIdsCount;
                _wifiEncryptionSettings.Id = newId;
            }
        }

        /// <summary>
        /// Computes the number of ID reserved by this object
        /// </summary>
        [Browsable(false)]
        public uint ReservedIdsCount
        {
            get
            {
                // The block size is the sum of the two settings objects' counts. The rule
                // collections add nothing to it.
                return _generalNetworkActivityProtectionSettings.ReservedIdsCount + _wifiEncryptionSettings.ReservedIdsCount;
            }
        }
#endregion
    }
}
