/*
 * Models one network entry of an application rule: a client/server mode, destination IPs, ports,
 * an allow/deny right and a rule state. It plugs into a base class for display, search and copy.
 * It reads and writes its own XML and emits one "socket" element per port through ToConfXml. Init
 * runs at the end of every constructor. It clears printAll on the port collection and calls All on
 * an empty IP collection. Equality and ordering compare state, mode, IPs, ports, right and
 * description. Guid and Rank play no part in them.
 */
using System;
using System.Globalization;
using System.Drawing.Design;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio._Controls;

using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration.Editors;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.TypeEditors;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    [
        SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")
    ]
    public sealed class ApplicationNetworkConf : ApplicationConfBase, IComparable<ApplicationNetworkConf>, IEquatable<ApplicationNetworkConf>
    {
        /// <summary>
        /// Mode starts as Client; the right and the state start at their enums' zero value.
        /// </summary>
        EApplicationNetworkMode _networkMode = EApplicationNetworkMode.Client;
        ENetworkRight _networkRight;
        IPDSTHostCollection _IP = new IPDSTHostCollection();
        PortsCollection _Port = new PortsCollection();
        ERuleState _State;

        [
            LocalizableName("__g_column_networkmode__"),
            Rank(2),
            EnumDisplayControl(typeof(EnumDisplayControl)),
            LocalizableEnumTypeConverter(typeof(GenericEnumTypeConverter),
                                        typeof(EApplicationNetworkMode),
                                       "Client", "Server", "Client and Server")
        ]
        public EApplicationNetworkMode NetworkMode
        {
            get { return _networkMode; }
            set { _networkMode = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [
            TypeConverter(typeof(IPDSTHostCollectionTypeConverter)),
            Editor(typeof(HostCollectionTypeEditorIP), typeof(UITypeEditor)),
            LocalizableName("__g_column_ip__"),
            Rank(3)
        ]
        public IPDSTHostCollection IP
        {
            get { return _IP; }
            set { _IP = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [
            LocalizableName("__g_column_port__"),
            Rank(4),
            TypeConverter(typeof(ApplicationPortTypeConverter)),
            Editor(typeof(ApplicationPortUITypeEditor), typeof(UITypeEditor))
        ] 
        public PortsCollection Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        [
            LocalizableName("__g_column_rights__"),
            Rank(5),
            EnumDisplayControl(typeof(EnumDisplayControl)),
            LocalizableEnumTypeConverter(typeof(GenericEnumTypeConverter),
                                        typeof(ENetworkRight),
                                       "Allowed", "Denied")
        ]
        public ENetworkRight NetworkRight
        {
            get { return _networkRight; }
            set { _networkRight = value; }
        }

        [
            LocalizableName("__g_column_state__"),
            Rank(1),
            EnumDisplayControl(typeof(ERuleState), typeof(EnumDisplayControl), "generic_notification_enabled", "generic_notification_disabled", "policy_control_test"),
            LocalizableEnumTypeConverter(typeof(GenericEnumTypeConverter),
                                        typeof(ERuleState),
                                       "Enabled", "Disabled", "__cnx_state_rulewarning__")
        ]
        public ERuleState State
        {
            get { return _State; }
            set { _State = value; }
        }

        #region SearchFilter

        /// <summary>
        /// An empty filter matches every entry; otherwise only the description and the port text
        /// are searched, and the IPs are not.
        /// </summary>
        internal override bool ContainString(TextBoxSearchArgs filter)
        {
            if (filter.IsNullOrEmpty)
            {
                return true;
            }

            if (filter.Matching(Description))
            {
                return true;
            }

            if (filter.Matching(Port.ToString()))
            {
                return true;
            }

            return false;
        }

        [
            SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")
        ]
        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            try
            {
                // An entry that fails the filter adds no line.
                if (!ContainString(filter))
                {
                    return;
                }

                // The 7 matches the seven items added below; each item names the property that
                // fills that column.
                ListViewLineEx nline = new ListViewLineEx(7, list.Lines, this);
                nline.Items.Add(new ListViewItemEx("Rank", eItemInfo.Normal, false));
                nline.Items.Add(new ListViewItemEx("State", eItemInfo.None, false));
                nline.Items.Add(new ListViewItemEx("NetworkMode", eItemInfo.None, false));
                nline.Items.Add(new ListViewItemEx("IP", eItemInfo.None, false));
                nline.Items.Add(new ListViewItemEx("Port", eItemInfo.None, false));
                nline.Items.Add(new ListViewItemEx("NetworkRight", eItemInfo.None, false));
                nline.Items.Add(new ListViewItemEx("Description", eItemInfo.None, false));
            }
            catch (Exception exp)
            {
                // Any exception is written to the log file and not rethrown, so the list may get a
                // partly built line.
                Logger.Instance.ShowException(exp, Logger.eLogMode.LogFile, false);
            }
        }
        #endregion

        #region Constructors
        protected override void CopyObject(ApplicationConfBase conf)
        {
            base.CopyObject(conf);

            // The explicit cast throws InvalidCastException when conf is another subclass of
            // ApplicationConfBase.
            ApplicationNetworkConf network = (ApplicationNetworkConf)conf;

            _networkMode = network._networkMode;
            _networkRight = network._networkRight;
            _State = network._State;
            // The references are assigned, so after the copy both objects share the same IP and
            // Port collections; the copy constructor builds new ones instead.
            _IP = network._IP;
            _Port = network._Port;
        }

        public override int CompareTo(ApplicationConfBase conf)
        {
            ApplicationNetworkConf other = conf as ApplicationNetworkConf;
            // A conf of another type becomes null, and CompareTo then throws
            // ArgumentNullException.
            return CompareTo(other);
        }

        void Init()
        {
            _Port.printAll = false;
            if (_IP.Count == 0)
            {
                // Only an empty IP collection is touched, so IPs already copied or loaded are
                // kept.
                _IP.All();
            }
        }

        public ApplicationNetworkConf()
            : base()
        {
            Init();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "name")]
        public ApplicationNetworkConf(string name, ApplicationConfBaseCollection collection, Rule parentRule)
            : base(parentRule as ApplicativeRule, collection)
        {
            // The name argument is not used; the parent rule is passed to the base as an
            // ApplicativeRule, which is null for any other Rule type.
            Init();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "port")]
        public ApplicationNetworkConf(EApplicationNetworkMode networkMode, string port, string description, Rule parentRule)
            : base(parentRule, null)
        {
            _networkMode = networkMode;
            // Replaces the default port collection with one holding the single port built from the
            // given string.
            _Port = new PortsCollection();
            _Port.Add(new Port(port));
            _Description = description;
            Init();
        }

        public ApplicationNetworkConf(ApplicationNetworkConf from, ApplicationConfBaseCollection collection)
            : base(from, collection)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            // Keeps the source's Guid, so the copy identifies the same entry.
            Guid = from.Guid;
            _networkMode = from._networkMode;
            _networkRight = from._networkRight;
            
            // Fresh collections built from the source, so later edits to the copy's IPs or ports
            // leave the source alone.
            _IP = new IPDSTHostCollection(from._IP);
            _Port = new PortsCollection(from._Port);

            Rank = from.Rank;
            State = from.State;

            Init();
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            // After the base reads this entry, the IP collection is filled from the same node.
            XmlUtils.CallFromXmlFor(IP, node);
        }
        #endregion

        #region IXmlGenerable Members
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            ApplicationNetworkConf network = sender as ApplicationNetworkConf;

            // Guid and Rank come from this object; the other values are read from the sender cast
            // to ApplicationNetworkConf.
            XmlUtils.WriteAttribute(sender, "Guid", Guid, w);
            XmlUtils.WriteAttribute(sender, "Rank", Rank, w);
            XmlUtils.WriteAttribute(sender, "NetworkMode", network.NetworkMode, w);
            XmlUtils.WriteAttribute(sender, "Port", network.Port, w);
            XmlUtils.WriteAttribute(sender, "NetworkRight", network.NetworkRight, w);
            XmlUtils.WriteAttribute(sender, "Description", network.Description, w);
            XmlUtils.WriteAttribute(sender, "State", network.State, w);

            // The IP collection is written after the attributes, as nested content of the same
            // element.
            IP.ToXml(w);
        }

        private string GetFormatedValue()
        {
            // Maps the mode to the text used in the "value" attribute; for example ClientAndServer
            // gives "client, server", and an unknown value gives an empty string.
            switch (_networkMode)
            {
                case EApplicationNetworkMode.Server:
                    return "server";
                case EApplicationNetworkMode.Client:
                    return "client";
                case EApplicationNetworkMode.ClientAndServer:
                    return "client, server";
                default:
                    return "";
            }
        }
        #endregion

        #region ConfXml Members
        public void ToConfXml(XmlWriter writer, uint rid, RuleLid lid)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (lid == null)
            {
                throw new ArgumentNullException("lid");
            }

            // A disabled entry writes nothing at all.
            if (State == ERuleState.Disabled)
            {
                return;
            }

            // One socket element per port, each repeating the same value, rid and lid; an empty
            // port collection writes nothing.
            foreach (Port port in Port)
            {
                writer.WriteStartElement("socket");
                string value = GetFormatedValue();

                if (_networkRight == ENetworkRight.Deny)
                {
                    // A denied right prefixes the mode text with a minus sign; for example Deny
                    // with Server gives "-server".
                    value = String.Format(CultureInfo.InvariantCulture, "-{0}", value);
                }

                writer.WriteAttributeString("", "value", "", value);
                writer.WriteAttributeString("", "port", "", port.Name);
                // The invariant culture keeps the numbers free of culture-specific formatting.
                writer.WriteAttributeString("", "rid", "", rid.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("", "lid", "", lid.Lid.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
        }
        #endregion

        #region IEquitable and IComparable Members
        public int CompareTo(ApplicationNetworkConf other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            bool stateEquals = State == other.State;
            bool modeEquals = NetworkMode == other.NetworkMode;
            bool associationsEquals = _IP.Equals(other._IP);
            bool portEquals = _Port.Equals(other._Port);
            bool rightEquals = NetworkRight == other.NetworkRight;
            bool descEquals = Description == other.Description;

            // Returns 0 only when all six fields match; otherwise the first field that differs, in
            // the order state, mode, IPs, ports, right, description, decides the sign.
            if (portEquals && associationsEquals && modeEquals && stateEquals && rightEquals && descEquals)
            {
                return 0;
            }
            else if (!stateEquals)
            {
                return State.CompareTo(other.State);
            }
            else if (!modeEquals)
            {
                return NetworkMode.CompareTo(other.NetworkMode);
            }
            else if (!associationsEquals)
            {
                // IPs and ports are ordered by their text, compared with an ordinal test that
                // ignores case.
                return String.Compare(_IP.ToString(), other._IP.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            else if (!portEquals)
            {
                return String.Compare(Port.ToString(), other.Port.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            else if (!rightEquals)
            {
                return NetworkRight.CompareTo(other.NetworkRight);
            }
            else
            {
                return String.Compare(Description, other.Description, StringComparison.OrdinalIgnoreCase);
            }
        }

        public override bool Equals(string fileName)
        {
            // Compares the given string with the text of the whole port collection.
            return fileName == Port.ToString();
        }

        public override bool Equals(ApplicationConfBase conf)
        {
            return Equals(conf as ApplicationNetworkConf);
        }

        public bool Equals(ApplicationNetworkConf other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality uses the same six fields as CompareTo, so entries with different Guids or
            // Ranks can still be equal.
            return CompareTo(other) == 0;
        }
        #endregion

        public override string ToString()
        {
            // Rank 3 gives "[3]" followed by the port text in a second pair of brackets.
            return String.Format(CultureInfo.InvariantCulture, "[{0}][{1}]", Rank.ToString(CultureInfo.InvariantCulture), Port.ToString());
        }
    }
}
