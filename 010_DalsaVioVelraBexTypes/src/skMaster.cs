/*
 * Models the master server of an environment: it holds its sub-configurations, networks and
 * slaves, and shows them in a property grid under localized categories. FromXml and ToXmlCallBack
 * load and save the master's attributes and each sub-configuration against one XML node, in
 * matching order. ToConfXml writes the agent configuration as a fixed sequence of conf elements,
 * each tagged with an agent name, and reads licence state and the current environment from
 * TypeCore.Instance. IsBrowsableAttrib shows or hides panels according to the antivirus mode, the
 * external logging mode and the number of masters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml;
using System.DirectoryServices;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Types.SMTP;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// 	<para>Class with methods for the Master SRX  object.</para>
    /// </summary>
    public sealed class skMaster: skServer, INotifyMemberChanged
    {
        #region Other --utilities
        /// <summary>
        /// Localization keys used as category headers by the LocalizableCategory attributes on this
        /// class's properties.
        /// </summary>
        private struct sHeader
        {
            public const string MASTER_PROP = "__master_mode__";
            public const string LOG_MANAGMNT = "__g_groupbox_logmanagement__";
            public const string ENCRYPTION = "__g_groupbox_cipherpanel__";
            public const string ANTIVIRUS = "__g_groupbox_antivirusmngt__";
        }
        #endregion

        #region header and main methods

        public skMaster():base()
        {
            // The wrapper keeps a reference to this master and goes through the
            // AntivirusConfiguration property each time, so it follows any replacement of that
            // object.
            _masterMode = new MasterInterfaceMode(this);
        }



        public override void FromXml(XmlNode node, DalsaVio._Utils.XmlGenerableEvent ev)
        {
            // Fills the master's own attributes first, then lets each sub-configuration read its
            // part from the same node, in the order ToXmlCallBack writes them.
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
            // Name and Guid go out first, because XmlTextWriter accepts attributes only before an
            // element's child content starts.
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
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

            //coherence
            if(WanServerSyslogConfiguration.SysLogAlertsState == eOnOff.Off && ExternalApplication.ExternalLogging == eExternalLogging.compatible)
            {
                // These corrections run after every child has been written, so they change the
                // in-memory objects and show up in the next serialization, not in this one. When
                // syslog alerts are Off, a compatible external logging mode becomes syslog.
                ExternalApplication.ExternalLogging = eExternalLogging.syslog;
            }
            if(WanServerSyslogConfiguration.LocalReporting!=eLocal.en && ExternalApplication.LocalReporting == eLocal.en)
            {
                // When the syslog configuration's local reporting is anything other than en while
                // the external application's is en, the external application takes the syslog
                // value.
                ExternalApplication.LocalReporting = WanServerSyslogConfiguration.LocalReporting;
            }
        }
        #endregion

        #region Conf file

        /// <summary>
        /// Writes the blocks in a fixed order: database, syslog, modmulti, CGI, peers, SMTP, token
        /// root, key generation, antivirus, sslog and configuration server. masterconf supplies the
        /// database time and the antivirus and cipher agent lists.
        /// </summary>
        public void ToConfXml(XmlTextWriter w, MasterConfigurationEventArgs masterconf)
        {
            WriteModAlert(w);
            WanServerSyslogConfiguration.ToConfXml(w);
            WriteModMultiConfiguration(w);
            // The CGI block gets true only when the antivirus licence is granted and IsAvServer is
            // Only. In that same state the display wrapper reports the product switch as Off.
            WanServerCgiConfiguration.ToConfXml(w, TypeCore.Instance.isPermitLicenceAccess(eVersion.AntiVirusProtection) && _AntivirusConfiguration.IsAvServer == eOnOffOnly.Only);
            // false selects the master form of the peers block.
            WriteModPeersConfiguration(w, false);
            WriteModSmtpConfiguration(w);
            WriteModTokenrootConfiguration(w);
            WriteModKeygenConfiguration(w, masterconf);
            WriteModAvsConfiguration(w, masterconf);
            WriteModSslogConfiguration(w);
            WriteModConfServerConfiguration(w);
        }

        private void WriteModMultiConfiguration(XmlTextWriter w)
        {
            // Cluster block: a fixed licence file, spool and listen values, the port and server
            // list, the master address, and the cluster and update intervals converted to seconds.
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modmulti");

            WriteNode("licence", "product.lic", w);
            WriteNode("spool", "10", w);

            WriteNode("port", _DefaultClusteringPort, w);
            WriteNode("listen", "5", w);
            WriteServerList(w);

            WriteNode("master", _WanServerNetworkConfiguration.IPAddress.ToStringWithoutType(), w);
            WriteNode("refresh", _WanMasterClusterConfiguration.Refresh.ToSeconds().ToString(), w);
            WriteNode("status", _WanMasterClusterConfiguration.SlaveMonitoring.ToSeconds().ToString(), w);
            WriteNode("timeout", _WanMasterClusterConfiguration.Timeout.ToSeconds().ToString(), w);
            WriteNode("check_patch", _WanMasterUpdateConfiguration.CheckUpdate.ToSeconds().ToString(), w);
            w.WriteStartElement("patch");
            WriteNode("location", _WanMasterUpdateConfiguration.Location, w);
            w.WriteEndElement();

            skEnvironment curEnv = TypeCore.Instance.CurrentEnv as skEnvironment;

            // With more than one master in the current environment, the limit comes from the
            // timers' MaxAgents; otherwise it comes from the licence's ESS value. With no licence,
            // max_license is left out.
            if (curEnv != null && curEnv.Masters.Count > 1)
            {
                ConfAttrib.WriteElementAttributs(w, "max_license",  new ConfAttrib("value", _WanServerTimersConfiguration.MaxAgents.ToString()));
            }
            else
            {
                Product2 zeProduit = TypeCore.Instance.GetCurrentEnvLicence();
                if (zeProduit != null)
                {
                    ConfAttrib.WriteElementAttributs(w, "max_license",  new ConfAttrib("value", zeProduit.ESS.ToString()));
                }

            }
            w.WriteEndElement();
        }

        private void WriteServerList(XmlTextWriter w)
        {
            // Lists the master's own address first, then each slave's address in collection order,
            // all written without the address type.
            w.WriteStartElement("servers");

            w.WriteStartElement("server");
            w.WriteAttributeString( "ip", WanServerNetworkConfiguration.IPAddress.ToStringWithoutType());
            w.WriteEndElement();

            foreach (skSlave zeSlave in Slaves)
            {
                w.WriteStartElement("server");
                w.WriteAttributeString( "ip", zeSlave.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType());
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private void WriteModSslogConfiguration(XmlTextWriter w)
        {
            // Writes the external application's settings, then one resource element for each of
            // five languages.
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modsslog");
            ExternalApplication.ToConfXml(w);


            w.WriteStartElement("resource");
            w.WriteAttributeString("lang", "fr");
            w.WriteEndElement();
            w.WriteStartElement("resource");
            w.WriteAttributeString("lang", "en");
            w.WriteEndElement();
            w.WriteStartElement("resource");
            w.WriteAttributeString("lang", "de");
            w.WriteEndElement();
            w.WriteStartElement("resource");
            w.WriteAttributeString("lang", "es");
            w.WriteEndElement();
            w.WriteStartElement("resource");
            w.WriteAttributeString("lang", "pt-BR");
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private void WriteModPeersConfiguration(XmlTextWriter w, bool isclient)
        {
            // isclient switches between two forms. The client form writes the server list instead
            // of the uncached secure port, sets can_listen_on_secure_port to 0 instead of 1, and
            // fixes client_count at 5 instead of taking it from the timers configuration.
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modpeers");

            w.WriteStartElement("max_connections_per_ip");
            w.WriteAttributeString("value", "10");
            w.WriteEndElement();

            w.WriteStartElement("listener_timeout");
            w.WriteAttributeString("value", "10");
            w.WriteEndElement();

            w.WriteStartElement("accept_timeout");
            w.WriteAttributeString("value", "30");
            w.WriteEndElement();

            w.WriteStartElement("dispatch_thread_count");
            w.WriteAttributeString("value", "5");
            w.WriteEndElement();
            if (isclient)
            {
                WriteServerList(w);
            }
            else
            {
                w.WriteStartElement("secure_port_no_cache");
                w.WriteAttributeString("value", _DefaultGuiPort);
                w.WriteEndElement();
            }
            w.WriteStartElement("unsecure_port");
            w.WriteAttributeString("value", _DefaultUnSecuredPort);
            w.WriteEndElement();

            w.WriteStartElement("secure_port");
            w.WriteAttributeString("value", _DefaultSecuredPort);
            w.WriteEndElement();

            w.WriteStartElement("secure_port_logs");
            w.WriteAttributeString("value", _DefaultSecuredPortLogs);
            w.WriteEndElement();

            w.WriteStartElement("can_listen_on_secure_port");
            w.WriteAttributeString("value", isclient ? "0" : "1");
            w.WriteEndElement();

            w.WriteStartElement("client_count");
            w.WriteAttributeString("value", isclient ? "5" : _WanServerTimersConfiguration.clientCount.ToString());
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private void WriteModSmtpConfiguration(XmlTextWriter w)
        {
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modsmtp");
            SmtpConfiguration.ToConfXml(w);
            w.WriteEndElement();
        }


        private void WriteModTokenrootConfiguration(XmlTextWriter w)
        {
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modtokenroot");
            w.WriteStartElement("token");
            // The token refresh is written through its own ToString and is not converted to
            // seconds as the cluster intervals are.
            w.WriteAttributeString("time", _WanServerTimersConfiguration.TokenRefresh.ToString());
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private void WriteModAvsConfiguration(XmlTextWriter w, MasterConfigurationEventArgs masterconf)
        {
            // The conf element is always written; without the antivirus licence it stays empty.
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modavs");

            if (TypeCore.Instance.isPermitLicenceAccess(eVersion.AntiVirusProtection))
            {
                ConfAttrib.WriteElementAttributs(w, "av_server", new ConfAttrib("value", WanServerNetworkConfiguration.IPAddress.ToStringWithoutType()));
                AntivirusConfiguration.ToConfXml(w);
                // The version is 32 zero characters, an underscore and the database time in Unix
                // seconds. For example, a DbTime of Unix time 1000 gives the zeros followed by
                // _1000.
                ConfAttrib.WriteElementAttributs(w, "quarantine", new ConfAttrib("version", "".PadRight(32, '0') + "_" + DateUtils.DateTimeUtcToUnixTime(masterconf.DbTime).ToString()));

                // One srx element for each agent id supplied by the caller.
                foreach (string id in masterconf.AntivirusList)
                {
                    w.WriteStartElement("srx");
                    w.WriteAttributeString("id", id);
                    w.WriteEndElement();
                }
            }
            w.WriteEndElement();

        }

        private void WriteModKeygenConfiguration(XmlTextWriter w, MasterConfigurationEventArgs masterconf)
        {
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modkeygen");

            // Settings and the cipher list are written only when the encryption licence is granted
            // and at least one cipher agent is listed; otherwise the conf element stays empty.
            if (TypeCore.Instance.isPermitLicenceAccess(eVersion.FlexibleDataEncryption) && masterconf.CipherList.Count > 0)
            {
                w.WriteStartElement("settings");

                w.WriteAttributeString("allow_uninstall", (1 - (int)this.CipherConfiguration.AllowUninstall).ToString());


                // The uninstall window is written only when uninstall is Off: start as Unix
                // seconds, and time as the window length in seconds. For example, an end one day
                // after the start gives 86400.
                if (this.CipherConfiguration.AllowUninstall == eOnOff.Off)
                {
                    w.WriteAttributeString("start", DateUtils.DateTimeUtcToUnixTime(this.CipherConfiguration.StartUninstallDate.Time).ToString());
                    w.WriteAttributeString("time", (this.CipherConfiguration.EndUninstallDate.Time - this.CipherConfiguration.StartUninstallDate.Time).TotalSeconds.ToString());
                }

                // The key window comes from the CGI configuration's soft ID dates, in the same
                // start-plus-length form.
                w.WriteAttributeString("key_start", DateUtils.DateTimeUtcToUnixTime(this.WanServerCgiConfiguration.StartSoftID.Time).ToString());
                w.WriteAttributeString("key_time", (this.WanServerCgiConfiguration.EndSoftID.Time - this.WanServerCgiConfiguration.StartSoftID.Time).TotalSeconds.ToString());

                w.WriteEndElement();
                WriteCipherList(w, masterconf);
            }
            w.WriteEndElement();
        }

        private void WriteCipherList(XmlTextWriter w, MasterConfigurationEventArgs masterconf)
        {
            // Each entry becomes an srx element whose force_authentication is the entry's integer
            // value.
            foreach (KeyValuePair<string, int> srxForceAuth in masterconf.CipherList)
            {
                w.WriteStartElement("srx");
                w.WriteAttributeString("id", srxForceAuth.Key);
                w.WriteAttributeString("force_authentication", srxForceAuth.Value.ToString());
                w.WriteEndElement();
            }
        }

        private void WriteModConfServerConfiguration(XmlTextWriter w)
        {
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modconfserver");
            WriteConfigurationList(w);
            w.WriteEndElement();
        }

        private void WriteConfigurationList(XmlTextWriter w)
        {
            // Both dependency tables go into one conf element as plain srx entries, policies
            // first. An entry is kept only if its key is a non-empty string and its value is a
            // Guid; the Substring over the full length yields the whole key. A failure on one
            // entry is logged and the loop goes on. Each table that contributes no entry raises
            // its own warning to the user.
            int affectationCounter = 0;
            foreach (DictionaryEntry statementDependency in skStatement.PolicyDependencies)
            {
                try
                {
                    if (statementDependency.Key is string && statementDependency.Value is Guid)
                    {
                        string buffer = statementDependency.Key as string;
                        if (buffer != null && buffer.Length > 0)
                        {
                            w.WriteStartElement("srx");
                            w.WriteAttributeString("id", buffer.Substring(0, buffer.Length));
                            w.WriteEndElement();
                            affectationCounter++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LogOnly);
                }
            }
            if (affectationCounter == 0)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("No agent policies in server configuration list"), eMessageSeverity.Warning);
            }

            // Reset so that the second warning counts configuration entries only.
            affectationCounter = 0;
            foreach (DictionaryEntry statementDependency in skStatement.ConfDependencies)
            {
                try
                {
                    if (statementDependency.Key is string && statementDependency.Value is Guid)
                    {
                        string buffer = statementDependency.Key as string;
                        if (buffer != null && buffer.Length > 0)
                        {
                            w.WriteStartElement("srx");
                            w.WriteAttributeString("id", buffer.Substring(0, buffer.Length));
                            w.WriteEndElement();
                            affectationCounter++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LogOnly);
                }
            }

            if (affectationCounter == 0)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("No agent configurations in server configuration list"), eMessageSeverity.Warning);
            }
        }

        private void WriteDatabaseConfiguration(XmlTextWriter w, MasterDatabaseConfiguration conf)
        {
            // Writes one db element with a fixed MSSQL type and the connection fields. A nested
            // auth element carries the user name and the password string.
            w.WriteStartElement("db");
            w.WriteAttributeString("type", "MSSQL");
            w.WriteAttributeString("ip", conf.IPAddress);
            w.WriteAttributeString("dbname", conf.DatabaseName);
            w.WriteAttributeString("instance", conf.InstanceType);

            w.WriteStartElement("auth");
            w.WriteAttributeString("username", conf.UserName);
            w.WriteAttributeString("password", conf.Password.PasswordString);
            w.WriteEndElement(); // end auth

            w.WriteEndElement(); // end db

        }

        private void WriteModAlert(XmlTextWriter w)
        {
            // Database block: the version from sendversion, then the main database, then the key
            // database only when the encryption licence is granted.
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "moddb");

            w.WriteStartElement("version");
            w.WriteAttributeString("value", sendversion.ToString());
            w.WriteEndElement();

            WriteDatabaseConfiguration(w, DatabaseConfiguration);

            if (TypeCore.Instance.isPermitLicenceAccess(eVersion.FlexibleDataEncryption))
            {
                WriteDatabaseConfiguration(w, DatabaseKeyConfiguration);
            }

            w.WriteEndElement(); // for conf agent = moddb
        }

        #endregion

        #region ToDisplay
        /// <summary>
        /// Created in the constructor and returned by MasterMode for display.
        /// </summary>
        private MasterInterfaceMode _masterMode;
        #endregion

        #region Members
        /// <summary>
        /// Backing delegate for MemberChanged, invoked by SettingChanged.
        /// </summary>
        private MemberChangedEventHandler m_MemberChanged;

        private NetworkCollection _Networks = new NetworkCollection();
        /// <summary>
        /// WriteServerList emits these slaves after the master's own address.
        /// </summary>
        private SlaveCollection _Slaves = new SlaveCollection();

        private MasterDatabaseConfiguration _DatabaseConfiguration = new MasterDatabaseConfiguration();
        private MasterCipherConfiguration _CipherConfiguration = new MasterCipherConfiguration();
        private MasterDatabaseKeyConfiguration _DatabaseKeyConfiguration = new MasterDatabaseKeyConfiguration();

        private ServerAntivirusConfiguration _AntivirusConfiguration = new ServerAntivirusConfiguration();


        private ServerExternalApplication _ExternalApplication = new ServerExternalApplication();

        private ServerSmtpConfiguration _SmtpConfiguration = new ServerSmtpConfiguration();

        private MasterClusterConfiguration     _WanMasterClusterConfiguration = new MasterClusterConfiguration();
        private MasterUpdateConfiguration      _WanMasterUpdateConfiguration = new MasterUpdateConfiguration();

        private ServerCgiConfiguration  _WanServerCgiConfiguration = new ServerCgiConfiguration();

        #endregion

        #region properties

        [System.ComponentModel.Browsable(false)]
        public override object Option_2
        {
            get
            {
                // Shows the network configuration's AgentsCollection Guid as text.
                return _WanServerNetworkConfiguration.AgentsCollection.ToString();
            }
            set
            {
                // A string is parsed by the Guid constructor, which throws FormatException on a
                // malformed value. Any non-string value, including null, stores Guid.Empty.
                if (value is string)
                {
                    _WanServerNetworkConfiguration.AgentsCollection = new Guid(value as string);
                }
                else
                {
                    _WanServerNetworkConfiguration.AgentsCollection = Guid.Empty;
                }
            }
        }

        [Browsable(false)]
        public NetworkCollection Networks
        {
            get { return _Networks; }
            set { _Networks = value; }
        }

        [Browsable(false)]
        public SlaveCollection Slaves
        {
            get { return _Slaves; }
            set { _Slaves = value; }
        }

        [LocalizableCategory(sHeader.MASTER_PROP, 0, 19)]
        [Module(256L)]
        public MasterInterfaceMode MasterMode
        {
            get { return _masterMode; }
            set { _masterMode = value; }
        }

        [LocalizableCategory("Network Settings", 1, 19)]
        public ServerTimersConfiguration ServerTimersConfiguration
        {
            get { return _WanServerTimersConfiguration; }
            set { _WanServerTimersConfiguration = value; }
        }


        [LocalizableCategory(sHeader.LOG_MANAGMNT, 2, 33)]
        public MasterDatabaseConfiguration DatabaseConfiguration
        {
            get { return _DatabaseConfiguration; }
            set { _DatabaseConfiguration = value; }
        }

        /// <summary>
        /// Each property marked DynamicBrowsable in this class is one of the seven names
        /// IsBrowsableAttrib handles for a master sender.
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        [LocalizableCategory(sHeader.ENCRYPTION, 3, 226)]
        [Module(64L)]
        public MasterCipherConfiguration CipherConfiguration
        {
            get { return _CipherConfiguration; }
            set { _CipherConfiguration = value; }
        }

        /// <summary>
        /// Uses the same encryption header and arguments as CipherConfiguration.
        /// </summary>
        [LocalizableCategory(sHeader.ENCRYPTION, 3, 226)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        public MasterDatabaseKeyConfiguration DatabaseKeyConfiguration
        {
            get { return _DatabaseKeyConfiguration; }
            set { _DatabaseKeyConfiguration = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        [LocalizableCategory(sHeader.ANTIVIRUS, 4, 238)]
        [Module(256L)]
        public ServerAntivirusConfiguration AntivirusConfiguration
        {
            get { return _AntivirusConfiguration; }
            set { _AntivirusConfiguration = value; }
        }

        [LocalizableCategory(sHeader.LOG_MANAGMNT, 5, 34)]
        public ServerExternalApplication ExternalApplication
        {
            get { return _ExternalApplication; }
            set { _ExternalApplication = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        [LocalizableCategory("Syslog Configuration", 6, 34)]
        public ServerSyslogConfiguration WanServerSyslogConfiguration
        {
            get { return _WanServerSyslogConfiguration; }
            set { _WanServerSyslogConfiguration = value; }
        }

        [LocalizableCategory("__g_groupbox_smtpconfiguration__", 7, 144)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        public ServerSmtpConfiguration SmtpConfiguration
        {
            get { return _SmtpConfiguration; }
            set { _SmtpConfiguration = value; }
        }


        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        [LocalizableCategory("Cluster Settings", 8, 231)]
        public MasterClusterConfiguration WanMasterClusterConfiguration
        {
            get { return _WanMasterClusterConfiguration; }
            set { _WanMasterClusterConfiguration = value; }
        }

        [LocalizableCategory("Software Updates Settings", 9, 105)]
        public MasterUpdateConfiguration WanMasterUpdateConfiguration
        {
            get { return _WanMasterUpdateConfiguration; }
            set { _WanMasterUpdateConfiguration = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
        [LocalizableCategory("Authentication Service", 10, 32)]
        public ServerCgiConfiguration WanServerCgiConfiguration
        {
            get { return _WanServerCgiConfiguration; }
            set { _WanServerCgiConfiguration = value; }
        }

        public override void Clone(skEntity entity)
        {
            base.Clone(entity);
        }
        #endregion

        #region INotifyMemberChanged Members and BrowsableAttribute
        private bool SettingChanged(string info)
        {
            // Raises MemberChanged with the member name. It returns false when Cancel is left set
            // after the handlers run, and true otherwise, including when nothing is subscribed.
            MemberChangedEventArgs args = new MemberChangedEventArgs(info);

            if (m_MemberChanged != null)
            {
                m_MemberChanged(this, args);
            }

            return !args.Cancel;
        }

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Write-only: hands the same handler to the antivirus, external application and
            // network configurations, so that each of them holds it.
            set
            {
                _AntivirusConfiguration.NotifyCurrentPanel = value;
                _ExternalApplication.NotifyCurrentPanel = value;
                _WanServerNetworkConfiguration.NotifyCurrentPanel = value;
            }
        }

        public event MemberChangedEventHandler MemberChanged
        {
            // Add and remove are marked Synchronized, so each locks on this instance while it
            // changes the delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_MemberChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_MemberChanged -= value;
            }
        }

        /// <summary>
        /// A static handler shared across object types: the sender's type picks the rules, and any
        /// property not named in the matching switch keeps the Browsable value it arrived with. A
        /// null argument is ignored.
        /// </summary>
        static public void IsBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            skMaster ctrlObj = sender as skMaster;
            if (ctrlObj != null)
            {
                // bAvOn is false only in Only mode. With Only, the key database, CGI, cipher and
                // cluster panels are hidden and antivirus is shown. With Off, those four are shown
                // and antivirus is hidden. With On, all five are shown.
                bool bAvOn = ctrlObj._AntivirusConfiguration.IsAvServer != eOnOffOnly.Only;
                switch (e.Name)
                {
                    case "DatabaseKeyConfiguration":
                    case "WanServerCgiConfiguration":
                    case "CipherConfiguration":
                    case "WanMasterClusterConfiguration":
                        e.Browsable = bAvOn;
                        break;
                    case "AntivirusConfiguration":
                        e.Browsable = ctrlObj._AntivirusConfiguration.IsAvServer != eOnOffOnly.Off;
                        break;
                    case "SmtpConfiguration":
                        // The SMTP and syslog panels each show only for their own external logging
                        // mode, so at most one of them is visible.
                        e.Browsable = ctrlObj._ExternalApplication.ExternalLogging == eExternalLogging.smtp;
                        break;
                    case "WanServerSyslogConfiguration":
                        e.Browsable = ctrlObj._ExternalApplication.ExternalLogging == eExternalLogging.syslog;
                        break;
                }
            }
            else
            {
                ServerTimersConfiguration timer = sender as ServerTimersConfiguration;
                skEnvironment currentEnv;
                if(timer!=null)
                {
                    currentEnv = TypeCore.Instance.CurrentEnv as skEnvironment;
                    switch(e.Name)
                    {
                        case "MaxAgents":
                            // Follows the same rule as WriteModMultiConfiguration: MaxAgents is
                            // shown only when the current environment has more than one master.
                            e.Browsable = false;
                            if (currentEnv != null && currentEnv.Masters.Count > 1)
                            {
                                e.Browsable = true;
                            }
                            break;
                    }

                }
                else
                {
                    ServerNetworkConfiguration network = sender as ServerNetworkConfiguration;
                    if(network!=null)
                    {
                        currentEnv = TypeCore.Instance.CurrentEnv as skEnvironment;
                        switch(e.Name)
                        {
                            case "AgentsCollection":
                                // This only ever hides the field: when the environment has
                                // AdvancedAgentCollection set, the incoming value is left as it
                                // is.
                                if (currentEnv == null || !currentEnv.AdvancedAgentCollection)
                                {
                                    e.Browsable = false;
                                }
                                break;
                        }
                    }
                }
            }
        }
        #endregion
    } //Master
}
