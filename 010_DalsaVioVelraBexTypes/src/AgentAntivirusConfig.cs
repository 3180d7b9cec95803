/*
 * Holds the antivirus update settings of an agent: a server list, the auto-update and internet
 * switches, and a proxy configuration. The settings round-trip through XML. FromXml reads the
 * proxy and the server list under the same names that ToXmlCallBack writes them. FillIniConfig
 * turns the settings into keys of the UPDATE section of an AvrIniConfig, and builds priority
 * update URLs from the server list only when internet access is off. A new instance starts with an
 * empty server list and a disabled proxy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types.AntiVirus;

using sl;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// contains all user-definable parameters needed for the Antivirus services
    /// </summary>
    public sealed class AgentAntivirusConfig: XmlGenerable, IIniConf
    {
        /// <summary>
        /// Starts empty, so a fresh config with Internet set to Off writes an empty
        /// InternetPriorityUrl value.
        /// </summary>
        private List<IpPortItem> _antivirusServers = new List<IpPortItem>();
        private eOnOff _autoUpdate;
        private eOnOff _internet;

        private ProxyConfiguration _proxy;


        /// <summary>
        /// list of antivirus servers (AV Pairing Servers, pattern AV Updaters) available in this network
        /// </summary>
        /// <value />
        [RankAttribute(0)]
        [LocalizableName("__av_antivirus_servers__")]
        [Editor(typeof(IpPortItemUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(IpPortItemTypeConverter))]
        public List<IpPortItem> AntivirusServers
        {
            get { return _antivirusServers; }
            set { _antivirusServers = value; }
        }

        /// <summary>
        /// automatic updating state
        /// </summary>
        /// <value />
        [RankAttribute(3)]
        [LocalizableName("__av_autoupdate__")]
        [LocalizableEnumTypeConverter(new string[] { "On", "Off" },
            typeof(eOnOff), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.ieObjectOthers, StaticImageList.eImages.ieObjectDisabled },
            typeof(eOnOff), typeof(EnumDisplayControl),
            true, false, true, false)]
        public eOnOff AutoUpdate
        {
            get { return _autoUpdate; }
            set { _autoUpdate = value; }
        }

        /// <summary>
        /// internet enabled
        /// </summary>
        /// <value />
        [RankAttribute(4)]
        [LocalizableName("__av_internet__")]
        [LocalizableEnumTypeConverter(new string[] { "On", "Off" },
            typeof(eOnOff), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.ieObjectOthers, StaticImageList.eImages.ieObjectDisabled },
            typeof(eOnOff), typeof(EnumDisplayControl),
            true, false, true, false)]
        public eOnOff Internet
        {
            get { return _internet; }
            set { _internet = value; }
        }

        /// <summary>
        /// proxy configuration
        /// </summary>
        /// <value />
        [RankAttribute(5)]
        [LocalizableName("__g_desc_proxyeditor__")]
        [Editor(typeof(ProxyConfigurationExUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ProxyConfigurationConverter))]
        public ProxyConfiguration Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public AgentAntivirusConfig()
        {
            // Created here so that Proxy is not null after default construction when FillIniConfig
            // or ToXmlCallBack runs; the Disabled state makes ProxyEnabled come out as "0".
            Proxy = new ProxyConfiguration();
            Proxy.State = ProxyConfiguration.eProxyState.Disabled;
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="from"></param>
        public AgentAntivirusConfig(AgentAntivirusConfig from)
        {
            // Copies the server list, which holds the same items as the source, and the settings.
            _antivirusServers = new List<IpPortItem>(from._antivirusServers);
            _autoUpdate = from._autoUpdate;
            _internet = from._internet;
            _proxy = new ProxyConfiguration(from._proxy);
        }

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            base.FromXml(n, ev);

            // The existing Proxy object and the server list are filled from the same node after
            // the base class has processed it; the "AntivirusServers" name must match the one used
            // in ToXmlCallBack.
            XmlUtils.CallFromXmlFor(this.Proxy, n);
            XmlUtils.CallFromXml<IpPortItem>(AntivirusServers,"AntivirusServers", n);
            

        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "AutoUpdate", AutoUpdate, w);
            XmlUtils.WriteAttribute(this, "Internet", Internet, w);
            _proxy.ToXml(w);
            XmlUtils.WriteToXml<IpPortItem>(AntivirusServers, "AntivirusServers", w);
        }

        #region IIniConf Membres

        public void FillIniConfig(AvrIniConfig iniConf)
        {
            // Only the enum's zero value gives "0"; every other AutoUpdate value gives "2".
            iniConf.AddValue("UPDATE", "ProductUpdateMode", (AutoUpdate == default(eOnOff) ? "0" : "2"));
            // The fixed download URL list is written on every call, whatever the Internet setting.
            iniConf.AddValue("UPDATE", "InternetDownloadUrl", "http://professional.avira-update.com/update, http://professional.avira-update.net/update, http://62.146.210.32/update");

            // Local servers become priority URLs only when the internet switch is Off; in every
            // other case no InternetPriorityUrl key is written.
            if (Internet == eOnOff.Off)
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < AntivirusServers.Count; ++i)
                {
                    string ip_port;
                    if (!AntivirusServers[i].Name.Contains(":"))
                    {
                        ip_port = AntivirusServers[i].Name + ":7080";
                    }
                    else
                    {
                        ip_port = AntivirusServers[i].Name.Substring(0, AntivirusServers[i].Name.IndexOf(":")) + ":7080";
                    }
                    sb.Append("http://" + ip_port + "/update");
                    if (i < AntivirusServers.Count - 1)
                    {
                        sb.Append(",");
                    }
                }
                iniConf.AddValue("UPDATE", "InternetPriorityUrl", sb.ToString());
            }


			// Each of the three listed states maps to its own value; a state outside them writes
			// no ProxyEnabled key.
			switch ( Proxy.State )
			{
				case ProxyConfiguration.eProxyState.Disabled :
					iniConf.AddValue( "UPDATE", "ProxyEnabled", "0" );
					break;
				case ProxyConfiguration.eProxyState.Enabled:
					iniConf.AddValue( "UPDATE", "ProxyEnabled", "1" );
					break;
				case ProxyConfiguration.eProxyState.System:
					iniConf.AddValue( "UPDATE", "ProxyEnabled", "2" );
					break;
			}
			// The address, port and login are written in every case, even when the proxy is
			// disabled.
			iniConf.AddValue( "UPDATE", "ProxyAddress", Proxy.ProxyAdress );
			iniConf.AddValue( "UPDATE", "ProxyPort", Proxy.ProxyPort.ToString() );
			iniConf.AddValue( "UPDATE", "ProxyLogin", Proxy.UserName );
			string passbuf = string.Empty;
		    // A null or empty password leaves passbuf empty, so ProxyPwd is still written but with
		    // an empty value; otherwise the key holds the string as encoded by the ini config.
		    if (!string.IsNullOrEmpty(Proxy.Password.PasswordString))
		        iniConf.AvrCRYPTO_AVEncodeStringWEx(out passbuf, Proxy.Password.PasswordString);
            iniConf.AddValue("UPDATE", "ProxyPwd", passbuf);

		}

        #endregion
    }
}
