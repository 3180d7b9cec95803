using System;
using System.ComponentModel;
using System.Text;
using System.Reflection;

using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types.AntiVirus;
using System.Xml;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Antivirus policy made of six settings groups. It is saved to XML group by group and turned
    /// into the conf document read by the "modav" agent.
    /// </summary>
    sealed public class AntiVirusConfiguration : DalsaVio.VelraBex.Plugins.skStatement
    {
        #region private memebers
        /// <summary>
        /// Written as the agent attribute of the conf element, in both the empty and the full
        /// document.
        /// </summary>
        const string m_module = "modav";

        private AvrGeneralSettings _generalSettings;
        private AvrRealTimeProtection _realTimeProtectionSettings;
        private AvrWebProtection _webProtectionSettings;
        private AvrMailProtection _mailProtectionSettings;
        private AvrScan _scanSettings;
        private AvrPassword _passwordSettings;
        static XmlDocument m_fileResident;
        static XmlDocument m_mailResident;


        #endregion
        #region public properties
        [LocalizableCategory("__g_desc_generalsettings__", 0, 37)]
        public AvrGeneralSettings GeneralSettings { get { return _generalSettings; } }

        [LocalizableCategory("__g_desc_realTimeProtection__", 1, 109)]
        public AvrRealTimeProtection RealTimeProtectionSettings { get { return _realTimeProtectionSettings; } }

        [LocalizableCategory("__g_desc_webProtection__", 2, 109)]
        public AvrWebProtection WebProtectionSettings { get { return _webProtectionSettings; } }


        [LocalizableCategory("__g_desc_mailProtection__", 3, 109)]
        public AvrMailProtection MailProtectionSettings { get { return _mailProtectionSettings; } }

        [LocalizableCategory("__g_desc_scan_settings__", 4, 109)]
        public AvrScan ScanSettings { get { return _scanSettings; } }


        [LocalizableCategory("__g_desc_pwd_settings__", 5, 109)]
        public AvrPassword PasswordSettings { get { return _passwordSettings; }  set { _passwordSettings = value; } }

        #endregion
        #region skStatement PropectedOverride
        [System.ComponentModel.Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string Label
        {
            get
            {
                return string.Format("{0}: {1}",  Messages.GetString("AntiVirus"), Name);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override Plugins.eBatchType enumType
        {
            get { return Plugins.eBatchType.antivirus; }
        }

        [System.ComponentModel.Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string DBType
        {
            get { return "AV"; }
        }
        #endregion

        #region constructor
        public AntiVirusConfiguration()
        {
            _generalSettings = new AvrGeneralSettings();
            _realTimeProtectionSettings=new AvrRealTimeProtection();
            _webProtectionSettings=new AvrWebProtection();
            _mailProtectionSettings=new AvrMailProtection();
            _scanSettings=new AvrScan();
            _passwordSettings = new AvrPassword();
        }
        public AntiVirusConfiguration(AntiVirusConfiguration from)
            : this()
        {
            System.IO.MemoryStream m = new System.IO.MemoryStream();
            XmlTextWriter w = new XmlTextWriter(m, Encoding.UTF8);
            w.WriteStartElement("copy");
            from.GeneralSettings.ToXml(w);
            from.RealTimeProtectionSettings.ToXml(w);
            from.WebProtectionSettings.ToXml(w);
            from.MailProtectionSettings.ToXml(w);
            from.ScanSettings.ToXml(w);
            from.PasswordSettings.ToXml(w);
            w.WriteEndElement();
            w.Flush();
            m.Position = 0;
            XmlDocument doc = new XmlDocument();
            doc.Load(m);
            XmlUtils.CallFromXmlFor(GeneralSettings, doc.DocumentElement);
            XmlUtils.CallFromXmlFor(RealTimeProtectionSettings, doc.DocumentElement);
            XmlUtils.CallFromXmlFor(WebProtectionSettings, doc.DocumentElement);
            XmlUtils.CallFromXmlFor(MailProtectionSettings, doc.DocumentElement);
            XmlUtils.CallFromXmlFor(ScanSettings, doc.DocumentElement);
            XmlUtils.CallFromXmlFor(PasswordSettings, doc.DocumentElement);
        }

        #endregion
        #region xml
        /// <summary>
        /// The object's own attributes are filled first; then each group reads its own part from
        /// the same node.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);

            XmlUtils.CallFromXmlFor(GeneralSettings, node);
            XmlUtils.CallFromXmlFor(RealTimeProtectionSettings, node);
            XmlUtils.CallFromXmlFor(WebProtectionSettings, node);
            XmlUtils.CallFromXmlFor(MailProtectionSettings, node);
            XmlUtils.CallFromXmlFor(ScanSettings, node);
            XmlUtils.CallFromXmlFor(PasswordSettings, node);
        }
        /// <summary>
        /// The groups are written in the same order FromXml reads them; a new group has to be added
        /// to both.
        /// </summary>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            GeneralSettings.ToXml(w);
            RealTimeProtectionSettings.ToXml(w);
            WebProtectionSettings.ToXml(w);
            MailProtectionSettings.ToXml(w);
            ScanSettings.ToXml(w);
            PasswordSettings.ToXml(w);
        }

        #endregion

        #region RealTime File access

        /// <summary>
        /// Loaded from the embedded resource on first use and then kept for the rest of the
        /// process.
        /// </summary>
        static private XmlDocument FileResident
        {
            get
            {
                if ( m_fileResident == null)
                {
                 Assembly assembly = Assembly.GetExecutingAssembly();
                 using (System.IO.Stream stream = assembly.GetManifestResourceStream("DalsaVio.VelraBex._Types.AntiVirus.Configurations.RealTimeFiles.xml"))
                 {
                     m_fileResident = new XmlDocument();
                     m_fileResident.Load(stream);
                 }
             }
             return m_fileResident;
            }
        }
        #endregion
        #region RealTime Mail access

        /// <summary>
        /// Loaded from the embedded resource on first use and then kept for the rest of the
        /// process.
        /// </summary>
        static private XmlDocument MailResident
        {
            get
            {
                if ( m_mailResident == null)
                {
                 Assembly assembly = Assembly.GetExecutingAssembly();
                 using (System.IO.Stream stream = assembly.GetManifestResourceStream("DalsaVio.VelraBex._Types.AntiVirus.Configurations.RealTimesMails.xml"))
                 {
                     m_mailResident = new XmlDocument();
                     m_mailResident.Load(stream);
                 }
             }
             return m_mailResident;
            }
        }
        #endregion
        #region ConfXML static generation
		/// <summary>
		/// Conf for a policy that deploys no antivirus (deploy_av "0"). The returned stream is
		/// positioned at its end, so the caller must rewind it before reading. It returns null
		/// after the exception has been shown.
		/// </summary>
		public static System.IO.MemoryStream ToConfXmlEmpty()
		{
			try
			{
				System.IO.MemoryStream m=new System.IO.MemoryStream();
				System.Xml.XmlTextWriter w=new System.Xml.XmlTextWriter(m, Encoding.UTF8);
				w.Formatting=System.Xml.Formatting.None;
				AntiVirusConfiguration.ToConfXmlEmpty(w);
				// The writer is flushed, not closed, so the MemoryStream stays open for the
				// caller.
				w.Flush();
				return m;
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return null;
			}
		}

		//Emptype type of antivirus no Conf
		static private void ToConfXmlEmpty(XmlTextWriter w)
		{
            // Fixed header values, so this document depends on no instance data.
            w.WriteStartElement("srx");
                w.WriteAttributeString("version", "0");
                w.WriteAttributeString("date", "20080101");
                w.WriteAttributeString("name", "Disabled");
                w.WriteStartElement("conf");
                    w.WriteAttributeString("agent", m_module);
                    ConfAttrib.WriteElementAttributs(w, "deploy_av", new ConfAttrib[] { new ConfAttrib(sValue, "0") });
                    ConfAttrib.WriteElementAttributs(w, "reconnect_interval", new ConfAttrib[] { new ConfAttrib(sValue, "10") });
                    // The three conf entries are written with empty values.
                    ConfAttrib.WriteElementAttributs(w, "av_conf", new ConfAttrib[] { new ConfAttrib(sValue, string.Empty) });
                    ConfAttrib.WriteElementAttributs(w, "mail_conf", new ConfAttrib[] { new ConfAttrib(sValue, string.Empty) });
                    ConfAttrib.WriteElementAttributs(w, "on_demand_conf", new ConfAttrib[] { new ConfAttrib(sValue, string.Empty) });
                w.WriteEndElement();
            w.WriteEndElement();
		}
		/// <summary>
		/// Same contract as ToConfXmlEmpty: the stream is left at its end, and null is returned on
		/// failure.
		/// </summary>
		public System.IO.MemoryStream ToConfXml()
		{
			try
			{
				System.IO.MemoryStream m=new System.IO.MemoryStream();
				System.Xml.XmlTextWriter w=new System.Xml.XmlTextWriter(m, Encoding.UTF8);
				w.Formatting=System.Xml.Formatting.None;
				ToConfXml(w);
				w.Flush();
				return m;
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return null;
			}
		}

        //Par défaut
		public override void ToConfXml(XmlTextWriter w)
		{
            AvrIniConfig iniConf = new AvrIniConfig();
            GeneralSettings.FillIniConfig(iniConf);
            RealTimeProtectionSettings.FillIniConfig(iniConf);
            MailProtectionSettings.FillIniConfig(iniConf);
            WebProtectionSettings.FillIniConfig(iniConf);
            ScanSettings.FillIniConfig(iniConf);
            PasswordSettings.FillIniConfig(iniConf);

            w.WriteStartElement("srx");
                w.WriteAttributeString("version", UncheckedVersion.ToString());
                // Invariant culture keeps the date as plain yyyyMMdd digits whatever the console's
                // regional settings.
                w.WriteAttributeString("date", UpdateDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
                w.WriteAttributeString("name", Name);
                w.WriteStartElement("conf");
                    w.WriteAttributeString("agent", m_module);

                    w.WriteStartElement("deploy_av");
                        w.WriteAttributeString(sValue, "1");
                    w.WriteEndElement();

                    w.WriteStartElement("reconnect_interval");
                        w.WriteAttributeString(sValue, "1000");
                    w.WriteEndElement();

                    w.WriteStartElement("schedule_scan");
                        // The schedule enum is written as its integer value.
                        w.WriteAttributeString(sValue, ((Int32)ScanSettings.ScanSchedule).ToString());
                    w.WriteEndElement();
                    w.WriteStartElement("scan_date");
                        w.WriteAttributeString(sValue, "1");
                    w.WriteEndElement();
                    w.WriteStartElement("scan_time");
                        w.WriteAttributeString(sValue, "14");
                    w.WriteEndElement();
                    w.WriteStartElement("av_policy");
                        w.WriteAttributeString(sValue, iniConf.Base64IniConf);
                    w.WriteEndElement();
                    // "1" only when both local and network drive protection are visible; either
                    // one alone gives "0".
                    w.WriteStartElement("av_guard");
					//Affichage si le statut local est visible
                        w.WriteAttributeString(sValue, 
                            RealTimeProtectionSettings.ProtectLocalDrives==eEnabledDisabledSetting.Enabled&&
                            RealTimeProtectionSettings.ProtectNetworkDrives ==eEnabledDisabledSetting.Enabled? 
                            "1" : "0");
                    w.WriteEndElement();
                    w.WriteStartElement("av_webguard");
                        w.WriteAttributeString(sValue, WebProtectionSettings.WebProtection==eEnabledDisabledSetting.Enabled ? "1" : "0");
                    w.WriteEndElement();
                    w.WriteStartElement("av_mailguard");
                        w.WriteAttributeString(sValue, MailProtectionSettings.MailProtection == eEnabledDisabledSetting.Enabled ? "1" : "0");
                    w.WriteEndElement();
                    w.WriteStartElement("av_passwd");
                        // The password is written in the encoded form that PasswordSettings
                        // produces.
                        w.WriteAttributeString(sValue,PasswordSettings.EncodedAvPassword );                        
                    w.WriteEndElement();
                w.WriteEndElement();
            w.WriteEndElement();
		}
        #endregion
    }
}
