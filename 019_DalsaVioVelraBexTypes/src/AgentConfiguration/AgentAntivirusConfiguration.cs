/*
 * Holds the antivirus update settings that an agent receives: a list of update servers, an
 * automatic-update switch, an internet switch and a proxy, each shown in a property grid through
 * the editors and converters named in its attributes. FillIniConfig turns these values into keys
 * of an UPDATE section of an AntivirusIniConfig. ToXmlCallBack builds a fresh ini config through
 * FillIniConfig, then writes the raw values, the ini content in base64, the server list and the
 * proxy to XML. FromXml lets the base reader run first, then passes the same node to the proxy and
 * server-list readers.
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.AntivirusConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.UIEditors;
using DalsaVio._Controls;
using System.Drawing.Design;
using System.Text;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	public sealed class AgentAntivirusConfiguration : SKObject
    {
		/// <summary>
		/// The setter is private and the list is created in the constructor, so callers change its
		/// contents but never replace it; IPPortItemUITypeEditor edits it and
		/// IPPortItemTypeConverter shows its item count.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists"),
		LocalizableName("__av_antivirus_servers__"), Rank(1), Editor(typeof (IPPortItemUITypeEditor), typeof (UITypeEditor)), TypeConverter(typeof (IPPortItemTypeConverter))]
		public EditorItemList<IPPortItem> AntivirusServers { get; private set; }

		/// <summary>
		/// Backing value for AutoUpdate; FillIniConfig maps it to ProductUpdateMode and
		/// ToXmlCallBack writes it as an attribute.
		/// </summary>
		private EOnOff _autoUpdate;
		/// <summary>update automatic Off/On</summary>
		[
		EnumDisplayControl(new object[] {
                                            StaticImageList.eImages.EnabledButton,
                                            StaticImageList.eImages.DisabledButton}, 
                                                typeof (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff),
                                                typeof (EnumDisplayControl),
                                                true,
                                                false, 
                                                true,
                                                false),
		LocalizableEnumTypeConverter(new[] {
                                               "__enum_trust_enabled__",
                                               "__enum_trust_disabled__"},
		                             typeof (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff),
		                             typeof (GenericEnumTypeConverter)),
		   LocalizableName("__av_autoupdate__"), Rank(2),
		]
		public EOnOff AutoUpdate
		{
            get
            {
                return _autoUpdate;
            }
            set
            {
                _autoUpdate = value;
            }
		}
        /// <summary>
        /// Backing value for Internet; when it is Off, FillIniConfig writes the server list as
        /// InternetPriorityUrl.
        /// </summary>
        private EOnOff _internet;
        /// <summary>Internet enabled Off/On, don't search for virus update on internet</summary>
        [
            EnumDisplayControl(new object[] {
                                            StaticImageList.eImages.EnabledButton,
                                            StaticImageList.eImages.DisabledButton},
                                                typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff),
                                                typeof(EnumDisplayControl),
                                                true,
                                                false,
                                                true,
                                                false),
            LocalizableEnumTypeConverter(new[] {
                                               "__enum_trust_enabled__",
                                               "__enum_trust_disabled__"},
                                         typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff),
                                         typeof(GenericEnumTypeConverter)),
           LocalizableName("__av_internet__"), Rank(3),
        ]
		public EOnOff Internet
		{
            get
            {
                return _internet;
            }
            set
            {
                _internet = value;
            }
		}


        /// <summary>
        /// Read directly by ToXmlCallBack, which calls ToXml on it without a null check.
        /// </summary>
        private ProxyConfiguration _proxy;

        [LocalizableName("__g_desc_proxyeditor__"), Rank(4),
        Editor(typeof(ProxyConfigurationUITypeEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ProxyConfigurationConverter))]
        public ProxyConfiguration Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }


        /// <summary>
        /// The proxy starts in the Disabled state so that a new object already has a proxy for
        /// FillIniConfig and ToXmlCallBack to read.
        /// </summary>
        public AgentAntivirusConfiguration()
        {
            AntivirusServers = new EditorItemList<IPPortItem>();
            Proxy = new ProxyConfiguration()
                {
                    State = EProxyState.Disabled
                };
		}

        /// <summary>
        /// A null iniConf is ignored. Every key goes into the UPDATE section, and the proxy keys
        /// are written whatever the Internet value.
        /// </summary>
        public void FillIniConfig(AntivirusIniConfig iniConf)
        {
            if (iniConf == null)
            {
                return;
            }

            // Only the enum's numeric value zero gives "0"; every other value gives "2".
            iniConf.AddValue("UPDATE", "ProductUpdateMode", AutoUpdate == 0 ? "0" : "2");
            // This fixed download list is written on every call, whatever the server list holds.
            iniConf.AddValue("UPDATE", "InternetDownloadUrl", "http://professional.avira-update.com/update,http://professional.avira-update.net/update,http://62.146.210.32/update");

                // The priority list is built only when Internet is Off; otherwise
                // InternetPriorityUrl is not written.
                if (Internet == EOnOff.Off)
                {
                    StringBuilder urls = new StringBuilder();
                    for (int i = 0; i < AntivirusServers.Count; i++)
                    {
                        // The pattern test skips null entries, since a null never matches a type
                        // pattern.
                        if (!(AntivirusServers[i] is IPPortItem avir)) continue;
                        string tmpitem;
                        if (!avir.Name.Contains(":"))
                        {
                            tmpitem = avir.Name + ":7080";
                        }
                        else
                        {
                            tmpitem = avir.Name.Substring(0, avir.Name.IndexOf(":", StringComparison.Ordinal)) + ":7080";
                        }
                        urls.Append("http://" + tmpitem + "/update");
                        // The comma goes between entries by index, so the last entry gets none.
                        if (i < AntivirusServers.Count-1 )
                        {
                            urls.Append(",");
                        }

                    }

                    iniConf.AddValue("UPDATE", "InternetPriorityUrl", urls.ToString());
                }
            // Disabled, Enabled and System map to "0", "1" and "2"; any other state writes no
            // ProxyEnabled key.
            switch (Proxy.State)
            {
                case EProxyState.Disabled:
                    iniConf.AddValue("UPDATE", "ProxyEnabled", "0");
                    break;
                case EProxyState.Enabled:
                    iniConf.AddValue("UPDATE", "ProxyEnabled", "1");
                    break;
                case EProxyState.System:
                    iniConf.AddValue("UPDATE", "ProxyEnabled", "2");
                    break;
            }
            iniConf.AddValue("UPDATE", "ProxyAddress", Proxy.ProxyAddress);
            // The port is formatted with the invariant culture so the digits do not depend on the
            // machine's locale.
            iniConf.AddValue("UPDATE", "ProxyPort", Proxy.ProxyPort.ToString(CultureInfo.InvariantCulture));
            iniConf.AddValue("UPDATE", "ProxyLogin", Proxy.UserName);
            // The password is encoded only when it is non-empty; otherwise ProxyPwd is still
            // written, with an empty value, so the key is always present.
            var avencodedstr = String.Empty;
            if (!String.IsNullOrEmpty(Proxy.Password.PasswordString))
            {
                iniConf.AntivirusCryptoEncodeStringW(out avencodedstr, Proxy.Password.PasswordString);
            }
            iniConf.AddValue("UPDATE", "ProxyPwd", avencodedstr);
        }

        /// <summary>
        /// Hidden from the property grid; only ToXmlCallBack uses it, writing it as an attribute.
        /// </summary>
        [Browsable(false)]
        public String AviraLic { get; set; }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// The base reader runs first, and then the proxy and server list read their own data
			// from the same node.
			base.FromXml(node, ev);

            XmlUtils.CallFromXmlFor(Proxy, node);
            XmlUtils.CallFromXml(AntivirusServers, "AntivirusServers", node);
		}

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {


			// A new ini config is built and filled on every write, so the base64 attribute always
			// matches the current property values; FillIniConfig must run before Base64InitConf is
			// read.
			var avconf = new AntivirusIniConfig(true);
			FillIniConfig(avconf);

            // The attributes come before the server list and proxy output, because an
            // XmlTextWriter refuses attributes once element content has begun.
            XmlUtils.WriteAttribute(this, "AutoUpdate", AutoUpdate, w);
            XmlUtils.WriteAttribute(this, "Internet", Internet, w);
            XmlUtils.WriteAttribute(this, "AviraLic", AviraLic, w);
            XmlUtils.WriteAttribute(this, "AntivirusConf", avconf.Base64InitConf, w);
            XmlUtils.WriteToXml(AntivirusServers, "AntivirusServers", w);
            _proxy.ToXml(w);
        }
	}
}
