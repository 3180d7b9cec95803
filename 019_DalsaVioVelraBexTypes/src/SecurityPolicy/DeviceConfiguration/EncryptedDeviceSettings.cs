/*
 * Holds device encryption settings for a property grid and for XML: whether groups are active,
 * whether decryption is allowed, the minimum passphrase length and the minimum password strength.
 * Attributes on each property supply the localized name, rank and enum rendering. FromXml presets
 * ActivateGroups before filling from the node, and ToXmlCallBack writes each value twice, once as
 * itself and once as a numeric attribute. A change to ActivateGroups goes to the handler set
 * through NotifyCurrentPanel, and IsBrowsable answers from ActivateGroups.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration {
    /// <summary>
    /// Claims a block of ReservedIdsCount ids starting at Id, and ContainsId resolves any id in
    /// that block to this object.
    /// </summary>
    public class EncryptedDeviceSettings : SKObject, IReservedId, IIdBrowsable, INotifyMemberChanged,
        IBrowsable<EncryptedDeviceSettings>, IBrowsable {
        #region properties' structure

        /// <summary>
        /// Keys equal to the LocalizableName strings used on the properties below.
        /// </summary>
        internal struct sDeviceSettings {
            

            public const string allow_decryption = "__allow_decryption__";

            public const string min_passphrase_length = "__min_passphrase_length__";
            public const string activate_groups = "__activate_groups__";
        }

        #endregion

        /// <summary>
        /// Starts at the enum's default value; FromXml presets it to Enabled before reading a node.
        /// </summary>
        private eEnabledDisabled _ActivateGroups;

        /// <summary>
        /// Set only through NotifyCurrentPanel, and shared with copies made by the copy
        /// constructor.
        /// </summary>
        private MemberChangedEventHandler _NotifyCurrentPanel;

        private eAllowedDenied _AllowDecryption = eAllowedDenied.Denied;

        private EParameterLevel _MinPasswordStrength = EParameterLevel.Low;

        /// <summary>
        /// Default 8; the setter keeps it at 4 or more.
        /// </summary>
        private uint _MinPassphraseLength = 8;

        [EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" },
            typeof(eEnabledDisabled), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(eEnabledDisabled), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__activate_groups__")]
        [Rank(17)]
        public eEnabledDisabled ActivateGroups {
            get => _ActivateGroups;
            set {
                // Stored before notifying, so the listener reads the new value.
                _ActivateGroups = value;
                SettingChanged("ActivateGroups");
            }
        }

        [EnumDisplayControl(new[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__allow_decryption__")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
        [Rank(18)]
        public eAllowedDenied AllowDecryption {
            get => _AllowDecryption;
            set => _AllowDecryption = value;
        }

        [LocalizableName("__min_passphrase_length__")]
        [Rank(19)]
        [Browsable(false)]
        public uint MinPassphraseLength {
            get => _MinPassphraseLength;
            set {
                // Clamps values below 4 up to 4: setting 2 or 0 stores 4, setting 12 stores 12.
                if (4 > value) {
                    _MinPassphraseLength = 4;
                } else {
                    _MinPassphraseLength = value;
                }
            }
        }

        [EnumDisplayControl(new string[] { }, typeof(EParameterLevel),
            typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new[] { "__very_low__", "__low__", "__medium__", "__high__", "__very_high__" },
            typeof(EParameterLevel), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__cipher_minpasswordstrength__")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
        [Rank(20)]
        public EParameterLevel MinPasswordStrength {
            get => _MinPasswordStrength;
            set => _MinPasswordStrength = value;
        }

        #region constructors

        public EncryptedDeviceSettings() { }

        /// <summary>
        /// A null source leaves every field at its default. The handler is copied, so the copy
        /// notifies the same listener; Id is not copied and stays 0.
        /// </summary>
        public EncryptedDeviceSettings(EncryptedDeviceSettings from) {
            if (null != from) {
                _AllowDecryption = from._AllowDecryption;
                _MinPassphraseLength = from._MinPassphraseLength;
                _MinPasswordStrength = from._MinPasswordStrength;
                _ActivateGroups = from._ActivateGroups;
                _NotifyCurrentPanel = from._NotifyCurrentPanel;
            }
        }
        #endregion

        #region Xml Callback

        public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
            // Preset before the fill, so Enabled stands unless the node's content sets another
            // value.
            _ActivateGroups = eEnabledDisabled.Enabled;
            XmlUtils.FillObjectFromXml(this, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w) {
            XmlUtils.WriteAttribute(this, "ActivateGroups", ActivateGroups, w);
            // The Int form is 1 minus the enum's numeric value, so a member numbered 0 is written
            // as "1" and one numbered 1 as "0".
            XmlUtils.WriteAttribute(this, "ActivateGroupsInt", (1u - (uint)ActivateGroups).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "AllowDecryption", AllowDecryption, w);
            XmlUtils.WriteAttribute(this, "AllowDecryptionInt", (1u - (uint)AllowDecryption).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "MinPassphraseLength", MinPassphraseLength, w);
            // Invariant-culture digits, so 8 is written as "8" whatever the current culture is.
            XmlUtils.WriteAttribute(this, "MinPassphraseLengthInt", MinPassphraseLength.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "MinPasswordStrength", MinPasswordStrength, w);
            XmlUtils.WriteAttribute(this, "MinPasswordStrengthInt",
                ((uint)_MinPasswordStrength).ToString(CultureInfo.InvariantCulture), w);
        }
        #endregion

        public Collection<object> ContainsId(long rid) {
            // Ids in the half-open range [Id, Id + ReservedIdsCount) belong to this object: with
            // Id 100 and a count of 5, ids 100 to 104 return a one-item collection holding this,
            // while 99 or 105 return null.
            if ((rid < Id) || (rid >= Id + ReservedIdsCount)) {
                return null;
            } else {
                return new Collection<object> {this};
            }
        }

        #region Implementation of IReservedId

        [Browsable(false)]
        public long Id { get; set; }

        [Browsable(false)]
        public uint ReservedIdsCount => (uint)Enum.GetValues(typeof(Enums.EDeviceRID)).Length;

        #endregion

        #region Implementation of INotifyMemberChanged
        protected bool SettingChanged(string info) {
            // A listener may set Cancel on the arguments; the result is true unless one did, and
            // also true when no handler is set.
            var mc = new MemberChangedEventArgs(info);
            _NotifyCurrentPanel?.Invoke(this, mc);

            return !mc.Cancel;
        }
        #endregion

        #region Implementation of INotifyPanelChanged

        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel {
            // Write-only; the handler set here receives ActivateGroups changes through
            // SettingChanged.
            set => _NotifyCurrentPanel = value;
        }

        #endregion

        #region Implementation of IBrowsable

        public bool IsBrowsable(EncryptedDeviceSettings sender, string name) {
            // Answers from this instance's ActivateGroups, not from the sender's; a null sender or
            // a null or empty name gives false.
            return null == sender || String.IsNullOrEmpty(name) ? false : ActivateGroups == eEnabledDisabled.Enabled;
        }

        public bool IsBrowsable(object sender, string name) {
            if (sender == null) {
                return false;
            }

            // A sender of any other type becomes null through the as cast and so yields false.
            return IsBrowsable(sender as EncryptedDeviceSettings, name);
        }

        #endregion        
    }
}
