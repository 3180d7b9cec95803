/*
 * Holds a device group's settings (device family, default access, audit, encryption, trust and
 * third-party options) and decides which of them are browsable. Family is the controlling value:
 * its setter stores the new family, raises MemberChanging, restores the old family if a handler
 * cancels, and otherwise resets dependent fields and raises MemberChanged. The AuditLevel and
 * DefaultDeviceSetting setters reject choices that only mass storage allows. IsBrowsable hides
 * properties that do not apply to the current family, and while FromXml runs the deserialize flag
 * makes the setters store values as given.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using DalsaVio._Utils;


using DalsaVio._Controls;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    public class DeviceGroupSettings : XmlGenerable, INotifyMemberChanging,
        INotifyMemberChanged, IBrowsable<DeviceGroupSettings>, IBrowsable
    {
        #region ConstPart

        /// <summary>
        /// Localization keys shared by the LocalizableName and LocalizableCategory attributes on
        /// the properties below.
        /// </summary>
        private struct sDeviceGroupSettings
        {
            public const string category = "__devicegroup_settings_group__";
            public const string category_usb = "__devicegroup_settings_groupusb__";

            public const string auditLevelLabel = "__devicegroup_settings_audit__";
            public const string trustLevelLabel = "__devicegroup_settings_trust__";
            public const string encrytionDeviceLabel = "__devicegroup_settings_encryption__";
            public const string defaultDeviceSettingLabel = "__devicegroup_settings_default__";
            public const string thirdparty = "__devicegroup_settings_thirdparty__";
            public const string defaultright = "__devicegroup_settings_defaultright__";
            public const string defaultclass = "__devicegroup_settings_defaulttype__";
        }

        #endregion

        #region Privates

        eEncryptionLevel _EncrytionDevice = eEncryptionLevel.disabled;
        eTrustLevel _TrustLevel = eTrustLevel.disabled;
        eAuditLevel _AuditLevel = eAuditLevel.deactivated;
        /// <summary>
        /// This field has no initializer, so it holds the enum's zero value until a setter or XML
        /// assigns it.
        /// </summary>
        eDeviceAccess _DefaultDeviceSetting;
        /// <summary>
        /// A new object starts as mass storage, so the mass-storage properties are browsable until
        /// Family changes. The Family setter does nothing when given this same value.
        /// </summary>
        eDeviceFamily _Family = eDeviceFamily.mass_storage;

        /// <summary>
        /// Single callback slot filled by NotifyCurrentPanel; SettingChanged invokes it before the
        /// MemberChanged subscribers.
        /// </summary>
        MemberChangedEventHandler _NotifyCurrentPanel;



        #endregion

        #region Properties

        private eAllowedDenied _ThirdParty = eAllowedDenied.Denied;
        [DynamicBrowsable()]
        [EnumDisplayControl(new object[] {
                StaticImageList.eImages.ThirdPartyAllowed,
                StaticImageList.eImages.ThirdPartyForbidden
            }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] {
                /*554*/"Allowed", 
                /*552*/"Denied"
            }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [Rank(5)]
        [LocalizableName("__devicegroup_settings_thirdparty__")]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        public eAllowedDenied ThirdParty
        {
            get { return _ThirdParty; }
            set { _ThirdParty = value; }
        }


        private eDeviceAccess _DefaultRight = eDeviceAccess.Read;
        [DynamicBrowsable()]
        [EnumDisplayControl(new object[] { }, typeof(eDeviceAccess), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] {/*"Denied (DEFAULT)"*/"__enum_denied__", /*"Readonly"*/"__enum_read__", /*"Read/Write"*/"__enum_write__" }, typeof(eDeviceAccess), typeof(GenericEnumTypeConverter))]
        [Rank(4)]
        [LocalizableName("__devicegroup_settings_defaultright__")]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        public eDeviceAccess DefaultRight
        {
            get { return _DefaultRight; }
            set { _DefaultRight = value; }
        }

        // "Encryption
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        [LocalizableName(sDeviceGroupSettings.encrytionDeviceLabel)]
        [EnumDisplayControl(new object[] { }, typeof(eEncryptionLevel), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[]{
			/*555*/"__enum_disabled__",	//Desactive,
			/*556*/"Enabled"//Active
		}, typeof(eEncryptionLevel), typeof(GenericEnumTypeConverter))]
        [DynamicBrowsable()]
        [Rank(3)]
        public eEncryptionLevel EncrytionDevice
        {
            get { return _EncrytionDevice; }
            set { _EncrytionDevice = value; }
        }

        // "Level de séciruté
        [LocalizableName(sDeviceGroupSettings.trustLevelLabel)]
        [DynamicBrowsable()]
        [EnumDisplayControl(new object[] { }, typeof(eTrustLevel), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[]{
			/*555*/"__enum_trust_disabled__",	//Desactive,
			/*556*/"__enum_trust_enabled__"//Active
		}, typeof(eTrustLevel), typeof(GenericEnumTypeConverter))]
        [LocalizableCategory(sDeviceGroupSettings.category_usb, 1, 154)]
        [Rank(3)]
        public eTrustLevel TrustLevel
        {
            get { return _TrustLevel; }
            set { _TrustLevel = value; }
        }

        // Journalisation
        [EnumDisplayControl(new object[] { 
            StaticImageList.eImages.DeviceMonitoringDeactivated, 
            StaticImageList.eImages.DeviceMonitoringConnection, 
            StaticImageList.eImages.DeviceMonitoringWrite, 
            StaticImageList.eImages.DeviceMonitoringRead}, typeof(eAuditLevel), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [DynamicBrowsable()]
        [Rank(2)]
        [LocalizableName(sDeviceGroupSettings.auditLevelLabel)]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        [LocalizableEnumTypeConverter(new string[]{
			/*553*/"__enum_deactivated__",	//Desactive,
			/*555*/"__enum_plug_unplug__",/*555*/		//Connexion / Déconnexion
            /*554*/"__enum_file_access__",/*555*/	//Accès en lecture
			/*554*/"__enum_write_acces__"/*555*/		//Accès en écriture
		}, typeof(eAuditLevel), typeof(GenericEnumTypeConverter))]
        public eAuditLevel AuditLevel
        {
            get
            {
                return _AuditLevel;
            }

            set
            {
                // During XML loading the value is stored without the family check, so a loaded
                // file keeps whatever audit level it holds.
                if (deserialize)
                {
                    _AuditLevel = value;
                    return;
                }

                // file_access and write_acces are accepted only for mass storage; for another
                // family the assignment is silently ignored. Example: with Family pcmcia, setting
                // file_access leaves the previous level in place, while deactivated or plug_unplug
                // is stored.
                switch (value)
                {
                    case eAuditLevel.write_acces:
                    case eAuditLevel.file_access:
                        if (_Family != eDeviceFamily.mass_storage)
                            return;
                        break;
                }

                _AuditLevel = value;
            }
        }


        [EnumDisplayControl(new object[] { 
            StaticImageList.eImages.DeviceMonitoringDeactivated, 
            StaticImageList.eImages.DeviceMonitoringConnection
        }, typeof(eAuditLevelEx), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [DynamicBrowsable()]
        [Rank(2)]
        [LocalizableName(sDeviceGroupSettings.auditLevelLabel)]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        [LocalizableEnumTypeConverter(new string[]{
            /*553*/"__enum_deactivated__",	//Desactive,
            /*555*/"__enum_plug_unplug__",//Connexion / Déconnexion*/		
		}, typeof(eAuditLevelEx), typeof(GenericEnumTypeConverter))]
        [SkyDiffBrowsable(false)]
        public eAuditLevel AuditLevelEx
        {
            // Same stored value as AuditLevel, shown with only two choices for families other than
            // mass storage and cd_dvd; writes go through AuditLevel's family check.
            get { return this.AuditLevel; }
            set { this.AuditLevel = value; }
        }




        // Accès par défaut

        [DynamicBrowsable()]
        [EnumDisplayControl(new object[] {}, typeof(eDeviceAccess), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableName(sDeviceGroupSettings.defaultDeviceSettingLabel)]
        [LocalizableEnumTypeConverter(new string[]{
			/*555*/"__enum_denied__",		//Interdit
			/*554*/"__enum_read__",			//Lecture
			/*555*/"__enum_write__"		//Ecriture
		}, typeof(eDeviceAccess), typeof(GenericEnumTypeConverter))]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        [Rank(1)]
        public eDeviceAccess DefaultDeviceSetting
        {
            get { return _DefaultDeviceSetting; }
            set
            {
                // As with AuditLevel, XML loading bypasses the family rule.
                if (deserialize)
                {
                    _DefaultDeviceSetting = value;
                    return;
                }

                // Write access is refused for any family but mass storage, while Denied and Read
                // are always stored. The refusal is silent and raises no event.
                if (value == eDeviceAccess.Write && _Family != eDeviceFamily.mass_storage)
                    return;

                _DefaultDeviceSetting = value;
            }
        }
        [LocalizableEnumTypeConverter(new string[]{
            /*555*/"__enum_denied__",		//Denied
            /*554*/"__enum_authorized__"			//Authorized
		}, typeof(eDeniedAuthorized), typeof(GenericEnumTypeConverter))]
        [Rank(1)]
        [LocalizableName(sDeviceGroupSettings.defaultDeviceSettingLabel)]
        [EnumDisplayControl(new object[] { }, typeof(eDeviceAccess), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [DynamicBrowsable()]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]
        public eDeviceAccess DefaultOtherSetting
        {
            // Alias of DefaultDeviceSetting with Denied/Authorized labels, shown only when the
            // family is not mass storage. It reads and writes the same field and keeps the same
            // Write restriction.
            get { return DefaultDeviceSetting; }
            set { this.DefaultDeviceSetting = value; }
        }

        // Classe de périphérique
        [LocalizableName(sDeviceGroupSettings.defaultclass)]
        [LocalizableEnumTypeConverter(new string[]{
            /*551*/"__enum_mass_storage__",
            /*552*/"__enum_activesync__",
            /*553*/"__enum_usbother__",
            /*555*/"__enum_pcmcia__",
            "CD/DVD/Blu-Ray"
		}, typeof(eDeviceFamily), typeof(GenericEnumTypeConverter))]
        [Rank(0)]
        [EnumDisplayControl(new object[] {}, typeof(eDeviceFamily), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableCategory(sDeviceGroupSettings.category, 0, 154)]

        public eDeviceFamily Family
        {
            get { return _Family; }

            set
            {
                // Loading stores the family directly, without events and without resetting the
                // dependent fields.
                if (deserialize)
                {
                    _Family = value;
                    return;
                }

                // Setting the current family again raises no events and keeps the other settings.
                if (_Family == value)
                    return;

                eDeviceFamily prev = _Family;

                // The new family is stored before MemberChanging fires, so a handler reading
                // Family already sees the new value. prev is put back below if the change is
                // cancelled.
                _Family = value;

                if (this.CanChangeMember("family", this._Family, prev))
                {
                    // Leaving mass storage resets the values that only mass storage may hold:
                    // audit off, encryption disabled and default access Read. Returning to mass
                    // storage sets default access to Denied. These writes go to the fields
                    // directly, so they bypass the setter checks and raise no events of their own.
                    if (_Family != eDeviceFamily.mass_storage)
                    {
                        _AuditLevel = eAuditLevel.deactivated;
                        _EncrytionDevice = eEncryptionLevel.disabled;
                        _DefaultDeviceSetting = eDeviceAccess.Read;
                    }
                    else
                    {
                        _DefaultDeviceSetting = eDeviceAccess.Denied;
                    }
                    // Only an approved change reaches SettingChanged; a cancelled one restores
                    // prev and raises no MemberChanged.
                    this.SettingChanged("family");
                }
                else
                    _Family = prev;
            }
        }
        #endregion
        #region Event Property
        [System.ComponentModel.Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Set-only; each assignment replaces the previous callback rather than adding to it.
            set
            {
                this._NotifyCurrentPanel = value;
            }
        }


        #endregion
        #region Methods
        /// <summary>
        /// Raises MemberChanging with the proposed and previous values and reports false when a
        /// handler has set Cancel. The Family setter passes "family" as the member name.
        /// </summary>
        private bool CanChangeMember(string info, object newvalue, object oldvalue)
        {
            MemberChangingEventArgs e =
                new MemberChangingEventArgs(info, newvalue, oldvalue);
            if (this.__MemberChangingEvent != null)
            {
                this.__MemberChangingEvent(this, e);
            }
            if (e.Cancel)
                return false;
            return true;
        }

        /// <summary>
        /// Notifies the panel callback first and then the MemberChanged subscribers. All of them
        /// share one args object, so a later handler sees Cancel if an earlier one set it; returns
        /// false if Cancel ends up set.
        /// </summary>
        private bool SettingChanged(string info)
        {
            MemberChangedEventArgs e =
                new MemberChangedEventArgs(info);

            if (this._NotifyCurrentPanel != null)
            {
                this._NotifyCurrentPanel(this, e);
            }

            if (this.__MemberChangedEvent != null)
            {
                this.__MemberChangedEvent(this, e);
            }
            if (e.Cancel)
                return false;
            return true;
        }
        #endregion
        #region Object Member

        public DeviceGroupSettings()
        {
        }

        public DeviceGroupSettings(DeviceGroupSettings from)
            : this()
        {
            // Family is copied first, through its setter. Its resets for the new family run now
            // and are then overwritten by the AuditLevel and DefaultDeviceSetting copies that
            // follow; in the reverse order the resets would replace the copied values. No handlers
            // are attached to a new object yet, so the change events reach nobody.
            this.Family = from._Family;
            // Copied through the setters, so audit and default access still obey the family rules;
            // the remaining fields are copied directly.
            this.AuditLevel = from._AuditLevel;
            this._TrustLevel = from._TrustLevel;
            this._DefaultRight = from._DefaultRight;
            this._ThirdParty = from._ThirdParty;
            this.DefaultDeviceSetting = from._DefaultDeviceSetting;
            this._EncrytionDevice = from._EncrytionDevice;
        }

        /// <summary>
        /// True only while FromXml runs; during that time the Family, AuditLevel and
        /// DefaultDeviceSetting setters store values as given.
        /// </summary>
        bool deserialize = false;
        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            deserialize = true;
            // finally clears the flag even when base.FromXml throws, so later edits go through the
            // family checks again.
            try
            {
                base.FromXml(n, ev);
            }
            finally
            {
                deserialize = false;
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Attribute names match the property names.
            XmlUtils.WriteAttribute(this, "Family", this.Family, w);
            XmlUtils.WriteAttribute(this, "DefaultDeviceSetting", this.DefaultDeviceSetting, w);
            XmlUtils.WriteAttribute(this, "DefaultRight", this.DefaultRight, w);
            XmlUtils.WriteAttribute(this, "TrustLevel", this.TrustLevel, w);
            XmlUtils.WriteAttribute(this, "AuditLevel", this.AuditLevel, w);
            XmlUtils.WriteAttribute(this, "ThirdParty", this.ThirdParty, w);
            XmlUtils.WriteAttribute(this, "EncrytionDevice", this.EncrytionDevice, w);
        }

        #endregion
        #region INotifyMemberChanging Members
        [System.ComponentModel.Browsable(false)]
        public event MemberChangingEventHandler MemberChanging
        {
            add
            {
                __MemberChangingEvent += value;
            }
            remove
            {
                __MemberChangingEvent -= value;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public event MemberChangedEventHandler MemberChanged
        {
            add
            {
                __MemberChangedEvent += value;
            }
            remove
            {
                __MemberChangedEvent -= value;
            }
        }

        /// <summary>
        /// Backing delegates for the explicit event accessors; CanChangeMember and SettingChanged
        /// invoke them.
        /// </summary>
        private MemberChangingEventHandler __MemberChangingEvent;
        private MemberChangedEventHandler __MemberChangedEvent;
        #endregion

        #region IBrowsable<DeviceGroupSettings> Members

        /// <summary>
        /// Decides per property name whether it is shown, based on the sender's family. A null
        /// sender or an empty name hides the property, and names not listed below are always shown.
        /// Example: for cd_dvd, AuditLevel, AuditLevelEx and EncrytionDevice are hidden and
        /// DefaultOtherSetting is shown; for pcmcia, AuditLevelEx is shown as well.
        /// </summary>
        public bool IsBrowsable(DeviceGroupSettings sender, string name)
        {

            if (sender == null || string.IsNullOrEmpty(name))
                return false;

            switch (name)
            {
                case "AuditLevelEx":
                    if (sender.Family == eDeviceFamily.cd_dvd || 
                        sender.Family == eDeviceFamily.mass_storage)
                        return false;
                    break;
                case "DefaultOtherSetting":
                    if (sender.Family == eDeviceFamily.mass_storage)
                        return false;
                    break;

                // These properties apply only to mass storage.
                case "AuditLevel":
                case "TrustLevel":
                case "DefaultDeviceSetting":
                case "DefaultRight":
                case "ThirdParty":
                case "EncrytionDevice":
                    if (sender.Family != eDeviceFamily.mass_storage)
                        return false;
                    break;
            }

            return true;
        }

        #endregion
        #region IBrowsable Members

        /// <summary>
        /// A sender that is not a DeviceGroupSettings becomes null through the as-cast and is
        /// hidden.
        /// </summary>
        public bool IsBrowsable(object sender, string name)
        {
            if (sender == null)
                return false;
            return this.IsBrowsable(sender as DeviceGroupSettings, name);
        }

        #endregion
    }
}
