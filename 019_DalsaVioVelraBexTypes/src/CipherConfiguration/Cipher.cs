/*
 * Defines the cipher file-encryption settings, the lists of path rules they carry, and the type
 * converters a property grid uses to show and parse them. Rule collections appear in the grid as
 * one line that joins the values of enabled rules. A new rule value comes from GetNewValue, which
 * adds a number suffix until the value is unique. FileEncryption reads its attributes and two path
 * collections from XML. It writes them back as attributes, most with a numeric twin, followed by
 * both collections and a freshly built set of built-in exclusion patterns. It relies on its parent
 * SKCipher for change notification and for the surface encryption state, and
 * FileEncryptionKeyCollection admits only keys of fixed byte lengths with distinct Guids.
 */
#define CODE_ANALYSIS

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using DalsaVio.ComponentModel;
    using DalsaVio._Controls;
    using DalsaVio._Types;
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using VelraBex.Types.CipherConfiguration.Enums;
    using VelraBex.Types.CommonConfiguration.Enums;
    using VelraBex.Types.CustomTypeConverters;
    using Utils;
    using XmlUtils = DalsaVio._Utils.XmlUtils;

    /// <summary>
    /// Shows a rule collection as one line of text in a property grid. It converts only to string
    /// and never from anything, so the text cannot be typed back; the EncryptedPaths and
    /// UnencryptedPaths properties pair it with CipherRuleCollectionUITypeEditor.
    /// </summary>
    public sealed class CipherRuleCollectionTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returning false for every source type makes the displayed summary one-way.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// A null value gives an empty string whatever the destination. For a CipherRuleCollection
        /// going to string, each rule whose State is not Disabled adds its Value followed by "; ".
        /// For example, rules "A" (enabled), "B" (disabled) and "C" (enabled) give "A; C; ",
        /// trailing separator included. An empty collection, or one with only disabled rules, gives
        /// "". Any other value or destination type is handed to the base TypeConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return string.Empty;
            }

            CipherRuleCollection localCollection = value as CipherRuleCollection;

            if ((localCollection != null) && (destinationType == typeof(string)))
            {
                // Count is only the starting capacity; the builder grows as values are appended.
                StringBuilder sb = new StringBuilder(localCollection.Count);

                foreach (Interfaces.ICipherRule rule in localCollection)
                {
                    // Disabled rules are left out of the summary but stay in the collection.
                    if (rule.State != eEnabledDisabledSetting.Disabled)
                    {
                        // The invariant culture keeps the text the same whatever the UI language
                        // is.
                        sb.AppendFormat(CultureInfo.InvariantCulture, @"{0}; ", rule.Value);
                    }
                }

                return sb.ToString();
            }

            // Reached for a non-collection value or a non-string destination, where the base class
            // decides.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Parses a typed path for a cipher rule. It corrects slashes, validates the result and returns
    /// the corrected string rather than the raw input.
    /// </summary>
    public sealed class CipherPathTypeConverter : CipherTypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Cleanup input
            string strValue = value as string;

            // Non-string input, including null, yields null instead of an exception.
            if (strValue == null)
            {
                return null;
            }

            // Validation runs on the slash-corrected form, so input that differs only in slash
            // style passes if its corrected form is valid.
            string fixedPath = SystemUtils.FixDalsavioPath(strValue, SystemUtils.DalsavioWildcardPathType.JustCorrectSlashes);

            if (!SystemUtils.IsValidDalsavioPath(fixedPath,
                                                 SystemUtils.DalsavioWildcardPathType.JustCorrectSlashes))
            {
                // The message combines the localized "Invalid Format" text with the original,
                // uncorrected input, so the user sees exactly what they typed.
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, @"{0}: {1}",
                                                        Messages.GetString("Invalid Format", true),
                                                        strValue));
            }

            // Callers receive the corrected path, so stored rules hold corrected slashes.
            return fixedPath;
        }
    }

    /// <summary>
    /// Base for cipher converters that reports string as convertible in both directions. Derived
    /// classes must supply ConvertFrom, because this one throws. ConvertTo is not overridden here,
    /// so conversion to string uses the base TypeConverter behaviour.
    /// </summary>
    public abstract class CipherTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string is accepted directly; every other source type is left to the base class
            // answer.
            if (sourceType == typeof (string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any subclass that does not override ConvertFrom fails here at runtime, even though
            // CanConvertFrom reported string as convertible.
            throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead", true));
        }
    }

    /// <summary>
    /// Passes CSP names through as plain strings and offers the HardwareCSPs list from TypeCore as
    /// the standard choices.
    /// </summary>
    public class CspConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Reports every source type as convertible; ConvertFrom then returns null for anything
            // that is not a string.
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Non-string values, including null, come back as null rather than being formatted.
            return value as string;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value as string;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is read from TypeCore on every call. When HardwareCSPs is null, the method
            // returns null rather than an empty collection.
            return DalsaVio.VelraBex._Types.TypeCore.Instance.HardwareCSPs != null ? new StandardValuesCollection(DalsaVio.VelraBex._Types.TypeCore.Instance.HardwareCSPs) : null;
        }
    }

    /// <summary>
    /// Abstract base for editable path-rule lists. Elements live in the inherited List and are
    /// treated as ICipherRule. Each derived class supplies the element Type, a display caption,
    /// whether an encryption key type is shown, and the default value for a new rule.
    /// </summary>
    public abstract class CipherRuleCollection : XmlGenerableCollection, IStringValueIdentifiableCollection,
        Interfaces.ICipherRuleContainer
    {
        /// <summary>
        /// The collection is emptied first, so a load replaces what it held. A null node or a
        /// node without children leaves it unchanged.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Both checks must pass. Otherwise the method returns without touching the collection.
            if ((node != null)
                && (node.ChildNodes != null))
            {
                // Reads every child node of the given node into this collection.
                XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
            }
        }

        /// <summary>
        /// Localized caption; each derived class reads it from Messages under its own key.
        /// </summary>
        public abstract string DisplayType { get; }

        public abstract bool ShowEncryptionKeyType { get; }

        /// <summary>
        /// Returns a value for a new rule that no rule already in the collection holds.
        /// </summary>
        public abstract string GetNewValue();

        /// <summary>
        /// Linear search with an ordinal, case-sensitive comparison. It returns the first item
        /// whose Value matches, or null when none does. Each item in List is cast to
        /// IStringValueIdentifiable as the loop reaches it.
        /// </summary>
        public object GetByValue(string value)
        {
            foreach (IStringValueIdentifiable item in List)
            {
                if (string.Compare(item.Value, value, StringComparison.Ordinal) == 0)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Typed enumerator over List in its current order. Each item is cast to ICipherRule as it
        /// is yielded, and no work is done until enumeration starts.
        /// </summary>
        public IEnumerator<Interfaces.ICipherRule> GetEnumerator()
        {
            foreach (Interfaces.ICipherRule rule in List)
            {
                yield return rule;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherRuleCollection"/> class.
        /// </summary>
        protected CipherRuleCollection()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherRuleCollection"/> class.
        /// </summary>
        /// <param name="from">
        ///     The from.
        /// </param>
        protected CipherRuleCollection(CipherRuleCollection from)
        {
            // A null source is rejected before any list is created.
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            // The new ArrayList holds the same rule references as the source. Either collection
            // can gain or lose entries without affecting the other, while both share the rule
            // objects.
            List = new ArrayList(from.List);
        }

        /// <summary>
        /// Typed overload that passes the rule on to the base Add.
        /// </summary>
        public void Add(Interfaces.ICipherRule rule)
        {
            base.Add(rule);
        }

        public void Remove(Interfaces.ICipherRule rule)
        {
            // A rule not in the list is ignored with no exception. Membership is decided by the
            // rule objects' own Equals.
            if (List.Contains(rule))
            {
                List.Remove(rule);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against each rule's Value. A null value matches only a rule
        /// whose Value is null.
        /// </summary>
        public bool DoesValueExist(string value)
        {
            foreach (Interfaces.ICipherRule rule in List)
            {
                if (value == rule.Value)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns defaultValue if no rule holds it. Otherwise it appends "(n)", using the smallest
        /// n counting up from 1 that is still free. Example: with "|systemdrive|\folder\*" and
        /// "|systemdrive|\folder\*(1)" already present, the loop rejects the plain value, then
        /// "(1)", and returns "|systemdrive|\folder\*(2)".
        /// </summary>
        protected string GenerateNewValue(string defaultValue)
        {
            string value = defaultValue;
            int count = 0;

            while (DoesValueExist(value))
            {
                count++;
                // Each candidate is built from the original defaultValue, not the previous
                // candidate, so suffixes never stack into forms like "(1)(2)".
                value = string.Format(CultureInfo.InvariantCulture, @"{0}({1})", defaultValue, count);
            }

            return value;
        }
    }

    /// <summary>
    /// Rules for paths to encrypt. A new rule starts from the default pattern, and this list
    /// reports that an encryption key type should be shown.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class CipherEncryptedPathCollection : CipherRuleCollection
    {
        /// <summary>
        /// A system-drive token followed by a folder and a trailing wildcard; GenerateNewValue
        /// numbers it when it is already taken.
        /// </summary>
        private const string DefaultValue = @"|systemdrive|\folder\*";

        public override Type Type
        {
            // Element type reported to the XmlGenerableCollection base.
            get { return typeof (CipherEncryptedPath); }
        }

        public override string DisplayType
        {
            // The caption key matches the LocalizableName of the EncryptedPaths property.
            get { return Messages.GetString("__cipher_encrypted_path__", true); }
        }

        public override bool ShowEncryptionKeyType
        {
            // True here and false in the unencrypted list; only this list reports a key type.
            get { return true; }
        }

        public override string GetNewValue()
        {
            return GenerateNewValue(DefaultValue);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherEncryptedPathCollection"/> class.
        /// </summary>
        public CipherEncryptedPathCollection()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherEncryptedPathCollection"/> class.
        /// </summary>
        /// <param name="from">
        ///     The from.
        /// </param>
        public CipherEncryptedPathCollection(CipherEncryptedPathCollection from)
            : base(from)
        {
        }
    }

    /// <summary>
    /// Same shape as the encrypted path list, with its own element type and caption.
    /// ShowEncryptionKeyType is false here.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class CipherUnencryptedPathCollection : CipherRuleCollection
    {
        /// <summary>
        /// Same pattern as the encrypted list, so both lists propose identical first values.
        /// </summary>
        private const string DefaultValue = @"|systemdrive|\folder\*";

        public override Type Type
        {
            get { return typeof (CipherUnencryptedPath); }
        }

        public override string DisplayType
        {
            get { return Messages.GetString("__cipher_unencrypted_path__", true); }
        }

        public override bool ShowEncryptionKeyType
        {
            get { return false; }
        }

        public override string GetNewValue()
        {
            return GenerateNewValue(DefaultValue);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherUnencryptedPathCollection"/> class.
        /// </summary>
        public CipherUnencryptedPathCollection()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CipherUnencryptedPathCollection"/> class.
        /// </summary>
        /// <param name="from">
        ///     The from.
        /// </param>
        public CipherUnencryptedPathCollection(CipherUnencryptedPathCollection from)
            : base(from)
        {
        }
    }

    /// <summary>
    /// Built-in exclusion patterns. Nothing here reads them from XML; FileEncryption rebuilds this
    /// collection on every write, so its contents come only from the constructors.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class CipherImplicitRuleCollection : XmlGenerableCollection
    {
        /// <summary>
        /// Covers the whole system drive. It is added only when the bool constructor asks for it.
        /// </summary>
        private const string SkipSystemPartitionRule = @"|systemdrive|\*";

        /// <summary>
        /// Patterns use * as a wildcard and |name| tokens for system locations. They cover file
        /// extensions, named system files, and system, program and profile folders. The array order
        /// is the order in which rules are added and written.
        /// </summary>
        private static string[] ImplicitDecryptedStrings =
        {
            @"*.ico",
            // system icons, don't encrypt
            @"*.scf",
            // Windows explorer hot-key shortcut description, don't encrypt
            @"*.386",
            @"*.a",
            @"*.bat",
            @"*.cab",
            @"*.com",
            @"*.cpl",
            @"*.cur",
            @"*.dat",
            @"*.desklink",
            @"*.dev",
            @"*.dll",
            @"*.drv",
            @"*.exe",
            @"*.job",
            @"*.jod",
            //Windows Work Scheduler Jobs (entire applications also known as Windows Work Scheduler Scripts),
            // External user data (used by debug.entry.exe tool)
            @"*.la",
            @"*.lib",
            @"*.lnk",
            //Link binaries (file shortcuts), don't encrypt
            @"*.log",
            @"*.o",
            @"*.ocx",
            @"*.p12",
            @"*.pdb",
            @"*.pfx",
            @"*.reg",
            @"*.sra",
            @"*.srk",
            @"*.srn",
            @"*.sro",
            @"*.srx",
            @"*.sys",
            // Don't encrypt system files, we can't read them
            @"*\desktop.ini",
            //System setting
            @"*\desktop.htt",
            @"*\ntuser.ini",
            //System setting
            @"*\ntuser.pol",
            //System setting
            @"*\boot.ini",
            //System boot file, don't encrypt
            @"*\bootmgr",
            //System boot file, don't encrypt
            @"*\ntldr",
            //System boot file, don't encrypt
            @"*\bootfont.bin",
            //System boot file, don't encrypt
            @"*\bootsect.dos",
            //system boot sector, don't encrypt
            @"|systemdrive|\progra~1\*",
            // Which is PROGRAM FILES in English, localized in other languages, don't encrypt
            @"|programfiles|\*",
            @"|systemroot|\*",
            // Don't encrypt files in 'SystemRoot' folder
            @"|systemdrive|\bootsect.bak",
            //system boot sector, don't encrypt
            @"|systemdrive|\boot\*",
            // Don't encrypt this folder
            @"|systemdrive|\recovery\*",
            // Don't encrypt this folder
            @"|systemdrive|\programdata\*",
            // Don't encrypt this folder
            @"*temporary internet files\*",
            // Reminders from older versions
            @"*system volume information\*",
            @"|userprofile|\application data\microsoft\crypto\*",
            //System configuration, don't encrypt
            @"|userprofile|\application data\microsoft\systemcertificates\*",
            //System configuration, don't encrypt
            @"|userprofile|\application data\microsoft\protect\*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\roaming\microsoft\protect\*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\roaming\microsoft\crypto\*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\roaming\microsoft\systemcertificates\*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\roaming\microsoft\sticky notes\*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\local\microsoft\windows\appsfolder.*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\local\microsoft\windows\usrclass.*",
            //System configuration, don't encrypt
            @"|userprofile|\appdata\local\microsoft\windows\caches\*",
            //System configuration, don't encrypt
            @"|systemdrive|\documents and settings\all users\*",
            // which is 'Documents and Settings\All Users' in English, unlocalized, don't encrypt
            @"|systemdrive|\documents and settings\default user\*",
            // which is 'Documents and Settings\Default User' in English, unlocalized, don't encrypt
            @"|users|\all users\*",
            // which is 'Users\All Users' in English, unlocalized, don't encrypt
            @"|users|\default user\*",
            // which is 'Users\Default User' in English, unlocalized, don't encrypt
            @"|userprofile|\ntuser.dat*",
            @"|users|\default\*",
            // which is 'Users\Default' in French, don't encrypt
            @"|systemdrive|\documents and settings\localservice\*",
            // which is         'Documents and Settings\LocalService' in English, unlocalized, don't encrypt
            @"|systemdrive|\documents and settings\networkservice\*",
            // which is         'Documents and Settings\NetworkService' in English, unlocalized, don't encrypt
        };

        public override Type Type
        {
            // Element type reported to the XmlGenerableCollection base.
            get { return typeof (CipherImplicitRule); }
        }

        /// <summary>
        /// Adds one CipherImplicitRule per pattern, in array order, so every instance starts with
        /// the full list.
        /// </summary>
        public CipherImplicitRuleCollection()
        {
            foreach (string unencryptedString in ImplicitDecryptedStrings)
            {
                List.Add(new CipherImplicitRule(unencryptedString));
            }
        }

        /// <summary>
        /// Runs the parameterless constructor first. The system-drive rule, when requested,
        /// therefore comes after all default patterns.
        /// </summary>
        public CipherImplicitRuleCollection(bool skipSystemPartition)
            : this()
        {
            if (skipSystemPartition)
            {
                List.Add(new CipherImplicitRule(SkipSystemPartitionRule));
            }
        }
    }

    /// <summary>
    /// Cipher file-encryption settings edited in a property grid. Each property carries a localized
    /// name and a Rank that orders it. The object holds the two user path collections and writes
    /// everything, plus the implicit rules, to XML.
    /// </summary>
    public class FileEncryption : SKObject
    {
        /// <summary>
        ///     The state enabled prop.
        /// </summary>
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_enabled",
                "generic_notification_disabled"
            }, typeof (EOnOff))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "__enum_trust_enabled__",
                "__enum_trust_disabled__"
            }, typeof (EOnOff), typeof (GenericEnumTypeConverter))]
        [LocalizableName("fde_file")]
        [Rank(19)]
        public EOnOff EnabledState
        {
            get { return _enabledState; }
            // Storing the value also notifies the parent through SettingChanged with the
            // property's localized name key. That call needs the parent, which only the SKCipher
            // constructor assigns.
            set
            {
                _enabledState = value;
                _parentCipherConfiguration.SettingChanged("fde_file");
            }
        }

        /// <summary>
        ///     The secondary auth prop.
        /// </summary>
        [EnumDisplayControl(new string[] {}, typeof (ECipherAuthType))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "__cipher_auth_windows__",
                "__cipher_auth_secondary__",
                "__cipher_auth_smartcard__"
            }, typeof (ECipherAuthType), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_secondaryauthentication__")]
        [Rank(20)]
        public ECipherAuthType SecondaryAuth
        {
            get { return _secondaryAuth; }
            // Like EnabledState, this setter reports to the parent. The remaining setters below
            // only store the value.
            set
            {
                _secondaryAuth = value;
                _parentCipherConfiguration.SettingChanged("__cipher_secondaryauthentication__");
            }
        }

        /// <summary>
        ///     The csp prop.
        /// </summary>
        [EnumDisplayControl(new string[] {}, typeof (ECsp))]
        [TypeConverter(typeof (CspConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_csp__")]
        [Rank(21)]
        public string Csp
        {
            get { return _CSP; }
            // No check is made, so any string is stored, including names that are not in the
            // hardware CSP list.
            set { _CSP = value; }
        }

        /// <summary>
        ///     The allow stop sync prop.
        /// </summary>
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_allowed",
                "generic_notification_denied"
            }, typeof (eAllowedDenied))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "Allowed",
                "Denied"
            }, typeof (eAllowedDenied), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_allowstopsync__")]
        [Rank(22)]
        public eAllowedDenied AllowStopSync
        {
            get { return _allowStopSync; }
            set { _allowStopSync = value; }
        }

        /// <summary>
        ///     The authentication on unlock prop.
        /// </summary>
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_allowed",
                "generic_notification_denied"
            }, typeof (eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "Enabled",
                "Disabled"
            }, typeof (eEnabledDisabledSetting), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_authentication_unlock__")]
        [Rank(23)]
        public eEnabledDisabledSetting AuthenticationOnUnlock
        {
            get { return _authenticationOnUnlock; }
            set { _authenticationOnUnlock = value; }
        }

        /// <summary>
        ///     The filter system disk prop.
        /// </summary>
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_allowed",
                "generic_notification_denied"
            }, typeof (eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(
            new[] {"Enabled", "Disabled"}, typeof (eEnabledDisabledSetting), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_system_disk_filter__")]
        [Rank(24)]
        public eEnabledDisabledSetting FilterSystemDisk
        {
            get { return _filterSystemDisk; }
            set { _filterSystemDisk = value; }
        }

        /// <summary>
        /// The force login prop.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_allowed",
                "generic_notification_denied"
            }, typeof (eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "Enabled",
                "Disabled"
            }, typeof (eEnabledDisabledSetting), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_force_login__")]
        [Rank(25)]
        public eEnabledDisabledSetting ForceLogin
        {
            get { return _forceLogin; }
            set { _forceLogin = value; }
        }

        /// <summary>
        ///     The hidden mode prop.
        /// </summary>
        [EnumDisplayControl(
            new[]
            {
                "generic_notification_allowed",
                "generic_notification_denied"
            }, typeof (eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "Enabled",
                "Disabled"
            }, typeof (eEnabledDisabledSetting), typeof (GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_furtif_mode__")]
        [Rank(26)]
        public eEnabledDisabledSetting HiddenMode
        {
            get { return _hiddenMode; }
            set { _hiddenMode = value; }
        }

        /// <summary>
        ///     The encrypted paths prop.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_encrypted_path__")]
        [Editor(typeof (CipherRuleCollectionUITypeEditor), typeof (UITypeEditor))]
        [TypeConverter(typeof (CipherRuleCollectionTypeConverter))]
        [Rank(27)]
        public CipherEncryptedPathCollection EncryptedPaths
        {
            // The setter swaps the reference, and FromXml and ToXmlCallBack use whichever
            // collection is set at the time they run.
            get { return _encryptedPaths; }
            set { _encryptedPaths = value; }
        }

        /// <summary>
        ///     The unencrypted paths prop.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Security)]
        [LocalizableName("__cipher_unencrypted_path__")]
        [Editor(typeof (CipherRuleCollectionUITypeEditor), typeof (UITypeEditor))]
        [TypeConverter(typeof (CipherRuleCollectionTypeConverter))]
        [Rank(28)]
        public CipherUnencryptedPathCollection UnencryptedPaths
        {
            get { return _unencryptedPaths; }
            set { _unencryptedPaths = value; }
        }

        /// <summary>
        ///     The _encryption state.
        /// </summary>
        private EOnOff _enabledState;

        /// <summary>
        ///     The _authentication on unlock.
        /// </summary>
        private eEnabledDisabledSetting _authenticationOnUnlock;

        /// <summary>
        ///     The _secondary auth.
        /// </summary>
        private ECipherAuthType _secondaryAuth = ECipherAuthType.VelraBex;

        /// <summary>
        ///     The _parent cipher configuration.
        /// </summary>
        private readonly SKCipher _parentCipherConfiguration;

        /// <summary>
        ///     The _csp.
        /// </summary>
        private string _CSP = string.Empty;

        /// <summary>
        ///     The _allow stop sync.
        /// </summary>
        private eAllowedDenied _allowStopSync = eAllowedDenied.Denied;

        /// <summary>
        ///     The _filter system disk.
        /// </summary>
        private eEnabledDisabledSetting _filterSystemDisk = eEnabledDisabledSetting.Disabled;

        /// <summary>
        ///     The _force login.
        /// </summary>
        private eEnabledDisabledSetting _forceLogin = eEnabledDisabledSetting.Disabled;

        /// <summary>
        ///     The _hidden mode.
        /// </summary>
        private eEnabledDisabledSetting _hiddenMode = eEnabledDisabledSetting.Disabled;

        /// <summary>
        ///     The _encrypted paths.
        /// </summary>
        private CipherEncryptedPathCollection _encryptedPaths = new CipherEncryptedPathCollection();

        /// <summary>
        ///     The _unencrypted paths.
        /// </summary>
        private CipherUnencryptedPathCollection _unencryptedPaths = new CipherUnencryptedPathCollection();

        /// <summary>
        ///     The _implicit unencrypted paths.
        /// </summary>
        private CipherImplicitRuleCollection _implicitUnencryptedPaths = new CipherImplicitRuleCollection();

        /// <summary>
        ///     Creates a new instance of the <see cref="FileEncryption"/> class.
        /// </summary>
        public FileEncryption()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FileEncryption"/> class.
        /// </summary>
        /// <param name="parentCipherConfiguration">
        ///     The parent attributes policy.
        /// </param>
        public FileEncryption(SKCipher parentCipherConfiguration)
            : this()
        {
            // Only this constructor sets the parent. Default and copy construction leave it unset,
            // yet the EnabledState and SecondaryAuth setters and ToXmlCallBack all read it.
            _parentCipherConfiguration = parentCipherConfiguration;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FileEncryption"/> class.
        /// </summary>
        /// <param name="source">
        ///     The source.
        /// </param>
        public FileEncryption(FileEncryption source)
            : this()
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Fields are copied from the source's private fields, not through the properties, so
            // no SettingChanged notification is raised.
            _enabledState = source._enabledState;
            _authenticationOnUnlock = source._authenticationOnUnlock;

            // The collections are copied, so the new instance gets its own encrypted and
            // unencrypted path lists holding the same rule objects. The parent configuration and
            // the implicit rules are not taken from source.
            _encryptedPaths = new CipherEncryptedPathCollection(source._encryptedPaths);
            _secondaryAuth = source._secondaryAuth;
            _unencryptedPaths = new CipherUnencryptedPathCollection(source._unencryptedPaths);
            _allowStopSync = source._allowStopSync;
            _filterSystemDisk = source._filterSystemDisk;
            _forceLogin = source._forceLogin;
            _hiddenMode = source._hiddenMode;
            _CSP = source._CSP;
        }

        /// <summary>
        /// Reads the attributes through the base class, then each path collection from the same
        /// node through CallFromXmlFor. The implicit rules are not read; they are rebuilt when
        /// writing.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // general caracteristics
            base.FromXml(node, ev);

            // safe folders:
            XmlUtils.CallFromXmlFor(EncryptedPaths, node);

            // personal files
            XmlUtils.CallFromXmlFor(UnencryptedPaths, node);
        }

        /// <summary>
        /// Writes every setting as an attribute, most followed by a numeric "Int" twin, and then
        /// the child collections. Attributes come first because XmlTextWriter accepts attributes
        /// only before element content. The system-filter check reads the parent configuration, so
        /// a parent is required.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The system partition rule is only added if the system disk is filtered:
            bool isSystemFiltered = (FilterSystemDisk == eEnabledDisabledSetting.Enabled) &&
                                    (_parentCipherConfiguration.SurfaceEncryptionModule.EnabledState == EOnOff.On);

            XmlUtils.WriteAttribute(this, "EnabledState", EnabledState, w);
            // Off gives "0"; every other EOnOff value gives "1".
            XmlUtils.WriteAttribute(this, "EnabledStateInt", EnabledState == EOnOff.Off ? "0" : "1", w);

            XmlUtils.WriteAttribute(this, "AuthenticationOnUnlock", AuthenticationOnUnlock.ToString(), w);
            // The raw enum number, unlike the inverted twins below.
            XmlUtils.WriteAttribute(this, "AuthenticationOnUnlockInt",
                                    ((int) AuthenticationOnUnlock).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "SecondaryAuth", SecondaryAuth, w);
            XmlUtils.WriteAttribute(this, "SecondaryAuthInt",
                                    ((int) SecondaryAuth).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "AllowStopSync", AllowStopSync, w);

            // Written as 1 minus the enum's number, so an underlying value of 0 becomes "1" and 1
            // becomes "0".
            XmlUtils.WriteAttribute(this, "AllowStopSyncInt",
                                    (1 - (int) AllowStopSync).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "FilterSystemDisk", FilterSystemDisk, w);
            // Uses the combined flag rather than FilterSystemDisk alone. Enabled with the parent's
            // surface encryption module not On writes "0". Convert.ToInt32 maps true to 1 and
            // false to 0.
            XmlUtils.WriteAttribute(this, "FilterSystemDiskInt",
                                    Convert.ToInt32(isSystemFiltered)
                                        .ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "ForceLogin", ForceLogin, w);
            // Same inversion as AllowStopSyncInt, applied to the ForceLogin number.
            XmlUtils.WriteAttribute(this, "ForceLoginInt",
                                    (1 - (int) ForceLogin).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "HiddenMode", HiddenMode, w);
            // Same inversion again, for HiddenMode.
            XmlUtils.WriteAttribute(this, "HiddenModeInt",
                                    (1 - (int) HiddenMode).ToString(CultureInfo.InvariantCulture), w);

            // Written as stored; the default is an empty string.
            XmlUtils.WriteAttribute(this, "Csp", Csp, w);

            // Encrypted paths and then unencrypted paths, each written by its own ToXml.
            EncryptedPaths.ToXml(w);
            UnencryptedPaths.ToXml(w);

            // A new implicit collection on each write keeps the system-drive rule in step with
            // isSystemFiltered. The previous instance is discarded.
            _implicitUnencryptedPaths = new CipherImplicitRuleCollection(isSystemFiltered);
            _implicitUnencryptedPaths.ToXml(w);
        }
    }

    /// <summary>
    /// Plain holder for one key: an identifier and the key bytes. Their lengths are not checked
    /// here; FileEncryptionKeyCollection.Add enforces them.
    /// </summary>
    public class FileEncryptionKey
    {
        /// <summary>
        /// Required byte lengths used by FileEncryptionKeyCollection.Add. KeyData must be exactly
        /// KeySize bytes and Guid exactly GuidSize bytes.
        /// </summary>
        public const int KeySize = 64;
        public const int GuidSize = 16;

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] Guid
        {
            // The getter returns the array itself, so a caller that changes its bytes changes the
            // stored key.
            get { return _Guid; }
            set { _Guid = value; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] KeyData
        {
            // Same as Guid: the stored array is handed out and taken in as is.
            get { return _KeyData; }
            set { _KeyData = value; }
        }

        private byte[] _Guid;
        private byte[] _KeyData;
    }

    /// <summary>
    /// Key collection that keeps only well-formed keys with distinct Guids.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class FileEncryptionKeyCollection : XmlGenerableCollection
    {
        /// <summary>
        /// Rejects without an exception or any signal: a value that is not a FileEncryptionKey,
        /// KeyData not 64 bytes long, a Guid not 16 bytes long, or a Guid equal to one already
        /// held. Example: adding a second key whose Guid bytes match an existing key keeps the
        /// first key and drops the new one.
        /// </summary>
        public override void Add(object value)
        {
            FileEncryptionKey key = value as FileEncryptionKey;

            if (key == null)
            {
                return;
            }

            if (key.KeyData.Length != FileEncryptionKey.KeySize)
            {
                return;
            }

            if (key.Guid.Length != FileEncryptionKey.GuidSize)
            {
                return;
            }

            // Linear scan, so each Add costs time in proportion to the number of keys already
            // held.
            foreach (FileEncryptionKey localKey in this)
            {
                // Only Guid bytes are compared, using ByteArrayEquals; KeyData plays no part in
                // duplicate detection.
                if (DalsavioComparer.ByteArrayEquals(key.Guid, localKey.Guid))
                {
                    return;
                }
            }

            // The original object is stored only after all checks pass.
            base.Add(value);
        }

        public override Type Type
        {
            // Element type reported to the XmlGenerableCollection base.
            get { return typeof (FileEncryptionKey); }
        }
    }
}
