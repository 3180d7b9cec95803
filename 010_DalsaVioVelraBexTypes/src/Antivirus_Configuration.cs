/*
 * Defines the antivirus server settings and the proxy settings they carry. ProxyConfiguration
 * holds a state, an address, a port and credentials. ServerAntivirusConfiguration owns one proxy
 * along with the update and server flags and an update interval. Each class has two XML forms:
 * ToXmlCallBack for the object's own storage, which FromXml reads back, and ToConfXml for a flat
 * configuration layout; in the flat layout the server writes its own elements and delegates the
 * proxy elements to its proxy. Changing IsAvServer raises a change notification to a panel
 * callback and to MemberChanged subscribers.
 */
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Xml;
using System.Resources;
using System.Runtime.CompilerServices;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// This class stores the proxy informations
    /// </summary>
    public sealed class ProxyConfiguration : XmlGenerable
    {
        public enum eProxyState
        {
            Disabled,
            Enabled,
            System
        }

        /// <summary>
        /// Defaults to Enabled here, but ServerAntivirusConfiguration's constructor switches its
        /// own proxy to Disabled.
        /// </summary>
        private eProxyState _state = eProxyState.Enabled;
        [LocalizableName("__g_column_state__")]
        [LocalizableEnumTypeConverter(new string[] { "Disabled", "Enabled", "System" }, typeof(eProxyState))]
        public eProxyState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        private string _proxyAdress = string.Empty;
        [LocalizableName("__g_label_proxy__")]
        public string ProxyAdress
        {
            get
            {
                return _proxyAdress;
            }
            set
            {
                _proxyAdress = value;
            }
        }

        private string _userName = string.Empty;
        [LocalizableName("__g_label_login__")]
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        private Password _password;
        [LocalizableName("__g_label_pasword__")]
        [TypeConverter(typeof(PasswordNameConverter))]
        [PasswordBoxAttribut(true)]
        public Password Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        private ushort _proxyPort = 80;

        [LocalizableName("__g_column_port__")]
        public ushort ProxyPort
        {
            get
            {
                return _proxyPort;
            }
            set
            {
                _proxyPort = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProxyConfiguration()
        {
            _password = new Password();
        }

        /// <summary>
        /// Instantiate a ProxyConfiguration from an existing one.
        /// </summary>
        /// <param name="from">The existing instance.</param>
        public ProxyConfiguration(ProxyConfiguration from)
        {
            _state = from._state;
            _proxyPort = from._proxyPort;
            _proxyAdress = from._proxyAdress;
            _userName = from._userName;
            // A new Password is built from the source's, so the two objects don't share one
            // Password instance.
            _password = new Password(from._password);
        }

        #region IXmlGenerable Members

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "ProxyAdress", ProxyAdress, w);
            XmlUtils.WriteAttribute(this, "ProxyPort", ProxyPort, w);
            XmlUtils.WriteAttribute(this, "UserName", UserName, w);
            XmlUtils.WriteAttribute(this, "Password", Password.PasswordString, w);
        }

        #endregion

        #region Serialization Logic
        public void ToConfXml(XmlTextWriter w)
        {
            w.WriteStartElement("use_proxy");
            // Only Enabled writes 1; Disabled and System both write 0.
            w.WriteAttributeString("value", State == eProxyState.Enabled ? "1" : "0");
            w.WriteEndElement();
            // The proxy element is written in every state, including Disabled, with the address,
            // port and credentials as they stand.
            w.WriteStartElement("proxy");
            w.WriteAttributeString("server", _proxyAdress);
            w.WriteAttributeString("port", _proxyPort.ToString());
            w.WriteAttributeString("username", _userName);
            w.WriteAttributeString("password", _password.PasswordString);
            w.WriteEndElement();
        }
        #endregion

        internal string DisplayString()
        {
            // Enabled and System both display the address; only Disabled shows the localized text.
            if (_state == eProxyState.Disabled)
                return Messages.GetString("Disabled");
            else
                return _proxyAdress;
        }
    }

	/// <summary>
	/// This class store anti virus configurations
	/// </summary>
	public sealed class ServerAntivirusConfiguration : DalsavioObject,
        DalsaVio.ComponentModel.INotifyMemberChanged
	{
        private eOnOff _downloadUpdates;
		[LocalizableName("__master_av_dl_updates__")]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff))]
		[Rank(0)]
		[EnumDisplayControl(new object[] {
											 StaticImageList.eImages.radio_06,
											 StaticImageList.eImages.radio_18 }, typeof(eOnOff))]

		public eOnOff DownloadUpdates
		{
			get
			{
				return _downloadUpdates;
			}
			set
			{
				_downloadUpdates = value;
			}
		}

		private ProxyConfiguration _proxy;
		/// <summary>
		/// Proxy configuration
		/// </summary>
		[LocalizableName("__g_desc_proxyeditor__")]
		[Rank(4)]
		[TypeConverter(typeof(ProxyConfigurationConverter))]
		[Editor(typeof(ProxyConfigurationUITypeEditor), typeof(UITypeEditor))]
        public ProxyConfiguration Proxy
		{
			get
			{
				return _proxy;
			}
			set
			{
				_proxy = value;
			}
		}

		private TimeValue _downloadInterval;
		[LocalizableName("__av_sigdwn_interval__")]
		[Rank(5)]
        [TypeConverter(typeof(TimeTypeConverterHM))]
		public TimeValue DownloadInterval
		{
			get
			{
				return _downloadInterval;
			}
			set
			{
				_downloadInterval = value;
			}
		}

		private eOnOffOnly _isAvServer = eOnOffOnly.Off;
		/// <summary>
		/// Hidden from the property grid; ToConfXml turns it into the deploy flag.
		/// </summary>
		[Browsable(false)]
		public eOnOffOnly IsAvServer
		{
			get
			{
				return _isAvServer;
			}
			set
			{
				_isAvServer = value;
				// The value is stored before notifying, so handlers read the new value through the
				// getter.
				SettingChanged("__master_av_state__");
			}
		}
		#region Constructors
		/// <summary>
		/// Instanciates a ServerAntivirusConfiguration.
		/// </summary>
		public ServerAntivirusConfiguration()
		{
			// The default proxy is created and then set to Disabled, overriding the proxy's own
			// Enabled default.
			_proxy = new ProxyConfiguration();
			_proxy.State = ProxyConfiguration.eProxyState.Disabled;
			// Default interval of 1440 in the HM format; ToConfXml writes it through ToSeconds.
			_downloadInterval = new TimeValue(1440, eTimeValueFormat.HM);
		}

		/// <summary>
		/// Instantiates a ServerAntivirusConfiguration from an existing one.
		/// </summary>
		/// <param name="from">The existing instance.</param>
		public ServerAntivirusConfiguration(ServerAntivirusConfiguration from)
		{
			// The copy constructor copies DownloadUpdates and IsAvServer without notifying listeners.
			_downloadUpdates = from._downloadUpdates;
			_isAvServer = from._isAvServer;
			// Proxy and interval are rebuilt as new objects; event subscribers and the panel
			// callback are not carried over, so the copy starts with none.
			_proxy = new ProxyConfiguration(from._proxy);
			_downloadInterval = new TimeValue(from._downloadInterval);
		}
		#endregion Constructors

        #region IXmlGenerable Members
        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {	// parent
            // Attributes of this object are read first, then the proxy reads its part from the
            // same node.
            XmlUtils.FillObjectFromXml(this, n);
            // proxy
            XmlUtils.CallFromXmlFor(Proxy, n);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "IsAvServer", IsAvServer, w);
            // Stored under the name EnableUpdatesDownload, which differs from the property name
            // DownloadUpdates.
            XmlUtils.WriteAttribute(this, "EnableUpdatesDownload", DownloadUpdates, w);
            XmlUtils.WriteAttribute(this, "DownloadInterval", DownloadInterval, w);
            // The proxy output follows the three attributes.
            _proxy.ToXml(w);
        }
        #endregion

		#region Serialization Logic

        public void ToConfXml( XmlTextWriter w )
		{
            ConfAttrib.WriteElementAttributs(w, "deploy"
                , new ConfAttrib("value", (_isAvServer != eOnOffOnly.Off) ? "1" : "0"));

            ConfAttrib.WriteElementAttributs(w, "auto_update"
                , new ConfAttrib("value",_downloadUpdates == 0 ? "1" : "0"));

            // Writes the use_proxy and proxy elements between auto_update and update_interval.
            this._proxy.ToConfXml( w );

            ConfAttrib.WriteElementAttributs(w, "update_interval"
                , new ConfAttrib("value", _downloadInterval.ToSeconds().ToString()));
		}
		#endregion Serialization Logic

        #region INotifyMemberChanged

        private event DalsaVio.ComponentModel.MemberChangedEventHandler _memberChanged;
        /// <summary>
        /// Explicit add and remove forward to the private event field that SettingChanged raises.
        /// </summary>
        public event DalsaVio.ComponentModel.MemberChangedEventHandler MemberChanged { add { _memberChanged += value; } remove { _memberChanged -= value; } }

        private DalsaVio.ComponentModel.MemberChangedEventHandler _NotifyCurrentPanel;
        [Browsable(false)]
        public DalsaVio.ComponentModel.MemberChangedEventHandler NotifyCurrentPanel
        {
            // Write-only; each set replaces the previous callback rather than adding to it.
            set { _NotifyCurrentPanel = value; }
        }

        private bool SettingChanged(string info)
        {
            DalsaVio.ComponentModel.MemberChangedEventArgs ea;
            ea = new DalsaVio.ComponentModel.MemberChangedEventArgs(info);
            // The panel callback runs before MemberChanged subscribers, and both share one args
            // object, so any of them can set Cancel.
            if (_NotifyCurrentPanel != null)
                _NotifyCurrentPanel(this, ea);

            if (_memberChanged != null)
                _memberChanged(this, ea);
            // Returns true unless some receiver set Cancel; with no receivers it returns true.
            return !ea.Cancel;
        }
        #endregion // INotifyMemberChanged
    }
}
