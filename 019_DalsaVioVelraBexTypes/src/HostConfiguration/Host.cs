/*
 * Represents one network address entry as a type code plus address text, and converts between that
 * pair and the compact "<type number>x<address>" text form. ConvertFrom strips an optional numeric
 * prefix, then ConvertFromInternal checks the address against the requested type. If that type is
 * not allowed by the EHostAddressTypes mask, or the text does not validate, it falls back to
 * working out a type from the mask alone. ToString, FullHost and CompareString produce the text
 * forms back; an IP entry that is not a range gets an explicit /32 suffix. The address text is
 * stored untrimmed and trimmed on every read through strHost.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.HostConfiguration
{
    public sealed class Host : XmlGenerable
    {
        /// <summary>
        /// Starts at the enum's default value; only the copy constructor, the Type setter and the
        /// conversion routines change it.
        /// </summary>
        private EHostType _type;

        private string _Host = "0.0.0.0/0";

        public Host()
        {
        }

        /// <summary>
        /// Sets the address only; Type keeps its default value.
        /// </summary>
        public Host(string host)
        {
            _Host = host;
        }

        /// <summary>
        /// Copies both fields, so the new Host does not share state with the source.
        /// </summary>
        public Host(Host host)
        {
            if (host == null)
                throw new ArgumentNullException("host");

            _type = host._type;
            _Host = host._Host;
        }

        public EHostType Type
        {
            get => _type;
            set => _type = value;
        }

        [LocalizableName("address / hostname")]
        public string strHost
        {
            get => _Host.Trim();
            set => _Host = value;
        }

        [Browsable(false)]
        public string FullHost
        {
            get
            {
                if (_type == EHostType.IP)
                {
                    string[] tmp = _Host.Split('-');
                    if (tmp == null || tmp.Length == 1)
                        return Convert.ToInt32(_type).ToString(CultureInfo.CurrentCulture) + "x"
                               + _Host + "/32";
                }
                // Unlike ToString, this uses the untrimmed raw text.
                return Convert.ToInt32(_type).ToString(CultureInfo.CurrentCulture) + "x" + _Host;
            }
        }

        [Browsable(false)]
        public string CompareString
        {
            get
            {
                // Same /32 rule as FullHost but without the type prefix.
                if (_type == EHostType.IP)
                {
                    string[] tmp = _Host.Split('-');
                    if (tmp == null || tmp.Length == 1)
                        return _Host + "/32";
                }
                return _Host;
            }
        }

        [Browsable(false)]
        public int Mask
        {
            get
            {
                string[] strt = FullHost.Split('/');
                if (strt.Length != 2)
                    return -1;
                return int.Parse(strt[1], CultureInfo.CurrentCulture);
            }
        }

        public static bool IsType(EHostAddressTypes type, EHostAddressTypes thisType)
        {
            // True when every bit of thisType is set in type. For example, IP|MAC tested for IP is
            // true, but tested for IP|LDAP it is false.
            return (type & thisType) == thisType;
        }

        public override string ToString()
        {
            // Produces the "<type number>x<address>" form that ConvertFrom accepts, using the
            // trimmed address.
            return Convert.ToInt32(_type).ToString(CultureInfo.CurrentCulture) + "x" + strHost;
        }

        private void ConvertFromInternal(string strhost, EHostAddressTypes type, EHostType htype)
        {
            // v records whether the requested type validated; if it stays false, the mask-driven
            // overload decides the type.
            bool v = false;

            strHost = strhost;
            // Ranges are allowed unless the NoRange bit is in the mask.
            bool IPRange = !IsType(type, EHostAddressTypes.NoRange);

            // An All request succeeds only for empty text; any other text leaves v false and goes
            // to the fallback below.
            if (htype == EHostType.All && IsType(type, EHostAddressTypes.All))
            {
                if (strhost == null || strhost.Length == 0)
                {
                    _type = EHostType.All;
                    strHost = "0.0.0.0/0";
                    v = true;
                }
            }
            // This chain is separate from the All test above, so an All request never matches any
            // of these branches.
            if (htype == EHostType.IP && IsType(type, EHostAddressTypes.IP))
            {
                _type = EHostType.IP;
                v = NetworkUtils.IsValidIp(strHost);
                if (IPRange)
                    v = NetworkUtils.IsValidIp(strHost) || NetworkUtils.IsValidIpRange(strHost);
            }
            else if (htype == EHostType.LDAP && IsType(type, EHostAddressTypes.LDAP))
            {
                _type = EHostType.LDAP;
                v = NetworkUtils.IsValidLDAP(strHost);
            }
            else if (htype == EHostType.MAC && IsType(type, EHostAddressTypes.MAC))
            {
                _type = EHostType.MAC;
                v = NetworkUtils.IsValidMac(strHost);
                if (IPRange)
                    v = NetworkUtils.IsValidMac(strHost) || NetworkUtils.IsValidMacRange(strHost);
            }
            else if (htype == EHostType.Name && IsType(type, EHostAddressTypes.Name))
            {
                _type = EHostType.Name;
                // Uses the untrimmed argument, so whitespace-only text counts as a name here.
                v = (strhost.Length != 0);
            }
            else if (htype == EHostType.Subnet && IsType(type, EHostAddressTypes.Subnet))
            {
                _type = EHostType.Subnet;
                v = NetworkUtils.IsValidIpMask(strHost);
            }
            if (!v)
            {
                // The type is reset before falling back, so the fallback's final test for
                // EHostType.All sees only types the fallback set itself.
                _type = EHostType.All;
                ConvertFromInternal(strhost, type);
            }
        }

        private void ConvertFromInternal(string from, EHostAddressTypes type)
        {
            // Collects one message per failed check; the messages are reported only if no check
            // sets a type.
            string errordesc = string.Empty;

            strHost = from;
            if (strHost.Length == 0)
            {
                strHost = "0.0.0.0/0";
                _type = EHostType.All;
            }
            if (strHost == "0.0.0.0/0")
            {
                _type = EHostType.All;
            }
            // Checks run in the order Name, LDAP, MAC, IP, Subnet, and each success overwrites
            // _type, so the last match in that order wins. A mask with the Name bit always sets
            // Name first and so never reaches the exception.
            if (IsType(type, EHostAddressTypes.Name))
            {
                _type = EHostType.Name;
            }
            if (IsType(type, EHostAddressTypes.LDAP))
            {
                if (!NetworkUtils.IsValidLDAP(strHost))
                {
                    errordesc +=
                        NetworkUtils.strValidLDAP;
                }
                else
                {
                    _type = EHostType.LDAP;
                }
            }
            if (IsType(type, EHostAddressTypes.MAC))
            {
                if (IsType(type, EHostAddressTypes.NoRange))
                {
                    if (!NetworkUtils.IsValidMac(strHost))
                    {
                        errordesc +=
                            NetworkUtils.strValidMac;
                    }
                    else
                    {
                        _type = EHostType.MAC;
                    }
                }
                else
                {
                    if (!NetworkUtils.IsValidMac(strHost) && !NetworkUtils.IsValidMacRange(strHost))
                    {
                        errordesc +=
                            NetworkUtils.strValidMac + NetworkUtils.strValidMacRange;
                    }
                    else
                    {
                        _type = EHostType.MAC;
                    }
                }
            }
            if (IsType(type, EHostAddressTypes.IP))
            {
                if (IsType(type, EHostAddressTypes.NoRange))
                {
                    if (!NetworkUtils.IsValidIp(strHost))
                    {
                        errordesc +=
                            NetworkUtils.strValidIp;
                    }
                    else
                    {
                        _type = EHostType.IP;
                    }
                }
                else
                {
                    if (!NetworkUtils.IsValidIp(strHost) && !NetworkUtils.IsValidIpRange(strHost))
                    {
                        errordesc += NetworkUtils.strValidIp +
                                     "\n" + NetworkUtils.strValidIpRange;
                    }
                    else
                    {
                        _type = EHostType.IP;
                    }
                }
            }
            if (IsType(type, EHostAddressTypes.Subnet))
            {
                if (!NetworkUtils.IsValidIpMask(strHost))
                {
                    errordesc +=
                        NetworkUtils.strValidIpMask;
                }
                else
                {
                    _type = EHostType.Subnet;
                }
            }
            // Fails only when errors were collected and no check assigned a type. The address is
            // cleared before throwing so the object does not keep the rejected text.
            if (string.IsNullOrEmpty(errordesc) == false && _type == EHostType.All)
            {
                strHost = string.Empty;
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                          "{0}\n{1}\n",
                                                          Messages.GetString("Invalid Address"),
                                                          errordesc), "from");
            }
        }

        public static Host ConvertFrom(string from, EHostAddressTypes type)
        {
            // Null or empty text is rejected here, so the conversion routines below always receive
            // a non-null string.
            if (string.IsNullOrEmpty(from))
                throw new ArgumentNullException("from");

            var htype = EHostType.All;
            string real = from;
            // The check is for a lowercase "x" only. If the part before it is not a number, the
            // text is taken as a bare address.
            if (from.IndexOf('x') > 0 && int.TryParse(from.Substring(0, from.IndexOf('x')), out _))
            {
                // The test above already proved a numeric prefix before the first lowercase x, so
                // this case-insensitive search lands on the same position. The checks below also
                // reject text that ends right after the x, such as "3x".
                int separator = from.IndexOf("x", StringComparison.OrdinalIgnoreCase);
                int typeStr;
                if ((separator <= 0) || (separator == (from.Length - 1))
                    || !int.TryParse(from.Substring(0, separator), out typeStr))
                    throw new ArgumentException("Invalid host", "from");

                real = from.Substring(separator + 1);
                htype = (EHostType) typeStr;
            }
            var host = new Host(string.Empty);
            host.ConvertFromInternal(real, type, htype);
            return host;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Writes the type and the trimmed address as XML attributes.
            XmlUtils.WriteAttribute(this, "Type", Type, w);
            XmlUtils.WriteAttribute(this, "strHost", strHost, w);
        }
    }
}
