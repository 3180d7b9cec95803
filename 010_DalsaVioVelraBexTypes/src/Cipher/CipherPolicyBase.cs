/*
 * Holds one encryption policy as a set of settings edited in a localized property grid, grouped
 * into general, Odin and Nep categories, and turns them into two XML forms. ToXmlCallBack and
 * FromXml store and reload the policy as flat attributes plus the three path and extension
 * collections. ToConfXml instead builds an srx/conf document, writing the settings element, then
 * the Nep elements, then key and cancel flags, and last the cipher_path rule list. Some setters
 * clamp their input, and some report the change through SettingChanged, which calls the panel
 * callback given to NotifyCurrentPanel and then the MemberChanged event.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;

using DalsaVio.CompileContext.skGU_RuleEditor.GUI;
using DalsaVio._ZuluSrv;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._SecurityDescriptors;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.ServiceSelector;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex._Types.Cipher
{
    /// <summary>
    /// Sealed policy statement. enumType marks it as a cipher batch and DBType returns "PC". Label
    /// puts a localized group caption in front of Name.
    /// </summary>
    public sealed class CipherPolicyBase : skStatement, INotifyMemberChanged
    {
        /// <summary>
        /// A fixed srx document with the same srx, conf and modauth agent layout that ToConfXml
        /// produces. It has zero version and date and an empty name, and its conf holds only a
        /// settings element with force_authentication and disabled, plus nep_install_type and
        /// deactivate elements.
        /// </summary>
        public const string EmptyCipher = "<srx version=\"0\" date=\"0\" name=\"\" ><conf agent=\"modauth\" ><settings force_authentication = \"1\" disabled=\"1\" /><nep_install_type value=\"0\" /><deactivate value=\"0\" /></conf></srx>";

        /// <summary>
        /// Holds the constants passed to each property's LocalizableCategory attribute: a
        /// localization key for the category caption, a rank and an image index. The ranks order
        /// the categories general (0), Odin (1), then Nep (2), and Odin and Nep share image 109.
        /// </summary>
        struct sAtrribut
        {
            public struct sCOMMON
            {
                public const string CAT = "__g_desc_generalsettings__";
                public const int IMG = 37;
                public const int RANK = 0;
            }
            public struct sNEP
            {
                public const string CAT = "__g_desc_nep_settings__";
                public const int IMG = 109;
                public const int RANK = 2;
            }
            public struct sODIN
            {
                public const string CAT = "__g_desc_odin_settings__";
                public const int IMG = 109;
                public const int RANK = 1;
            }
        }

        /// <summary>
        /// Besides picking the mode, this value steers ToConfXml. disk_encryption sets deactivate
        /// to 1, and file_encryption forces nep_install_type to 0. Only dual_encryption lets
        /// FilterSystemDisk change dont_filter_system and add the system drive rule. Setting it
        /// raises SettingChanged with its own localization key.
        /// </summary>
        [LocalizableName("__cipher_encryption_mode__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(0), EnumDisplayControl(null, typeof(eFdeModules)), LocalizableEnumTypeConverter("fde_file", "fde_disk", "fde_both")]
        public eFdeModules EncryptionMode
        { get { return _EncryptionMode; } set { _EncryptionMode = value; SettingChanged("__cipher_encryption_mode__"); } }

        eFdeModules _EncryptionMode = eFdeModules.file_encryption;

        /// <summary>
        /// Written as the archive attribute of settings, as one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__cipher_allowautoarchive__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(1), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eAllowedDenied)), LocalizableEnumTypeConverter(typeof(eAllowedDenied))]
        public eAllowedDenied AllowAutoArchive
        { get { return _allowAutoArchive; } set { _allowAutoArchive = value; } }
        eAllowedDenied _allowAutoArchive = eAllowedDenied.Allowed;

        /// <summary>
        /// Setting it raises SettingChanged. It is written as the shredding attribute, one minus
        /// the enum's underlying value, apart from ShreddingCount.
        /// </summary>
        [LocalizableName("__cipher_allowshreddind__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(2), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eAllowedDenied)), LocalizableEnumTypeConverter(typeof(eAllowedDenied))]
        public eAllowedDenied AllowShredding
        { get { return _allowShredding; } set { _allowShredding = value; SettingChanged("__cipher_allowshreddind__"); } }
        eAllowedDenied _allowShredding = eAllowedDenied.Allowed;

        uint _shreddingCount = 3;
        /// <summary>
        /// Written as shredding_count in settings whatever AllowShredding says.
        /// </summary>
        [LocalizableName("__cipher_shreddingcount__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(3), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public uint ShreddingCount
        {
            get { return _shreddingCount; }
            set
            {
                _shreddingCount = value;
                // Clamps to the range 1 to 30: 45 is stored as 30, 0 as 1, and 7 stays 7.
                if (_shreddingCount > 30)
                    _shreddingCount = 30;
                if (_shreddingCount < 1)
                    _shreddingCount = 1;
            }
        }

        eEnabledDisabledSetting _deleteSwap = eEnabledDisabledSetting.Disabled; // Default value = 1 
        /// <summary>
        /// Written to settings as swap_delete, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__cipher_deleteswap__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(4), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting))]
        public eEnabledDisabledSetting DeleteSwap
        { get { return _deleteSwap; } set { _deleteSwap = value; } }

        /// <summary>
        /// Write-only, for loading stored policies that still carry the older attribute. Enabled
        /// maps to the velrabex auth type and anything else maps to gina.
        /// </summary>
        [Obsolete("Since 5.100"), Browsable(false)]
        public eEnabledDisabledSetting SecondaryAuthentication
        {
            set
            {
                _secondaryAuth = (value == eEnabledDisabledSetting.Enabled) ? eCipherAuthType.velrabex : eCipherAuthType.gina;
                return;
            }
        }

        ushort _MinPasswordLength = 8;
        /// <summary>
        /// Written as min_password_size. The copy constructor also goes through this setter, so the
        /// lower bound applies to copies.
        /// </summary>
        [LocalizableName("__cipher_minpasswordlenth__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(5)]
        public ushort MinPasswordLength
        {
            get { return _MinPasswordLength; }
            // Raises values below 4 to 4, so 2 is stored as 4 and 12 is kept. There is no upper
            // bound.
            set { if (value < 4) _MinPasswordLength = 4; else _MinPasswordLength = value; }
        }

        ePasswordStrength _MinPasswordStrenght = ePasswordStrength._2;
        /// <summary>
        /// Written as min_password_str using the enum's underlying integer. The five labels only
        /// caption the grid entries.
        /// </summary>
        [LocalizableName("__cipher_minpasswordstrength__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(6), EnumDisplayControl(new object[] { }, typeof(ePasswordStrength)), LocalizableEnumTypeConverter("1", "2", "3", "4", "5")]
        public ePasswordStrength MinPasswordStrenght
        { get { return _MinPasswordStrenght; } set { _MinPasswordStrenght = value; } }

        eEncryptionKey _EncryptionKey = eEncryptionKey._128;
        /// <summary>
        /// key_size in the conf document gets the enum's underlying value, not the 128, 192 or 256
        /// grid captions.
        /// </summary>
        [LocalizableName("__cipher_encryptionkey__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(7), EnumDisplayControl(new object[] { }, typeof(eEncryptionKey)), LocalizableEnumTypeConverter("128", "192", "256")]
        public eEncryptionKey EncryptionKey
        { get { return _EncryptionKey; } set { _EncryptionKey = value; } }

        eEnabledDisabledSetting _ForceApplyPolicy = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// force_policy is "0" only for Disabled; any other value writes "1".
        /// </summary>
        [LocalizableName("__cipher_forceapply__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(8), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting))]
        public eEnabledDisabledSetting ForceApplyPolicy
        { get { return _ForceApplyPolicy; } set { _ForceApplyPolicy = value; } }

        /// <summary>
        /// Setting it raises SettingChanged. Its underlying integer becomes is_enabled of the
        /// password_expiration element inside settings.
        /// </summary>
        [LocalizableName("__cipher_account__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), Rank(9), EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed }, typeof(eNepAccount)), LocalizableEnumTypeConverter("Disabled", "Enabled")]
        public eNepAccount AccountStatus
        { get { return _AccountStatus; } set { _AccountStatus = value; SettingChanged("__cipher_account__"); } }
        eNepAccount _AccountStatus = eNepAccount.disabled;

        /// <summary>
        /// GetTotalSecond converts it to seconds for password_expiration's expiration_sec, which is
        /// written even when AccountStatus is disabled. It starts as a TimeValue built from 1 and
        /// eTimeValueFormat.DH.
        /// </summary>
        [LocalizableName("__nep_account_expiration__"), LocalizableCategory(sAtrribut.sCOMMON.CAT, sAtrribut.sCOMMON.RANK, sAtrribut.sCOMMON.IMG), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled), Rank(10), TypeConverter(typeof(TimeTypeConverterDH))]
        public TimeValue AccountExpiration
        { get { return _AccountExpiration; } set { _AccountExpiration = value; } }
        TimeValue _AccountExpiration = new TimeValue(1, eTimeValueFormat.DH);

        // #region Odin options
        eCipherAuthType _secondaryAuth = eCipherAuthType.velrabex;
        /// <summary>
        /// The obsolete write-only SecondaryAuthentication setter also sets this value. Its
        /// underlying integer is written as force_authentication. smart_card additionally needs
        /// CSP, and setting it raises SettingChanged.
        /// </summary>
        [LocalizableName("__cipher_secondaryauthentication__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(20), EnumDisplayControl(new object[] { }, typeof(eCipherAuthType)), LocalizableEnumTypeConverter("__cipher_auth_windows__", "__cipher_auth_secondary__", "__cipher_auth_smartcard__"), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eCipherAuthType SecondaryAuth
        {
            get { return _secondaryAuth; }
            set { _secondaryAuth = value; SettingChanged("__cipher_secondaryauthentication__"); }
        }

        string _CSP = string.Empty;
        /// <summary>
        /// Checked only when SecondaryAuth is smart_card. In that case an empty or null value logs
        /// an error and the csp attribute is left out. For the other auth types it is written as it
        /// stands, empty included.
        /// </summary>
        [LocalizableName("__cipher_csp__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(21), EnumDisplayControl(new object[] { }, typeof(eCSP)), TypeConverter(typeof(CSPConverter)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public string CSP
        {
            get { return _CSP; }
            set { _CSP = value; }
        }

        eAllowedDenied _AllowStopSync = eAllowedDenied.Denied;
        /// <summary>
        /// Written as the allow_cancel element, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__cipher_allowstopsync__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(22), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eAllowedDenied)), LocalizableEnumTypeConverter(typeof(eAllowedDenied)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eAllowedDenied AllowStopSync
        { get { return _AllowStopSync; } set { _AllowStopSync = value; } }

        eEnabledDisabledSetting _authenticationOnUnLock = eEnabledDisabledSetting.Enabled;
        /// <summary>
        /// Written as disable_lock_flush using the underlying value unchanged, unlike its inverted
        /// neighbours.
        /// </summary>
        [LocalizableName("__cipher_authentication_unlock__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(23), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting AuthenticationOnUnLock
        { get { return _authenticationOnUnLock; } set { _authenticationOnUnLock = value; } }

        eEnabledDisabledSetting _FilterSystemDisk = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Has effect only with dual_encryption. Then dont_filter_system gets one minus its
        /// underlying value, and Enabled adds an unencrypted system drive wildcard to cipher_path.
        /// </summary>
        [LocalizableName("__cipher_system_disk_filter__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(24), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting FilterSystemDisk
        { get { return _FilterSystemDisk; } set { _FilterSystemDisk = value; } }

        eEnabledDisabledSetting _ForceLogin = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Written as mandatory_login, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__cipher_force_login__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(25), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting ForceLogin
        { get { return _ForceLogin; } set { _ForceLogin = value; } }

        eEnabledDisabledSetting _HiddenMode = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Written as stealth_login, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__cipher_furtif_mode__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(26), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting HiddenMode
        { get { return _HiddenMode; } set { _HiddenMode = value; } }

        EncryptedDirectoryCollectionGrid _encryptedPaths = new EncryptedDirectoryCollectionGrid();
        /// <summary>
        /// Its enabled entries become encrypted path nodes in cipher_path, in reverse order.
        /// FromXml clears its ImplicitRules after each load, and WriteCipherExtension does not read
        /// them.
        /// </summary>
        [LocalizableName("__cipher_encrypted_path__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(40), Editor(typeof(CipherDirectoryCollectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), TypeConverter(typeof(CipherDirectoryCollectionTypeConverter)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public EncryptedDirectoryCollectionGrid EncryptedPaths
        {
            get { return _encryptedPaths; }
            set { _encryptedPaths = value; }
        }

        CipherExtensionCollectionGrid _ExtensionCollection = new CipherExtensionCollectionGrid();
        /// <summary>
        /// Its enabled extensions become encrypted path nodes, each with its own key type, written
        /// right after the "*" rule.
        /// </summary>
        [LocalizableName("__cipher_encrypted_extension__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(41), Editor(typeof(CipherExtensionCollectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled), TypeConverter(typeof(CipherExtensionCollectionTypeConverter))]
        public CipherExtensionCollectionGrid ExtensionCollection
        {
            get { return _ExtensionCollection; }
            set { _ExtensionCollection = value; }
        }

        UnencryptedDirectoryCollectionGrid _unencryptedPaths = new UnencryptedDirectoryCollectionGrid();
        /// <summary>
        /// Its enabled entries are written as unencrypted path nodes in reverse order. Its
        /// ImplicitRules follow them in stored order.
        /// </summary>
        [LocalizableName("__cipher_unencrypted_path__"), LocalizableCategory(sAtrribut.sODIN.CAT, sAtrribut.sODIN.RANK, sAtrribut.sODIN.IMG), Rank(42), Editor(typeof(NoneCipherDirectoryCollectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), TypeConverter(typeof(NoneCipherDirectoryCollectionTypeConverter)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public UnencryptedDirectoryCollectionGrid UnencryptedPaths
        {
            get { return _unencryptedPaths; }
            set { _unencryptedPaths = value; }
        }
        // #endregion

        // #region Nep Options

        eNepMode _EncryptionDiskInstallMode = eNepMode.system;
        /// <summary>
        /// nep_install_type uses this value's underlying number unless EncryptionMode is
        /// file_encryption, which forces "0".
        /// </summary>
        [LocalizableName("__nep_install_mode__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(50), EnumDisplayControl(null, typeof(eNepMode)), LocalizableEnumTypeConverter("nep_system", "nep_full"), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eNepMode EncryptionDiskInstallMode
        { get { return _EncryptionDiskInstallMode; } set { _EncryptionDiskInstallMode = value; } }

        eNepType _EncryptionCryptoType = eNepType.cbc_adv;
        /// <summary>
        /// Written as nep_crypto_type for every encryption mode.
        /// </summary>
        [LocalizableName("__cipher_nep_type__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(51), EnumDisplayControl(null, typeof(eNepType)), LocalizableEnumTypeConverter("CBC", "CBC-Advanced"), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eNepType EncryptionCryptoType
        { get { return _EncryptionCryptoType; } set { _EncryptionCryptoType = value; } }

        eEnabledDisabledSetting _nepAllowShredding = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Setting it raises SettingChanged. Only Enabled lets NepShreddingCount reach the
        /// nep_shredding element.
        /// </summary>
        [LocalizableName("__nep_allowshreddind__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(52), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting NepAllowShredding
        {
            get { return _nepAllowShredding; }
            set { _nepAllowShredding = value; SettingChanged("__nep_allowshreddind__"); }
        }

        uint _nepShreddingCount = 3;
        /// <summary>
        /// Clamped to 1 to 30 the same way as ShreddingCount: 0 becomes 1 and 31 becomes 30.
        /// </summary>
        [LocalizableName("__nep_shreddingcount__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(53), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public uint NepShreddingCount
        {
            get { return _nepShreddingCount; }
            set
            {
                _nepShreddingCount = value;
                if (_nepShreddingCount > 30)
                    _nepShreddingCount = 30;
                if (_nepShreddingCount < 1)
                    _nepShreddingCount = 1;
            }
        }

        eEnabledDisabledSetting _AutoAuthentication = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Written as nep_is_autoboot, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__nep_auto_authentication__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(54), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting AutoAuthentication
        { get { return _AutoAuthentication; } set { _AutoAuthentication = value; } }

        eEnabledDisabledSetting _SsoWindowsUser = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Written as nep_is_sso, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__nep_sso__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(55), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting SsoWindowsUser
        { get { return _SsoWindowsUser; } set { _SsoWindowsUser = value; } }

        eEnabledDisabledSetting _RenewRecoveryPassword = eEnabledDisabledSetting.Enabled;
        /// <summary>
        /// Written as nep_is_admin_onetime, one minus the enum's underlying value.
        /// </summary>
        [LocalizableName("__nep_renew_password__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(56), EnumDisplayControl(new object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Denied }, typeof(eEnabledDisabledSetting)), LocalizableEnumTypeConverter(typeof(eEnabledDisabledSetting)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eEnabledDisabledSetting RenewRecoveryPassword
        { get { return _RenewRecoveryPassword; } set { _RenewRecoveryPassword = value; } }

        eNepGuestAccount _GuestAccount = eNepGuestAccount.challenge;
        /// <summary>
        /// Setting it raises SettingChanged. Its underlying integer becomes the mode of
        /// nep_guest_account, and only the expiration value makes GuestAccountExpiration count.
        /// </summary>
        [LocalizableName("__nep_guest_account__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(57), LocalizableEnumTypeConverter("Disabled", "__nep_enum_challenge__", "__nep_enum_unlimited__", "__nep_enum_expiration__"), EnumDisplayControl(new object[] { StaticImageList.eImages.Denied, StaticImageList.eImages.Allowed, StaticImageList.eImages.Allowed, StaticImageList.eImages.Ask }, typeof(eNepGuestAccount)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public eNepGuestAccount GuestAccount
        { get { return _GuestAccount; } set { _GuestAccount = value; SettingChanged("__nep_guest_account__"); } }

        TimeValue _GuestAccountExpiration = new TimeValue(1, eTimeValueFormat.DH);
        /// <summary>
        /// Sent as seconds in nep_guest_account, and only while GuestAccount is expiration;
        /// otherwise "0" is written.
        /// </summary>
        [LocalizableName("__nep_guest_expiration__"), LocalizableCategory(sAtrribut.sNEP.CAT, sAtrribut.sNEP.RANK, sAtrribut.sNEP.IMG), Rank(58), TypeConverter(typeof(TimeTypeConverterDH)), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.disabled)]
        public TimeValue GuestAccountExpiration
        { get { return _GuestAccountExpiration; } set { _GuestAccountExpiration = value; } }

        // #endregion

        [Browsable(false)]
        public override string Label
        {
            get { return String.Format("{0}: {1}", Messages.GetString("__g_groupbox_cipherpanel__"), this.Name); }
        }

        [Browsable(false)]
        public override eBatchType enumType
        { get { return eBatchType.cipher; } }

        [SkyDiffBrowsable(false), Browsable(false)]
        public override string DBType
        {
            get { return "PC"; }
        }

        /// <summary>
        /// Defaults come from the field initializers, for example file encryption, a 128 key,
        /// shredding count 3 and minimum password length 8.
        /// </summary>
        public CipherPolicyBase()
        {
        }

        public CipherPolicyBase(CipherPolicyBase from): this()
        {
            // Copies through the setters, so the clamps run again. Notifying setters reach
            // SettingChanged, which calls nothing when no callback or subscriber is attached. Name
            // and Guid are not taken from the source here.
            EncryptionMode = from.EncryptionMode;
            AllowAutoArchive = from.AllowAutoArchive;
            AllowShredding = from.AllowShredding;
            ShreddingCount = from.ShreddingCount;
            DeleteSwap = from.DeleteSwap;
            SecondaryAuth = from.SecondaryAuth;
            CSP = from.CSP;
            EncryptionKey = from.EncryptionKey;
            AllowStopSync = from.AllowStopSync;
            MinPasswordLength = from.MinPasswordLength;
            MinPasswordStrenght = from.MinPasswordStrenght;
            AuthenticationOnUnLock = from.AuthenticationOnUnLock;
            ForceApplyPolicy = from.ForceApplyPolicy;
            ForceLogin = from.ForceLogin;
            HiddenMode = from.HiddenMode;
            AccountStatus = from.AccountStatus;
            AccountExpiration = from.AccountExpiration;
            FilterSystemDisk = from.FilterSystemDisk;
            EncryptionDiskInstallMode = from.EncryptionDiskInstallMode;
            EncryptionCryptoType = from.EncryptionCryptoType;
            NepShreddingCount = from.NepShreddingCount;
            NepAllowShredding = from.NepAllowShredding;
            AutoAuthentication = from.AutoAuthentication;
            SsoWindowsUser = from.SsoWindowsUser;
            RenewRecoveryPassword = from.RenewRecoveryPassword;
            GuestAccount = from.GuestAccount;
            GuestAccountExpiration = new TimeValue(from.GuestAccountExpiration);
            // The three collections are rebuilt through constructors that take the source's grid,
            // instead of sharing the source's grid objects.
            EncryptedPaths = new EncryptedDirectoryCollectionGrid(from.EncryptedPaths);
            UnencryptedPaths = new UnencryptedDirectoryCollectionGrid(from.UnencryptedPaths);
            _ExtensionCollection = new CipherExtensionCollectionGrid(from.ExtensionCollection);
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Fills the plain settings from the node's attributes. Each collection then reads its
            // own part of the same node.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.EncryptedPaths, node);
            XmlUtils.CallFromXmlFor(this.UnencryptedPaths, node);
            XmlUtils.CallFromXmlFor(this.ExtensionCollection, node);
            // The encrypted grid's implicit rules are emptied after loading, so whatever the
            // collection read for them does not survive a reload.
            this.EncryptedPaths.ImplicitRules.Clear();
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Writes the stored form: Name, Guid and each setting as an attribute named after its
            // property, then each collection's own XML. The obsolete SecondaryAuthentication is
            // not written here, because its value goes out as SecondaryAuth.
            XmlUtils.WriteAttribute(this, "Name", this.Name, w);
            XmlUtils.WriteAttribute(this, "Guid", this.Guid, w);
            XmlUtils.WriteAttribute(this, "EncryptionMode", this.EncryptionMode, w);
            XmlUtils.WriteAttribute(this, "AllowAutoArchive", this.AllowAutoArchive, w);
            XmlUtils.WriteAttribute(this, "AllowShredding", this.AllowShredding, w);
            XmlUtils.WriteAttribute(this, "ShreddingCount", this.ShreddingCount, w);
            XmlUtils.WriteAttribute(this, "DeleteSwap", this.DeleteSwap, w);
            XmlUtils.WriteAttribute(this, "SecondaryAuth", this.SecondaryAuth, w);
            XmlUtils.WriteAttribute(this, "MinPasswordLength", this.MinPasswordLength, w);
            XmlUtils.WriteAttribute(this, "MinPasswordStrenght", this.MinPasswordStrenght, w);
            XmlUtils.WriteAttribute(this, "AuthenticationOnUnLock", this.AuthenticationOnUnLock, w);
            XmlUtils.WriteAttribute(this, "CSP", this.CSP, w);
            XmlUtils.WriteAttribute(this, "EncryptionKey", this.EncryptionKey, w);
            XmlUtils.WriteAttribute(this, "AllowStopSync", this.AllowStopSync, w);
            XmlUtils.WriteAttribute(this, "ForceApplyPolicy", this.ForceApplyPolicy, w);
            XmlUtils.WriteAttribute(this, "ForceLogin", this.ForceLogin, w);
            XmlUtils.WriteAttribute(this, "HiddenMode", this.HiddenMode, w);
            XmlUtils.WriteAttribute(this, "AccountStatus", this.AccountStatus, w);
            XmlUtils.WriteAttribute(this, "AccountExpiration", this.AccountExpiration, w);
            XmlUtils.WriteAttribute(this, "FilterSystemDisk", this.FilterSystemDisk, w);
            XmlUtils.WriteAttribute(this, "EncryptionCryptoType", this.EncryptionCryptoType, w);
            XmlUtils.WriteAttribute(this, "EncryptionDiskInstallMode", this.EncryptionDiskInstallMode, w);
            XmlUtils.WriteAttribute(this, "NepShreddingCount", this.NepShreddingCount, w);
            XmlUtils.WriteAttribute(this, "NepAllowShredding", this.NepAllowShredding, w);
            XmlUtils.WriteAttribute(this, "AutoAuthentication", this.AutoAuthentication, w);
            XmlUtils.WriteAttribute(this, "SsoWindowsUser", this.SsoWindowsUser, w);
            XmlUtils.WriteAttribute(this, "RenewRecoveryPassword", this.RenewRecoveryPassword, w);
            XmlUtils.WriteAttribute(this, "GuestAccount", this.GuestAccount, w);
            XmlUtils.WriteAttribute(this, "GuestAccountExpiration", this.GuestAccountExpiration, w);
            this.EncryptedPaths.ToXml(w);
            this.UnencryptedPaths.ToXml(w);
            this.ExtensionCollection.ToXml(w);
        }

        void WriteCipherExtension(XmlTextWriter w)
        {
            CipherDirectoryCollection lExplorator;
            w.WriteStartElement("cipher_path");
            // The first node is always the wildcard "*", marked not encrypted with key type 0,
            // ahead of every specific rule.
            WriteXmlPathNode(w, @"*", false, 0);
            // Extensions come out in reverse grid order. With enabled .doc then .xls in the grid,
            // .xls is written before .doc. Reverse acts on the collection object built here, not
            // on the grid property.
            CipherExtensionCollection lsorted = new CipherExtensionCollection(ExtensionCollection.ExtensionCollection);
            lsorted.Reverse();
            foreach (CipherExtension lExt in lsorted)
            {
                if (lExt.State == eState.Enabled)
                    WriteXmlPathNode(w, lExt.ExtensionName, true, (uint)lExt.EncryptionKeyType);
            }
            lsorted.Clear();
            // Enabled encrypted directories follow, also reversed, each marked encrypted and
            // carrying its own key type.
            lExplorator = new CipherDirectoryCollection(this.EncryptedPaths.DirectoryCollection);
            lExplorator.Reverse();
            foreach (CipherDirectory lPath in lExplorator)
                if (lPath.State == eState.Enabled)
                    WriteXmlPathNode(w, lPath.Path, true, (uint)lPath.EncryptionKeyType);
            lExplorator.Clear();
            // Enabled unencrypted directories come next, reversed, marked not encrypted but
            // keeping their key type.
            lExplorator = new CipherDirectoryCollection(this.UnencryptedPaths.DirectoryCollection);
            lExplorator.Reverse();
            foreach (CipherDirectory lPath in lExplorator)
                if (lPath.State == eState.Enabled)
                    WriteXmlPathNode(w, lPath.Path, false, (uint)lPath.EncryptionKeyType);
            lExplorator.Clear();
            // The unencrypted grid's implicit rules are written after the explicit entries, in
            // stored order and without reversing.
            foreach (CipherDirectory lPath in this.UnencryptedPaths.ImplicitRules)
                if (lPath.State == eState.Enabled)
                    WriteXmlPathNode(w, lPath.Path, false, (uint)lPath.EncryptionKeyType);
            // The unencrypted system drive wildcard goes last. It is written only when
            // FilterSystemDisk is Enabled and the mode is dual_encryption; any other combination
            // writes no such node.
            if (this.FilterSystemDisk == eEnabledDisabledSetting.Enabled)
            {
                if (this.EncryptionMode == eFdeModules.dual_encryption)
                    WriteXmlPathNode(w, @"|systemdrive|\*", false, 0);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes one empty path element: name, a crypt flag ("1" for encrypted, "0" for not) under
        /// the attribute name held in sCRYPT_PATH_WOS, and the key type as a decimal string.
        /// </summary>
        void WriteXmlPathNode(XmlTextWriter w, string path, bool cipher, uint key_type)
        {
            w.WriteStartElement("path");
            w.WriteAttributeString("name", path);
            w.WriteAttributeString(sCRYPT_PATH_WOS, cipher ? "1" : "0");
            w.WriteAttributeString("key_type", key_type.ToString());
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes one empty exe element with the given name and allow set to "1" or "0".
        /// </summary>
        void WriteXmlExeNode(XmlTextWriter w, string path, bool allow)
        {
            w.WriteStartElement("exe");
            w.WriteAttributeString("name", path);
            w.WriteAttributeString("allow", allow ? "1" : "0");
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the settings element of conf. Most enum flags are written as one minus their
        /// underlying value, so 0 becomes "1" and 1 becomes "0". force_authentication,
        /// min_password_str and disable_lock_flush use the value unchanged, and force_policy is
        /// tested against Disabled. Reordering these enums' members would change the numbers
        /// written.
        /// </summary>
        private void WriteXmlSettings(XmlTextWriter w)
        {
            w.WriteStartElement("settings");
            w.WriteAttributeString("archive", (1 - (int)_allowAutoArchive).ToString());
            w.WriteAttributeString("shredding", (1 - (int)_allowShredding).ToString());
            w.WriteAttributeString("shredding_count", ShreddingCount.ToString());
            w.WriteAttributeString("swap_delete", (1 - (int)_deleteSwap).ToString());
            w.WriteAttributeString("force_authentication", ((int)_secondaryAuth).ToString());
            w.WriteAttributeString("min_password_size", _MinPasswordLength.ToString());
            w.WriteAttributeString("min_password_str", ((int)MinPasswordStrenght).ToString());
            w.WriteAttributeString("disable_lock_flush", ((int)AuthenticationOnUnLock).ToString());
            w.WriteAttributeString("force_policy", (ForceApplyPolicy == eEnabledDisabledSetting.Disabled) ? "0" : "1");
            w.WriteAttributeString("mandatory_login", (1 - (int)ForceLogin).ToString());
            w.WriteAttributeString("stealth_login", (1 - (int)HiddenMode).ToString());
            // A smart card without a CSP is reported to the user, but the document is still
            // produced, only without a csp attribute.
            if (_secondaryAuth == eCipherAuthType.smart_card && String.IsNullOrEmpty(CSP))
                Logger.Instance.LogUserMessage(Messages.FormatString("CSP not set in encryption policy: {0}", Name), eMessageSeverity.error);
            else
                w.WriteAttributeString("csp", CSP);
            // password_expiration is a child of settings, so it has to be written before the
            // closing WriteEndElement below.
            ConfAttrib.WriteElementAttributs(w, "password_expiration",
                new ConfAttrib("is_enabled", ((int)this.AccountStatus).ToString()),
                new ConfAttrib("expiration_sec", this.AccountExpiration.GetTotalSecond().ToString()));
            w.WriteEndElement();
        }

        /// <summary>
        /// Renders ToConfXml(w) into a new memory stream as compact UTF-8. The stream comes back
        /// positioned at its end, so a reader must seek to 0 first. On any exception the error is
        /// shown and null is returned, which callers have to handle.
        /// </summary>
        public MemoryStream ToConfXml()
        {
            try
            {
                MemoryStream xmlData = new MemoryStream();
                XmlTextWriter w = new XmlTextWriter(xmlData, Encoding.UTF8);
                w.Formatting = System.Xml.Formatting.None;
                ToConfXml(w);
                // Flush pushes buffered output into the stream. The writer is not closed, because
                // closing an XmlTextWriter also closes the stream beneath it.
                w.Flush();
                return xmlData;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
                return null;
            }
        }

        /// <summary>
        /// Writes the Nep elements straight into conf, each an empty element with one or two
        /// attributes, in a fixed order after settings.
        /// </summary>
        private void ToConfXmlNep(XmlTextWriter w)
        {
            w.WriteStartElement("nep_crypto_type");
            w.WriteAttributeString(sValue, ((uint)this.EncryptionCryptoType).ToString());
            w.WriteEndElement();
            w.WriteStartElement("dont_filter_system");
            // For dual_encryption this is one minus FilterSystemDisk's underlying value; every
            // other mode writes "0".
            w.WriteAttributeString(sValue, (_EncryptionMode == eFdeModules.dual_encryption) ? (1 - (uint)this._FilterSystemDisk).ToString() : "0");
            w.WriteEndElement();
            w.WriteStartElement("nep_install_type");
            w.WriteAttributeString(sValue, _EncryptionMode != eFdeModules.file_encryption ? ((uint)this.EncryptionDiskInstallMode).ToString() : "0");
            w.WriteEndElement();
            // One value carries both flag and count: NepAllowShredding Enabled with count 7 writes
            // "7", and any other setting writes "0".
            ConfAttrib.WriteElementAttributs(w, "nep_shredding",
                new ConfAttrib(sValue, (this.NepAllowShredding != eEnabledDisabledSetting.Enabled) ? "0" : this.NepShreddingCount.ToString()));
            ConfAttrib.WriteElementAttributs(w, "nep_is_autoboot",
                new ConfAttrib(sValue, (1 - (int)this.AutoAuthentication).ToString()));
            ConfAttrib.WriteElementAttributs(w, "nep_is_sso",
                new ConfAttrib(sValue, (1 - (int)this.SsoWindowsUser).ToString()));
            ConfAttrib.WriteElementAttributs(w, "nep_is_admin_onetime",
                new ConfAttrib(sValue, (1 - (int)this.RenewRecoveryPassword).ToString()));
            ConfAttrib.WriteElementAttributs(w, "nep_guest_account",
                new ConfAttrib("mode", ((int)this.GuestAccount).ToString()),
                new ConfAttrib("expiration_sec", (this.GuestAccount == eNepGuestAccount.expiration) ? this.GuestAccountExpiration.GetTotalSecond().ToString() : "0"));
        }

        /// <summary>
        /// Builds the whole srx document. The root carries UncheckedVersion, UpdateDate as eight
        /// digits formatted yyyyMMdd with invariant culture, and Name. Inside conf, with agent
        /// modauth, come settings, the Nep elements, deactivate, key_size, allow_cancel, then
        /// cipher_path. No XML declaration is written.
        /// </summary>
        public override void ToConfXml(XmlTextWriter w)
        {
            w.WriteStartElement("srx");
            w.WriteAttributeString("version", UncheckedVersion.ToString());
            w.WriteAttributeString("date", UpdateDate.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
            w.WriteAttributeString("name", Name);
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent", "modauth");
            WriteXmlSettings(w);
            ToConfXmlNep(w);
            w.WriteStartElement("deactivate");
			// deactivate is "1" only for disk_encryption.
			w.WriteAttributeString(sValue, _EncryptionMode == eFdeModules.disk_encryption ? "1" : "0");
            w.WriteEndElement();
            w.WriteStartElement("key_size");
            w.WriteAttributeString(sValue, ((uint)this.EncryptionKey).ToString());
            w.WriteEndElement();
            w.WriteStartElement("allow_cancel");
            // allow_cancel is one minus AllowStopSync's underlying value, like most flags in
            // settings.
            w.WriteAttributeString(sValue, (1 - (int)this.AllowStopSync).ToString());
            w.WriteEndElement();
            WriteCipherExtension(w);
            w.WriteEndElement(); //conf
            w.WriteEndElement(); //srx
        }

        #region TypeConverter & UITypeEditor & Events


        /// <summary>
        /// Builds one MemberChangedEventArgs with the changed setting's localization key. The same
        /// instance goes to the panel callback first and then to the MemberChanged subscribers, so
        /// a Cancel set by the panel is visible to them. Returns true unless a handler set Cancel.
        /// The new value is already stored when this runs.
        /// </summary>
        private bool SettingChanged(string info)
        {
            MemberChangedEventArgs args = new MemberChangedEventArgs(info);
            if (_NotifyCurrentPanel != null)
                _NotifyCurrentPanel(this, args);
            if (MemberChanged != null)
                MemberChanged(this, args);
            return !args.Cancel;
        }

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Write-only. Each assignment replaces the single panel callback instead of adding to
            // it, and assigning null removes it.
            set { _NotifyCurrentPanel = value; }
        }
        MemberChangedEventHandler _NotifyCurrentPanel;

        /// <summary>
        /// Raised by SettingChanged after the panel callback, and only for properties whose setters
        /// call it.
        /// </summary>
        public event MemberChangedEventHandler MemberChanged;
        #endregion
    }
}
