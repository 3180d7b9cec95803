using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus {
    /// <summary>
    /// Antivirus Mail Protection
    /// Classe encapsulant la configuration de
    /// la protection Mail.
    /// </summary>
    public class AvrMailProtection : XmlGenerable, INotifyMemberChanged, IIniConf {
        #region Attributes
        /// <summary>
        /// Activation de la protection Mail
        /// </summary>
        private eEnabledDisabledSetting _mailProtection = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Mode de la protection Mail comprise entre
        /// enumMailProtectMsg.Automatic
        /// et
        /// enumMailProtectMsg.Interactive
        /// </summary>
        private AvrEnums.eAutoInteractiveSetting _mailProtectionMode = AvrEnums.eAutoInteractiveSetting.Automatic;
        /// <summary>
        /// Action de la protection Mail comprise entre
        /// enumMailActions.Delete
        /// et
        /// enumMailActions.IgnoreAttachment
        /// </summary>
        private AvrEnums.eMailAction _mailProtectionAction = AvrEnums.eMailAction.DeleteMail;
        /// <summary>
        /// Marquage des sujet pour le mail infecté entre
        /// enumSubjectInfection.Simple
        /// et
        /// enumSubjectInfection.Complex
        /// </summary>
        private AvrEnums.eMailSubjectInfected _mailInfectedSubject;
        /// <summary>
        /// Activation de l'anti-spam mail
        /// </summary>
        private eEnabledDisabledSetting _antiSpam;
        /// <summary>
        /// Activation du marquage du sujet pour un mail considéré comme du spam
        /// </summary>
        private eEnabledDisabledSetting _markSpamSubject;
        /// <summary>
        /// Gestionnaire de notification du panneau courant
        /// </summary>
        private MemberChangedEventHandler _NotifyCurrentPanel;
        #endregion

        #region Properties
        /// <summary>
        /// Activation de la protection Mail
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_mail_protection__"),
        EnumDisplayControl(
           new Object[]{StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled},
           typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false),
        Rank(1)
        ]
        public eEnabledDisabledSetting MailProtection {
            get { return this._mailProtection; }
            // This is the only setter in the class that raises a change notification. The value is
            // stored before listeners are told, and the bool returned by SettingChanged is
            // discarded, so a handler setting Cancel does not revert it.
            set { this._mailProtection = value; SettingChanged("MailProtection"); }
        }
        /// <summary>
        /// Mode de la protection Mail comprise entre
        /// enumMailProtectMsg.Automatic
        /// et
        /// enumMailProtectMsg.Interactive
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"__av_automatic__", "__av_interactive__"},
           typeof(AvrEnums.eAutoInteractiveSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_action_type__"),
        EnumDisplayControl(
           new Object[]{},
           typeof(AvrEnums.eAutoInteractiveSetting), typeof(EnumDisplayControl), true, false, false, false),
        Rank(2),
        DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Visible)
        ]
        public AvrEnums.eAutoInteractiveSetting MailProtectionMode {
            get { return this._mailProtectionMode; }
            // Setting the mode stores it silently, with no MemberChanged or panel notification.
            // The same holds for the other setters below.
            set { this._mailProtectionMode = value; }
        }
        /// <summary>
        /// Action de la protection Mail comprise entre
        /// enumMailActions.Delete
        /// et
        /// enumMailActions.IgnoreAttachment
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"__av_mail_delete__", "__av_mail_quarantine__", "__av_mail_ignore_delete_attachment__", "__av_mail_ignore_quarantine_attachment__", "__av_mail_ignore_all__"},
           typeof(AvrEnums.eMailAction), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_first_action_on_infected_file__"),
        EnumDisplayControl(
           new Object[]{},
           typeof(AvrEnums.eMailAction), typeof(EnumDisplayControl), true, false, false, false),
        Rank(3),
        DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Visible)
        ]
        public AvrEnums.eMailAction MailProtectionAction {
            get { return this._mailProtectionAction; }
            // The enum value stored here is later written to the INI as its raw integer, in
            // DesinfFlags.
            set { this._mailProtectionAction = value; }
        }
        /// <summary>
        /// Marquage des sujet pour le mail infecté entre
        /// enumSubjectInfection.Simple
        /// et
        /// enumSubjectInfection.Complex
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"__av_simple__", "__av_detailed__"},
           typeof(AvrEnums.eMailSubjectInfected), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_mail_infected_subject__"),
        EnumDisplayControl(
           new Object[]{},
           typeof(AvrEnums.eMailSubjectInfected), typeof(EnumDisplayControl), true, false, false, false),
        Rank(4),
        DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Visible)
        ]
        public AvrEnums.eMailSubjectInfected MailInfectedSubject {
            get { return this._mailInfectedSubject; }
            // The backing field has no initializer, so a new instance holds the enum's zero value
            // until it is set.
            set { this._mailInfectedSubject = value; }
        }
        /// <summary>
        /// Activation de l'anti-spam mail
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_antispam__"),
        EnumDisplayControl(
           new Object[]{StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled},
           typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false),
        Rank(5),
        DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Visible)
        ]
        public eEnabledDisabledSetting AntiSpam {
            get { return this._antiSpam; }
            set { this._antiSpam = value; }
        }
        /// <summary>
        /// Activation du marquage du sujet pour un mail considéré comme du spam
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_mark_spam_subject__"),
        EnumDisplayControl(
           new Object[]{StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled},
           typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false),
        Rank(5),
        DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Visible)
        ]
        public eEnabledDisabledSetting MarkSpamSubject {
            get { return this._markSpamSubject; }
            set { this._markSpamSubject = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indique la modification d'une variable à l'objet maître
        /// </summary>
        protected bool SettingChanged(string info) {
            // One event-args object is shared by both notifications. The panel handler runs first,
            // and a Cancel it sets is visible to MemberChanged subscribers and to the return
            // value.
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);
            // Either handler may be absent. With neither attached, nothing is called and the
            // method returns true.
            if (this._NotifyCurrentPanel != null) {
                this._NotifyCurrentPanel(this, e);
            }
            if (this.MemberChanged != null) {
                this.MemberChanged(this, e);
            }
            // Returns true unless some handler set Cancel on the shared arguments.
            return !e.Cancel;
        }
        /// <summary>
        /// INotifyMemberChanged Interface
        /// </summary>
        public event MemberChangedEventHandler MemberChanged;
        /// <summary>
        /// INotifyMemberChanged Interface
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel {
            // This property is write-only, and assigning it replaces any previous handler instead
            // of adding one. Assigning null stops panel notifications.
            set { this._NotifyCurrentPanel = value; }
        }
        /// <summary>
        /// Initialisation de l'objet depuis Xml
        /// </summary>
        /// <param name="node">Node Xml</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
            // The properties are filled from the node before base.FromXml, so events in ev run
            // after the values are loaded.
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }
        /// <summary>
        /// Génération de l'XML
        /// </summary>
        /// <param name="sender">Objet du handler</param>
        /// <param name="w">Objet XmlTextWriter d'alimentation</param>
        public override void ToXmlCallBack(Object sender, System.Xml.XmlTextWriter w) {
            // The attribute names equal the property names. Keep them in step when renaming so the
            // written XML keeps its names.
            XmlUtils.WriteAttribute(this, "MailProtection", this.MailProtection, w);
            XmlUtils.WriteAttribute(this, "MailProtectionMode", this.MailProtectionMode, w);
            XmlUtils.WriteAttribute(this, "MailProtectionAction", this.MailProtectionAction, w);
            XmlUtils.WriteAttribute(this, "MailInfectedSubject", this.MailInfectedSubject, w);
            XmlUtils.WriteAttribute(this, "AntiSpam", this.AntiSpam, w);
            XmlUtils.WriteAttribute(this, "MarkSpamSubject", this.MarkSpamSubject, w);
        }
        /// <summary>
        /// Alimente la structure IIniConf depuis la configuration actuelle
        /// </summary>
        /// <param name="iniConf">Objet IIniConfig généré</param>
        public void FillIniConfig(AvrIniConfig iniConf) {
            // Every key in POP3CONFIG is written on each call, whether protection is on or off.
            // Enabled gives "1" and any other value gives "0".
            iniConf.AddValue("POP3CONFIG", "Activated", (this.MailProtection == eEnabledDisabledSetting.Enabled) ? "1" : "0");
            // Mode is "1" only for Automatic. Any other eAutoInteractiveSetting value gives "0".
            iniConf.AddValue("POP3CONFIG", "Mode", (this.MailProtectionMode == AvrEnums.eAutoInteractiveSetting.Automatic) ? "1" : "0");
            // DesinfFlags is the enum's underlying integer. Renumbering or reordering eMailAction
            // changes what is written.
            iniConf.AddValue("POP3CONFIG", "DesinfFlags", ((int)this.MailProtectionAction).ToString());
            // MarkingMode is "1" only for Detailed. Every other subject style gives "0".
            iniConf.AddValue("POP3CONFIG", "MarkingMode", (this.MailInfectedSubject == AvrEnums.eMailSubjectInfected.Detailed) ? "1" : "0");
            iniConf.AddValue("POP3CONFIG", "AntiSpam", (this.AntiSpam == eEnabledDisabledSetting.Enabled) ? "1" : "0");
            iniConf.AddValue("POP3CONFIG", "AntiSpamMarkSubject", (this.MarkSpamSubject == eEnabledDisabledSetting.Enabled) ? "1" : "0");
        }
        #endregion
    }
}
