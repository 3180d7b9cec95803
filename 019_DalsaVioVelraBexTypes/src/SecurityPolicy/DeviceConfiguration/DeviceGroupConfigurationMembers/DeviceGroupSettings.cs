/*
 * Holds the default device-control settings of one device group and decides which of them a
 * property grid shows. The device family drives the rest. Outside deserialization, changing the
 * family raises MemberChanging so listeners can veto it. It then clears audit and encryption for
 * non-mass-storage families and notifies the current panel and the MemberChanged listeners. The
 * audit setter refuses some levels for non-mass-storage families, while a deserialize flag set by
 * FromXml lets loaded values bypass both rules. IsBrowsable shows or hides each setting according
 * to the family, and ToXmlCallBack writes the settings as enum values and integers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers
{
    public class DeviceGroupSettings : SKObject, INotifyMemberChanging, INotifyMemberChanged, IBrowsable<DeviceGroupSettings>
    {
        #region members

        /// <summary>
        /// Back reference to the owning configuration; ToString uses its name when it is set.
        /// </summary>
        private DeviceGroupConfiguration _parentGroupConfiguration = null;

        #region device settings

        #region parent

        [Browsable(false)]
        public DeviceGroupConfiguration ParentGroupConfiguration
        {
            get { return _parentGroupConfiguration; }

            set { _parentGroupConfiguration = value; }
        }

        #endregion parent

        #region EncryptionDevice

        private EEncryptionLevel _EncryptionDevice = EEncryptionLevel.Disabled;

        #endregion EncryptionDevice

        #region TrustLevel

        private ETrustLevel _TrustLevel = ETrustLevel.Disabled;

        #endregion TrustLevel

        #region AutoEnroll

        /// <summary>
        /// No initializer, so this starts at the enum's zero value; the same holds for
        /// _DefaultDeviceSetting.
        /// </summary>
        private EEnrollmentLevel _AutoEnroll;

        #endregion AutoEnroll

        #region AuditLevel

        private EAuditLevel _AuditLevel = EAuditLevel.Deactivated;

        #endregion AuditLevel

        #region DefaultDeviceSetting

        private EDeviceAccess _DefaultDeviceSetting;

        #endregion

        #region DefaultOtherSetting

        private EDeniedAuthorized _DefaultOtherSetting = EDeniedAuthorized.Denied;

        #endregion DefaultOtherSetting

        #region Family

        /// <summary>
        /// Starts as mass storage, the one family for which all the mass-storage settings are
        /// browsable and audit levels 2 to 4 are accepted.
        /// </summary>
        private EDeviceFamily _Family = EDeviceFamily.MassStorage;

        /// <summary>
        /// Write-only through NotifyCurrentPanel; SettingChanged calls it before the MemberChanged
        /// event.
        /// </summary>
        private MemberChangedEventHandler _NotifyCurrentPanel;

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            set { _NotifyCurrentPanel = value; }
        }

        #endregion

        #region DefaultRight

        private EDeviceAccess _DefaultRight = EDeviceAccess.Read;

        #endregion

        #region ThirdParty

        private eAllowedDenied _ThirdParty = eAllowedDenied.Denied;

        #endregion

        #endregion device settings

        #endregion members
        #region device settings
        
        #region Family

        [EnumDisplayControl]
        [LocalizableEnumTypeConverter(typeof(EDeviceFamily), "__enum_mass_storage__", "__enum_activesync__", "__enum_usbother__", "__enum_pcmcia__", "CD/DVD/Blu-Ray")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(1)]
        [LocalizableName("__devicegroup_settings_defaulttype__")]
        public EDeviceFamily Family
        {
            get
            {
                return _Family;
            }

            set
            {
                // While FromXml runs, the value is stored as read, with no veto, no event and no
                // reset of audit or encryption.
                if (deserialize)
                {
                    _Family = value;

                    return;
                }

                // Setting the current family returns at once, so no event fires for an unchanged
                // value.
                if (_Family == value) return;
                var old_value = _Family;
                // The new value is stored before MemberChanging fires, so a handler that reads
                // Family from the object sees the proposed value; a veto puts the old one back
                // below.
                _Family = value;

                if (CanChangeMember("family", _Family, old_value))
                {
                    // Leaving mass storage writes audit and encryption straight to their fields,
                    // bypassing their setters; e.g. switching to CDDvd sets them to Deactivated
                    // and Disabled.
                    if (_Family != EDeviceFamily.MassStorage)
                    {
                        this._AuditLevel = EAuditLevel.Deactivated;
                        this._EncryptionDevice = EEncryptionLevel.Disabled;
                    }
                    // The Cancel result of SettingChanged is not used here.
                    SettingChanged("family");
                }
                else
                {
                    _Family = old_value;
                }
            }
        }

        #endregion

        #region DefaultDeviceSetting

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(EDeviceAccess), "__enum_denied__", "__enum_read__", "__enum_write__")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(2)]
        [LocalizableName("__devicegroup_settings_default__")]
        public EDeviceAccess DefaultDeviceSetting
        {
            get
            {
                return _DefaultDeviceSetting;
            }

            set
            {
                // Stored without checks or events; IsBrowsable shows it only for mass storage.
                _DefaultDeviceSetting = value;
            }
        }

        #endregion

        #region DefaultOtherSetting

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(EDeniedAuthorized), "__enum_denied__", "__enum_authorized__")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(3)]
        [LocalizableName("__devicegroup_settings_default__")]
        public EDeniedAuthorized DefaultOtherSetting
        {
            get
            {
                return _DefaultOtherSetting;
            }

            set
            {
                // Shown instead of DefaultDeviceSetting for other families, and written as
                // DefaultDeviceSettingInt in that case.
                _DefaultOtherSetting = value;
            }
        }
        #endregion

        #region AuditLevel

        [DynamicBrowsable]
        [EnumDisplayControl("generic_notification_disabled", "generic_notification_level_low", "generic_notification_level_high", "generic_notification_level_critical","generic_notification_level_advanced")]
        [LocalizableEnumTypeConverter(typeof(EAuditLevel), "__enum_deactivated__","__enum_plug_unplug__","__enum_file_access__","__enum_write_acces__","__enum_read_access__")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(4)]
        [LocalizableName("__devicegroup_settings_audit__")]
        public EAuditLevel AuditLevel
        {
            get
            {
                return _AuditLevel;
            }

            set
            {
                if (deserialize)
                {
                    _AuditLevel = value;

                    return;
                }

                int i = (int)value;
                // Outside deserialization, levels whose integer value is 2, 3 or 4 are silently
                // ignored unless the family is mass storage; e.g. for CDDvd a value of 3 leaves
                // the level unchanged, while 0, 1 or 5 and above are stored.
                if (i > 1 && i < 5 && _Family != EDeviceFamily.MassStorage)
                    return;

                _AuditLevel = value;
            }
        }

        #endregion

        #region AuditLevel2

        [DynamicBrowsable]
        [EnumDisplayControl("generic_notification_disabled", "generic_notification_level_low")]
        [SkyDiffBrowsable(false)]
        [LocalizableEnumTypeConverter(typeof(EAuditLevelEx), "__enum_deactivated__", "__enum_plug_unplug__")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(5)]
        [LocalizableName("__devicegroup_settings_audit__")]
        public EAuditLevel AuditLevel2
        {
            get
            {
                // Reads and writes through AuditLevel, so it shares that field and its family
                // check; IsBrowsable offers it for families other than mass storage and CDDvd,
                // while AuditLevel itself is offered only for mass storage.
                return AuditLevel;
            }

            set
            {
                AuditLevel = value;
            }
        }
        #endregion

        #region EncryptionLevel

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(EEncryptionLevel), "Disabled", "Enabled")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(6)]
        [LocalizableName("__devicegroup_settings_encryption__")]
        public EEncryptionLevel EncryptionDevice
        {
            get
            {
                return _EncryptionDevice;
            }

            set
            {
                // Stored without checks; only a change of Family away from mass storage resets it.
                _EncryptionDevice = value;
            }
        }

        #endregion

        #region DefaultRight

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(EDeviceAccess), "__enum_denied__", "__enum_read__", "__enum_write__")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(7)]
        [LocalizableName("__devicegroup_settings_defaultright__")]
        public EDeviceAccess DefaultRight
        {
            get
            {
                return _DefaultRight;
            }

            set
            {
                _DefaultRight = value;
            }
        }

        #endregion

        #region ThirdParty

        [DynamicBrowsable]
        [EnumDisplayControl("generic_notification_enabled", "generic_notification_disabled")]
        [LocalizableEnumTypeConverter(typeof(eAllowedDenied), "Allowed", "Denied")]
        [LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
        [Rank(8)]
        [LocalizableName("__devicegroup_settings_thirdparty__")]
        public eAllowedDenied ThirdParty
        {
            get
            {
                return _ThirdParty;
            }

            set
            {
                _ThirdParty = value;
            }
        }

        #endregion

        #region ActiveSync

        #region AutoEnroll

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(EEnrollmentLevel), "Disabled", "automatic", "interactive", "credentials")]
        [LocalizableCategory("__devicegroup_settings_groupusb__", 1, "device_control")]
        [Rank(9)]
        [LocalizableName("__devicegroup_settings_auto_enroll__")]
        public EEnrollmentLevel AutoEnroll
        {
            get
            {
                return _AutoEnroll;
            }

            set
            {
                _AutoEnroll = value;
            }
        }

        #endregion

        #region TrustLevel

        [DynamicBrowsable]
        [EnumDisplayControl()]
        [LocalizableEnumTypeConverter(typeof(ETrustLevel), "__enum_trust_disabled__", "__enum_trust_enabled__")]
        [LocalizableCategory("__devicegroup_settings_groupusb__", 1, "device_control")]
        [Rank(10)]
        [LocalizableName("__devicegroup_settings_trust__")]
        public ETrustLevel TrustLevel
        {
            get
            {
                return _TrustLevel;
            }

            set
            {
                _TrustLevel = value;
            }
        }

        #endregion

        #endregion ActiveSync


        #endregion device settings

        #region internals

        /// <summary>
        /// Checks whether member value can be changed
        /// </summary>
        /// <param name="info">The property or field name</param>
        /// <param name="newvalue">proposed value</param>
        /// <param name="oldvalue">the old value</param>
        /// <returns>
        /// true if value can be changed
        /// </returns>
        private bool CanChangeMember(string info, Object newvalue, Object oldvalue)
        {
            // Returns true when MemberChanging has no handlers or none sets Cancel.
            var args = new MemberChangingEventArgs(info, newvalue, oldvalue);

            if (MemberChanging != null)
                MemberChanging(this, args);

            return args.Cancel == false;
        }

        /// <summary>
        /// Returns true unless a handler sets Cancel on the changed-event args.
        /// </summary>
        private bool SettingChanged(string info)
        {
            var args = new MemberChangedEventArgs(info);

            // The panel callback runs before the MemberChanged subscribers.
            if (_NotifyCurrentPanel != null)
                _NotifyCurrentPanel(this, args);

            if (MemberChanged != null)
                MemberChanged(this, args);

            return args.Cancel == false;
        }

        #endregion

        #region IMemberChanging Members

        /// <summary>
        /// Occurs when a property or field value is about to change.
        /// </summary>
        [Browsable(false)]
        public event MemberChangingEventHandler MemberChanging;

        #endregion

        #region IMemberChanged Members

        /// <summary>
        /// Occurs when the value has changed.
        /// </summary>
        [Browsable(false)]
        public event MemberChangedEventHandler MemberChanged;

        public override string ToString()
        {
            // Falls back to the base text when the settings are not attached to a configuration.
            if (_parentGroupConfiguration != null)
                return ParentGroupConfiguration.Name;
            return base.ToString();
        }

        #endregion

        #region Constructors

        public DeviceGroupSettings()
        {
        }

        #region MemberMemento

        public DeviceGroupSettings(DeviceGroupSettings from)
        {
            // A null source throws ArgumentNullException.
            if (from == null) throw new ArgumentNullException("from");

            // Family and AuditLevel go through their setters, so the order matters: the family is
            // copied first, and the audit check then uses it. A new object has no MemberChanging
            // handlers, so the family change cannot be vetoed. For a non-mass-storage source,
            // audit and encryption are reset first, and audit is then refused if its integer is 2
            // to 4. Encryption is taken back from the source by the direct field copy further
            // down.
            Family = from._Family;
            AuditLevel = from._AuditLevel;
            _TrustLevel = from._TrustLevel;
            _DefaultRight = from._DefaultRight;
            _ThirdParty = from._ThirdParty;
            _DefaultDeviceSetting = from._DefaultDeviceSetting;
            _DefaultOtherSetting = from._DefaultOtherSetting;
            _AutoEnroll = from._AutoEnroll;
            _EncryptionDevice = from._EncryptionDevice;
        }

        #endregion MemberMemento

        #endregion

        /// <summary>
        /// True only while FromXml runs; the Family and AuditLevel setters check it to skip vetoes,
        /// events and the family-based audit rule.
        /// </summary>
        private bool deserialize = false;

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            deserialize = true;
            // The finally resets the flag even when reading fails, so later edits go back through
            // the normal checks.
            try
            {
                base.FromXml(node, ev);
            }
            finally
            {
                deserialize = false;
            }
      }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Each setting is written as its enum value, and each except Family also gets an Int
            // attribute with an integer form.
            XmlUtils.WriteAttribute(this, "Family", Family, w);
            XmlUtils.WriteAttribute(this, "DefaultDeviceSetting", DefaultDeviceSetting, w);
            XmlUtils.WriteAttribute(this, "DefaultOtherSetting", DefaultOtherSetting, w);
            // DefaultDeviceSettingInt carries the setting that applies to the family:
            // DefaultDeviceSetting for mass storage, DefaultOtherSetting otherwise.
            if (_Family == EDeviceFamily.MassStorage)
                XmlUtils.WriteAttribute(this, "DefaultDeviceSettingInt", ((int)DefaultDeviceSetting).ToString(CultureInfo.InvariantCulture), w);
            else
                XmlUtils.WriteAttribute(this, "DefaultDeviceSettingInt", ((int)DefaultOtherSetting).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "DefaultRight", DefaultRight, w);
            XmlUtils.WriteAttribute(this, "DefaultRightInt", ((int)DefaultRight).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "TrustLevel", TrustLevel, w);
            XmlUtils.WriteAttribute(this, "TrustLevelInt", ((int)TrustLevel).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "AutoEnroll", AutoEnroll, w);
            XmlUtils.WriteAttribute(this, "AutoEnrollInt", ((int)AutoEnroll).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "AuditLevel", AuditLevel, w);
            XmlUtils.WriteAttribute(this, "AuditLevelInt", ((int)AuditLevel).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ThirdParty", ThirdParty, w);
            // ThirdPartyInt is written inverted: an integer value of 0 is written as "1" and 1 as
            // "0".
            XmlUtils.WriteAttribute(this, "ThirdPartyInt", (1 - (int)ThirdParty).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "EncryptionDevice", EncryptionDevice, w);
            XmlUtils.WriteAttribute(this, "EncryptionDeviceInt", ((int)EncryptionDevice).ToString(CultureInfo.InvariantCulture), w);
        }

        public bool IsBrowsable(DeviceGroupSettings sender, string name)
        {
            // A null sender or an empty name hides the property.
            if (sender == null || string.IsNullOrEmpty(name)) return false;
            // Names not listed, such as Family, stay visible. DefaultOtherSetting and AuditLevel2
            // are hidden for mass storage, and AuditLevel2 also for CDDvd. The settings in the
            // last group are hidden for every other family.
            switch (name)
            {
                case "DefaultOtherSetting":
                    if (sender.Family == EDeviceFamily.MassStorage)
                        return false;

                    break;
                case "AuditLevel2":
                    if (sender.Family == EDeviceFamily.MassStorage)
                        return false;
                    if (sender.Family == EDeviceFamily.CDDvd)
                        return false;

                    break;
                case "AuditLevel":
                case "TrustLevel":
                case "AutoEnroll":
                case "DefaultDeviceSetting":
                case "DefaultRight":
                case "ThirdParty":
                case "EncryptionDevice":
                    // E.g. with Family set to CDDvd, only Family and DefaultOtherSetting remain
                    // visible among the device settings.
                    if (sender.Family != EDeviceFamily.MassStorage)
                        return false;

                    break;

            }
            return true;
        }

        public bool IsBrowsable(object sender, string name)
        {
            if (sender == null) return false;
            // An object that is not a DeviceGroupSettings becomes null in the cast and so gets
            // false.
            return IsBrowsable(sender as DeviceGroupSettings, name);
        }
        
    }
    }
