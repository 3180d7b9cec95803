/*
 * Holds one address: its kind (eHostType) and its text. It parses and produces the "<type
 * number>x<text>" form and validates the text against a set of allowed address kinds. ConvertFrom
 * splits off the prefix and calls the three-argument ConvertFromInternal, which checks the
 * requested kind first. When that fails, it falls back to the two-argument overload, which tries
 * every allowed kind and throws DalsaVioException if none fits. CstrHost, CompareString and Mask
 * derive their values from the stored text and kind, and ToXmlCallBack writes Type and strHost as
 * XML attributes.
 */
namespace DalsaVio.VelraBex._Types
{
    using System;
    using System.ComponentModel;
    using System.Xml;

    public sealed class Host : _Utils.XmlGenerable
    {
        #region Fields
        private eHostType _type;
        /// <summary>
        /// Until a value is assigned, a host is this all-addresses text.
        /// </summary>
        private string _Host = "0.0.0.0/0";
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Copies both the kind and the raw, untrimmed text.
        /// </summary>
        public Host(Host host)
        {
            this._type = host._type;
            this._Host = host._Host;
        }

        /// <summary>
        /// Construct an host.
        /// </summary>
        public Host()
        {
        }

        public Host(string host)
        {
            // The text is stored as given and is not validated; the kind stays at its default.
            _Host = host;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get or set type.
        /// </summary>
        public eHostType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        /// <summary>
        /// Get or set str host.
        /// </summary>
        public string strHost
        {
            // Reads are trimmed but the stored text is not, so CstrHost and CompareString, which
            // use the raw field, may still carry spaces.
            get { return _Host.Trim(); }
            set { _Host = value; }
        }

        /// <summary>
        /// Get complete str host with type.
        /// </summary>
        [Browsable(false)]
        public string CstrHost
        {
            get
            {
                if (_type == eHostType.IP)
                {
                    string[] split = _Host.Split(new char[] { '-' });
                    if (split == null || split.Length == 1)
                        return ((int)_type).ToString() + "x" + _Host + "/32";
                }
                return ((int)_type).ToString() + "x" + _Host;
            }
        }

        /// <summary>
        /// Get compare string.
        /// </summary>
        [Browsable(false)]
        public string CompareString
        {
            get
            {
                if (_type == eHostType.IP)
                {
                    string[] split = _Host.Split(new char[] { '-' });
                    if (split == null || split.Length == 1)
                        return _Host + "/32";
                }
                return _Host;
            }
        }

        /// <summary>
        /// Mask.
        /// </summary>
        [Browsable(false)]
        public int Mask
        {
            get
            {
                string[] splited = this.CstrHost.Split(new char[] { '/' });
                if (splited.Length != 2)
                    return -1;
                return int.Parse(splited[1]);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Convert to internal.
        /// </summary>
        public void ConvertFromInternal(string strhost, eAddressType type, eHostType htype)
        {
            // Validates the text only as the kind htype, and only if type allows that kind. If no
            // branch accepts it, the method falls back to the two-argument overload.
            string errormsg = string.Empty;
            bool isvalid = false;
            this.strHost = strhost;

            // True when the allowed set includes NoRange.
            bool only = this.IsType(type, eAddressType.NoRange);

            // Check all
            if (htype == eHostType.All && this.IsType(type, eAddressType.All))
            {
                // The All kind is accepted only for null or empty text; any other text goes
                // through the fallback.
                if (strhost == null || strhost.Length == 0)
                {
                    this._type = eHostType.All;
                    this.strHost = "0.0.0.0/0";
                    isvalid = true;
                }
            }
            else if (htype == eHostType.IP && this.IsType(type, eAddressType.IP))
            {
                this._type = eHostType.IP;
                if (!_Utils.NetworkUtils.IsValidIp(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidIp;
                else
                    isvalid = true;
            }
            else if (htype == eHostType.IP && this.IsType(type, eAddressType.IP) && !only)
            {
                this._type = eHostType.IP;
                if (!_Utils.NetworkUtils.IsValidIp(this.strHost) && !_Utils.NetworkUtils.IsValidIpRange(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidIp + "\n" + _Utils.NetworkUtils.strValidIpRange;
                else
                    isvalid = true;
            }
            else if (htype == eHostType.LDAP && this.IsType(type, eAddressType.LDAP))
            {
                this._type = eHostType.LDAP;
                if (!_Utils.NetworkUtils.IsValidLDAP(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidLDAP;
                else
                    isvalid = true;
            }
            else if (htype == eHostType.MAC && this.IsType(type, eAddressType.MAC))
            {
                this._type = eHostType.MAC;
                if (!_Utils.NetworkUtils.IsValidMac(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidMac;
                else
                    isvalid = true;
            }
            else if (htype == eHostType.MAC && this.IsType(type, eAddressType.MAC) && !only)
            {
                this._type = eHostType.MAC;
                if (!_Utils.NetworkUtils.IsValidMac(this.strHost) && !_Utils.NetworkUtils.IsValidMacRange(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidMac + _Utils.NetworkUtils.strValidMacRange;
                else
                    isvalid = true;
            }
            else if (htype == eHostType.Name && this.IsType(type, eAddressType.Name))
            {
                this._type = eHostType.Name;
                // The Name kind accepts any non-empty text, with no further format check.
                if (strhost.Length != 0)
                    isvalid = true;
            }
            else if (htype == eHostType.Subnet && this.IsType(type, eAddressType.Subnet))
            {
                this._type = eHostType.Subnet;
                if (!_Utils.NetworkUtils.IsValidIpMask(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidIpMask;
                else
                    isvalid = true;
            }

            if (!isvalid)
            {
                // The fallback may choose a different kind than htype, or throw DalsaVioException.
                this.ConvertFromInternal(strhost, type);
            }
        }

        public bool IsType(eAddressType type, eAddressType thistype)
        {
            // Tests whether every flag of thistype is set in type; e.g. with type = IP|MAC, IP
            // gives true and IP|Subnet gives false.
            if ((type & thistype) == thistype)
                return true;
            return false;
        }

        /// <summary>
        /// Get str host.
        /// </summary>
        public override string ToString()
        {
            // Produces the text that ConvertFrom parses back. Unlike CstrHost, it uses the trimmed
            // text and never appends "/32".
            return ((int)_type).ToString() + "x" + this.strHost;
        }

        /// <summary>
        /// Convert to internal.
        /// </summary>
        public void ConvertFromInternal(string strhost, eAddressType type)
        {
            string errormsg = string.Empty;
            bool isvalid = false;
            this.strHost = strhost;

            // Empty or whitespace-only text becomes the all-addresses value, since strHost returns
            // the trimmed text.
            if (this.strHost.Length == 0)
            {
                this.strHost = "0.0.0.0/0";
                this._type = eHostType.All;
            }

            if (this.strHost == "0.0.0.0/0")
            {
                this._type = eHostType.All;
                isvalid = true;
            }

            // Check Name
            if ((type & eAddressType.Name) == eAddressType.Name)
            {
                this._type = eHostType.Name;
                isvalid = true;
            }

            // Check LDAP
            if ((type & eAddressType.LDAP) == eAddressType.LDAP)
            {
                if (!_Utils.NetworkUtils.IsValidLDAP(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidLDAP;
                else
                {
                    this._type = eHostType.LDAP;
                    isvalid = true;
                }
            }

            // Check MAC
            if ((type & eAddressType.MAC) == eAddressType.MAC)
            {
                // With NoRange set, only a single MAC address is accepted; without it, a MAC range
                // is accepted as well.
                if ((type & eAddressType.NoRange) == eAddressType.NoRange)
                {
                    if (!_Utils.NetworkUtils.IsValidMac(this.strHost))
                        errormsg += _Utils.NetworkUtils.strValidMac;
                    else
                    {
                        this._type = eHostType.MAC;
                        isvalid = true;
                    }
                }
                else
                {
                    if (!_Utils.NetworkUtils.IsValidMac(this.strHost) && !_Utils.NetworkUtils.IsValidMacRange(this.strHost))
                        errormsg += _Utils.NetworkUtils.strValidMac + _Utils.NetworkUtils.strValidMacRange;
                    else
                    {
                        this._type = eHostType.MAC;
                        isvalid = true;
                    }
                }
            }

            // Check IP
            if ((type & eAddressType.IP) == eAddressType.IP)
            {
                if ((type & eAddressType.NoRange) == eAddressType.NoRange)
                {
                    if (!_Utils.NetworkUtils.IsValidIp(this.strHost))
                        errormsg += _Utils.NetworkUtils.strValidIp;
                    else
                    {
                        this._type = eHostType.IP;
                        isvalid = true;
                    }
                }
                else
                {
                    if (!_Utils.NetworkUtils.IsValidIp(this.strHost) && !_Utils.NetworkUtils.IsValidIpRange(this.strHost))
                        errormsg += _Utils.NetworkUtils.strValidIp + "\n" + _Utils.NetworkUtils.strValidIpRange;
                    else
                    {
                        this._type = eHostType.IP;
                        isvalid = true;
                    }
                }
            }

            // Check Subnet
            if ((type & eAddressType.Subnet) == eAddressType.Subnet)
            {
                if (!_Utils.NetworkUtils.IsValidIpMask(this.strHost))
                    errormsg += _Utils.NetworkUtils.strValidIpMask;
                else
                {
                    this._type = eHostType.Subnet;
                    isvalid = true;
                }
            }

            // The text is cleared before throwing, and the exception message joins the localized
            // heading with each error collected above.
            if (!isvalid)
            {
                this.strHost = string.Empty;
                throw new DalsaVio._Types.DalsaVioException(string.Format("{0}\n{1}\n", _Localization.Messages.GetString("Invalid Address"), errormsg));
            }
        }

        public static Host ConvertFrom(object parent, string strhost, eAddressType type)
        {
            int index = strhost.IndexOf("x");
            eHostType typehost = eHostType.All;
            string stringhost = strhost;
            if (index >= 0)
            {
                try
                {
                    string stringtype = strhost.Substring(0, index);
                    // A non-numeric prefix is ignored; typehost then stays All and stringhost
                    // keeps the whole text.
                    typehost = (eHostType)int.Parse(stringtype);
                    stringhost = strhost.Substring(index + 1);
                }
                catch (Exception)
                {
                }
            }

            // Validation may throw DalsaVioException from ConvertFromInternal.
            Host host = new Host(string.Empty);
            host.ConvertFromInternal(stringhost, type, typehost);
            return (host);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Writes the kind and the trimmed text as attributes named "Type" and "strHost".
            _Utils.XmlUtils.WriteAttribute(this, "Type", this.Type, w);
            _Utils.XmlUtils.WriteAttribute(this, "strHost", this.strHost, w);
        }

        #endregion Methods
    }
}
