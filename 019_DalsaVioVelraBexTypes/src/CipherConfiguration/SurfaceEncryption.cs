/*
 * Holds the surface-encryption and native encryption platform options that belong to one cipher
 * configuration, exposes them as attributed properties for display and localization, and writes
 * them out as XML attributes. Each instance keeps a reference to its parent SKCipher. The setters
 * of EnabledState, NepAllowShredding and GuestAccount report each change to that parent by passing
 * their localizable name key to SettingChanged, while the other setters only store the value.
 * NepShreddingCount is clamped on assignment. ToXmlCallBack writes every setting as a named
 * attribute and, for most of them, a second numeric twin.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    using DalsaVio.ComponentModel;
    using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
    using DalsaVio.VelraBex.Types.CommonConfiguration;
    using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
    using System;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// Fields start with the initializers below, so a new instance already has a full set of
    /// values; EnabledState and RenewRecoveryPassword have no initializer and start at their enum
    /// type's value 0.
    /// </summary>
    public class SurfaceEncryption : SKObject
    {
        /// <summary>
        /// Parent that receives SettingChanged notifications; being readonly, it is fixed by
        /// whichever constructor ran and cannot be replaced afterwards.
        /// </summary>
        private readonly SKCipher _parentCipherConfiguration;
        private EOnOff _enabledState;
        private eEnabledDisabledSetting _renewRecoveryPassword;

        private ENepType _encryptionCryptoType = ENepType.CbcAdv;
        private ENepMode _encryptionDiskInstallMode = ENepMode.System;
        private eEnabledDisabledSetting _nepAllowShredding = eEnabledDisabledSetting.Enabled;
        /// <summary>
        /// The default of 3 lies inside the 1 to 30 range that the NepShreddingCount setter
        /// enforces, so this field starts in range as well.
        /// </summary>
        private uint _nepShreddingCount = 3;
        private eEnabledDisabledSetting _autoAuthentication = eEnabledDisabledSetting.Enabled;
        private eEnabledDisabledSetting _ssoWindowsUser = eEnabledDisabledSetting.Enabled;
        private ENepGuestAccount _guestAccount = ENepGuestAccount.Challenge;
        private TimeValue _guestAccountExpiration = new TimeValue(1, ETimeValueFormats.DH);

        /// <summary>
        /// Creates an instance of SurfaceEncryption with default settings.
        /// </summary>
        /// <param name="cipherConfiguration">Parent Cipher configuration</param>
        public SurfaceEncryption(SKCipher cipherConfiguration)
        {
            // The argument is stored without a null check, yet three setters call into it, so a
            // real parent must be supplied before EnabledState, NepAllowShredding or GuestAccount
            // are assigned.
            _parentCipherConfiguration = cipherConfiguration;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">Object to copy</param>
        public SurfaceEncryption(SurfaceEncryption source)
        {
            // Checked first so that a null source fails with ArgumentNullException naming the
            // parameter, rather than failing on the first field read.
            if (source == null)
                throw new ArgumentNullException("source");

            // Fields are copied directly instead of through the properties, so no SettingChanged
            // notification fires and the shredding clamp is not run again; the source value
            // already went through that clamp or is the in-range default.
            _enabledState = source._enabledState;
            _autoAuthentication = source._autoAuthentication;
            _encryptionCryptoType = source._encryptionCryptoType;
            _encryptionDiskInstallMode = source._encryptionDiskInstallMode;
            _guestAccount = source._guestAccount;
            _guestAccountExpiration = source._guestAccountExpiration;
            _nepAllowShredding = source._nepAllowShredding;
            _nepShreddingCount = source._nepShreddingCount;
            // The copy keeps the source's parent, so its notifying setters report to the same
            // cipher configuration as the original does.
            _parentCipherConfiguration = source._parentCipherConfiguration;
            _renewRecoveryPassword = source._renewRecoveryPassword;
            _ssoWindowsUser = source._ssoWindowsUser;
        }

        #region GENERAL PROPERTIES

        /// <summary>
        /// Gets or sets the Enable/Disable state of Surface Encryption
        /// </summary>
        [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff)
            , typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__enum_trust_enabled__", "__enum_trust_disabled__" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__fde_state_param__")]
        [Rank(50)]
        public EOnOff EnabledState
        {
            get
            {
                return _enabledState;
            }

            set
            {
                _enabledState = value;
                // The key passed here equals this property's LocalizableName, which is how the
                // parent learns which setting changed; it is sent on every assignment, even when
                // the value is unchanged.
                _parentCipherConfiguration.SettingChanged("__fde_state_param__");
            }
        }

        #endregion GENERAL PROPERTIES

        #region NATIVE ENCRYPTION PLATFORM SETTINGS

        /// <summary>
        /// Gets or sets the NEP mode (System/Full)
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(null, typeof(ENepMode), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "nep_system", "nep_full" }, typeof(ENepMode), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__nep_install_mode__")]
        [Rank(51)]
        public ENepMode EncryptionDiskInstallMode
        {
            get
            {
                return _encryptionDiskInstallMode;
            }
            set
            {
                // Unlike EnabledState, this setter sends no notification. The value still matters
                // in serialization, where its numeric twin also depends on EnabledState.
                _encryptionDiskInstallMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the Native Encryption Platform encryption mode (CBC or CBC-Advanced)
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(null, typeof(ENepType), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "CBC", "CBC-Advanced" }, typeof(ENepType), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__cipher_nep_type__")]
        [Rank(52)]
        public ENepType EncryptionCryptoType
        {
            get
            {
                return _encryptionCryptoType;
            }
            set
            {
                _encryptionCryptoType = value;
            }
        }

        /// <summary>
        /// Gets or sets the "allow to shred" advanced option of NEP
        /// </summary>
        [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [LocalizableName("__nep_allowshreddind__")]
        [Rank(53)]
        public eEnabledDisabledSetting NepAllowShredding
        {
            get
            {
                return _nepAllowShredding;
            }
            set
            {
                _nepAllowShredding = value;
                // The string must stay identical to the LocalizableName key on this property so
                // that the parent receives the same key the attribute uses.
                _parentCipherConfiguration.SettingChanged("__nep_allowshreddind__");
            }
        }

        /// <summary>
        /// Gets or sets the shredding count
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [LocalizableName("__nep_shreddingcount__")]
        [Rank(54)]
        public UInt32 NepShreddingCount
        {
            get
            {
                return _nepShreddingCount;
            }
            set
            {
                // The value is stored first and then pulled into the range 1 to 30: 45 becomes 30,
                // 0 becomes 1, and 12 is kept as is. Because the type is uint, no negative input
                // can arrive, so only zero ever reaches the lower bound.
                _nepShreddingCount = value;
                if (_nepShreddingCount > 30)
                {
                    _nepShreddingCount = 30;
                }
                if (_nepShreddingCount < 1)
                {
                    _nepShreddingCount = 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Auto-Authentication state of Surface Encryption
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__nep_auto_authentication__")]
        [Rank(55)]
        public eEnabledDisabledSetting AutoAuthentication
        {
            get
            {
                return _autoAuthentication;
            }
            set
            {
                _autoAuthentication = value;
            }
        }

        /// <summary>
        /// Gets or sets the SSO Windows User state of Surface Encryption
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__nep_sso__")]
        [Rank(56)]
        public eEnabledDisabledSetting SSOWindowsUser
        {
            get
            {
                return _ssoWindowsUser;
            }
            set
            {
                _ssoWindowsUser = value;
            }
        }

        /// <summary>
        /// Gets or sets the Renew Recovery Password state of Surface Encryption
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__nep_renew_password__")]
        [Rank(57)]
        public eEnabledDisabledSetting RenewRecoveryPassword
        {
            get
            {
                return _renewRecoveryPassword;
            }
            set
            {
                _renewRecoveryPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets the Guest Account setting of Surface Encryption
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new string[] {
                                              "generic_notification_denied",
                                              "generic_notification_allowed",
                                              "generic_notification_allowed",
                                              "generic_notification_time" }, typeof(ENepGuestAccount)
            , typeof(EnumDisplayControl), true, false, false)]
        [LocalizableEnumTypeConverter(new string[] {
                                              "Disabled",
                                              "__nep_enum_challenge__",
                                              "__nep_enum_unlimited__",
                                              "__nep_enum_expiration__" }, typeof(ENepGuestAccount), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__nep_guest_account__")]
        [Rank(58)]
        public ENepGuestAccount GuestAccount
        {
            get
            {
                return _guestAccount;
            }

            set
            {
                _guestAccount = value;
                // Notifies the parent on every assignment, including when the new value equals the
                // old one, since no comparison is made before the call.
                _parentCipherConfiguration.SettingChanged("__nep_guest_account__");
            }
        }

        /// <summary>
        /// Gets or sets the Guest Account expiration setting of Surface Encryption.
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Disabled)]
        [TypeConverter(typeof(TimeTypeConverterDH))]
        [LocalizableName("__nep_guest_expiration__")]
        [Rank(59)]
        public TimeValue GuestAccountExpiration
        {
            get
            {
                return _guestAccountExpiration;
            }
            set
            {
                // Stored as given, with no validation and no notification; its length in seconds
                // is only computed when the object is serialized.
                _guestAccountExpiration = value;
            }
        }
        #endregion NATIVE ENCRYPTION PLATFORM SETTINGS

        #region SERIALIZATION

        /// <summary>
        /// Writes this object's settings as attributes through XmlUtils, in the order of the
        /// statements below. Most settings are written twice: once as the property value and once
        /// as an integer string formatted with the invariant culture, so the numeric text does not
        /// vary with the machine's locale.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // EnabledState is written only as its value and has no numeric twin, although it
            // controls the twin of EncryptionDiskInstallMode below.
            XmlUtils.WriteAttribute(this, "EnabledState", this.EnabledState, w);

            XmlUtils.WriteAttribute(this, "AutoAuthentication", this.AutoAuthentication, w);
            // This numeric twin is inverted: it is 1 minus the enum's integer, so an underlying 0
            // is written as "1" and an underlying 1 as "0". NepAllowShredding,
            // RenewRecoveryPassword and SSOWindowsUser use the same inversion.
            XmlUtils.WriteAttribute(this, "AutoAuthenticationInt", (1 - (int)this.AutoAuthentication).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "EncryptionCryptoType", this.EncryptionCryptoType, w);
            // Unlike the enabled/disabled settings, the crypto type's integer is written
            // unchanged, as is GuestAccount's below.
            XmlUtils.WriteAttribute(this, "EncryptionCryptoTypeInt", ((int)this.EncryptionCryptoType).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "EncryptionDiskInstallMode", this.EncryptionDiskInstallMode, w);
            // When EnabledState is Off, "0" is written whatever EncryptionDiskInstallMode holds;
            // otherwise the mode's integer is written. The plain EncryptionDiskInstallMode
            // attribute on the line above is written unchanged in both cases.
            XmlUtils.WriteAttribute(this, "EncryptionDiskInstallModeInt",
                (this.EnabledState == EOnOff.Off) ? "0" : ((int)this.EncryptionDiskInstallMode).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "GuestAccount", this.GuestAccount, w);
            XmlUtils.WriteAttribute(this, "GuestAccountInt", ((int)this.GuestAccount).ToString(System.Globalization.CultureInfo.InvariantCulture), w);


            XmlUtils.WriteAttribute(this, "GuestAccountExpiration", this.GuestAccountExpiration, w);
            // A second form of the expiration, as the count of seconds returned by
            // TimeValue.ToSeconds and formatted with the invariant culture.
            XmlUtils.WriteAttribute(this, "GuestAccountExpirationSec", GuestAccountExpiration.ToSeconds().ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "NepAllowShredding", this.NepAllowShredding, w);
            XmlUtils.WriteAttribute(this, "NepAllowShreddingInt", (1 - (int)this.NepAllowShredding).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            // The shredding count has no numeric twin; it is already a number and is passed
            // straight to XmlUtils, after having been clamped to 1 to 30 when it was set.
            XmlUtils.WriteAttribute(this, "NepShreddingCount", this.NepShreddingCount, w);

            XmlUtils.WriteAttribute(this, "RenewRecoveryPassword", this.RenewRecoveryPassword, w);
            XmlUtils.WriteAttribute(this, "RenewRecoveryPasswordInt", (1 - (int)this.RenewRecoveryPassword).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "SSOWindowsUser", this.SSOWindowsUser, w);
            // The last attribute written; any new setting added to this class needs its own
            // WriteAttribute calls here, or it will be left out of the XML.
            XmlUtils.WriteAttribute(this, "SSOWindowsUserInt", (1 - (int)this.SSOWindowsUser).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
        }

        #endregion SERIALIZATION
    }
}
