/*
 * Defines the Wi-Fi access point rule and the collection that holds WifiAccessPointRuleCollection
 * groups of these rules. A rule carries an action, an SSID, a list of MAC address hosts and a log
 * setting, and reads and writes them as XML attributes and child elements. A rule's effective
 * state is forced to Disabled, with StateOverridden true, when the parent links lead to a
 * ParentNetworkSecurity whose general network activity protection is disabled or whose Wi-Fi
 * setting is Denied. That override needs the rule's ParentCollection, its group's ParentCollection
 * and the group collection's ParentNetworkSecurity all set. Removing a group takes out its rules
 * one by one before detaching and clearing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration.Editors;
using DalsaVio.VelraBex.Types.HostConfiguration.HostLog;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
                     MessageId = "Wifi")]
    public class WifiAccessPointRuleGroupCollection : RuleGroupCollection
    {
        /// <summary>
        /// Reports WifiAccessPointRuleCollection as the element type of this collection.
        /// </summary>
        public override Type Type
        {
            get { return typeof(WifiAccessPointRuleCollection); }
        }

        public Rule LastRemoved { get; set; }

        [SkyDiffBrowsable(false)]
        [Browsable(false)]
        public SKNetworkSecurity ParentNetworkSecurity { get; set; }

        public override void Add(object value)
        {
            // The base add runs first; only values that are WifiAccessPointRuleCollection groups
            // get further setup.
            base.Add(value);
            WifiAccessPointRuleCollection collection = value as WifiAccessPointRuleCollection;
            if (collection != null)
            {
                collection.ParentRuleGroup = collection;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public override void Remove(object value)
        {
            // A value that is not a WifiAccessPointRuleCollection is reported with
            // ArgumentNullException, the same as null.
            var collection = value as WifiAccessPointRuleCollection;
            if (null == collection)
                throw new ArgumentNullException("value");
            // The rules are first copied to a separate list, because removing them while
            // enumerating the group itself would break the enumeration.
            List<WifiAccessPointRule> rules = new List<WifiAccessPointRule>();
            foreach (WifiAccessPointRule wifiAccessPointRule in collection)
            {
                rules.Add(wifiAccessPointRule);
            }
            foreach (WifiAccessPointRule rule in rules)
            {
                collection.Remove(rule);
            }
            // The group leaves this collection first and is then cleared.
            List.Remove(collection);
            collection.Clear();
        }


    }

    /// <summary>
    /// Across the properties below, Rank runs state 1, action 2, SSID 3, MAC address 4 and log 5.
    /// </summary>
    public class WifiAccessPointRule : Rule
    {
        #region Action
        private EapAction _action;

        [EnumDisplayControl(new[] {"generic_notification_allowed", "generic_notification_denied"}, typeof (EnumDisplayControl), true, false, true, false)]
        [LocalizableEnumTypeConverter(new[] { "Accept", "Block" }, typeof(EapAction), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_action__")]
        [Rank(2)]
        public EapAction Action
        {
            get { return _action; }
            set
            {
                _action = value;
            }
        }
        #endregion

        #region Ethernet mac address
        /// <summary>
        /// A new rule gets one all-hosts entry in this list from the default constructor.
        /// </summary>
        private HostCollection _macAddress = new HostCollection();

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [TypeConverter(typeof(MACSRCHostCollectionTypeConverter))]
        [Editor(typeof(HostCollectionTypeEditorMAC), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizableName("__g_column_macaddress__")]
        [Rank(4)]
        public HostCollection MacAddress
        {
            get { return _macAddress; }
            set
            {
                _macAddress = value;
            }
        }

        #endregion

        #region SSID

        /// <summary>
        /// Starts empty, so ToXmlCallBack omits the Ssid attribute until an SSID is set.
        /// </summary>
        private string _SSID = string.Empty;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
                         MessageId = "Ssid")]
        [LocalizableName("__g_column_ssid__")]
        [Rank(3)]
        public string Ssid
        {
            get { return _SSID; }
            set
            {
                _SSID = value;
            }
        }

        #endregion

        private RuleLid _lid1 = new RuleLid();
        [TypeConverter(typeof(RuleLidTypeConverter))]
        [Editor(typeof(RuleLidTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizableName("__g_column_log__")]
        [Rank(5)]
        public RuleLid Lid1
        {
            get { return _lid1; }
            set
            {
                _lid1 = value;
            }
        }

        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof (EEnableState), ControlType = typeof (EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnableState), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_state__")]
        [Rank(1)]
        public override EEnableState EffectiveState
        {
            get
            {
                // The override applies only inside a WifiAccessPointRuleCollection whose parent is
                // this group collection type; otherwise the base state is used.
                var wifiAccessPointRuleCollection = ParentCollection as WifiAccessPointRuleCollection;
                if (wifiAccessPointRuleCollection != null)
                {
                    var wifiAccessPointRuleGroupCollection = wifiAccessPointRuleCollection.ParentCollection as WifiAccessPointRuleGroupCollection;
                    // The override needs ParentNetworkSecurity set, plus either protection
                    // settings with ThorState Disabled or Wi-Fi encryption settings with AllowWifi
                    // Denied. A null settings object simply does not trigger its half of the test.
                    if (wifiAccessPointRuleGroupCollection != null && 
                        null != wifiAccessPointRuleGroupCollection.ParentNetworkSecurity &&
                        ((wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings != null && 
                        wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled) ||
                        (wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.WifiEncryptionSettings != null &&
                        wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.WifiEncryptionSettings.AllowWifi == eAllowedDenied.Denied)))
                        return EEnableState.Disabled;
                }
                return base.EffectiveState;
            }
            // The setter always stores into the base, so a value set while the override holds is
            // hidden until the override no longer applies.
            set { base.EffectiveState = value; }
        }

        [SkyDiffBrowsable(false)]
        [Browsable(false)]
        public override bool StateOverridden
        {
            get
            {
                // Uses the same condition as EffectiveState, so callers can tell that the shown
                // state is forced; the two checks must be kept the same.
                var wifiAccessPointRuleCollection = ParentCollection as WifiAccessPointRuleCollection;
                if (wifiAccessPointRuleCollection != null)
                {
                    var wifiAccessPointRuleGroupCollection = wifiAccessPointRuleCollection.ParentCollection as WifiAccessPointRuleGroupCollection;
                    if (wifiAccessPointRuleGroupCollection != null && 
                        null != wifiAccessPointRuleGroupCollection.ParentNetworkSecurity &&
                        ((wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings != null &&
                        wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled) ||
                        (wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.WifiEncryptionSettings != null &&
                        wifiAccessPointRuleGroupCollection.ParentNetworkSecurity.WifiEncryptionSettings.AllowWifi == eAllowedDenied.Denied)))
                        return true;
                }
                return base.StateOverridden;
            }
        }

        public WifiAccessPointRule()
        {
            // Every new rule gets its own Guid, which CompareTo uses for ordering.
            Guid = Guid.NewGuid();
            // The default MAC list holds one host of type All, so a new rule starts with a single
            // all-hosts entry.
            Host wildhost = new Host("0.0.0.0/0");
            wildhost.Type = DalsaVio.VelraBex.Types.HostConfiguration.Enums.EHostType.All;
            MacAddress.Add(wildhost);
        }

        public WifiAccessPointRule(WifiAccessPointRule wifiAccessPointRule)
            : base(wifiAccessPointRule)
        {
            // A copy gets a new Guid rather than the source's, so Clone never yields a rule that
            // compares equal by Guid.
            Guid = Guid.NewGuid();
            if (wifiAccessPointRule != null)
            {
                // Copying ParentCollection lets the effective state override reach the copy before
                // it is added anywhere.
                ParentCollection = wifiAccessPointRule.ParentCollection;
                
                Action = wifiAccessPointRule.Action;
                // The copy gets its own host collection built from the source list, so adding or
                // removing hosts on one rule does not change the other's list.
                MacAddress = new HostCollection(wifiAccessPointRule.MacAddress);
                Ssid = wifiAccessPointRule.Ssid;
                Lid1 = wifiAccessPointRule.Lid1;
                ParentGroup = wifiAccessPointRule.ParentGroup;
            }
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Attributes are filled first, then the log setting and the MAC list are read from
            // their own child XML.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(Lid1, node);
            XmlUtils.CallFromXmlFor(MacAddress, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The Ssid attribute is written only when it is non-empty; the log setting and the MAC
            // list then follow as child elements.
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Rank", Rank, w);
            XmlUtils.WriteAttribute(this, "Rid", Rid, w);
            XmlUtils.WriteAttribute(this, "Action", Action, w);
            if (!string.IsNullOrEmpty(Ssid))
                XmlUtils.WriteAttribute(this, "Ssid", Ssid, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            Lid1.ToXml(w);
            MacAddress.ToXml(w);
        }

        public override int CompareTo(Rule rule)
        {
            if (null == rule)
                throw new ArgumentNullException("rule");
            // Rules are ordered only by Guid, not by Rank or content, and a null argument throws.
            return Guid.CompareTo(rule.Guid);
        }

        public override Rule Clone()
        {
            // Clone goes through the copy constructor, so the clone has a new Guid and a separate
            // MAC list.
            return new WifiAccessPointRule(this);
        }
    }
}
