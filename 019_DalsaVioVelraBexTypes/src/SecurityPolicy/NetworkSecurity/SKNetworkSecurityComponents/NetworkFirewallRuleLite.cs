/*
 * Holds one firewall rule as flat fields (action, direction, stateful flag, MAC and IP hosts,
 * ports, and protocol values over ethernet and IP) and writes it as a single "rule" XML element.
 * ToConfXml writes rid, lid, status and action attributes, an optional device element, and then
 * the ethernet part. When the ethernet protocol matches the IP constant, the ethernet element is
 * closed and an ip element follows. A matching IP protocol in turn closes the ip element before an
 * icmp, tcp or udp element. The _ethernettag and _iptag fields record whether the ethernet or ip
 * element is open, so that the first writer opens it and later attributes share it. Every private
 * writer catches and logs its own exceptions, so a failure gives partial XML instead of an error.
 */
using System;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    /// <summary>
    /// Class to store flattened rules as we can't copy rules easily
    /// </summary>
    #region SuppressMessages
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lite")]
    #endregion
    public class NetworkFirewallRuleLite
    {
        #region Members
        /// <summary>
        /// Lid
        /// </summary>
        private RuleLid _Lid = new RuleLid();

        /// <summary>
        /// Rid
        /// </summary>
        private long _Rid;

        /// <summary>
        /// Action
        /// </summary>
        private EFirewallAction _action;

        /// <summary>
        /// Direction
        /// </summary>
        private int _direction;

        /// <summary>
        /// Flag EthernetTag
        /// </summary>
        private bool _ethernettag;

        /// <summary>
        /// IP destination
        /// </summary>
        private Host _ipdst;

        /// <summary>
        /// IP source
        /// </summary>
        private Host _ipsrc;

        /// <summary>
        /// Flag IpTag
        /// </summary>
        private bool _iptag;

        /// <summary>
        /// MAC address destination
        /// </summary>
        private Host _macdst;

        /// <summary>
        /// MAC address source
        /// </summary>
        private Host _macsrc;

        /// <summary>
        /// Port over the Ethernet
        /// </summary>
        private Port _overethernet;

        /// <summary>
        /// Port over the IP
        /// </summary>
        private Port _overip;

        /// <summary>
        /// IP port destination
        /// </summary>
        private Port _portdst;

        /// <summary>
        /// IP port source
        /// </summary>
        private Port _portsrc;

        /// <summary>
        /// Flag for stateful
        /// </summary>
        private bool _stateful;
        #endregion

        #region Properties
        /// <summary>
        /// Action over packets
        /// </summary>
        public EFirewallAction Action
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Lid getter/setter
        /// </summary>
        public RuleLid Lid
        {
            get { return _Lid; }
            set { _Lid = value; }
        }

        /// <summary>
        /// Rid getter/setter
        /// </summary>
        public long Rid
        {
            get { return _Rid; }
            set { _Rid = value; }
        }

        /// <summary>
        /// Direction
        /// </summary>
        public int Direction
        {
            // The writers distinguish 0, 1 and 2: 0 suppresses the device element, 1 gives "input"
            // and state1 "server", and 2 gives state1 "client"; in the device element, any nonzero
            // value other than 1 gives "output".
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// MAC address source
        /// </summary>
        public Host MacSource
        {
            get { return _macsrc; }
            set { _macsrc = value; }
        }

        /// <summary>
        /// MAC address destination
        /// </summary>
        public Host MacDistant
        {
            // Written with the "rmt" attribute prefix, while MacSource uses "lcl".
            get { return _macdst; }
            set { _macdst = value; }
        }

        /// <summary>
        /// Over Ethernet port
        /// </summary>
        public Port OverEthernet
        {
            get { return _overethernet; }
            set { _overethernet = value; }
        }

        /// <summary>
        /// IP address source
        /// </summary>
        public Host IPSource
        {
            // Written as lcladdr attributes of the ip element; IPDistant is written as rmtaddr.
            get { return _ipsrc; }
            set { _ipsrc = value; }
        }

        /// <summary>
        /// IP address destination
        /// </summary>
        public Host IPDistant
        {
            get { return _ipdst; }
            set { _ipdst = value; }
        }

        /// <summary>
        /// Over IP port
        /// </summary>
        public Port OverIP
        {
            get { return _overip; }
            set { _overip = value; }
        }

        /// <summary>
        /// Stateful flag
        /// </summary>
        public bool Stateful
        {
            get { return _stateful; }
            set { _stateful = value; }
        }

        /// <summary>
        /// Source port
        /// </summary>
        public Port PortSource
        {
            // For tcp and udp this is written as local1/local2; for icmp it carries the type, and
            // it alone decides whether icmp values are written.
            get { return _portsrc; }
            set { _portsrc = value; }
        }

        /// <summary>
        /// Destination port
        /// </summary>
        public Port PortDst
        {
            // For tcp and udp this is written as remote1/remote2; for icmp it carries the code.
            get { return _portdst; }
            set { _portdst = value; }
        }
        #endregion

        #region Create-Destroy
        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkFirewallRuleLite()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="from">Object to copy</param>
        public NetworkFirewallRuleLite(NetworkFirewallRuleLite from)
        {
            // A null source leaves every field at its default, with Lid still a fresh RuleLid.
            if (from == null)
            {
                return;
            }
            // Host and Port fields are copied as references, so the copy and the source share
            // those objects; _ethernettag and _iptag are not copied because ToConfXml resets them
            // anyway.
            _action = from._action;
            _direction = from._direction;
            _macsrc = from._macsrc;
            _macdst = from._macdst;
            _overethernet = from._overethernet;
            _ipsrc = from._ipsrc;
            _ipdst = from._ipdst;
            _overip = from._overip;
            _stateful = from._stateful;
            _portsrc = from._portsrc;
            _portdst = from._portdst;
            _Rid = from._Rid;
            // Only the Lid number is copied into this instance's own RuleLid, so the two rules do
            // not share one RuleLid object.
            _Lid.Lid = from.Lid.Lid;
        }
        #endregion

        #region Public calls

        #region Operations

        #region ConfXML

        /// <summary>
        /// Dump a rule to XML
        /// </summary>
        /// <param name="writer">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void ToConfXml(XmlTextWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Both flags are cleared so that a repeated call on the same object opens the ethernet
            // and ip elements again instead of assuming they are still open.
            _ethernettag = false;
            _iptag = false;
            try
            {
                writer.WriteStartElement("rule");
                try
                {
                    // The numbers are formatted with the invariant culture, so the output does not
                    // depend on the current culture.
                    writer.WriteAttributeString("rid", Rid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("lid", Lid.Lid.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // Attributes must be written before any child element starts, so WriteAction
                    // has to run before WriteDevice and WriteEthernet.
                    WriteAction(writer);
                    WriteDevice(writer);
                    WriteEthernet(writer);
                }
                catch (Exception x)
                {
                    Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                }
                // This sits outside the inner try, so the rule element is still closed when one of
                // the helpers above throws.
                writer.WriteEndElement();
            }
            catch (Exception x)
            {
                // This catches failures of the start or end element calls themselves; they are
                // logged and not rethrown.
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write action part
        /// </summary>
        /// <param name="writer">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteAction(XmlTextWriter writer)
        {
            try
            {
                // status is always "true", and any action other than Accept is written as "drop".
                writer.WriteAttributeString("status", "true");
                writer.WriteAttributeString("action", Action == EFirewallAction.Accept ? "accept" : "drop");
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write device part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteDevice(XmlTextWriter w)
        {
            try
            {
                // Stateful rules and direction 0 get no device element; for example, Direction 1
                // with Stateful false yields a device element with direction1="input".
                if (Direction == 0 || _stateful)
                {
                    return;
                }
                w.WriteStartElement("device");
                try
                {
                    w.WriteAttributeString("direction1", Direction == 1 /* dir_in */ ? "input" : "output");
                }
                catch (Exception x)
                {
                    Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                }
                w.WriteEndElement();
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write Ethernet part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteEthernet(XmlTextWriter w)
        {
            try
            {
                try
                {
                    // MAC addresses are written first so they become attributes of the ethernet
                    // element opened by whichever call comes first; the protocol comes last
                    // because it may close that element.
                    WriteMacAdresse(w, _macsrc, "lcl");
                    WriteMacAdresse(w, _macdst, "rmt");
                    WriteOverEthernet(w, _overethernet);
                }
                catch (Exception x)
                {
                    Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write a Mac address
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="mac">MAC address</param>
        /// <param name="direction">local - remote</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteMacAdresse(XmlTextWriter w, Host mac, string direction)
        {
            try
            {
                // The shared _ethernettag is passed by ref, so if this call opens the ethernet
                // element, later calls know it is already open.
                WriteAddress(w, mac, true, direction, ref _ethernettag);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write Ethernet Port
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="ethernet">Ethernet port</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteOverEthernet(XmlTextWriter w, Port ethernet)
        {
            try
            {
                // If the ethernet protocol matches the IP constant, protocol1 is written as that
                // constant, the ethernet element is closed, and the IP part follows as a sibling
                // inside the rule.
                if (WriteOverXx(w, ethernet, OverXXProtocol.IP, ref _ethernettag, true))
                {
                    if (_ethernettag)
                    {
                        w.WriteEndElement();
                    }
                    // The IP part is reached only here, so IP addresses, the IP protocol and the
                    // ports are not written for any other ethernet protocol.
                    WriteIp(w);
                }
                else
                {
                    // Otherwise the port's own values become protocol1/protocol2; a null port
                    // writes nothing, and the element is closed only if a MAC address or this call
                    // opened it.
                    WriteOverXx(w, ethernet, ref _ethernettag, true);
                    if (_ethernettag)
                    {
                        w.WriteEndElement();
                    }
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write IP part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteIp(XmlTextWriter w)
        {
            try
            {
                try
                {
                    // The layout mirrors the ethernet part: addresses first, then the protocol,
                    // which may close the ip element; _iptag tracks whether it is open.
                    WriteIpAdress(w, _ipsrc, "lcl");
                    WriteIpAdress(w, _ipdst, "rmt");
                    WriteOverIp(w, _overip);
                }
                catch (Exception x)
                {
                    Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write IP address
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="ip">ip address</param>
        /// <param name="direction">local - remote</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteIpAdress(XmlTextWriter w, Host ip, string direction)
        {
            try
            {
                // Passing false selects IP address validation and the "ip" element name.
                WriteAddress(w, ip, false, direction, ref _iptag);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write IP port
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="ip">IP port</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteOverIp(XmlTextWriter w, Port ip)
        {
            try
            {
                // ICMP, TCP and UDP are tested in that order; a failed test writes nothing, and
                // the first match writes protocol1, closes the ip element and writes that
                // protocol's element.
                if (WriteOverXx(w, ip, OverXXProtocol.ICMP, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteIcmp(w);
                }
                else if (WriteOverXx(w, ip, OverXXProtocol.TCP, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteTcp(w);
                }
                else if (WriteOverXx(w, ip, OverXXProtocol.UDP, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteUdp(w);
                }
                else
                {
                    // With no match, the raw port values become protocol attributes and no
                    // transport element is written, so the port fields are ignored.
                    WriteOverXx(w, ip, ref _iptag, false);
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write stateful
        /// </summary>
        /// <param name="protocol">tcp/udp</param>
        /// <param name="w">XML writer</param>
        /// <param name="validPorts">write ports if true</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteStateful(string protocol, XmlTextWriter w, bool validPorts)
        {
            try
            {
                // A non-stateful rule opens a plain element such as "udp" only when there are
                // ports to write, while a stateful rule always opens protocol + "stateful"; the
                // caller closes whatever was opened.
                if (!_stateful)
                {
                    if (validPorts)
                    {
                        w.WriteStartElement(protocol);
                    }
                    return;
                }
                try
                {
                    w.WriteStartElement(protocol + "stateful");
                    // Direction 1 gives state1="server" and 2 gives "client"; any other direction
                    // writes the stateful element without state1.
                    if (1 == _direction)
                    {
                        w.WriteAttributeString("state1", "server");
                    }
                    else if (2 == _direction)
                    {
                        w.WriteAttributeString("state1", "client");
                    }
                }
                catch (Exception x)
                {
                    Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write stateful protocol
        /// </summary>
        /// <param name="local">local ip</param>
        /// <param name="remote">remote ip</param>
        /// <param name="protocol">tcp - udp</param>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteStatefulProtocol(string local, string remote, string protocol, XmlTextWriter w)
        {
            try
            {
                bool validPorts = true;
                // validPorts becomes false only when neither port has a non-negative IPort1; for
                // example, a null _portsrc and a _portdst with IPort1 443 still gives true.
                if (_portsrc == null || _portsrc.IPort1 < 0)
                {
                    if (_portdst == null || _portdst.IPort1 < 0)
                    {
                        validPorts = false;
                    }
                }
                WriteStateful(protocol, w, validPorts);
                if (validPorts)
                {
                    try
                    {
                        // Source values become local1/local2 and destination values
                        // remote1/remote2; for example, IPort1 1024 and IPort2 2048 give
                        // local1="1024" local2="2048", and a null port is skipped.
                        WriteValue(w, _portsrc, local);
                        WriteValue(w, _portdst, remote);
                    }
                    catch (Exception x)
                    {
                        Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                    }
                }

                // This matches WriteStateful: when it opened nothing (not stateful and no ports),
                // an end call here would close the enclosing rule element instead.
                if (!_stateful && !validPorts)
                {
                    return;
                }
                w.WriteEndElement();
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write TCP part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteTcp(XmlTextWriter w)
        {
            try
            {
                // TCP and UDP output differ only in the element name passed here.
                WriteStatefulProtocol("local", "remote", "tcp", w);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write UDP part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteUdp(XmlTextWriter w)
        {
            try
            {
                WriteStatefulProtocol("local", "remote", "udp", w);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write ICMP part
        /// </summary>
        /// <param name="w">XML writer</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void WriteIcmp(XmlTextWriter w)
        {
            try
            {
                bool validPorts = true;
                // Unlike tcp and udp, only the source port decides validPorts; for example,
                // _portsrc IPort1 5 with a null _portdst gives type1="5" and no code attribute.
                if (_portsrc == null || _portsrc.IPort1 < 0)
                {
                    validPorts = false;
                }
                WriteStateful("icmp", w, validPorts);
                if (validPorts)
                {
                    try
                    {
                        WriteValue(w, _portsrc, "type");
                        WriteValue(w, _portdst, "code");
                    }
                    catch (Exception x)
                    {
                        Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                    }
                }
                // As in WriteStatefulProtocol, the element is closed only when WriteStateful
                // opened one.
                if (!_stateful && !validPorts)
                {
                    return;
                }
                w.WriteEndElement();
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Begin a part
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="begintag">starting a tag</param>
        /// <param name="isethernet">is ethernet header</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void BeginTag(XmlTextWriter w, ref bool begintag, bool isethernet)
        {
            try
            {
                // Once the element is open, later calls return here, so all attributes for that
                // level accumulate on one element.
                if (begintag)
                {
                    return;
                }
                w.WriteStartElement(isethernet ? "ethernet" : "ip");
                begintag = true;
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write an adresse
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="host">IP address</param>
        /// <param name="isethernet">is ethernet header</param>
        /// <param name="direction">local - remote</param>
        /// <param name="begintag">must begin tag</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void WriteAddress(XmlTextWriter w, Host host, bool isethernet, string direction, ref bool begintag)
        {
            try
            {
                // A null host or one of type All writes nothing and opens no element.
                if (host == null) { return; }
                if (HostConfiguration.Enums.EHostType.All == host.Type) { return; }

                string ipstring;
                ipstring = host.strHost;
                // A single address is tested before the range and mask forms; the attribute name
                // is the prefix plus "addr1", such as "lcladdr1".
                if ((isethernet && NetworkUtils.IsValidMac(ipstring)) || (!isethernet && NetworkUtils.IsValidIp(ipstring)))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        w.WriteAttributeString(direction + "addr1", ipstring);
                    }
                    catch (Exception x)
                    {
                        Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                    }
                }
                else if ((isethernet && NetworkUtils.IsValidMacRange(ipstring)) || (!isethernet && NetworkUtils.IsValidIpRange(ipstring)))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        // A range "a-b" is split on '-', giving the first part as addr1 and the
                        // second as addr2.
                        string[] addrs = ipstring.Split('-');
                        w.WriteAttributeString(direction + "addr1", addrs[0]);
                        w.WriteAttributeString(direction + "addr2", addrs[1]);
                    }
                    catch (Exception x)
                    {
                        Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                    }
                }
                else if (!isethernet && NetworkUtils.IsValidIpMask(ipstring))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        string[] addrmask = ipstring.Split('/');
                        int imask = NetworkUtils.MaskToInt(int.Parse(addrmask[1], System.Globalization.CultureInfo.InvariantCulture));
                        w.WriteAttributeString(direction + "addr1", NetworkUtils.IPstringMinForMask(addrmask[0], imask));
                        w.WriteAttributeString(direction + "addr2", NetworkUtils.IPstringMaxForMask(addrmask[0], imask));
                    }
                    catch (Exception x)
                    {
                        Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
                    }
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write overXX
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="protocol">over XX</param>
        /// <param name="begintag">flag to begin tag</param>
        /// <param name="isethernet">the "os" aspect of the "over xx" block is "ethernet".</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void WriteOverXx(XmlTextWriter w, Port protocol, ref bool begintag, bool isethernet)
        {
            try
            {
                // A null port writes nothing and opens no element; otherwise the element is opened
                // even if WriteValue then skips an IPort1 of -1.
                if (protocol == null)
                {
                    return;
                }
                BeginTag(w, ref begintag, isethernet);
                WriteValue(w, protocol, "protocol");
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write overXX
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="protocol">over XX</param>
        /// <param name="iprotocol">protocol constant</param>
        /// <param name="begintag">flag to begin tag</param>
        /// <param name="isethernet">is protocol over ethernet</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static bool WriteOverXx(XmlTextWriter w, Port protocol, int iprotocol, ref bool begintag, bool isethernet)
        {
            try
            {
                // On a match, the protocol constant itself is written as protocol1, not the port's
                // values; the -1 means no protocol2 is ever written.
                if (OverXXProtocol.IsOverXX(protocol, iprotocol))
                {
                    BeginTag(w, ref begintag, isethernet);
                    WriteValue(w, iprotocol, -1, "protocol");
                    return true;
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
            // No override
            return false;
        }

        /// <summary>
        /// Write value
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="protocol">port class</param>
        /// <param name="name">Key word</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void WriteValue(XmlTextWriter w, Port protocol, string name)
        {
            try
            {
                if (protocol == null)
                {
                    return;
                }
                // Just wrap values to XmlTextWriter
                WriteValue(w, protocol.IPort1, protocol.IPort2, name);
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }

        /// <summary>
        /// Write value
        /// </summary>
        /// <param name="w">XML writer</param>
        /// <param name="p1">min port</param>
        /// <param name="p2">max port</param>
        /// <param name="name">keyword</param>
        #region SuppressMessages
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private static void WriteValue(XmlTextWriter w, int p1, int p2, string name)
        {
            try
            {
                // Only exactly -1 in p1 suppresses output, so other negative values are still
                // written, unlike the < 0 checks used for validPorts.
                if (-1 == p1)
                {
                    return;
                }
                // The attribute name is the keyword plus a suffix, so "protocol" becomes
                // "protocol1".
                w.WriteAttributeString(name + "1", p1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // For example, (1000, -1) and (1000, 1000) write only name1, while (1000, 2000)
                // also writes name2="2000".
                if (p1 != p2 && -1 != p2)
                {
                    w.WriteAttributeString(name + "2", p2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            catch (Exception x)
            {
                Logger.Instance.ShowException(x, Logger.eLogMode.LogFile, false);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
