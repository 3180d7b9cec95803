/*
 * Holds eleven allowed/denied switches for Wi-Fi use: overall Wi-Fi, ad hoc, and individual
 * authentication modes. Attributes on each property drive how it is shown and edited. A copy
 * constructor duplicates the switches, and ToXmlCallBack writes each one as an attribute together
 * with a numeric id. That id is derived from Id plus the setting's EGeneralWifiId offset, and
 * ContainsId accepts ids only in the block from Id up to Id + ReservedIdsCount. IsBrowsable hides
 * every setting except AllowWifi unless AllowWifi is Allowed, and only the AllowWifi setter
 * notifies the panel handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    /// <summary>
    /// WifiEncryption settings.
    /// </summary>
    // ReSharper disable once InheritdocConsiderUsage
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wifi")]
    public class WifiEncryptionSettings : SKObject, IReservedId, IIdBrowsable, INotifyMemberChanged, IBrowsable<WifiEncryptionSettings>, IBrowsable
    {
        #region Fields

        eAllowedDenied _comOpen;

        eAllowedDenied _comShared;

        eAllowedDenied _comAutoSwitch;

        eAllowedDenied _comWpa;

        eAllowedDenied _comWpapsk;

        eAllowedDenied _comWpanone;

        eAllowedDenied _comWpa2;

        eAllowedDenied _comWpa2Psk;

        /// <summary>
        /// Besides its own meaning, this value decides through IsBrowsable whether any other
        /// setting is exposed. Like every field here it starts at the enum's zero value until set
        /// or copied.
        /// </summary>
        eAllowedDenied _allowWifi;

        eAllowedDenied _allowAdHoc;

        eAllowedDenied _comUnknown;

        /// <summary>
        /// A single handler, set through the write-only NotifyCurrentPanel. When it is null,
        /// SettingChanged notifies no one.
        /// </summary>
        MemberChangedEventHandler _NotifyCurrentPanel;

        #endregion

        #region Public properties

        /// <summary>
        /// Rank values run 0 to 10 across the eleven properties, starting with this one.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wifi")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eAllowedDenied), typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Wifi connections")]
        [Rank(0)]
        public eAllowedDenied AllowWifi
        {
            get => _allowWifi;
            // Only this setter calls SettingChanged, and AllowWifi controls IsBrowsable for every
            // other property. The bool result is discarded, so the new value stays assigned even
            // if a handler sets Cancel.
            set { _allowWifi = value; SettingChanged("AllowWifi"); }
        }

        /// <summary>
        /// From here on the setters store the value without raising SettingChanged.
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eAllowedDenied), typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Wifi ad hoc connections")]
        [Rank(1)]
        public eAllowedDenied AllowAdHoc
        {
            get => _allowAdHoc;
            set { _allowAdHoc = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Open authentication mode")]
        [Rank(2)]
        public eAllowedDenied ComOpen
        {
            get => _comOpen;
            set { _comOpen = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WEP authentication mode")]
        [Rank(3)]
        public eAllowedDenied ComShared
        {
            get => _comShared;
            set
            {
                _comShared = value;
            }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Open or WEP authentication mode")]
        [Rank(4)]
        public eAllowedDenied ComAutoSwitch
        {
            get => _comAutoSwitch;
            set
            {
                _comAutoSwitch = value;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wpa")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WPA authentication mode")]
        [Rank(5)]
        public eAllowedDenied ComWpa
        {
            get => _comWpa;
            set { _comWpa = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wpapsk")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WPA (PSK) authentication mode")]
        [Rank(6)]
        public eAllowedDenied ComWpapsk
        {
            get => _comWpapsk;
            set { _comWpapsk = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wpanone")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WPA (ADHOC) authentication mode")]
        [Rank(7)]
        public eAllowedDenied ComWpanone
        {
            get => _comWpanone;
            set { _comWpanone = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wpa")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WPA2 authentication mode")]
        [Rank(8)]
        public eAllowedDenied ComWpa2
        {
            get => _comWpa2;
            set { _comWpa2 = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Psk")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wpa")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("WPA2 (PSK) authentication mode")]
        [Rank(9)]
        public eAllowedDenied ComWpa2Psk
        {
            get => _comWpa2Psk;
            set { _comWpa2Psk = value; }
        }

        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)]
        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EnumDisplayControl), findIcon: true)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Other authentication mode")]
        [Rank(10)]
        public eAllowedDenied ComUnknown
        {
            get => _comUnknown;
            set { _comUnknown = value; }
        }

        /// <summary>
        /// There is no getter, and each assignment replaces the earlier handler rather than adding
        /// to it.
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            set { _NotifyCurrentPanel = value; }
        }


        #endregion

        #region Private / Internal functions

        /// <summary>
        /// Update controls in the GUI
        /// </summary>
        /// <returns>bool.</returns>
        bool SettingChanged(string info)
        {
            // Fresh arguments are created on every call, so a Cancel set during one notification
            // does not carry over into the next.
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);

            // The handler runs synchronously before Cancel is read on the next line. With no
            // handler, the result depends only on the initial Cancel value of the new arguments.
            _NotifyCurrentPanel?.Invoke(this, e);

            return !e.Cancel;
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiEncryptionSettings"/> class.
        /// </summary>
        public WifiEncryptionSettings()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiEncryptionSettings"/> class.
        /// </summary>
        /// <param name="wifiEncryptionSettings">The wifi encryption settings.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "wifi")]
        public WifiEncryptionSettings(WifiEncryptionSettings wifiEncryptionSettings)
        {
            // A null source does not throw; it leaves every setting at its enum default. Id and
            // the panel handler are never copied, so a copy keeps the default Id and sends no
            // notifications until a handler is assigned.
            if (wifiEncryptionSettings == null) return;

            // This reads through the source's getters but writes the fields directly, bypassing
            // the setters, so no SettingChanged fires during copying even for AllowWifi.
            _comAutoSwitch = wifiEncryptionSettings.ComAutoSwitch;

            _comShared = wifiEncryptionSettings.ComShared;

            _comOpen = wifiEncryptionSettings.ComOpen;

            _comUnknown = wifiEncryptionSettings.ComUnknown;

            _comWpa = wifiEncryptionSettings.ComWpa;

            _comWpa2 = wifiEncryptionSettings.ComWpa2;

            _comWpa2Psk = wifiEncryptionSettings.ComWpa2Psk;

            _comWpanone = wifiEncryptionSettings.ComWpanone;

            _comWpapsk = wifiEncryptionSettings.ComWpapsk;

            _allowWifi = wifiEncryptionSettings.AllowWifi;

            _allowAdHoc = wifiEncryptionSettings.AllowAdHoc;
        }

        #endregion

        /// <summary>
        /// Applies callback of xml file generation.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="w">The text writer</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // All eleven values are written first, each under an attribute named after its
            // property. The eleven derived id attributes follow.
            XmlUtils.WriteAttribute(this, "ComAutoSwitch", ComAutoSwitch, w);
            XmlUtils.WriteAttribute(this, "ComShared", ComShared, w);
            XmlUtils.WriteAttribute(this, "ComOpen", ComOpen, w);
            XmlUtils.WriteAttribute(this, "ComUnknown", ComUnknown, w);

            XmlUtils.WriteAttribute(this, "ComWpa", ComWpa, w);
            XmlUtils.WriteAttribute(this, "ComWpa2", ComWpa2, w);
            XmlUtils.WriteAttribute(this, "ComWpa2Psk", ComWpa2Psk, w);
            XmlUtils.WriteAttribute(this, "ComWpanone", ComWpanone, w);
            XmlUtils.WriteAttribute(this, "ComWpapsk", ComWpapsk, w);

            XmlUtils.WriteAttribute(this, "AllowWifi", AllowWifi, w);
            XmlUtils.WriteAttribute(this, "AllowAdHoc", AllowAdHoc, w);

            // Each id attribute is named after its property with "Id" appended, for example
            // ComAutoSwitchId. Its value is Id plus the numeric value of the matching
            // EGeneralWifiId member. For example, with Id 1000 and a member whose value is 2, the
            // attribute text is "1002".
            WriteId("ComAutoSwitch", EGeneralWifiId.AutoSwitch, w);
            WriteId("ComShared", EGeneralWifiId.Shared, w);
            WriteId("ComOpen", EGeneralWifiId.Open, w);
            WriteId("ComUnknown", EGeneralWifiId.Unknown, w);
            WriteId("ComWpa", EGeneralWifiId.Wpa, w);
            WriteId("ComWpa2", EGeneralWifiId.Wpa2, w);
            WriteId("ComWpa2Psk", EGeneralWifiId.Wpa2Psk, w);
            WriteId("ComWpanone", EGeneralWifiId.WpaNone, w);
            WriteId("ComWpapsk", EGeneralWifiId.WpaPsk, w);
            WriteId("AllowWifi", EGeneralWifiId.AllowWifi, w);
            WriteId("AllowAdHoc", EGeneralWifiId.AllowAdHoc, w);
        }

        /// <summary>
        /// Adding a long and a uint gives a long, so the sum is not truncated. InvariantCulture
        /// keeps the digits free of culture-specific formatting.
        /// </summary>
        void WriteId(string name, EGeneralWifiId id, XmlTextWriter w) =>
            XmlUtils.WriteAttribute(this, name + "Id", (Id + (uint)id).ToString(CultureInfo.InvariantCulture), w);

        /// <summary>
        /// This is the base of the reserved id block. WriteId adds enum offsets to it, and
        /// ContainsId tests ranges against it.
        /// </summary>
        [Browsable(false)]
        public long Id { get; set; }

        /// <summary>
        /// The count comes from the values of EGeneralWifiId. Adding a member to that enum widens
        /// the range ContainsId accepts. For example, with 11 values and Id 1000, ids 1000 through
        /// 1010 return this object, while 999 and 1011 return null.
        /// </summary>
        [Browsable(false)]
        public uint ReservedIdsCount => (uint)Enum.GetValues(typeof(EGeneralWifiId)).Length;

        /// <summary>
        /// Determines whether [contains] [the specified item].
        /// </summary>
        /// <param name="rid">The specified item.</param>
        /// <returns>Collection of objects that contains the specified item.</returns>
        public Collection<object> ContainsId(long rid) =>
            rid < Id || rid >= Id + ReservedIdsCount ? null : new Collection<object>() { this };

        /// <summary>
        /// While AllowWifi is Allowed, every non-empty name is browsable; otherwise only
        /// "AllowWifi" is, compared case-sensitively. A null sender or empty name gives false. The
        /// sender is only checked for null, and the AllowWifi read is this instance's, not the
        /// sender's.
        /// </summary>
        public bool IsBrowsable(WifiEncryptionSettings sender, string name) =>
            sender != null && !string.IsNullOrEmpty(name) && (AllowWifi == eAllowedDenied.Allowed ||
                                                              string.Compare(name, "AllowWifi", StringComparison.Ordinal) == 0);

        /// <summary>
        /// A sender of another type becomes null through the as cast and is rejected by the typed
        /// overload. For example, passing a string as sender yields false whatever the name.
        /// </summary>
        public bool IsBrowsable(object sender, string name) => sender != null && IsBrowsable(sender as WifiEncryptionSettings, name);
    }
}
