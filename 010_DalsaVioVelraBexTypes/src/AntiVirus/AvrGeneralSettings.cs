using DalsaVio._Utils;
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using System.Xml;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus {
    /// <summary>
    /// Représente la configuration de l'antivirus pour la page "General"
    /// </summary>
    public sealed class AvrGeneralSettings : XmlGenerable, IIniConf {
        #region Attributes
        /// <summary>
        /// Activation de la protection contre les Adwares
        /// </summary>
        private eEnabledDisabledSetting _adware;
        /// <summary>
        /// Activation de la protection contre les Dialers
        /// </summary>
        private eEnabledDisabledSetting _dialer;
        /// <summary>
        /// Activation de la protection contre les AdSpy
        /// </summary>
        private eEnabledDisabledSetting _adspy;
        /// <summary>
        /// Activation de la protection contre les Phishings
        /// </summary>
        private eEnabledDisabledSetting _phishing;
        /// <summary>
        /// Activation de la protection contre les BackDoor Client
        /// </summary>
        private eEnabledDisabledSetting _backDoorClient;
        /// <summary>
        /// Activation de la protection contre les HiddeNext
        /// </summary>
        private eEnabledDisabledSetting _hiddeNext;
        /// <summary>
        /// Activation de la protection contre les Appl
        /// </summary>
        private eEnabledDisabledSetting _appl = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Activation de la protection contre les Games
        /// </summary>
        private eEnabledDisabledSetting _games = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Activation de la protection contre les Jokes
        /// </summary>
        private eEnabledDisabledSetting _jokes = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Activation de la protection contre les Pck
        /// </summary>
        private eEnabledDisabledSetting _pck = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Activation de la protection contre les Pfs
        /// </summary>
        private eEnabledDisabledSetting _pfs = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Activation de la protection contre les Spr
        /// </summary>
        private eEnabledDisabledSetting _spr = eEnabledDisabledSetting.Disabled;
        #endregion

        #region Properties
        /// <summary>
        /// Activation de la protection contre les Adwares
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_adware__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Adware {
            // The setter stores any value without checks. A value other than Enabled or Disabled
            // is still written to XML as is, and FillIniConfig treats it as disabled.
            get { return _adware; }
            set { _adware = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Dialer
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_dialer__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Dialer {
            get { return _dialer; }
            set { _dialer = value; }
        }

        /// <summary>
        /// Activation de la protection contre les AdSpy
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_adspy__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting AdSpy {
            get { return _adspy; }
            set { _adspy = value; }
        }

        /// <summary>
        /// Activation de la protection contre les Phishing
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_phishing__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Phishing {
            get { return _phishing; }
            set { _phishing = value; }
        }

        /// <summary>
        /// Activation de la protection contre les BackDoor Client
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_backdoorclient__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting BackDoorClient {
            get { return _backDoorClient; }
            set { _backDoorClient = value; }
        }

        /// <summary>
        /// Activation de la protection contre les HiddeNext
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false), Rank(1),
        LocalizableNameAttribute("__av_enable_hiddenext__")
        ]
        public eEnabledDisabledSetting HiddeNext {
            // The attributes here are listed in a different order from the other properties, but
            // they are the same set, so the display and rank are the same.
            get { return _hiddeNext; }
            set { _hiddeNext = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Appl
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_appl__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Appl {
            // Appl through Spr start explicitly as Disabled. Adware through HiddeNext have no
            // initializer, so they start at the enum's zero value.
            get { return _appl; }
            set { _appl = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Games
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_games__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Games {
            get { return _games; }
            set { _games = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Jokes
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_jokes__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Jokes {
            get { return _jokes; }
            set { _jokes = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Pck
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_pck__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Pck {
            get { return _pck; }
            set { _pck = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Pfs
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_pfs__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Pfs {
            get { return _pfs; }
            set { _pfs = value; }
        }
        /// <summary>
        /// Activation de la protection contre les Spr
        /// </summary>
        [LocalizableEnumTypeConverter(new String[]{"Enabled", "Disabled"},
           typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter)),
        LocalizableNameAttribute("__av_enable_spr__"), Rank(1),
        EnumDisplayControl(
           new Object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
           typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)
        ]
        public eEnabledDisabledSetting Spr {
            get { return _spr; }
            set { _spr = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Constructeur
        /// </summary>
        public AvrGeneralSettings() {}

        /// <summary>
        /// Génération XML
        /// </summary>
        /// <param name="sender">Objet du handler</param>
        /// <param name="w">Objet XmlTextWriter</param>
        public override void ToXmlCallBack(Object sender, XmlTextWriter w) {
            // Each XML attribute carries its property's name. Renaming a property without changing
            // its string here changes the XML that is written, but not the XML that FromXml reads
            // back through the property.
            XmlUtils.WriteAttribute(this, "Adware", this.Adware, w);
            XmlUtils.WriteAttribute(this, "Dialer", this.Dialer, w);
            XmlUtils.WriteAttribute(this, "AdSpy", this.AdSpy, w);
            XmlUtils.WriteAttribute(this, "Phishing", this.Phishing, w);
            XmlUtils.WriteAttribute(this, "BackDoorClient", this.BackDoorClient, w);
            XmlUtils.WriteAttribute(this, "HiddeNext", this.HiddeNext, w);
            // The six settings from Appl onward are serialized the same way as the first six, in
            // declaration order.
            XmlUtils.WriteAttribute(this, "Appl", this.Appl, w);
            XmlUtils.WriteAttribute(this, "Games", this.Games, w);
            XmlUtils.WriteAttribute(this, "Jokes", this.Jokes, w);
            XmlUtils.WriteAttribute(this, "Pck", this.Pck, w);
            XmlUtils.WriteAttribute(this, "Pfs", this.Pfs, w);
            XmlUtils.WriteAttribute(this, "Spr", this.Spr, w);
        }
        /// <summary>
        /// Initialisation de l'objet depuis XML
        /// </summary>
        /// <param name="node">Node XML d'initialisation</param>
        /// <param name="ev">Gestionnaire d'évènements censés être déclenchés après l'initialisation</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
            // The fields are filled from the node before base.FromXml runs. Events passed in ev
            // are meant to fire after initialization, so they then see the loaded values.
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }
        /// <summary>
        /// Alimente la structure IIniConf depuis la configuration actuelle
        /// </summary>
        /// <param name="iniConf">Objet IIniConfig généré</param>
        public void FillIniConfig(AvrIniConfig iniConf) {
            // Builds a single comma-separated list of twelve tokens in a fixed order. Each token
            // is "+NAME" when the setting equals Enabled, and "-NAME" for any other value. For
            // example, with only Adware and Phishing enabled the value is
            // "+ADWARE,-DIAL,-ADSPY,+PHISH,-BDC,-HIDDENEXT,-APPL,-GAME,-JOKE,-PCK,-PFS,-SPR".
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The fields are read directly rather than through the properties. The result is the
            // same, since the properties only store the value.
            builder.Append((this._adware == eEnabledDisabledSetting.Enabled) ? "+ADWARE" : "-ADWARE");
            builder.Append(",");
            // The token names do not always match the property names: Dialer becomes DIAL,
            // BackDoorClient becomes BDC, Games becomes GAME and Jokes becomes JOKE. Keep these
            // strings as they are when renaming properties.
            builder.Append((this._dialer == eEnabledDisabledSetting.Enabled) ? "+DIAL" : "-DIAL");
            builder.Append(",");
            builder.Append((this._adspy == eEnabledDisabledSetting.Enabled) ? "+ADSPY" : "-ADSPY");
            builder.Append(",");
            builder.Append((this._phishing == eEnabledDisabledSetting.Enabled) ? "+PHISH" : "-PHISH");
            builder.Append(",");
            builder.Append((this._backDoorClient == eEnabledDisabledSetting.Enabled) ? "+BDC" : "-BDC");
            builder.Append(",");
            builder.Append((this._hiddeNext == eEnabledDisabledSetting.Enabled) ? "+HIDDENEXT" : "-HIDDENEXT");
            builder.Append(",");
            // Appl, Games, Jokes, Pck, Pfs and Spr default to Disabled, so a fresh instance emits
            // "-" for each of them.
            builder.Append((this._appl == eEnabledDisabledSetting.Enabled) ? "+APPL" : "-APPL");
            builder.Append(",");
            builder.Append((this._games == eEnabledDisabledSetting.Enabled) ? "+GAME" : "-GAME");
            builder.Append(",");
            builder.Append((this._jokes == eEnabledDisabledSetting.Enabled) ? "+JOKE" : "-JOKE");
            builder.Append(",");
            builder.Append((this._pck == eEnabledDisabledSetting.Enabled) ? "+PCK" : "-PCK");
            builder.Append(",");
            builder.Append((this._pfs == eEnabledDisabledSetting.Enabled) ? "+PFS" : "-PFS");
            // A separator goes only between tokens, so the last token has no trailing comma.
            builder.Append(",");
            // Spr is the final token. A new setting added after it needs a comma appended before
            // its token.
            builder.Append((this._spr == eEnabledDisabledSetting.Enabled) ? "+SPR" : "-SPR");
            // The whole list goes into one key, PrefixDiff, in the COMMON section. Every setting
            // is always present in it, enabled or not.
            iniConf.AddValue("COMMON", "PrefixDiff", builder.ToString());
        }
        #endregion
    }
}
