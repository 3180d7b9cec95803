/*
 * Holds the general antivirus detection options as twelve enabled/disabled switches plus a
 * quarantine folder path. It moves them between three forms: property-grid editing driven by the
 * attributes on each property, XML attributes through ToXmlCallBack and FromXml, and key/value
 * entries through FillInitializeConfig. Each switch maps to one signed token, and all tokens are
 * joined into a single comma-separated value under the COMMON section, with the quarantine path
 * written beside it. The path setter turns each accepted value into an absolute path ending in a
 * backslash, so both the XML and the configuration receive that form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    /// <summary>
    /// General Settings
    /// </summary>
    public class AntivirusGeneralSettings : SKObject
    {
        #region Member
        /// <summary>
        /// These six switches start explicitly as Disabled. The six declared below have no
        /// initializer, so a new instance holds the enum's zero value for them.
        /// </summary>
        private eEnabledDisabledSetting _application = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _games = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _jokes = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _package = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _fraudulentSoftwareProtection = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _softwarePrivacyViolation = eEnabledDisabledSetting.Disabled;
        private eEnabledDisabledSetting _adspy;
        private eEnabledDisabledSetting _adware;
        private eEnabledDisabledSetting _backdoorClient;
        private eEnabledDisabledSetting _dialer;
        private eEnabledDisabledSetting _hiddeNext;
        private eEnabledDisabledSetting _phishing;
        /// <summary>
        /// Default quarantine folder, already absolute and ending in a backslash, which is the same
        /// shape the QuarantineDirectory setter produces for assigned values.
        /// </summary>
        private string _QuarantineDirectory = @"C:\ProgramData\Avira\Antivirus\INFECTED\";
        #endregion Member

        #region Properties

        /// <summary>
        /// Enable Adware
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_adware__")]
        [Rank(1)]
        public eEnabledDisabledSetting Adware
        {
            // Every switch follows this field-backed pattern. The Rank values 1 to 12 run in the
            // same order as the tokens in FillInitializeConfig and the attributes in
            // ToXmlCallBack, so keep all three lists in step when adding or moving a switch.
            get { return _adware; }
            set { _adware = value; }
        }

        /// <summary>
        /// Enable Dialer
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_dialer__")]
        [Rank(2)]
        public eEnabledDisabledSetting Dialer
        {
            get { return _dialer; }
            set { _dialer = value; }
        }

        /// <summary>
        /// Enable AdSpy
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_adspy__")]
        [Rank(3)]
        public eEnabledDisabledSetting AdSpy
        {
            get { return _adspy; }
            set { _adspy = value; }
        }

        /// <summary>
        /// Enable Phishing
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_phishing__")]
        [Rank(4)]
        public eEnabledDisabledSetting Phishing
        {
            get { return _phishing; }
            set { _phishing = value; }
        }

        /// <summary>
        /// Enable BackdoorClient
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_backdoorclient__")]
        [Rank(5)]
        public eEnabledDisabledSetting BackdoorClient
        {
            get { return _backdoorClient; }
            set { _backdoorClient = value; }
        }
        
        /// <summary>
        /// Enable HiddeNext
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hidde")]
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_hiddenext__")]
        [Rank(6)]
        public eEnabledDisabledSetting HiddeNext
        {
            // The spelling HiddeNext is used here, in the literal XML attribute name in
            // ToXmlCallBack and in the naming suppression above; a rename must update those places
            // together.
            get { return _hiddeNext; }
            set { _hiddeNext = value; }
        }

        /// <summary>
        /// Enable Application
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_appl__")]
        [Rank(7)]
        public eEnabledDisabledSetting Application
        {
            get { return _application; }
            set { _application = value; }
        }

        /// <summary>
        /// Enable Games
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_games__")]
        [Rank(8)]
        public eEnabledDisabledSetting Games
        {
            get { return _games; }
            set { _games = value; }
        }

        /// <summary>
        /// Enable Jokes
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_jokes__")]
        [Rank(9)]
        public eEnabledDisabledSetting Jokes
        {
            get { return _jokes; }
            set { _jokes = value; }
        }

        /// <summary>
        /// Enable Package
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_pck__")]
        [Rank(10)]
        public eEnabledDisabledSetting Package
        {
            get { return _package; }
            set { _package = value; }
        }

        /// <summary>
        /// Enable Fraudulent Software Protection
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_pfs__")]
        [Rank(11)]
        public eEnabledDisabledSetting FraudulentSoftwareProtection
        {
            get { return _fraudulentSoftwareProtection; }
            set { _fraudulentSoftwareProtection = value; }
        }

        /// <summary>
        /// Enable Software Privacy violation
        /// </summary>
        [EnumDisplayControl(typeof(eEnabledDisabledSetting), true, StaticImageList.eImages.Shield_right_Component, StaticImageList.eImages.Shield_Wrong_Component)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_spr__")]
        [Rank(12)]
        public eEnabledDisabledSetting SoftwarePrivacyViolation
        {
            get { return _softwarePrivacyViolation; }
            set { _softwarePrivacyViolation = value; }
        }

        /// <summary>
        /// Quarantine directory
        /// </summary>
        [LocalizableName("__av_quarantinedirectory__")]
        [Rank(12)]
        public string QuarantineDirectory
        {
            get { return _QuarantineDirectory; }
            set
            {
                // Only rooted values are taken. A relative value such as Quarantine\ fails
                // IsPathRooted and is ignored without any message, leaving the previous folder in
                // place.
                try
                {
                    if (Path.IsPathRooted(value))
                    {
                        // GetFullPath resolves . and .. segments, so D:\Av\..\Quar becomes
                        // D:\Quar. The trailing backslash is then added only when missing, giving
                        // D:\Quar\ whether or not the caller typed it.
                        string fullPath = Path.GetFullPath(value);
                        // A whitespace-only result leaves the stored path unchanged.
                        if (!string.IsNullOrWhiteSpace(fullPath))
                            _QuarantineDirectory = fullPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase) ? fullPath : fullPath + @"\";
                    }
                }
                catch (Exception e)
                {
                    // The listed path and permission errors are reported to the user as an ERROR
                    // message through the logger, and the old value is kept, so the assigning
                    // caller is not interrupted; any other exception type is rethrown unchanged.
                    if (e is System.Security.SecurityException || e is ArgumentException || e is PathTooLongException || e is ArgumentNullException || e is NotSupportedException)
                        Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.ERROR);
                    else
                        throw;
                }
            }
        }
            
        #endregion Properties

        #region Methods

        /// <summary>
        /// ToXmlCallBack
        /// </summary>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            // Writes one attribute per property, named as the property, in Rank order. The
            // quarantine path goes out in its normalized form because the getter returns the
            // stored value.
            XmlUtils.WriteAttribute(this, "Adware", Adware, w);
            XmlUtils.WriteAttribute(this, "Dialer", Dialer, w);
            XmlUtils.WriteAttribute(this, "AdSpy", AdSpy, w);
            XmlUtils.WriteAttribute(this, "Phishing", Phishing, w);
            XmlUtils.WriteAttribute(this, "BackdoorClient", BackdoorClient, w);
            XmlUtils.WriteAttribute(this, "HiddeNext", HiddeNext, w);
            XmlUtils.WriteAttribute(this, "Application", Application, w);
            XmlUtils.WriteAttribute(this, "Games", Games, w);
            XmlUtils.WriteAttribute(this, "Jokes", Jokes, w);
            XmlUtils.WriteAttribute(this, "Package", Package, w);
            XmlUtils.WriteAttribute(this, "FraudulentSoftwareProtection", FraudulentSoftwareProtection, w);
            XmlUtils.WriteAttribute(this, "SoftwarePrivacyViolation", SoftwarePrivacyViolation, w);
            XmlUtils.WriteAttribute(this, "QuarantineDirectory", QuarantineDirectory, w);
        }

        /// <summary>
        /// FromXml
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            // Fills this object's properties from the node first, then hands the same node to the
            // base implementation.
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }

        #region InitializeConfiguration

        /// <summary>
        /// Fill InitializeConfiguration
        /// </summary>
        public void FillInitializeConfig (AntivirusIniConfig initializeConfiguration)
        {
            // Called by SKAntivirus.ToXmlCallBack. Each switch yields one token, with a plus
            // prefix only when the value is Enabled and a minus prefix for any other value. With
            // only Adware and Phishing enabled, the joined text is
            // +ADWARE,-DIAL,-ADSPY,+PHISH,-BDC,-HIDDENEXT,-APPL,-GAME,-JOKE,-PCK,-PFS,-SPR.
            List<string> detections = new List<string>();
            detections.Add(Adware == eEnabledDisabledSetting.Enabled ? "+ADWARE" : "-ADWARE");
            detections.Add(Dialer == eEnabledDisabledSetting.Enabled ? "+DIAL" : "-DIAL");
            detections.Add(AdSpy == eEnabledDisabledSetting.Enabled ? "+ADSPY" : "-ADSPY");
            detections.Add(Phishing == eEnabledDisabledSetting.Enabled ? "+PHISH" : "-PHISH");
            detections.Add(BackdoorClient == eEnabledDisabledSetting.Enabled ? "+BDC" : "-BDC");
            detections.Add(HiddeNext == eEnabledDisabledSetting.Enabled ? "+HIDDENEXT" : "-HIDDENEXT");
            detections.Add(Application == eEnabledDisabledSetting.Enabled ? "+APPL" : "-APPL");
            detections.Add(Games == eEnabledDisabledSetting.Enabled ? "+GAME" : "-GAME");
            detections.Add(Jokes == eEnabledDisabledSetting.Enabled ? "+JOKE" : "-JOKE");
            detections.Add(Package == eEnabledDisabledSetting.Enabled ? "+PCK" : "-PCK");
            detections.Add(FraudulentSoftwareProtection == eEnabledDisabledSetting.Enabled ? "+PFS" : "-PFS");
            detections.Add(SoftwarePrivacyViolation == eEnabledDisabledSetting.Enabled ? "+SPR" : "-SPR");
            
            // With no target configuration nothing is written and the method returns quietly.
            if (initializeConfiguration == null)
                return;

            // All twelve tokens go into one PrefixDiff value under COMMON, joined by commas with
            // no spaces, and the normalized quarantine path follows under the same section.
            initializeConfiguration.AddValue("COMMON", "PrefixDiff", string.Join(",", detections));
            initializeConfiguration.AddValue("COMMON", "QuarantineDirectory", QuarantineDirectory);
        }

        #endregion

        #endregion Methods
    }
}
