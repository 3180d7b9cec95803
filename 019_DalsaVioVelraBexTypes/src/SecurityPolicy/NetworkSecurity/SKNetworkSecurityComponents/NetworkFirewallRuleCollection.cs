/*
 * Holds a named, enabled or disabled group of network firewall rules, writes it to XML, and
 * flattens its rules into flat NetworkFirewallRuleLite records. Unpack clears one shared list and
 * passes each enabled rule down a chain of steps: MAC source, MAC destination, protocol over
 * Ethernet, IP source, IP destination, protocol over IP, source port, then destination port. Each
 * step sets one field on a single reused lite object, calls the next step, then resets that field
 * to null. The end of each path appends a copy, so the output is the cross product of the
 * non-empty lists. Each step logs its exceptions and goes on with the next item. Add and FromXml
 * keep every rule's ParentGroup pointing at this group.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Collections.Generic;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CodeItems;
using DalsaVio.Extensions.Enumerable;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    /// <summary>
    /// Collection of <see cref="NetworkFirewallRule"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    [ImageNameAttribute("generic_network_firewall")]
    public sealed class NetworkFirewallRuleCollection : RuleCollection, IGroup
    {
        /// <summary>
        /// Always empty, so this group supplies no default name for new rules.
        /// </summary>
        public string DefaultRuleName
        {
            get { return string.Empty; }
        }

        [LocalizableName("__g_column_group__")]
        public string Name { get; set; }

        public Guid Guid { get; set; }

        /// <summary>
        /// Used by StateColor for the Enabled state; DisabledColor below is used for Disabled.
        /// </summary>
        [Browsable(false)]
        private static Color EnabledColor = Colors.OK;

        [Browsable(false)]
        private static Color DisabledColor = Colors.Failure;
        /// <summary>
        /// An array list that will contains the depacked rules
        /// </summary>
        private ArrayList _depackedrules = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkFirewallRuleCollection"/> class.
        /// </summary>
        public NetworkFirewallRuleCollection()
        {
            // Name starts as an empty string rather than null, so ToString and the Name attribute
            // written by ToXmlCallBack get an empty value.
            Name = string.Empty;
            // Each new group gets a fresh Guid, and Equals compares groups only by this Guid.
            Guid = Guid.NewGuid();
        }

        #region Copy constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkFirewallRuleCollection"/> class with a given <see cref="NetworkFirewallRuleCollection"/>.
        /// </summary>
        /// <param name="networkFirewallRuleCollection">A <see cref="NetworkFirewallRuleCollection"/>.</param>
        public NetworkFirewallRuleCollection(NetworkFirewallRuleCollection networkFirewallRuleCollection)
        {
            // A copy always gets its own Guid, so the copy and its source are not equal under
            // Equals.
            Guid = Guid.NewGuid();
            if (networkFirewallRuleCollection == null)
            {
                throw new ArgumentNullException("networkFirewallRuleCollection");
            }
            Name = networkFirewallRuleCollection.Name;
            State = networkFirewallRuleCollection.State;
            // Each rule is rebuilt through the NetworkFirewallRule copy constructor and reparented
            // to this group; Add still rejects any copy whose Guid is already present in Rules.
            foreach (NetworkFirewallRule rule in networkFirewallRuleCollection)
            {
                NetworkFirewallRule r = new NetworkFirewallRule(rule);
                r.ParentGroup = this;
                Add(r);
            }
        }

        #endregion

        /// <summary>
        /// Exposes this same instance as an XmlGenerableCollection and is hidden from property
        /// browsing.
        /// </summary>
        [LocalizableCategory("Rules")]
        [Browsable(false)]
        public XmlGenerableCollection EventLoggerListAccessor
        {
            get { return this; }
        }

        /// <summary>
        /// Reports NetworkFirewallRule as the element type of this collection.
        /// </summary>
        public override Type Type
        {
            get { return typeof(NetworkFirewallRule); }
        }

        public static bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a new rule to the collection.
        /// </summary>
        /// <param name="value">The rule object to add.</param>
        public override void Add(object value)
        {
            // A value that is not a Rule is reported with ArgumentNullException, the same as a
            // null value.
            Rule rule = value as Rule;
            if (rule == null)
            {
                throw new ArgumentNullException("value");
            }
            // Duplicates are found by Guid through a linear scan of Rules, so adding the same rule
            // twice throws instead of storing it twice.
            if (Rules.Any(r => r.Guid == rule.Guid))
            {
                throw new ArgumentException(Messages.GetString("Duplicate_Rule", true), "value");
            }
            base.Add(value);
            // ParentGroup is set only after base.Add succeeds, so a rejected rule keeps its old
            // parent.
            rule.ParentGroup = this;
        }

        /// <summary>   Copies the specified array. </summary>
        /// <param name="array">    [in,out] The array. </param>
        /// <param name="index">    Zero-based index of the. </param>
        public void CopyTo(NetworkFirewallRule[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        /// <summary>
        /// Determines whether an <see cref="NetworkFirewallRuleCollection"/> contains a specific element.
        /// </summary>
        /// <param name="item">An <see cref="NetworkFirewallRule"/> object to locate in the array.</param>
        /// <returns>
        /// true if item is found in the <see cref="NetworkFirewallRuleCollection"/>; otherwise, false.
        /// </returns>
        public bool Contains(NetworkFirewallRule item)
        {
            // The lookup goes through the underlying List, so a match depends on how
            // NetworkFirewallRule defines equality.
            return (List.Contains(item));
        }

        public EEnableState State { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [Browsable(false)]
        public IGroupCollection ParentCollection { get; set; }

        public RuleCollection RuleCollection
        {
            get { return this; }
        }

        [Browsable(false)]
        public Color StateColor
        {
            get
            {
                // Disabled maps to the failure color and Enabled to the OK color; any other state
                // falls back to the normal control text color.
                return State == EEnableState.Disabled ? DisabledColor : (State == EEnableState.Enabled ? EnabledColor : Colors.ControlText);
            }
        }

        /// <summary>
        /// Base attributes are written first, then State, Name and Guid, all on the element that
        /// ToXml has just opened.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void ToXml(XmlTextWriter writer)
        {
            try
            {
                // Nothing is written when there is no writer.
                if ((null == this) || (null == writer))
                {
                    return;
                }
                // The element is named after the runtime type, here NetworkFirewallRuleCollection.
                writer.WriteStartElement(GetType().Name);
                try
                {
                    // A failure while writing attributes is logged, and the child rules are still
                    // written.
                    ToXmlCallBack(this, writer);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex);
                }
                // Each member that implements IXmlGenerable writes its own element; other members
                // are skipped. A failing member is logged, and the loop moves on to the next one.
                foreach (object o in this)
                {
                    try
                    {
                        IXmlGenerable generable = o as IXmlGenerable;
                        if (generable != null)
                        {
                            generable.ToXml(writer);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }
                // Reached even when attributes or children failed, so the start element is closed
                // and the output stays balanced.
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        public override string ToString()
        {
            // With Name "Office", for example, the result is "[Office][Guid: " followed by the
            // Guid and "]".
            return String.Format(CultureInfo.InvariantCulture, "[{0}][Guid: {1}]", Name, Guid);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExplicitToConfXml(XmlTextWriter writer)
        {
            try
            {
                // Unpack rebuilds the shared list on every call, so each export reflects the
                // current rules and states.
                ArrayList rules = Unpack();
                if (rules == null)
                    return;
                // Each lite record writes its own configuration XML; one that fails is logged and
                // the rest are still written.
                foreach (NetworkFirewallRuleLite lite in rules)
                {
                    try
                    {
                        lite.ToConfXml(writer);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ArrayList Unpack()
        {
            // The same list instance is cleared and refilled on every call, so a list returned
            // earlier changes when Unpack runs again.
            _depackedrules.Clear();
            // A disabled group yields an empty list, whatever the states of its rules.
            if (State == EEnableState.Disabled)
                return _depackedrules;
            try
            {
                // One lite object is reused for all rules; only copies taken at the end of each
                // path go into the list. Direction, Action, Rid and Lid are overwritten for each
                // rule. Example: one IP source, two IP destinations, TCP over IP, no source ports
                // and three destination ports give 1×2×3 = 6 entries.
                NetworkFirewallRuleLite i = new NetworkFirewallRuleLite();
                foreach (NetworkFirewallRule rule in List)
                {
                    try
                    {
                        // A rule whose effective state is Disabled produces no entries.
                        if (rule.EffectiveState == EEnableState.Disabled)
                            continue;
                        i.Direction = (int)rule.Direction;
                        i.Action = rule.Action;
                        i.Rid = rule.Rid;
                        i.Lid.Lid = rule.Lid1.Lid;
                        // Starts the chain for this rule; every entry this rule adds is appended
                        // from somewhere below this call.
                        DepackEthernet(rule, i);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return _depackedrules;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackEthernet(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // A null or empty MAC source list adds no fan-out at this step; the walk goes on
                // with MacSource left unset.
                if (null == rule.MACSRC || rule.MACSRC.Count <= 0)
                    DepackMacDst(rule, lite);
                else
                    foreach (DalsaVio.VelraBex.Types.HostConfiguration.Host h in rule.MACSRC)
                    {
                        try
                        {
                            // Set, descend, then reset to null, so the next source or the next
                            // rule does not inherit this host.
                            lite.MacSource = h;
                            DepackMacDst(rule, lite);
                            lite.MacSource = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackMacDst(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // The same pattern as the MAC source step, applied to MAC destinations.
                if (null == rule.MACDST || rule.MACDST.Count <= 0)
                    DepackOverEthernet(rule, lite);
                else
                    foreach (DalsaVio.VelraBex.Types.HostConfiguration.Host h in rule.MACDST)
                    {
                        try
                        {
                            lite.MacDistant = h;
                            DepackOverEthernet(rule, lite);
                            lite.MacDistant = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackOverEthernet(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // Entries are built from the simplified set of protocols over Ethernet.
                PortsCollection simplified = PortsSimplifier.Simplify(rule.OverEthernet);
                // With no Ethernet protocol, one entry is emitted here and the IP-level fields are
                // never reached.
                if (null == simplified || simplified.Count <= 0)
                    _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                else if (OverXXProtocol.IsOverXX(simplified, OverXXProtocol.IP))
                {

                    try
                    {
                        // Only this branch, taken when the set is IP, goes on to IP addresses, the
                        // protocol over IP and ports. OverEthernet holds the IP protocol with -1
                        // and is cleared afterwards.
                        lite.OverEthernet = new Port(OverXXProtocol.IP, -1);
                        DepackIp(rule, lite);
                        lite.OverEthernet = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }
                else
                    foreach (Port p in simplified)
                    {
                        try
                        {
                            // For any other Ethernet protocol set, each protocol becomes one
                            // entry, and the rule's IP fields are ignored.
                            lite.OverEthernet = p;
                            _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                            lite.OverEthernet = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }

            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackIp(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // The same fan-out pattern as the MAC steps, applied to IP sources.
                if (null == rule.IPSRC || rule.IPSRC.Count <= 0)
                    DepackIpDst(rule, lite);
                else
                    foreach (DalsaVio.VelraBex.Types.HostConfiguration.Host h in rule.IPSRC)
                    {
                        try
                        {
                            lite.IPSource = h;
                            DepackIpDst(rule, lite);
                            lite.IPSource = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackIpDst(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // The same fan-out pattern, applied to IP destinations.
                if (null == rule.IPDST || rule.IPDST.Count <= 0)
                    DepackOverIp(rule, lite);
                else
                    foreach (DalsaVio.VelraBex.Types.HostConfiguration.Host h in rule.IPDST)
                    {
                        try
                        {
                            lite.IPDistant = h;
                            DepackOverIp(rule, lite);
                            lite.IPDistant = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackOverIp(NetworkFirewallRule rule, NetworkFirewallRuleLite lite)
        {
            try
            {
                // Entries are built from the simplified set of protocols over IP.
                PortsCollection simplified = PortsSimplifier.Simplify(rule.OverIp);
                // Set for ICMP, TCP and UDP alike; it triggers the port fan-out after the protocol
                // checks.
                bool stopSrcIfIcmp = false;
                // With no IP protocol, one entry is emitted and the ports are ignored.
                if (null == simplified || simplified.Count <= 0)
                    _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                else if (OverXXProtocol.IsOverXX(simplified, OverXXProtocol.ICMP))
                {
                    // For ICMP, TCP or UDP, no entry is added here. The protocol with -1 and the
                    // rule's Stateful flag are set, and the entries come from the port steps
                    // below.
                    lite.OverIP = new Port(OverXXProtocol.ICMP, -1);
                    lite.Stateful = (rule.Stateful == EOnOff.On);
                    stopSrcIfIcmp = true;
                }
                else if (OverXXProtocol.IsOverXX(simplified, OverXXProtocol.TCP))
                {
                    lite.OverIP = new Port(OverXXProtocol.TCP, -1);
                    lite.Stateful = (rule.Stateful == EOnOff.On);
                    stopSrcIfIcmp = true;
                }
                else if (OverXXProtocol.IsOverXX(simplified, OverXXProtocol.UDP))
                {
                    lite.OverIP = new Port(OverXXProtocol.UDP, -1);
                    lite.Stateful = (rule.Stateful == EOnOff.On);
                    stopSrcIfIcmp = true;
                }
                else
                    foreach (Port p in simplified)
                    {
                        try
                        {
                            // For any other IP protocol set, each protocol becomes one entry with
                            // no port fan-out, and Stateful is left unchanged.
                            lite.OverIP = p;
                            _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                            lite.OverIP = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
                if (stopSrcIfIcmp)
                {
                    // The port fan-out adds the entries for this branch. Afterwards OverIP and
                    // Stateful are reset, so sibling IP destinations and later rules start clean.
                    DepackSrc(rule.PortSRC, rule.PortDST, lite);
                    lite.OverIP = null;
                    lite.Stateful = false;
                }
            }

            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DepackSrc(SourcePortCollection src, DstPortCollection dst, NetworkFirewallRuleLite lite)
        {
            try
            {
                // With no source ports, the walk goes straight to the destination ports with
                // PortSource left unset.
                PortsCollection simplified = PortsSimplifier.Simplify(src);
                if (null == simplified || simplified.Count <= 0)
                    DepackDst(dst, lite);
                else
                    foreach (Port p in simplified)
                    {
                        try
                        {
                            lite.PortSource = p;
                            DepackDst(dst, lite);
                            lite.PortSource = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.ShowException(ex);
                        }
                    }
            }

            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        /// <summary>
        /// Has no catch of its own, so an exception here goes to the caller's per-port catch, or to
        /// its outer catch.
        /// </summary>
        private void DepackDst(DstPortCollection dst, NetworkFirewallRuleLite lite)
        {
            PortsCollection simplified = PortsSimplifier.Simplify(dst);
            if (null == simplified || simplified.Count <= 0)
            {
                // With no destination ports, one entry is emitted with PortDst unset; this is the
                // usual end of a path without ports.
                _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                return;
            }

            foreach (Port p in simplified)
            {
                // Each destination port becomes one copied entry, and the field is cleared
                // afterwards.
                lite.PortDst = p;
                _depackedrules.Add(new NetworkFirewallRuleLite(lite));
                lite.PortDst = null;
            }
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            // Rules loaded from XML are reparented to this group, as Add does for rules added
            // directly.
            Rules.ForEach(r => r.ParentGroup = this);
        }

        public bool Equals(IGroup other)
        {
            // A null value or any other IGroup type is never equal; two groups match only by Guid.
            var nfrcOther = other as NetworkFirewallRuleCollection;
            if (nfrcOther == null)
            {
                return false;
            }
            return this.Guid == nfrcOther.Guid;
        }

        public IGroup DeepCopy()
        {
            // The deep copy comes from the copy constructor, so it has a new Guid and is not Equal
            // to this group.
            return new NetworkFirewallRuleCollection(this);
        }
    }
}
