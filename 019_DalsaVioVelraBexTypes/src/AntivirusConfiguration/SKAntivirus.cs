/*
 * Represents an antivirus policy as six settings sections gathered under one GPO object, and
 * writes it out as XML. The constructor creates every section and hooks the real-time, web, mail
 * and scan sections, so their member changes are relayed through SettingChanged to the handler
 * placed in NotifyCurrentPanel. UpdateBrowsableAttrib shows or hides dependent properties of those
 * sections according to the switches they depend on. On output, ToXmlCallBack first has each
 * section fill one shared AntivirusIniConfig and writes its Base64 text as the av_policy element,
 * then appends each section's own XML. FromXml reads this object's attributes and then each
 * section back from a single node.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using eImages = DalsaVio._Controls.StaticImageList.eImages;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
#pragma warning disable CS1591 // Manque une balise XML de commentaire pour le type ou le membre visible publiquement
    [DalsaVio._Controls.ImageIndex(eImages.Settings_Menu)]
    public class SKAntivirus : SKGpo, INotifyMemberChanged, IDynamicBrowsable
    {
        #region Member

        /// <summary>
        /// One instance of each section is created in the constructor. Only PasswordSettings can be
        /// replaced afterwards; the other sections are exposed through read-only properties.
        /// </summary>
        private AntivirusGeneralSettings _antivirusGeneralSettings;
        private RealTimeProtectionSettings _realTimeProtectionSettings;
        private WebProtectionSettings _webProtectionSettings;
        private AntivirusMailProtection _mailProtectionSettings;
        private AntivirusScan _scanSettings;
        private AntivirusPassword _passwordSettings;
        /// <summary>
        /// Single handler used for change relaying. SettingChanged invokes it when set and does
        /// nothing while it is null.
        /// </summary>
        private MemberChangedEventHandler _notifyCurrentPanel;
        /// <summary>
        /// Fixed values written verbatim as the value attributes of the reconnect_interval and
        /// deploy_av elements in ToXmlCallBack; no property exposes or changes them.
        /// </summary>
        private const string ReconnectInterval = "1000";
        private const string DeployAv = "1";
        #endregion Member

        #region Properties

        /// <summary>
        /// General Settings
        /// </summary>
        [LocalizableCategory("__g_desc_generalsettings__", 0, eImages.list_bullets)]
        public AntivirusGeneralSettings GeneralSettings
        {
            get { return _antivirusGeneralSettings; }
        }

        /// <summary>
        /// Real-Time Protection Settings
        /// </summary>
        [LocalizableCategory("__g_desc_realTimeProtection__", 1, eImages.StatusInformation)]
        public RealTimeProtectionSettings RealTimeProtectionSettings
        {
            get { return _realTimeProtectionSettings; }
        }

        /// <summary>
        /// Web Protection Settings
        /// </summary>
        [LocalizableCategory("__g_desc_webProtection__", 2, eImages.StatusInformation)]
        public WebProtectionSettings WebProtectionSettings
        {
            get { return _webProtectionSettings; }
        }

        /// <summary>
        /// Mai Protection Settings
        /// </summary>
        [LocalizableCategory("__g_desc_mailProtection__", 3, eImages.StatusInformation)]
        public AntivirusMailProtection MailProtectionSettings
        {
            get { return _mailProtectionSettings; }
        }

        /// <summary>
        /// Scan Settings
        /// </summary>
        [LocalizableCategory("__g_desc_scan_settings__", 4, eImages.StatusInformation)]
        public AntivirusScan ScanSettings
        {
            get { return _scanSettings; }
        }

        /// <summary>
        /// Password Settings
        /// </summary>
        [LocalizableCategory("__g_desc_pwd_settings__", 5, eImages.StatusInformation)]
        public AntivirusPassword PasswordSettings
        {
            // Unlike the other sections, the password section can be swapped. The constructor
            // never subscribes to its MemberChanged, so neither the original nor a replacement
            // relays changes.
            get { return _passwordSettings; }
            set { _passwordSettings = value; }
        }

        /// <summary>
        /// Gets the GPO type
        /// </summary>
        public override GpoType GpoType
        {
            // Every instance of this class reports the same fixed GPO type.
            get { return GpoType.Antivirus; }
        }

        #endregion Properties

        #region Constructor/Destructor

        /// <summary>
        /// Default constructor initializing defaults settings.
        /// </summary>
        public SKAntivirus()
        {
            // The general and password sections are created without a MemberChanged subscription,
            // so edits made in them are not relayed through SettingChanged.
            _antivirusGeneralSettings = new AntivirusGeneralSettings();
            _realTimeProtectionSettings = new RealTimeProtectionSettings();
            _realTimeProtectionSettings.MemberChanged += SettingChanged;
            _webProtectionSettings = new WebProtectionSettings();
            _webProtectionSettings.MemberChanged += SettingChanged;
            _passwordSettings = new AntivirusPassword();
            _mailProtectionSettings = new AntivirusMailProtection();
            _mailProtectionSettings.MemberChanged += SettingChanged;
            _scanSettings = new AntivirusScan();
            _scanSettings.MemberChanged += SettingChanged;
        }

        #endregion Constructor/Destructor

        #region Methods

        /// <summary>
        /// Create a GPO object according to information stored in DataBase
        /// </summary>
        /// <returns>A new GPO object</returns>
        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            // Builds a fresh policy rather than changing this one. Clone is called with this as
            // its argument, the data from GetDatabaseData is loaded over the copy, and UpdateMD5
            // runs last so that it sees the loaded values.
            SKAntivirus av = new SKAntivirus();
            av.Clone(this);
            XmlUtils.LoadConfiguration(av, GetDatabaseData());
            av.UpdateMD5();
            return av;
        }

        /// <summary>
        /// Setting Changed
        /// </summary>
        public void SettingChanged(object sender, MemberChangedEventArgs e)
        {
            // Relays the section's event arguments with this policy, not the section, as the
            // sender; without a handler the change is dropped.
            if (_notifyCurrentPanel != null)
                _notifyCurrentPanel(this, e);
        }

        #endregion

        #region INotifyMemberChanged Members

        /// <summary>
        /// NotifyCurrentPanel
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            get { return _notifyCurrentPanel; }
            set { _notifyCurrentPanel = value; }
        }

        #endregion

        #region IDynamicBrowsable Members

        /// <summary>
        /// Update Browsable Attribute
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
            // Nothing is decided for a missing event or an unnamed member. Names not matched below
            // also leave e.Browsable as the caller set it.
            if (e == null || string.IsNullOrEmpty(e.Name))
                return;

            // The sender's type only selects which section's rules apply. Each condition reads
            // this policy's own section instances, not the sender object.
            if (sender is RealTimeProtectionSettings)
            {
                switch (e.Name)
                {
                    case nameof(RealTimeProtectionSettings.ShowWarningMessages):
                    case nameof(RealTimeProtectionSettings.FirstActionOnInfectedFile):
                        // Example: with RealTimeProtection Enabled and ActionType Automatic these
                        // two members are shown. Switching ActionType away from Automatic, or
                        // disabling protection, hides them.
                        e.Browsable = (RealTimeProtectionSettings.ActionType == Enums.EAutoInteractiveSetting.Automatic &&
                                       RealTimeProtectionSettings.RealTimeProtection == eEnabledDisabledSetting.Enabled);
                        break;
                    case nameof(RealTimeProtectionSettings.SecondActionOnInfectedFile):
                        // All three conditions must hold: the second action appears only after a
                        // Repair first action, in automatic mode, with real-time protection
                        // enabled.
                        e.Browsable = (RealTimeProtectionSettings.FirstActionOnInfectedFile == Enums.EActionOnInfectedFile.Repair &&
                                       RealTimeProtectionSettings.ActionType == Enums.EAutoInteractiveSetting.Automatic &&
                                       RealTimeProtectionSettings.RealTimeProtection == eEnabledDisabledSetting.Enabled);
                        break;
                    case nameof(RealTimeProtectionSettings.ActionType):
                    case nameof(RealTimeProtectionSettings.ProtectNetworkDrives):
                    case nameof(RealTimeProtectionSettings.ProcessesToExclude):
                    case nameof(RealTimeProtectionSettings.ExtToExclude):
                    case nameof(RealTimeProtectionSettings.ArchiveScan):
                        // These members depend only on the master real-time switch.
                        e.Browsable = (RealTimeProtectionSettings.RealTimeProtection == eEnabledDisabledSetting.Enabled);
                        break;
                }
            }
            else if (sender is AntivirusMailProtection)
            {
                switch (e.Name)
                {
                    case nameof(AntivirusMailProtection.MailProtectionMode):
                    case nameof(AntivirusMailProtection.MailInfectedSubject):
                    case nameof(AntivirusMailProtection.AntiSpam):
                    case nameof(AntivirusMailProtection.MarkSpamSubject):
                        // These depend only on the mail protection switch.
                        e.Browsable = (MailProtectionSettings.MailProtection == eEnabledDisabledSetting.Enabled);
                        break;
                    case nameof(AntivirusMailProtection.MailProtectionAction):
                        // The action is shown only when mail protection is on and its mode is
                        // Automatic.
                        e.Browsable = (MailProtectionSettings.MailProtection == eEnabledDisabledSetting.Enabled &&  MailProtectionSettings.MailProtectionMode == Enums.EAutoInteractiveSetting.Automatic);
                        break;
                }
            }
            else if (sender is WebProtectionSettings)
            {
                switch (e.Name)
                {
                    case nameof(WebProtectionSettings.CategoryFilter):
                    case nameof(WebProtectionSettings.ActionType):
                        e.Browsable = (WebProtectionSettings.WebProtection == eEnabledDisabledSetting.Enabled);
                        break;
                    case nameof(WebProtectionSettings.ActionShowWarningMessages):
                    case nameof(WebProtectionSettings.WebActionType):
                        // Web options nest the same way as mail: the master switch alone for the
                        // first pair, and the master switch plus Automatic for this pair.
                        e.Browsable = (WebProtectionSettings.WebProtection == eEnabledDisabledSetting.Enabled &&
                                       WebProtectionSettings.ActionType == Enums.EAutoInteractiveSetting.Automatic);
                        break;
                }
            }
            else if (sender is AntivirusScan)
            {
                switch (e.Name)
                {
                    case nameof(AntivirusScan.ShowWarningMessages):
                    case nameof(AntivirusScan.FirstActionOnInfectedFile):
                        // Scan has no master switch here, so visibility depends only on the action
                        // type, the first action and the schedule.
                        e.Browsable = (ScanSettings.ActionType == Enums.EAutoInteractiveSetting.Automatic);
                        break;
                    case nameof(AntivirusScan.SecondActionOnInfectedFile):
                        e.Browsable = (ScanSettings.FirstActionOnInfectedFile == Enums.EActionOnInfectedFile.Repair &&
                                       ScanSettings.ActionType == Enums.EAutoInteractiveSetting.Automatic);
                        break;
                    case nameof(AntivirusScan.ScheduleDateMonths):
                        // Months show only for a Monthly schedule and days only for Weekly. The
                        // hour shows for any schedule other than None, so a Monthly schedule
                        // displays both months and hour.
                        e.Browsable = (ScanSettings.ScanSchedule == Enums.EAntivirusSchedule.Monthly);
                        break;
                    case nameof(AntivirusScan.ScheduleDateDays):
                        e.Browsable = (ScanSettings.ScanSchedule == Enums.EAntivirusSchedule.Weekly);
                        break;
                    case nameof(AntivirusScan.ScheduleHour):
                        e.Browsable = (ScanSettings.ScanSchedule != Enums.EAntivirusSchedule.None);
                        break;
                }
            }
        }
     
        #endregion

        #region Protected methods

        /// <summary>
        /// FromXml
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            // Reads this policy's own attributes from the node first, then lets each section read
            // from the same node in the order ToXmlCallBack writes them.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(GeneralSettings, node);
            XmlUtils.CallFromXmlFor(RealTimeProtectionSettings, node);
            XmlUtils.CallFromXmlFor(WebProtectionSettings, node);
            XmlUtils.CallFromXmlFor(MailProtectionSettings, node);
            XmlUtils.CallFromXmlFor(ScanSettings, node);
            XmlUtils.CallFromXmlFor(PasswordSettings, node);
        }

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            // Fails before anything is built or written when no writer is given.
            if (w == null)
                throw new ArgumentNullException("w");

            // Each section adds its entries to one shared configuration object. GeneralSettings
            // contributes the PrefixDiff token list and the quarantine path under COMMON.
            AntivirusIniConfig ac = new AntivirusIniConfig();
            this.GeneralSettings.FillInitializeConfig(ac);
            this.RealTimeProtectionSettings.FillIniConfig(ac);
            this.MailProtectionSettings.FillIniConfig(ac);
            this.WebProtectionSettings.FillIniConfig(ac);
            this.ScanSettings.FillIniConfig(ac);
            this.PasswordSettings.FillIniConfig(ac);

            // Version, Date, Name and Guid become attributes of the element currently open on the
            // writer, so they must be written before the first child element below, because
            // XmlTextWriter rejects attributes once element content has started. Both Version and
            // Date use invariant formatting, and Date is the local current day as eight digits:
            // year, month, day.
            XmlUtils.WriteAttribute(this, "Version", Version.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);

            // Each WriteStartElement is closed right away, producing empty elements that carry
            // only a value attribute.
            w.WriteStartElement("deploy_av");
            w.WriteAttributeString("value", DeployAv);
            w.WriteEndElement();
            w.WriteStartElement("reconnect_interval");
            w.WriteAttributeString("value", ReconnectInterval);
            w.WriteEndElement();

            // The whole configuration gathered above travels as its Base64InitConf text in this
            // single attribute.
            w.WriteStartElement("av_policy");
            w.WriteAttributeString("value", ac.Base64InitConf);
            w.WriteEndElement();

            // Each section then writes its own XML as child content, in the same order FromXml
            // reads the sections back.
            this.GeneralSettings.ToXml(w);
            this.RealTimeProtectionSettings.ToXml(w);
            this.WebProtectionSettings.ToXml(w);
            this.MailProtectionSettings.ToXml(w);
            this.ScanSettings.ToXml(w);
            this.PasswordSettings.ToXml(w);
        }

        #endregion
    }
#pragma warning restore CS1591 // Manque une balise XML de commentaire pour le type ou le membre visible publiquement
}
