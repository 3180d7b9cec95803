/*
 * Parses, formats, compares and merges lists of port numbers and ranges for firewall rules, and
 * describes the protocol entries those rules test. PortsCollection.ConvertFrom splits text on ';'
 * or line breaks and turns each piece into a Port, accepting forms like "80", "1000-2000" or
 * "name[80]". ToString and ConvertTo give the ';'-joined text back, and the type converters expose
 * both directions. PortsSimplifier copies a collection and merges overlapping or adjacent ranges,
 * repeating passes until the count stops falling. OverXXProtocol holds a low/high value pair with
 * a name and description, filled from NetworkService's lists, and tests whether a port is one
 * exact protocol number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Types;
using DalsaVio._Utils;
using System.Text;
using System.Text.RegularExpressions;
using DalsaVio._Localization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports {
    #region Generics

    #region class PortsCollection
    /// <summary>
    /// Holds Port items in the base list. Equals compares the ';'-joined text ignoring case, so the
    /// same ports in a different order are not equal.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class PortsCollection : XmlGenerableCollection, IEquatable<PortsCollection> {
        #region static regexps

        /// <summary>
        /// Matches a bare port or a range of digits, such as "80" or "1000-2000".
        /// </summary>
        private static readonly Regex Rpsimple = new Regex(@"^(([0-9]+)|([0-9]+\-[0-9]+))$");

        /// <summary>
        /// Matches an optional name followed by a port or range in brackets; for "web[8080-8090]"
        /// group 2 is "web" and group 3 is "8080-8090".
        /// </summary>
        private static readonly Regex Rpcomplex = new Regex(@"^(([^\[]*)\[(([0-9]+)|([0-9]+\-[0-9]+))\])$");

        #endregion

        #region members

        private NetworkService _Parent;

        /// <summary>
        /// When false, ConvertTo renders an empty collection as an empty string instead of the
        /// localized "All".
        /// </summary>
        internal bool printAll = true;

        #endregion

        #region public properties

        public NetworkService Parent {
            get => _Parent;
            set => _Parent = value;
        }

        #endregion


        #region constructors

        public PortsCollection() { }

        public PortsCollection(Port port) {
            Add(port);
        }

        /// <summary>
        /// Each Port is copied through its copy constructor rather than shared; a null source gives
        /// an empty collection.
        /// </summary>
        public PortsCollection(PortsCollection ports) {
            if (null != ports)
                foreach (Port port in ports) {
                    Add(new Port(port));
                }
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Returns null for null or empty text. Otherwise it trims the text, pulls the name out of
        /// a bracketed form and lets the Port constructor judge the rest; an invalid Port state
        /// ends in a DalsaVioException naming the offending part.
        /// </summary>
        public static Port ConvertFrom(string ports) {
            if ((null == ports) || (ports.Length <= 0))
                return null;

            var port = ports.Trim();
            var name = string.Empty;
            if (Rpcomplex.IsMatch(port)) {
                var m = Rpcomplex.Match(port);
                if (m.Groups.Count > 3) {
                    port = m.Groups[3].ToString().Trim();
                    name = m.Groups[2].ToString();
                }
            } else if (!Rpsimple.IsMatch(port)) {
                try {
                    if (int.Parse(port, CultureInfo.InvariantCulture) < 0) {
                        throw new DalsaVioException(
                            string.Format(CultureInfo.InvariantCulture,
                                Messages.GetString("Invalid Syntax : {0}", true), port));
                    }
                } catch (Exception) {
                    throw new DalsaVioException(
                        string.Format(CultureInfo.InvariantCulture,
                            Messages.GetString("Invalid Syntax : {0}", true), port));
                }
            }

            // Create the port.
            //
            var p = new Port(port) {
                SName = name
            };

            // Each invalid state reports the part at fault: the first port, the second port, or
            // the whole range.
            if (p.PortValidity == EPortValidity.InvalidPort1) {
                throw new DalsaVioException(
                    string.Format(CultureInfo.InvariantCulture,
                        Messages.GetString("Invalid Syntax : {0}", true), p.Port1));
            }

            if (p.PortValidity == EPortValidity.InvalidPort2) {
                throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture,
                    Messages.GetString("Invalid Syntax : {0}", true),
                    p.Port2));
            }

            if (p.PortValidity == EPortValidity.NoPorts) {
                throw new DalsaVioException(
                    string.Format(CultureInfo.InvariantCulture,
                        Messages.GetString("Invalid Syntax : {0}", true), p.PortsRange));
            }

            // Any other state that is not Valid returns null, which the list parser skips.
            return p.PortValidity == EPortValidity.Valid ? p : null;
        }

        /// <summary>
        ///     Convert a string to a port collection.
        ///     If noRange is true, then we ignore all but the first port.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ports"></param>
        /// <param name="noRange"></param>
        /// <returns></returns>
        public static PortsCollection ConvertFrom(Type type, string ports, bool noRange) {
            // A null type or null text returns null. Pieces that parse to null, such as the empty
            // piece after a trailing ';', are skipped, while a malformed piece throws from the
            // single-port ConvertFrom and stops the whole parse.
            if ((null == type) || (null == ports))
                return null;
            // Ports may be separated either by a '\r\n' or by a ';' : normalize to ';'.
            ports = ports.Replace("\r\n", ";");
            // For "80;443\r\n1000-2000" the pieces are "80", "443" and "1000-2000"; with noRange
            // only 80 is added.
            var tempStringElements = ports.Split(';');
            if ((null != tempStringElements) && (tempStringElements.Length != 0)) {
                // type picks the concrete collection class, so the same parser serves
                // SourcePortCollection.
                var pcollection = Activator.CreateInstance(type) as PortsCollection;
                foreach (var element in tempStringElements) {
                    var port = ConvertFrom(element);
                    if (null != port) {
                        pcollection.Add(port);
                        // noRange stops after the first piece that produced a port, not after the
                        // first piece.
                        if (noRange) {
                            break;
                        }
                    }
                }

                return pcollection;
            }

            return null;
        }

        /// <summary>
        /// A null collection reads as the localized "All"; an empty one reads as "All" or as an
        /// empty string, depending on printAll.
        /// </summary>
        public static string ConvertTo(PortsCollection ports) {
            if (null == ports) {
                return Messages.GetString("All", true);
            }

            if (ports.Count <= 0) {
                return ports.printAll ? Messages.GetString("All", true) : string.Empty;
            }

            return ports.ToString();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Joins the ports' own text with ';' between them and none after the last: ports 80 and
        /// 1000-2000 give "80;1000-2000".
        /// </summary>
        public override string ToString() {
            var ret = new StringBuilder();
            var i = 0;
            foreach (Port p in this) {
                if (i == Count - 1) {
                    ret.AppendFormat(CultureInfo.InvariantCulture, "{0}", p);
                } else {
                    ret.AppendFormat(CultureInfo.InvariantCulture, "{0};", p);
                }

                i++;
            }

            return ret.ToString();
        }

        public void Add(Port port) {
            List.Add(port);
        }

        public void Remove(Port port) {
            List.Remove(port);
        }

        /// <summary>
        /// Walks the list and compares each item with Port.Equals.
        /// </summary>
        public bool Exists(Port port) {
            foreach (var p in List) {
                if (((Port)p).Equals(port)) {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region specific properties

        #region accessors

        public Port this[int index] {
            // An element that is not a Port reads back as null.
            get => List[index] as Port;
            set => List[index] = value;
        }

        #endregion

        #endregion

        #region Xml Callback
#pragma warning disable 1591
        /// <summary>
        /// Reports Port as the item type of this collection.
        /// </summary>
        [Browsable(false)]
        public override Type Type => typeof(Port);

        #endregion

        #endregion

        #region IEquatable<T> Members

        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison",
            MessageId = "System.String.Equals(System.String,System.StringComparison)")]
        public bool Equals(PortsCollection other) {
            // Compares the joined text case-insensitively under the invariant culture, so order
            // matters; a null other gives false.
            return (null != other) && ToString().Equals(other.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region IList Members

        public void CopyTo(PortsCollection[] array, int index) {
            List.CopyTo(array, index);
        }

        #endregion
    }
    #endregion

    #region class PortsCollectionTypeConverter
    /// <summary>
    /// Converts between a PortsCollection and its ';'-separated text.
    /// </summary>
    public class PortsCollectionTypeConverter : CustomTypeConverter {
        #region Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            // Accepts every source type. A value that is not a string reaches ConvertFrom as null
            // text and yields null.
            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType) {
            if ((value is PortsCollection) && (destinationType == typeof(string))) {
                return PortsCollection.ConvertTo(value as PortsCollection);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            // A value that is not a string becomes null through the as cast, so the result is
            // null.
            return PortsCollection.ConvertFrom(typeof(PortsCollection), value as string, false);
        }

        #endregion
    }
    #endregion

    #region class PortsSimplifier

    /// <summary>
    ///     Simplifies a port collection if possible.
    /// </summary>
    public static class PortsSimplifier {
        /// <summary>
        ///     Simplifies a port collection.
        /// </summary>
        /// <param name="toSimplify"></param>
        /// <returns>The simplified port collection.</returns>
        public static PortsCollection Simplify(PortsCollection toSimplify) {
            // Works on copies. DoThings widens stored entries in place, and copying keeps the
            // caller's Port objects from being the ones changed.
            var simplified = new PortsCollection();
            if (null != toSimplify) {
                foreach (Port port in toSimplify) {
                    SimplifyPort(simplified, new Port(port));
                }
            }

            // One pass can leave mergeable entries, because a merge may widen a range until it
            // touches an entry placed after it; SimplifyRec repeats the pass.
            return SimplifyRec(simplified);
        }

        /// <summary>
        ///     Simplifies recursively a port collection : if the number of ports is not stable, we
        ///     recall the simplify.
        ///     Called by Simplify.
        /// </summary>
        /// <param name="toSimplify"></param>
        /// <returns>The simplified port collection.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rec")]
        public static PortsCollection SimplifyRec(PortsCollection toSimplify) {
            // Ports 10, 12 and 11 show the passes. The first pass gives 10-11 and 12, two entries
            // from three. The next pass sees 12 right after 11 and merges them into 10-12. The
            // pass after that keeps one entry, which equals the previous count, so it stops.
            var simplified = new PortsCollection();

            if (null != toSimplify) {
                foreach (Port port in toSimplify) {
                    SimplifyPort(simplified, new Port(port));
                }

                // Recursion ends once a pass removes nothing; each call gets a strictly smaller
                // collection, so the depth is bounded by the entry count.
                if (simplified.Count < toSimplify.Count) {
                    return SimplifyRec(simplified);
                }
            }

            return simplified;
        }

        /// <summary>
        ///     Simplify a port collection called by simplify and simplifyrec.
        /// </summary>
        /// <param name="simplified">The collection to complete.</param>
        /// <param name="newport">The port to add or merge.</param>
        private static void SimplifyPort(PortsCollection simplified, Port newport) {
            // for each port already added, we look if the new port can be simplified.
            int i = 0;
            var len = simplified.Count;
            // The first port goes into an empty collection unchanged.
            if (len == 0) {
                simplified.Add(newport);
                return;
            }

            var done = false;

            Port tport;
            // Stops at the first existing entry that takes the new port by insertion, absorption
            // or merge; entries the new port lies after are passed over.
            while ((len > 0) && (i < len)) {
                tport = simplified[i];
                if (DoThings(simplified, tport, newport)) {
                    done = true;
                    break;
                }

                i++;
                len = simplified.Count;
            }

            // We didn't entered it into a port : add it.
            if (!done) {
                // No entry took the port, so it is appended at the end.
                simplified.Add(newport);
            }
        }

        /// <summary>
        ///     Do what we do with the port : simplify it, add it before the old port, or after.
        /// </summary>
        /// <param name="simplified">All ports added.</param>
        /// <param name="port">The old port to test.</param>
        /// <param name="newport">The new port.</param>
        /// <returns>True if the port was was added or merged, and false if nothing was done.</returns>
        private static bool DoThings(PortsCollection simplified, Port port, Port newport) {
            var newport1 = newport.IPort1;
            // A negative IPort2 marks a single port, handled as the range IPort1 to IPort1.
            var newport2 = newport.IPort2 >= 0 ? newport.IPort2 : newport.IPort1;
            var port1 = port.IPort1;
            var port2 = port.IPort2 >= 0 ? port.IPort2 : port.IPort1;

            var position = GetPosition(port, newport);

            // After the port : continue simplifying.
            if (position == EPortPosition.After) {
                return false;
            }

            // Before the port, more exactly adjacently.
            if (position == EPortPosition.Before) {
                // Inserting before the first entry that the new port precedes keeps the entries in
                // ascending order if they already were.
                var index = simplified.IndexOf(port);
                simplified.Insert(index, newport);
                return true;
            }

            // Inside of the port, it's absorbed.
            if (position == EPortPosition.Inside) {
                // The new port lies within the existing range, so nothing is added.
                return true;
            }

            // Just before or after a port.
            if (position == EPortPosition.InvalidPortPosition) {
                // Adjacent or overlapping ranges become the existing entry widened to their union:
                // 10-20 with 21-25 becomes 10-25, and 15-30 against 10-20 becomes 10-30.
                var ps = Math.Min(port1, newport1);
                var pe = Math.Max(port2, newport2);

                port.IPort1 = ps;
                port.IPort2 = pe;

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Get the position of a port
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="newport">The new port.</param>
        /// <returns></returns>
        private static EPortPosition GetPosition(Port port, Port newport) {
            // Classifies the new range against the existing one. Wholly below without touching is
            // Before, within is Inside, and wholly above without touching is After. Touching on
            // either side, partial overlap or covering the existing range give
            // InvalidPortPosition, which DoThings treats as a merge.
            var newport1 = newport.IPort1;
            var newport2 = newport.IPort2 >= 0 ? newport.IPort2 : newport.IPort1;
            var port1 = port.IPort1;
            var port2 = port.IPort2 >= 0 ? port.IPort2 : port.IPort1;

            if ((newport1 < port1) && (newport2 < port1)) {
                // 5-9 against 10-20 ends one below it and so touches; 5-8 is Before.
                if (((newport1 + 1) == port1) || ((newport2 + 1) == port1)) {
                    return EPortPosition.InvalidPortPosition;
                }

                return EPortPosition.Before;
            }

            if ((newport1 >= port1) && (newport2 <= port2)) {
                return EPortPosition.Inside;
            }

            if ((newport1 > port2) && (newport2 > port2)) {
                // 11 against 5-10 starts right after it and so touches; 12 is After.
                if ((newport1 == (port2 + 1)) || (newport2 == (port2 + 1))) {
                    return EPortPosition.InvalidPortPosition;
                }

                return EPortPosition.After;
            }

            // Reached for partial overlap or when the new range covers the existing one, for
            // example 5-25 against 10-20.
            return EPortPosition.InvalidPortPosition;
        }
    }
    #endregion

    #region Port Collections
    /// <summary>
    ///     Source port collection
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class SourcePortCollection : PortsCollection {
        #region constructors

        /// <summary>
        ///     Default port collection.
        /// </summary>
        public SourcePortCollection() { }

        /// <summary>
        ///     Constructor for a port collection
        /// </summary>
        /// <param name="port"></param>
        public SourcePortCollection(Port port) :
            base(port) { }

        /// <summary>
        ///     Copy constructor
        /// </summary>
        /// <param name="ports">The source port collection</param>
        public SourcePortCollection(PortsCollection ports) :
            base(ports) { }

        #endregion
    }

    #region class SourcePortCollectionTypeConverter
    public class SourcePortCollectionTypeConverter : PortsCollectionTypeConverter {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            return PortsCollection.ConvertFrom(typeof(SourcePortCollection), value as string, false);
        }
    }
    #endregion

    #endregion
    #region OverXX

    #region class OverXXProtocol
    /// <summary>
    ///     Represent a generic Over XX item
    /// </summary>
    public class OverXXProtocol : XmlGenerable {
        // The numbers of the protocols the rules test: IPv4 over Ethernet, then ICMP, TCP and UDP
        // over IP.
        public const int IP = 0x0800;
        public const int ICMP = 1;
        public const int TCP = 6;
        public const int UDP = 17;

        #region members

#pragma warning disable 169
        /// <summary>
        /// Low and high ends of the value range; they are equal when the entry is a single value.
        /// </summary>
        private ushort _Lvalue;

        private ushort _Hvalue;

        private string _name = string.Empty;

        private string _description = string.Empty;
        #endregion

        #region public properties

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Svalue")]
        public string Svalue =>
            _Lvalue.ToString(CultureInfo.InvariantCulture) +
            (_Lvalue != _Hvalue ? "-" + _Hvalue.ToString(CultureInfo.InvariantCulture) : string.Empty);

        #endregion

        #region constructors

        public OverXXProtocol() { }

        /// <summary>
        /// A null source leaves an empty name and description and both values at zero.
        /// </summary>
        public OverXXProtocol(OverXXProtocol from) {
            if (null != from) {
                _Lvalue = from._Lvalue;
                _Hvalue = from._Hvalue;
                _name = from._name;
                _description = from._description;
            }
        }

        #endregion

        #region Static public methods

        /// <summary>
        ///     Check if the port collection is over a certain XX value.
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static bool IsOverXX(PortsCollection collection, int xx) {
            var result = false;

            // A null or empty collection never counts as over any protocol.
            if ((null == collection) || (collection.Count <= 0)) {
                return result;
            }

            foreach (Port protocol in collection) {
                result = IsOverXX(protocol, xx);
            }

            return result;
        }

        public static bool IsOverXX(Port protocol, int xx) {
            if (null == protocol) {
                return false;
            }

            // True only for a single value equal to xx: with xx 6, port 6 or 6-6 qualifies, but
            // 6-7 does not.
            return (protocol.IPort1 == xx) && ((protocol.IPort2 == xx) || (protocol.IPort2 < 0));
        }

        #endregion

        /// <summary>
        /// Both ends start at index, and that stays the value for OverIP entries. A list entry that
        /// is not a string leaves the name and description empty.
        /// </summary>
        public OverXXProtocol(ushort index, EFirewallProtocol protocolEnum) {
            _Lvalue = index;
            _Hvalue = index;
            if (protocolEnum == EFirewallProtocol.OverIP) {
                // OverIP entries read as "name/description"; text without '/' sets only the name.
                if (NetworkService.OverIPList[index] is string protocol) {
                    var tmp = protocol.Split('/');
                    if (tmp.Length != 0) {
                        _name = tmp[0];
                    }

                    if (tmp.Length > 1) {
                        _description = tmp[1];
                        return;
                    }
                }
            } else if (protocolEnum == EFirewallProtocol.OverEthernet) {
                // OverEthernet entries read as "low[-high]/name" with hexadecimal values:
                // "0010-0020/x" gives Lvalue 16 and Hvalue 32, and a lone "0010" gives 16 for
                // both.
                if (NetworkService.OverEthernetList[index] is string protocol) {
                    var tmp = protocol.Split('/');
                    if (tmp.Length != 0) {
                        var pro = tmp[0].Split('-');
                        // ushort.Parse throws on text that is not hexadecimal or that exceeds
                        // FFFF.
                        _Lvalue = ushort.Parse(pro[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        _Hvalue = _Lvalue;
                        if (pro.Length > 1) {
                            _Hvalue = ushort.Parse(pro[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        }
                    }

                    if (tmp.Length > 1) {
                        _name = tmp[1];
                    }
                }
            }
        }

        #region specific properties

        #region accessors

        public string Name {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Same text as Svalue: the low value alone, or low-high when the two differ.
        /// </summary>
        public string StringValue => _Lvalue.ToString(CultureInfo.InvariantCulture) +
                                     (_Lvalue != _Hvalue ? "-" + _Hvalue.ToString(CultureInfo.InvariantCulture) : string.Empty);

        public string Description {
            get => _description;
            set => _description = value;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lvalue")]
        public ushort Lvalue {
            get => _Lvalue;
            set => _Lvalue = value;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hvalue")]
        public ushort Hvalue {
            get => _Hvalue;
            set => _Hvalue = value;
        }

        #endregion

        #endregion

        #region Xml Callback

        public override void ToXmlCallBack(object sender, XmlTextWriter w) {
            // Writes the sender's values, cast to OverXXProtocol, as four attributes.
            var protocol = sender as OverXXProtocol;

            XmlUtils.WriteAttribute(protocol, "Name", protocol.Name, w);

            XmlUtils.WriteAttribute(protocol, "Description", protocol.Description, w);

            XmlUtils.WriteAttribute(protocol, "LValue", protocol.Lvalue, w);

            XmlUtils.WriteAttribute(protocol, "HValue", protocol.Hvalue, w);
        }

        #endregion
    }
    #endregion

    #endregion
}
