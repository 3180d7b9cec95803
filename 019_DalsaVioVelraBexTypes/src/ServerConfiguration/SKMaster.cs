/*
 * Holds a master server's configuration as one object made of section objects, and turns it to and
 * from XML. The constructor creates each section. FromXml fills the master's own members and then
 * hands the same node to each section. ToXmlCallBack writes the master's attributes and then each
 * section, in the same order FromXml reads them. CreateGpoFromDatabaseInformation builds a fresh
 * copy from stored database data, while UpdateBrowsableAttrib and NotifyCurrentPanel link the
 * sections to a property-grid display.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.License;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
    /// <summary>
    /// Class which defines master configuration.
    /// </summary>
    public sealed class SKMaster : SKServer, INotifyMemberChanged, IDynamicBrowsable
    {
        #region constant
        /// <summary>
        /// Fixed values with no setter; ToXmlCallBack writes each one as its own attribute through
        /// the static properties below.
        /// </summary>
        private const int _maxConnectionsPerIP = 10;
        private const int _listenerTimeout = 30;
        private const int _acceptTimeout = 30;
        private const int _dispatchThreadCount = 5;
        private const int _canListenOnSecurePort = 1;
        private const int _clientCount = 5;
        #endregion

        #region attribut
        /// <summary>
        /// Instance defaults exposed only through getters; ToXmlCallBack writes License, Spool,
        /// Port and Listen from these fields.
        /// </summary>
        private string _license = "product.lic";
        [Browsable(false)]
        public string License => _license;

        private int _spool = 10;
        [Browsable(false)]
        public int Spool => _spool;

        private int _port = 16003;
        [Browsable(false)]
        public int Port => _port;

        private int _listen = 5;
        [Browsable(false)]
        public int Listen => _listen;

        [Browsable(false)]
        public static int MaxConnectionsPerIP => _maxConnectionsPerIP;

        [Browsable(false)]
        public static int ListenerTimeout => _listenerTimeout;

        [Browsable(false)]
        public static int AcceptTimeout => _acceptTimeout;

        [Browsable(false)]
        public static int DispatchThreadCount => _dispatchThreadCount;

        [Browsable(false)]
        public static int CanListenOnSecurePort => _canListenOnSecurePort;

        [Browsable(false)]
        public static int ClientCount => _clientCount;

        /// <summary>
        /// Setting this also pushes the same value to ServerTimersConfiguration's ModCertSoftId, so
        /// the two match as long as changes go through this setter; reading returns only the local
        /// field.
        /// </summary>
        private string _ModCertSoftId = string.Empty;
        [Browsable(false)]
        public string ModCertSoftId
        {
            get { return _ModCertSoftId; }
            set
            {
                _ModCertSoftId = value;
                ServerTimersConfiguration.ModCertSoftId = value;
            }
        }
        #endregion

        /// <summary>
        /// The category number and Rank agree for each section below, running from 2 to 11, which
        /// gives their display order.
        /// </summary>
        [LocalizableCategory("Network Settings", 2, "generic_network_network_large")]
        [Rank(2)]
        public ServerTimersConfiguration ServerTimersConfiguration { get; set; }

        [LocalizableCategory("__g_groupbox_logmanagement__", 3, "generic_data_database")]
        [Rank(3)]
        public MasterDatabaseConfiguration DatabaseConfiguration { get; set; }

        [LocalizableCategory("__g_groupbox_logmanagement__", 4, "generic_data_database")]
        [Rank(4)]
        public ServerExternalApplication ExternalApplication { get; set; }

        [LocalizableCategory("Syslog Configuration", 5, "generic_data_database_syslog")]
        [Rank(5)]
        public ServerSyslogConfiguration WanServerSyslogConfiguration { get; set; }

        [LocalizableCategory("__g_groupbox_smtpconfiguration__", 6, "generic_network_mail")]
        [Rank(6)]
        public ServerSmtpConfiguration SmtpConfiguration { get; set; }

        /// <summary>
        /// Carries a DynamicBrowsable Hide state; UpdateBrowsableAttrib decides which of its fields
        /// show, keyed on AllowUninstall.
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [LocalizableCategory("__g_groupbox_cipherpanel__", 7, "policy_settings_encryption_policy")]
        [Rank(7)]
        [Module(64L)]
        public MasterCipherConfiguration CipherConfiguration { get; set; }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [LocalizableCategory("__g_groupbox_cipherpanel__", 8, "policy_settings_encryption_policy")]
        [Rank(8)]
        public MasterKeyDatabaseConfiguration DatabaseKeyConfiguration { get; set; }

        [Browsable(false)]
        [LocalizableCategory("Cluster Settings", 9, "policy_settings_update")]
        [Rank(9)]
        public MasterClusterConfiguration WanMasterClusterConfiguration { get; set; }

        [LocalizableCategory("Software Updates Settings", 10, "generic_action_import")]
        [Rank(10)]
        public MasterUpdateConfiguration WanMasterUpdateConfiguration { get; set; }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [LocalizableCategory("Authentication Service", 11, "rights_read_only")]
        [Rank(11)]
        public ServerCgiConfiguration WanServerCgiConfiguration { get; set; }

        [Browsable(false)]
        public ServerAntivirusConfiguration AntivirusConfiguration { get; set; }

        public override GpoType GpoType => GpoType.ServerConfiguration;

        #region public_method
        /// <summary>
        /// The SKMaster constructor
        /// </summary>
        public SKMaster()
        {
            // Creates every section declared in this class, so FromXml and ToXmlCallBack, which
            // use them without null checks, work on a new instance.
            ServerTimersConfiguration = new ServerTimersConfiguration();
            DatabaseConfiguration = new MasterDatabaseConfiguration();
            CipherConfiguration = new MasterCipherConfiguration();
            DatabaseKeyConfiguration = new MasterKeyDatabaseConfiguration();
            ExternalApplication = new ServerExternalApplication();
            WanServerSyslogConfiguration = new ServerSyslogConfiguration();
            SmtpConfiguration = new ServerSmtpConfiguration();
            WanMasterClusterConfiguration = new MasterClusterConfiguration();
            WanMasterUpdateConfiguration = new MasterUpdateConfiguration();
            WanServerCgiConfiguration = new ServerCgiConfiguration();
            AntivirusConfiguration = new ServerAntivirusConfiguration();
        }

        public override void Clone(SKEntity entity)
        {
            base.Clone(entity);
        }

        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            // Works on a new instance so this object is left unchanged. The base data is copied
            // first, the stored XML then overwrites the configuration, and the MD5 is updated last
            // so it reflects the loaded values rather than the cloned ones.
            SKMaster master = new SKMaster();
            master.Clone(this);
            XmlUtils.LoadConfiguration(master, GetDatabaseData(), null);
            master.UpdateMD5();
            return master;
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Fills the master's own members from the node, then passes the same node to each
            // section; the section order matches the write order in ToXmlCallBack, so a new
            // section needs an entry in both.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(WanServerNetworkConfiguration, node);
            XmlUtils.CallFromXmlFor(ServerTimersConfiguration, node);
            XmlUtils.CallFromXmlFor(WanServerSyslogConfiguration, node);
            XmlUtils.CallFromXmlFor(WanMasterClusterConfiguration, node);
            XmlUtils.CallFromXmlFor(WanMasterUpdateConfiguration, node);
            XmlUtils.CallFromXmlFor(SmtpConfiguration, node);
            XmlUtils.CallFromXmlFor(ExternalApplication, node);
            XmlUtils.CallFromXmlFor(WanServerCgiConfiguration, node);
            XmlUtils.CallFromXmlFor(DatabaseConfiguration, node);
            XmlUtils.CallFromXmlFor(DatabaseKeyConfiguration, node);
            XmlUtils.CallFromXmlFor(CipherConfiguration, node);
            XmlUtils.CallFromXmlFor(AntivirusConfiguration, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The master's attributes are written before any section; Date is the current local
            // date in yyyyMMdd form, so writes on different days differ even with equal settings.
            XmlUtils.WriteAttribute(this, "Version", Version.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(this, "License", License, w);
            XmlUtils.WriteAttribute(this, "Spool", Spool.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Port", Port.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Listen", Listen.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "MaxConnectionsPerIp", MaxConnectionsPerIP.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "ListenerTimeout", ListenerTimeout.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "AcceptTimeout", AcceptTimeout.ToString(DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "DispatchThreadCount", DispatchThreadCount.ToString(DateTimeFormatInfo.InvariantInfo), w);
            // The four port attributes come from the Default port members, not from this class's
            // Port field; SecurePortNoCache takes DefaultGuiPort.
            XmlUtils.WriteAttribute(this, "SecurePortNoCache", DefaultGuiPort.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "UnsecurePort", DefaultUnsecuredPort.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "SecurePort", DefaultSecuredPort.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "SecurePortLogs", DefaultSecuredPortLogs.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "CanListenOnSecurePort", CanListenOnSecurePort.ToString(DateTimeFormatInfo.InvariantInfo), w);
            // Written as 1 when the license manager permits Flexible Data Encryption for the
            // current environment, otherwise 0.
            XmlUtils.WriteAttribute(this, "FDELicenseAccess", LicenseManager.Instance.IsPermittedForCurrentEnvironment(EVersions.FlexibleDataEncryption) ? "1" : "0", w);
            // Builds a semicolon-separated list of the ISO 639 code of each ELocale value, in enum
            // order.
            var sb = new StringBuilder();
            foreach (ELocale locale in Enum.GetValues(typeof(ELocale)))
            {
                sb.Append(ELocaleWriter.FromEnumToIso639(locale));
                sb.Append(";");
            }
            // Drops the trailing separator, so two locales give "a;b" rather than "a;b;"; this
            // relies on ELocale having at least one value.
            sb.Remove(sb.Length - 1, 1);
            XmlUtils.WriteAttribute(this, "ResourceLanguages", sb.ToString(), w);

            // Sections follow the master attributes, in the same order FromXml reads them.
            WanServerNetworkConfiguration.ToXml(w);
            ServerTimersConfiguration.ToXml(w);
            WanServerSyslogConfiguration.ToXml(w);
            WanMasterClusterConfiguration.ToXml(w);
            WanMasterUpdateConfiguration.ToXml(w);
            SmtpConfiguration.ToXml(w);
            ExternalApplication.ToXml(w);
            WanServerCgiConfiguration.ToXml(w);
            DatabaseConfiguration.ToXml(w);
            DatabaseKeyConfiguration.ToXml(w);
            CipherConfiguration.ToXml(w);
            AntivirusConfiguration.ToXml(w);

            // When syslog reporting uses a non-English locale and the external application is
            // still English, the external application takes the syslog locale. This call has
            // already written ExternalApplication, so the change only affects later writes and
            // reads of LocaleReporting.
            if (WanServerSyslogConfiguration.LocalReporting != ELocale.EN && ExternalApplication.LocaleReporting == ELocale.EN)
            {
                ExternalApplication.LocaleReporting = WanServerSyslogConfiguration.LocalReporting;
            }
        }
        #endregion

        #region properties

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Read from the network section only; the setter gives the same handler to both the
            // network and cipher sections.
            get { return WanServerNetworkConfiguration.NotifyCurrentPanel; }
            set
            {
                WanServerNetworkConfiguration.NotifyCurrentPanel = value;
                CipherConfiguration.NotifyCurrentPanel = value;
            }
        }

        /// <summary>
        /// Decides per field whether the property grid shows it, based on the sender's type. A null
        /// argument is ignored, SKMaster fields are always shown, and for senders of any other type
        /// e is left as it was.
        /// </summary>
        public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            //Will show and hide the MaxAgents field. We need to show it only when there are 2 different masters per environment
            if (sender is SKMaster)
            {
                e.Browsable = true;
            }
            else if (sender is ServerTimersConfiguration)
            {
                switch (e.Name)
                {
                    case "MaxAgents":
                        e.Browsable = false;
                        // MaxAgents shows only when the environment has more than one master; for
                        // example, two masters show it, while one master or no environment hides
                        // it.
                        if (Environment != null)
                        {
                            var env = Environment;
                            if (env != null && env.Masters.Count > 1)
                            {
                                e.Browsable = true;
                            }
                        }
                        break;
                    default:
                        // Other timer fields keep the visibility already set in e.
                        return;
                }
            }
            else if (sender is MasterCipherConfiguration)
            {
                switch (e.Name)
                {
                    // AllowUninstall itself always shows; every other cipher field shows only
                    // while AllowUninstall is On, so switching it Off hides them.
                    case "AllowUninstall":
                        e.Browsable = true;
                        break;
                    default:
                        e.Browsable = (((MasterCipherConfiguration)sender).AllowUninstall == DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.On ? true : false);
                        break;
                }
            }
        }
        #endregion
    }
}
