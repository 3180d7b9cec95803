/*
 * Serializes one network firewall rule as a `<rule>` element for a configuration XML writer.
 * ToConfXml writes the rule's id and action, then an optional `<device>` element, then
 * `<ethernet>` and `<ip>` sibling elements, and finally at most one of `<tcp>`, `<udp>` or
 * `<icmp>` (or their "stateful" forms). The protocol values in OverEthernet and OverIp decide
 * which of these later elements are reached. Two flag fields, shared across the private writers
 * during one call, record whether the `<ethernet>` or `<ip>` start tag has been opened, so each is
 * opened at most once and closed exactly where it was opened. Every writer catches and logs its
 * own exceptions, so a failing part is skipped and writing goes on.
 */
using System;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    public sealed class NetworkRuleLite
    {
        /// <summary>
        /// Cast to int when written: 0 gives "accept" and any other value gives "drop".
        /// </summary>
        private eFirewallAction _action;

        /// <summary>
        /// Created by the initializer, so the copy constructor can assign into its Lid value
        /// without a null check.
        /// </summary>
        private RuleLID _Lid = new RuleLID();

        private uint _Rid;

        /// <summary>
        /// 0 means no direction: no `&lt;device&gt;` element and no state attribute. 1 writes
        /// "input" and "server", 2 writes "output" and "client"; any other non-zero value writes
        /// "output" and no state attribute.
        /// </summary>
        private int _direction;

        private Host _macsrc;

        private Host _macdst;

        private Port _overethernet;

        private Host _ipsrc;

        private Host _ipdst;

        private Port _overip;

        private bool _stateful;

        private Port _portsrc;

        private Port _portdst;

        /// <summary>
        /// Serialization-only state: true once BeginTag has opened `&lt;ethernet&gt;` during the
        /// current ToConfXml call. It is reset at the start of each call.
        /// </summary>
        private bool _ethernettag;

        /// <summary>
        /// Same as _ethernettag, but for the `&lt;ip&gt;` element opened by the IP address and
        /// OverIp writers.
        /// </summary>
        private bool _iptag;

        public eFirewallAction Action { get => _action; set => _action = value; }
        public RuleLID Lid { get => _Lid; set => _Lid = value; }
        public uint Rid { get => _Rid; set => _Rid = value; }
        public int Direction { get => _direction; set => _direction = value; }
        public Host MacSrc { get => _macsrc; set => _macsrc = value; }
        public Host MacDst { get => _macdst; set => _macdst = value; }
        public Port OverEthernet { get => _overethernet; set => _overethernet = value; }
        public Host IpSrc { get => _ipsrc; set => _ipsrc = value; }
        public Host IpDst { get => _ipdst; set => _ipdst = value; }
        public Port OverIp { get => _overip; set => _overip = value; }
        public bool Stateful { get => _stateful; set => _stateful = value; }
        public Port PortSrc { get => _portsrc; set => _portsrc = value; }
        public Port PortDst { get => _portdst; set => _portdst = value; }

        /// <summary>
        /// Writes the whole rule, including all child elements, inside a single `&lt;rule&gt;`
        /// element.
        /// </summary>
        public void ToConfXml(XmlTextWriter w)
        {
            try
            {
                // Clears both flags left from an earlier call; without this, a second
                // serialization would skip opening `<ethernet>`/`<ip>` but still close them, and
                // the elements would not pair up.
                _ethernettag = false;
                _iptag = false;
                w.WriteStartElement("rule");
                // The inner catch lets WriteEndElement still run after a failing child writer, so
                // `<rule>` is closed even when part of it is missing.
                try
                {
                    w.WriteAttributeString("rid", Rid.ToString());
                    w.WriteAttributeString("lid", Lid.Lid.ToString());
                    WriteAction(w);
                    WriteDevice(w);
                    WriteEthernet(w);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                }
                w.WriteEndElement();
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteAction(XmlTextWriter w)
        {
            try
            {
                w.WriteAttributeString("status", "true");
                // `status` is always "true".
                w.WriteAttributeString("action", ((int)Action) == 0 ? "accept" : "drop");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteDevice(XmlTextWriter w)
        {
            try
            {
                // Stateful rules carry their direction in the state1 attribute of the protocol
                // element instead, so no `<device>` element is written for them.
                if ((Direction == 0) || _stateful)
                {
                    return;
                }
                w.WriteStartElement("device");
                try
                {
                    w.WriteAttributeString("direction1", Direction == 1 ? "input" : "output");
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                }
                w.WriteEndElement();
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteEthernet(XmlTextWriter w)
        {
            try
            {
                try
                {
                    WriteMACAdresse(w, _macsrc, "lcl");
                    WriteMACAdresse(w, _macdst, "rmt");
                    // Called last, because it closes `<ethernet>` and then moves on to the `<ip>`
                    // element.
                    WriteOverEthernet(w, _overethernet);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                }
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteMACAdresse(XmlTextWriter w, Host mac, string direction)
        {
            try
            {
                WriteAddress(w, mac, true, direction, ref _ethernettag);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// First tests whether the Ethernet protocol value matches 2048. If it does, that value is
        /// written, `&lt;ethernet&gt;` is closed, and the IP part follows as a sibling. If not, the
        /// port's own values are written as protocol1/protocol2, and the IP part and all later
        /// parts are not written.
        /// </summary>
        private void WriteOverEthernet(XmlTextWriter w, Port ethernet)
        {
            try
            {
                // This overload opens `<ethernet>` only on a match, so when the MAC addresses and
                // protocol are all empty, no element is opened and nothing is closed.
                if (WriteOverXX(w, ethernet, 2048, ref _ethernettag, true))
                {
                    if (_ethernettag)
                    {
                        w.WriteEndElement();
                    }
                    WriteIP(w);
                }
                else
                {
                    WriteOverXX(w, ethernet, ref _ethernettag, true);
                    if (_ethernettag)
                    {
                        w.WriteEndElement();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteIP(XmlTextWriter w)
        {
            try
            {
                try
                {
                    WriteIPAdress(w, _ipsrc, "lcl");
                    WriteIPAdress(w, _ipdst, "rmt");
                    WriteOverIp(w, _overip);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                }
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteIPAdress(XmlTextWriter w, Host ip, string direction)
        {
            try
            {
                WriteAddress(w, ip, false, direction, ref _iptag);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// Tries the values 1, 6 and 17 in turn, and they lead to the ICMP, TCP and UDP writers.
        /// Each match writes protocol1 with that number, closes `&lt;ip&gt;`, and then writes the
        /// protocol element as a sibling. With no match, the raw OverIp values are written and no
        /// protocol element follows.
        /// </summary>
        private void WriteOverIp(XmlTextWriter w, Port ip)
        {
            try
            {
                if (WriteOverXX(w, ip, 1, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteICMP(w);
                }
                else if (WriteOverXX(w, ip, 6, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteTCP(w);
                }
                else if (WriteOverXX(w, ip, 17, ref _iptag, false))
                {
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                    WriteUDP(w);
                }
                else
                {
                    WriteOverXX(w, ip, ref _iptag, false);
                    if (_iptag)
                    {
                        w.WriteEndElement();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// Opens the protocol element for WriteStatefulProtocol and WriteICMP, which close it
        /// themselves. A stateless rule opens the plain element only when there are ports to write.
        /// A stateful rule always opens "tcpstateful", "udpstateful" or "icmpstateful", even
        /// without ports.
        /// </summary>
        private void WriteStateful(string protocol, XmlTextWriter w, bool validPorts)
        {
            try
            {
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
                    // Direction 1 maps to "server" and 2 maps to "client". Any other value,
                    // including 0, leaves out state1.
                    if (1 == _direction)
                    {
                        w.WriteAttributeString("state1", "server");
                    }
                    else if (2 == _direction)
                    {
                        w.WriteAttributeString("state1", "client");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                }
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteStatefulProtocol(string local, string remote, string protocol, XmlTextWriter w)
        {
            try
            {
                bool validPorts = true;
                // Ports count as present when either side has a non-null Port with iPort1 of 0 or
                // more. The element is only dropped when both sides are missing or negative.
                if ((_portsrc == null) || (_portsrc.iPort1 < 0))
                {
                    if ((_portdst == null) || (_portdst.iPort1 < 0))
                    {
                        validPorts = false;
                    }
                }
                WriteStateful(protocol, w, validPorts);
                if (validPorts)
                {
                    try
                    {
                        WriteValue(w, _portsrc, local);
                        WriteValue(w, _portdst, remote);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                    }
                }
                // Matches WriteStateful's decision: an element was opened unless the rule is
                // stateless and has no ports. The close here only runs in the cases where
                // something was opened.
                if (!_stateful && !validPorts)
                {
                    return;
                }
                w.WriteEndElement();
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteTCP(XmlTextWriter w)
        {
            try
            {
                WriteStatefulProtocol("local", "remote", "tcp", w);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteUDP(XmlTextWriter w)
        {
            try
            {
                WriteStatefulProtocol("local", "remote", "udp", w);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        private void WriteICMP(XmlTextWriter w)
        {
            try
            {
                bool validPorts = true;
                // For ICMP only the source port is tested: its values give the type, and the
                // destination port's values give the code.
                if ((_portsrc == null) || (_portsrc.iPort1 < 0))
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
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                    }
                }
                if (!_stateful && !validPorts)
                {
                    return;
                }
                w.WriteEndElement();
            }
            catch (Exception ex2)
            {
                Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// Opens `&lt;ethernet&gt;` or `&lt;ip&gt;` the first time anything needs to go inside it,
        /// and sets the caller's flag through ref so later writers do not open it again.
        /// </summary>
        private void BeginTag(XmlTextWriter w, ref bool begintag, bool isethernet)
        {
            try
            {
                if (begintag)
                {
                    return;
                }
                w.WriteStartElement(isethernet ? "ethernet" : "ip");
                begintag = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// Writes one side of an address as attributes prefixed with direction ("lcl" or "rmt"),
        /// for example lcladdr1 or rmtaddr2. A null host or a host of Type 0 writes nothing and
        /// does not open the element.
        /// </summary>
        private void WriteAddress(XmlTextWriter w, Host host, bool isethernet, string direction, ref bool begintag)
        {
            try
            {
                if (host == null)
                {
                    return;
                }
                if ((int)host.Type == 0)
                {
                    return;
                }
                string tmp = host.strHost;
                // A single address becomes only the addr1 attribute.
                if (((isethernet && NetworkUtils.IsValidMac(tmp)) || (!isethernet && NetworkUtils.IsValidIp(tmp))))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        w.WriteAttributeString(direction + "addr1", tmp);
                        return;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
                        return;
                    }
                }
                if ((isethernet && NetworkUtils.IsValidMacRange(tmp)) || (!isethernet && NetworkUtils.IsValidIpRange(tmp)))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        // A range of the form A-B is split at '-' into addr1=A and addr2=B.
                        string[] adr = tmp.Split('-');
                        w.WriteAttributeString(direction + "addr1", adr[0]);
                        w.WriteAttributeString(direction + "addr2", adr[1]);
                    }
                    catch (Exception ex2)
                    {
                        Logger.Instance.ShowException(ex2, Logger.eLogMode.LogOnly);
                    }
                    return;
                }
                // IP only: in the form address/prefix, the prefix is parsed, converted with
                // MaskToInt, and written as the bounds returned by IPstringMinForMask (addr1) and
                // IPstringMaxForMask (addr2).
                if (!isethernet && NetworkUtils.IsValidIpMask(tmp))
                {
                    BeginTag(w, ref begintag, isethernet);
                    try
                    {
                        string[] masked = tmp.Split('/');
                        int mask = NetworkUtils.MaskToInt(int.Parse(masked[1]));
                        w.WriteAttributeString(direction + "addr1", NetworkUtils.IPstringMinForMask(masked[0], mask));
                        w.WriteAttributeString(direction + "addr2", NetworkUtils.IPstringMaxForMask(masked[0], mask));
                    }
                    catch (Exception ex3)
                    {
                        Logger.Instance.ShowException(ex3, Logger.eLogMode.LogOnly);
                    }
                }
            }
            catch (Exception ex4)
            {
                Logger.Instance.ShowException(ex4, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// Fallback overload: writes the port's own values as protocol1 and protocol2. It returns
        /// false only when the port is null, in which case nothing is opened.
        /// </summary>
        private bool WriteOverXX(XmlTextWriter w, Port protocol, ref bool begintag, bool isethernet)
        {
            try
            {
                if (protocol == null)
                {
                    return false;
                }
                BeginTag(w, ref begintag, isethernet);
                WriteValue(w, protocol, "protocol");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
            return true;
        }

        /// <summary>
        /// Opens the element and writes only the fixed number as protocol1 (p2 is -1, so no
        /// protocol2), but only when OverXXProtocol.IsOverXX accepts the port for that number.
        /// </summary>
        private bool WriteOverXX(XmlTextWriter w, Port protocol, int iprotocol, ref bool begintag, bool isethernet)
        {
            try
            {
                if (OverXXProtocol.IsOverXX(protocol, iprotocol))
                {
                    BeginTag(w, ref begintag, isethernet);
                    WriteValue(w, iprotocol, -1, "protocol");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
            return false;
        }

        private void WriteValue(XmlTextWriter w, Port protocol, string name)
        {
            try
            {
                if (protocol == null)
                {
                    return;
                }
                WriteValue(w, protocol.iPort1, protocol.iPort2, name);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        /// <summary>
        /// A p1 of -1 means unset, and nothing is written. p2 is written only when it is set and
        /// differs from p1. Example: 80/80 gives local1="80", and 1000/2000 gives local1="1000"
        /// local2="2000".
        /// </summary>
        private void WriteValue(XmlTextWriter w, int p1, int p2, string name)
        {
            try
            {
                if (p1 == -1)
                {
                    return;
                }
                w.WriteAttributeString(name + "1", p1.ToString());
                if (p1 != p2 && p2 != -1)
                {
                    w.WriteAttributeString(name + "2", p2.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogOnly);
            }
        }

        public NetworkRuleLite()
        {
        }

        /// <summary>
        /// Copies every rule field by assignment. The Lid value goes into this instance's own
        /// RuleLID rather than sharing the source's object. The serialization flags are not copied,
        /// since ToConfXml resets them.
        /// </summary>
        public NetworkRuleLite(NetworkRuleLite from)
        {
            this._action = from._action;
            this._direction = from._direction;
            this._macsrc = from._macsrc;
            this._macdst = from._macdst;
            this._overethernet = from._overethernet;
            this._ipsrc = from._ipsrc;
            this._ipdst = from._ipdst;
            this._overip = from._overip;
            this._stateful = from._stateful;
            this._portsrc = from._portsrc;
            this._portdst = from._portdst;
            this._Rid = from._Rid;
            this._Lid.Lid = from.Lid.Lid;
        }
    }
}
