/*
 * Defines a network firewall rule: its action, direction, stateful flag, MAC, IP, encapsulation
 * and port collections, and how it is shown, edited, saved and compared. Attributes on each
 * property supply the localized name, rank, converter and editor used to display and edit that
 * value. FromXml and ToXmlCallBack read and write the same collections in the same order.
 * EffectiveState and StateOverridden walk up ParentCollection to the enclosing network security
 * settings, which can force the rule off. Cloning goes through the copy constructor, and identity
 * comes only from Guid, so a clone is never equal to its source.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using _Utils;
    using CommonConfiguration.Enums;
    using CommonConfiguration.Rules;
    using HostConfiguration;
    using HostConfiguration.Editors;
    using RuleUtilities;
    using SecurityPolicy.NetworkSecurity.Ports;
    using SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;

    /// <summary>
    /// Both IEquatable and CompareTo use only Guid, so two rules with identical settings but
    /// different Guids are neither equal nor ordered as the same.
    /// </summary>
    public class NetworkFirewallRule : Rule, IEquatable<NetworkFirewallRule>
    {
        /// <summary>
        /// Starts as a fresh RuleLid, so Lid1 is non-null and both XML methods can call into it
        /// without a null check.
        /// </summary>
        private RuleLid _lid1 = new RuleLid();
        private EFirewallAction _Action;
        /// <summary>
        /// A rule built by the default or named constructor starts as Output until Direction is set
        /// or read from XML.
        /// </summary>
        private EFirewallDirection _Direction = EFirewallDirection.Output;
        /// <summary>
        /// Every collection field starts as an empty instance, not null, so serialization and the
        /// copy constructor can use them directly.
        /// </summary>
        private IPDSTHostCollection _IPDST = new IPDSTHostCollection();
        private IPSRCHostCollection _IPSRC = new IPSRCHostCollection();
        private MACDSTHostCollection _MACDST = new MACDSTHostCollection();
        private MACSRCHostCollection _MACSRC = new MACSRCHostCollection();
        private OverEthernetCollection _OverEthernet = new OverEthernetCollection();
        private OverIPCollection _OverIp = new OverIPCollection();
        private DstPortCollection _portDst = new DstPortCollection();
        private SourcePortCollection _PortSRC = new SourcePortCollection();
        /// <summary>
        /// Stateful starts Off until it is set or loaded.
        /// </summary>
        private EOnOff _stateful = EOnOff.Off;
        /// <summary>
        /// Each new rule gets its own Guid, which is its only identity for Equals and CompareTo.
        /// </summary>
        public NetworkFirewallRule()
        {
            this.Guid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Calls base(sourceRule) before the body runs, so the base class copy happens first and
        /// the assignments here overwrite or add to it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public NetworkFirewallRule(NetworkFirewallRule sourceRule) : base(sourceRule)
        {
            // Gives the copy a new Guid rather than the source's, so the copy and the source
            // compare as different rules.
            this.Guid = System.Guid.NewGuid();
            // A null source passes through base(null) and then leaves every field at its default,
            // with only the new Guid set.
            if (sourceRule != null)
            {
                // ParentCollection is shared by reference, so the copy's EffectiveState and
                // StateOverridden see the same parent settings as the source.
                this.ParentCollection = sourceRule.ParentCollection;
                this.State = sourceRule.State;
                this.Action = sourceRule.Action;
                this.Direction = sourceRule.Direction;
                // Each collection is rebuilt with its own copy constructor, so the copy holds new
                // collection objects rather than the source's references.
                this.OverEthernet = new OverEthernetCollection(sourceRule.OverEthernet);
                this.MACSRC = new MACSRCHostCollection(sourceRule.MACSRC);
                this.MACDST = new MACDSTHostCollection(sourceRule.MACDST);
                this.OverIp = new OverIPCollection(sourceRule.OverIp);
                this.Stateful = sourceRule.Stateful;
                this.IPSRC = new IPSRCHostCollection(sourceRule.IPSRC);
                this.IPDST = new IPDSTHostCollection(sourceRule.IPDST);
                this.PortSRC = new SourcePortCollection(sourceRule.PortSRC);
                this.PortDST = new DstPortCollection(sourceRule.PortDST);
                // Lid1 is rebuilt from the source's RuleLid in the same way as the collections.
                this.Lid1 = new RuleLid(sourceRule.Lid1);
                this.Name = sourceRule.Name;
                // ParentGroup is assigned by reference, like ParentCollection.
                this.ParentGroup = sourceRule.ParentGroup;
            }
        }

        /// <summary>
        /// Builds a named rule under a given collection; every field not set here keeps its
        /// initializer default, such as Output and Off.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public NetworkFirewallRule(string name, RuleCollection parentRuleGroup, string description)
        {
            // Name, parent and description are set after the Guid, and no collection is touched,
            // so all of them stay empty.
            this.Guid = System.Guid.NewGuid();
            this.Name = name;
            this.ParentCollection = parentRuleGroup;
            this.Description = description;
        }

        [LocalizableName("__g_column_log__")]
        [Rank(15)]
        [TypeConverter(typeof(RuleLidTypeConverter))]
        [Editor(typeof(RuleLidTypeEditor), typeof(UITypeEditor))]
        public RuleLid Lid1
        {
            get
            {
                return this._lid1;
            }
            set
            {
                this._lid1 = value;
            }
        }

        [EnumDisplayControl(new[] { "generic_notification_pass", "generic_notification_denied" }, typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableName("__g_column_action__")]
        [Rank(2)]
        [LocalizableEnumTypeConverter(new[] { "Accept", "Block" }, typeof(EFirewallAction), typeof(GenericEnumTypeConverter))]
        public EFirewallAction Action
        {
            get
            {
                return this._Action;
            }
            set
            {
                this._Action = value;
            }
        }

        /// <summary>
        /// The two images and the labels "Incoming" and "Outgoing" are passed as arrays, paired
        /// with the EFirewallDirection values by the display control and converter.
        /// </summary>
        [EnumDisplayControl(new[] { "generic_navigation_arrow_left", "generic_navigation_arrow_right" }, typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableName("__g_column_direction__")]
        [Rank(3)]
        [LocalizableEnumTypeConverter(new[] { "Incoming", "Outgoing" }, typeof(EFirewallDirection), typeof(GenericEnumTypeConverter))]
        public EFirewallDirection Direction
        {
            get
            {
                return this._Direction;
            }
            set
            {
                this._Direction = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MACSRC")]
        [TypeConverter(typeof(MACSRCHostCollectionTypeConverter))]
        [Editor(typeof(HostCollectionTypeEditorMAC), typeof(UITypeEditor))]
        [LocalizableName("__g_column_localmac__")]
        [Rank(4)]
        public MACSRCHostCollection MACSRC
        {
            get
            {
                return this._MACSRC;
            }
            set
            {
                this._MACSRC = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MACDST")]
        [TypeConverter(typeof(MACDSTHostCollectionTypeConverter))]
        [Editor(typeof(HostCollectionTypeEditorMAC), typeof(UITypeEditor))]
        [LocalizableName("__g_column_remotemac__")]
        [Rank(5)]
        public MACDSTHostCollection MACDST
        {
            get
            {
                return this._MACDST;
            }
            set
            {
                this._MACDST = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [TypeConverter(typeof(OverEthernetCollectionTypeConverter))]
        [Editor(typeof(OverEthernetTypeEditor), typeof(UITypeEditor))]
        [LocalizableName("__g_column_overethernet__")]
        [Rank(6)]
        public OverEthernetCollection OverEthernet
        {
            get
            {
                return this._OverEthernet;
            }
            set
            {
                this._OverEthernet = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "IPSRC")]
        [TypeConverter(typeof(IPSRCHostCollectionTypeConverter))]
        [Editor(typeof(HostCollectionTypeEditorIP), typeof(UITypeEditor))]
        [LocalizableName("__g_column_localip__")]
        [Rank(7)]
        public IPSRCHostCollection IPSRC
        {
            get
            {
                return this._IPSRC;
            }
            set
            {
                this._IPSRC = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "IPDST")]
        [TypeConverter(typeof(IPDSTHostCollectionTypeConverter))]
        [Editor(typeof(HostCollectionTypeEditorIP), typeof(UITypeEditor))]
        [LocalizableName("__g_column_remoteip__")]
        [Rank(8)]
        public IPDSTHostCollection IPDST
        {
            get
            {
                return this._IPDST;
            }
            set
            {
                this._IPDST = value;
            }
        }

        /// <summary>
        /// OverIp has no Editor attribute, unlike the other collection properties, so only its
        /// converter and display control shape how it is shown.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ip")]
        [EnumDisplayControl(null, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(OverIPCollectionTypeConverter))]
        [LocalizableName("__g_column_overip__")]
        [Rank(9)]
        public OverIPCollection OverIp
        {
            get
            {
                return this._OverIp;
            }
            set
            {
                this._OverIp = value;
            }
        }

        [EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableEnumTypeConverter(new[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_stateful__")]
        [Rank(10)]
        public EOnOff Stateful
        {
            get
            {
                return this._stateful;
            }
            set
            {
                this._stateful = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SRC")]
        [TypeConverter(typeof(SourcePortCollectionTypeConverter))]
        [Editor(typeof(PortsTypeEditor), typeof(UITypeEditor))]
        [LocalizableName("__g_column_local__")]
        [Rank(11)]
        public SourcePortCollection PortSRC
        {
            get
            {
                return this._PortSRC;
            }
            set
            {
                this._PortSRC = value;
            }
        }

        /// <summary>
        /// Type reads and writes the same _PortSRC field as PortSRC, only shown through an ICMP
        /// type converter; setting Type replaces PortSRC too. Because it has no LocalizableName or
        /// Rank, it carries none of the column metadata the other properties have.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [EnumDisplayControl(null, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(ICMPTypeTypeConverter))]
        public SourcePortCollection Type
        {
            get
            {
                return this._PortSRC;
            }
            set
            {
                this._PortSRC = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DST")]
        [TypeConverter(typeof(DstPortCollectionTypeConverter))]
        [Editor(typeof(PortsTypeEditor), typeof(UITypeEditor))]
        [LocalizableName("__g_column_remote__")]
        [Rank(12)]
        public DstPortCollection PortDST
        {
            get
            {
                return this._portDst;
            }
            set
            {
                this._portDst = value;
            }
        }

        /// <summary>
        /// Code is a second view of _portDst, the field behind PortDST, shown with an ICMP code
        /// converter; assigning either property changes both.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [EnumDisplayControl(null, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(ICMPCodeTypeConverter))]
        public DstPortCollection Code
        {
            get
            {
                return this._portDst;
            }
            set
            {
                this._portDst = value;
            }
        }

        /// <summary>
        /// Reports the rule as Disabled whenever the enclosing network security settings have
        /// ThorState Disabled, and otherwise falls back to the base state.
        /// </summary>
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EEnableState), ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnableState), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_state__")]
        [Rank(1)]
        public override EEnableState EffectiveState
        {
            get
            {
                // The chain is rule to NetworkFirewallRuleCollection to
                // NetworkFirewallRuleGroupCollection to ParentNetworkSecurity to
                // GeneralNetworkActivityProtectionSettings. If any link is missing or of another
                // type, the check is skipped and the base value is returned.
                var collection = ParentCollection as NetworkFirewallRuleCollection;
                if (collection != null)
                {
                    var ruleGroupCollection = collection.ParentCollection as NetworkFirewallRuleGroupCollection;
                    // Example: with ThorState Disabled, a rule whose base state is Enabled still
                    // reads Disabled here. With ThorState Enabled, it reads whatever the base
                    // class returns.
                    if (ruleGroupCollection != null && ruleGroupCollection.ParentNetworkSecurity != null
                        && ruleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings != null
                        && ruleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled)
                        return EEnableState.Disabled;
                }
                return base.EffectiveState;
            }
            set
            {
                // The setter always passes the value to the base class, even when the getter is
                // forcing Disabled. A value set then only shows once ThorState is no longer
                // Disabled.
                base.EffectiveState = value;
            }
        }

        /// <summary>
        /// Hidden from both browsing attributes, so it is not shown as an editable property.
        /// </summary>
        [SkyDiffBrowsable(false)]
        [Browsable(false)]
        public override bool StateOverridden
        {
            get
            {
                // Uses the same parent chain and ThorState test as EffectiveState, so the two
                // agree: when the getter there forces Disabled, this one returns true.
                var collection = ParentCollection as NetworkFirewallRuleCollection;
                if (collection != null)
                {
                    var ruleGroupCollection = collection.ParentCollection as NetworkFirewallRuleGroupCollection;
                    if (ruleGroupCollection != null && ruleGroupCollection.ParentNetworkSecurity != null
                        && ruleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings != null
                        && ruleGroupCollection.ParentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled)
                        return true;
                }
                // Without a disabling ThorState higher up, the answer is left to the base class.
                return base.StateOverridden;
            }
        }

        /// <summary>
        /// Fills the rule's own values from the node first, then lets Lid1 and each collection read
        /// its part of the same node. Type and Code are not read separately, because they share
        /// fields with PortSRC and PortDST.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Must run before the collection reads, so values it sets on this object do not
            // overwrite what the collections load afterwards.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.Lid1, node);
            XmlUtils.CallFromXmlFor(this.MACSRC, node);
            XmlUtils.CallFromXmlFor(this.MACDST, node);
            XmlUtils.CallFromXmlFor(this.OverEthernet, node);
            XmlUtils.CallFromXmlFor(this.IPSRC, node);
            XmlUtils.CallFromXmlFor(this.IPDST, node);
            XmlUtils.CallFromXmlFor(this.OverIp, node);
            XmlUtils.CallFromXmlFor(this.PortSRC, node);
            XmlUtils.CallFromXmlFor(this.PortDST, node);
        }

        /// <summary>
        /// Writes every scalar attribute before any child output. XmlTextWriter only accepts
        /// attributes on an element before its content starts, so moving an attribute below the
        /// ToXml calls would fail at write time.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Rank", this.Rank, w);
            XmlUtils.WriteAttribute(this, "Rid", this.Rid, w);
            XmlUtils.WriteAttribute(this, "State", this.State, w);
            XmlUtils.WriteAttribute(this, "Stateful", this.Stateful, w);
            XmlUtils.WriteAttribute(this, "Action", this.Action, w);
            XmlUtils.WriteAttribute(this, "Direction", this.Direction, w);
            XmlUtils.WriteAttribute(this, "Description", this.Description, w);
            XmlUtils.WriteAttribute(this, "Guid", this.Guid, w);
            // The children are written in the same order FromXml reads them: Lid1, MACSRC, MACDST,
            // OverEthernet, IPSRC, IPDST, OverIp, PortSRC, PortDST.
            this.Lid1.ToXml(w);
            this.MACSRC.ToXml(w);
            this.MACDST.ToXml(w);
            this.OverEthernet.ToXml(w);
            this.IPSRC.ToXml(w);
            this.IPDST.ToXml(w);
            this.OverIp.ToXml(w);
            this.PortSRC.ToXml(w);
            this.PortDST.ToXml(w);
        }

        /// <summary>
        /// Orders rules by Guid, not by Rank, so sorting by this method gives an order unrelated to
        /// the rule's displayed position. A null argument throws rather than sorting first or last.
        /// </summary>
        public override int CompareTo(Rule rule)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
            return this.Guid.CompareTo(rule.Guid);
        }

        /// <summary>
        /// Returns false for null and otherwise compares only Guid. A rule made by Clone has a new
        /// Guid, so it is never equal to its source even when all settings match.
        /// </summary>
        public bool Equals(NetworkFirewallRule other)
        {
            if (other == null)
                return false;
            return this.Guid.Equals(other.Guid);
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new Guid, new collection objects
        /// and the source's parent references.
        /// </summary>
        public override Rule Clone()
        {
            return new NetworkFirewallRule(this);
        }
    }
}
