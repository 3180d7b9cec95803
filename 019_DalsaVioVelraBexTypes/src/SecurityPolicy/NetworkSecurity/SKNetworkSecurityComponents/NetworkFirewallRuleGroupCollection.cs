/*
 * Serializes a group collection of firewall rule collections to configuration XML and keeps group
 * membership consistent. ToXmlCallBack writes the base output first, then an "implicit" element
 * holding five fixed rules built by ImplicitToConfXml, then an "explicit" element filled from the
 * rules gathered out of the groups. Add passes items to the base collection and sets
 * ParentRuleGroup on items that are NetworkFirewallRuleCollection. Remove empties a group rule by
 * rule before dropping it from the underlying list. The three constants are used only when
 * building the implicit rules.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    /// <summary>
    /// Store a collection of rule groups for firewall purpose
    /// </summary>
    #region SuppressMessages
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    #endregion
    public class NetworkFirewallRuleGroupCollection : RuleGroupCollection
    {
        #region Constants
        /// <summary>
        /// IP port value used for implicit rules
        /// </summary>
        private const int ImplicitRuleIpPort = 6;

        /// <summary>
        /// ARP port value used for implicit rules
        /// </summary>
        private const int ImplicitRuleArpPort = 0x0806;

        /// <summary>
        /// Ethernet port value used for implicit rules
        /// </summary>
        private const int ImplicitRuleEthernetPort = 0x0800;
        #endregion

        #region Properties
        /// <summary>
        /// Saved last removed rule, used for rule grouping
        /// </summary>
        public Rule LastRemoved { get; set; }

        /// <summary>
        /// Getter and setter for Parent
        /// </summary>
        [SkyDiffBrowsable(false)]
        [System.ComponentModel.Browsable(false)]
        public SKNetworkSecurity ParentNetworkSecurity { get; set; }
        #endregion

        #region Create-Destroy
        /// <summary>
        /// Class constructor
        /// </summary>
        public NetworkFirewallRuleGroupCollection()
        {
            // Nothing in this class sets LastRemoved after construction; it changes only through
            // its public setter.
            LastRemoved = null;
        }
        #endregion

        #region Public calls
        #region Operations
        /// <summary>
        /// add an object in a collection
        /// </summary>
        /// <param name="value">object to add</param>
        public override void Add(object value)
        {
            // The item goes to the base collection first, so items of any other type are still
            // passed on, just without the parent wiring below.
            base.Add(value);
            NetworkFirewallRuleCollection ruleCollection = value as NetworkFirewallRuleCollection;
            // Only NetworkFirewallRuleCollection items get ParentRuleGroup assigned.
            if (ruleCollection != null)
            {
                ruleCollection.ParentRuleGroup = ruleCollection;
            }
        }

        /// <summary>
        /// Remove rule group
        /// </summary>
        public override void Remove(object value)
        {
            NetworkFirewallRuleCollection ruleCollection = value as NetworkFirewallRuleCollection;
            // Any value that is not a NetworkFirewallRuleCollection raises ArgumentNullException
            // here, not just null, and nothing is removed.
            if (ruleCollection == null)
            {
                throw new ArgumentNullException("value");
            }
            // The rules are copied into a separate list first, so that ruleCollection.Remove in
            // the second loop does not change the collection being enumerated.
            List<NetworkFirewallRule> rules = new List<NetworkFirewallRule>();
            foreach (NetworkFirewallRule rule in ruleCollection)
            {
                rules.Add(rule);
            }
            foreach (NetworkFirewallRule rule in rules)
            {
                // Each rule goes through the collection's own Remove; the Clear below then only
                // empties whatever is left.
                ruleCollection.Remove(rule);
            }
            // The group is taken out of the inner List directly rather than through this override,
            // so the method does not call itself again.
            List.Remove(ruleCollection);
            ruleCollection.Clear();
            ruleCollection = null;
        }
        #endregion

        #region ConfXML
        /// <summary>
        /// write in a xml textwriter
        /// </summary>
        /// <param name="sender">mandatory sender parameter</param>
        /// <param name="w">xml textwriter</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            if (w == null)
            {
                throw new ArgumentNullException("w");
            }
            // The output order is base content, then implicit, then explicit; the null check above
            // runs before any of it is written.
            base.ToXmlCallBack(sender, w);
            w.WriteStartElement("implicit");
            // The implicit rules come from constants and server settings, not from this
            // collection's contents.
            ImplicitToConfXml(w);
            w.WriteEndElement();
            w.WriteStartElement("explicit");
            // GetAllRules gathers the groups' rules into one NetworkFirewallRuleCollection, whose
            // ExplicitToConfXml writes them inside the explicit element.
            GetAllRules<NetworkFirewallRuleCollection>().ExplicitToConfXml(w);
            w.WriteEndElement();
        }
        #endregion

        #region Private calls
        #region Operations
        /// <summary>
        /// Computes additional firewall rules to add
        /// </summary>
        /// <param name="w">xml textwriter</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void ImplicitToConfXml(XmlTextWriter w)
        {
            // Any exception is logged to the log file and not rethrown; rules after the failing
            // one are skipped, so the implicit element keeps only the rules written so far.
            try
            {
                // Outbound (Direction 2) stateful accept rule with DefaultSecuredPort as
                // destination; because it is stateful, WriteDevice emits no device element and the
                // direction is written as state1 instead.
                NetworkFirewallRuleLite nfwr = new NetworkFirewallRuleLite
                {
                    Action = EFirewallAction.Accept,
                    Stateful = true,
                    Direction = 2, /*dir_out */
                    OverEthernet = new Ports.Port(ImplicitRuleEthernetPort, -1),
                    OverIP = new Ports.Port(ImplicitRuleIpPort, -1),
                    PortDst = new Ports.Port(ServerConfiguration.SKServer.DefaultSecuredPort, -1),
                };
                nfwr.ToConfXml(w);

                // Same outbound rule for the DefaultSecuredPortLogs destination.
                nfwr = new NetworkFirewallRuleLite
                {
                    Action = EFirewallAction.Accept,
                    Stateful = true,
                    Direction = 2, /*dir_out */
                    OverEthernet = new Ports.Port(ImplicitRuleEthernetPort, -1),
                    OverIP = new Ports.Port(ImplicitRuleIpPort, -1),
                    PortDst = new Ports.Port(ServerConfiguration.SKServer.DefaultSecuredPortLogs, -1),
                };
                nfwr.ToConfXml(w);

                // Same outbound rule for the DefaultUnsecuredPort destination.
                nfwr = new NetworkFirewallRuleLite
                {
                    Action = EFirewallAction.Accept,
                    Stateful = true,
                    Direction = 2, /* dir_out */
                    OverEthernet = new Ports.Port(ImplicitRuleEthernetPort, -1),
                    OverIP = new Ports.Port(ImplicitRuleIpPort, -1),
                    PortDst = new Ports.Port(ServerConfiguration.SKServer.DefaultUnsecuredPort, -1),
                };
                nfwr.ToConfXml(w);

                // Inbound (Direction 1) counterpart that matches DefaultUnsecuredPort as the
                // source port rather than the destination.
                nfwr = new NetworkFirewallRuleLite
                {
                    Action = EFirewallAction.Accept,
                    Stateful = true,
                    Direction = 1, /* dir_in */
                    OverEthernet = new Ports.Port(ImplicitRuleEthernetPort, -1),
                    OverIP = new Ports.Port(ImplicitRuleIpPort, -1),
                    PortSource = new Ports.Port(ServerConfiguration.SKServer.DefaultUnsecuredPort, -1),
                };
                nfwr.ToConfXml(w);

                // Write authorize arp rule
                nfwr = new NetworkFirewallRuleLite
                {
                    Action = EFirewallAction.Accept,
                    Stateful = false,
                    Direction = 0, /* dir_undefined */
                    OverEthernet = new Ports.Port(ImplicitRuleArpPort, -1),
                };
                // Direction 0 gets no device element, and with no addresses, IP protocol or ports
                // set, what this rule writes depends only on OverEthernet.
                nfwr.ToConfXml(w);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The type
        /// </summary>
        public override Type Type
        {
            // Reports NetworkFirewallRuleCollection as the element type of this collection.
            get { return typeof(NetworkFirewallRuleCollection); }
        }
        #endregion
        #endregion
        #endregion
    }
}
