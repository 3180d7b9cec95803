/*
 * Holds the system-wide protection settings of a policy and writes each one to XML together with
 * its integer value and its own reserved id. Choosing Custom for memory-overflow protection opens
 * a modal editor over the nested SystemProtectionSettings. When Custom is saved, the on/off flags
 * of those settings are packed into one bit mask and written as the overflow value. Loki raises an
 * event that owners use to enable or disable kernel rules. FromXml turns off the editor prompt
 * while it loads, so reading a stored Custom value opens no dialog.
 */
using System;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio.Extensions;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Editor;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;
using DalsaVio._Utils;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration
    {
    /// <summary>
    /// Reserves a block of consecutive ids starting at Id. The block holds one id per value of
    /// ESystemBehaviorRid, and the XML rid attributes take fixed offsets inside it.
    /// </summary>
    public class SystemBehaviorControl : SKObject, IReservedId, IIdBrowsable
        {
        [LocalizableName("Allow application installation")]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_high", "generic_notification_level_critical" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "High", "Critical" }, typeof(EInstallSoft), typeof(GenericEnumTypeConverter))]
        [Rank(0)]
        public EInstallSoft AllowInstallSoft { get; set; }


        [LocalizableName("Protection against privileges elevation")]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_high", "generic_notification_level_critical" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "High", "Critical" }, typeof(EDisabledHighCriticalLevel), typeof(GenericEnumTypeConverter))]
        [Rank(1)]
        public EDisabledHighCriticalLevel PrivilegesProtect { get; set; }


        [LocalizableName("Protection against spontaneous reboots")]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(DalsaVio._Utils.eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [Rank(2)]
        public eEnabledDisabledSetting RebootProtect { get; set; }

        [LocalizableName("Protection against keyloggers")]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_high", "generic_notification_level_critical" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "High", "Critical" }, typeof(EGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
        [Rank(4)]
        public EGeneralPolicyLevel KeyLogger { get; set; }

        [LocalizableName("Protection against memory overflow")]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_low", "generic_notification_level_high", "generic_notification_level_critical", "generic_notification_level_advanced" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "__low__", "__high__", "__critical__", "__enum_advanced__" }, typeof(ELevelOverflow), typeof(GenericEnumTypeConverter))]
        [Rank(5)]
        public ELevelOverflow Overflow
            {
            get { return this._overflow; }
            // Setting Custom while the flag is 0 shows the editor first. On any dialog result
            // other than OK the setter returns and the old value stays. On OK, or for any other
            // value, the value is stored.
            set
                {
                if (value == ELevelOverflow.Custom && this.overflowEditorOpened == 0)
                    {
                    this.overflowEditorOpened = 1;
                    using (SystemProtectionSettingsEditor multiSelEditor = new SystemProtectionSettingsEditor(this.SystemProtection))
                        {
                        int result = (int)multiSelEditor.ShowDialog();
                        // The flag is cleared before the result is checked, so even a cancelled
                        // dialog lets the next Custom assignment prompt again.
                        this.overflowEditorOpened = 0;
                        if (result != (int)System.Windows.Forms.DialogResult.OK)
                            {
                            return;
                            }
                        }
                    }
                this.overflowEditorOpened = 0;
                this._overflow = value;
                }
            }

        /// <summary>
        /// Raised only by the Loki setter, with this control as sender and a MemberChangedEventArgs
        /// naming "Loki".
        /// </summary>
        public event EventHandler LokiChanged;

        [LocalizableName("__systemcontrol_loki__")]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_low", "generic_notification_level_high", "generic_notification_level_critical" }, ControlType = typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "Low", "High", "Critical" }, typeof(EKernelProtection), typeof(GenericEnumTypeConverter))]
        [Rank(6)]
        public EKernelProtection Loki
            {
            get
                {
                return this._loki;
                }
            set
                {
                // Assigning the same value again does not raise LokiChanged.
                if (this._loki != value)
                    {
                    this._loki = value;
                    if (this.LokiChanged != null)
                        {
                        this.LokiChanged(this, new DalsaVio.ComponentModel.MemberChangedEventArgs("Loki"));
                        }
                    }
                }
            }

        [LocalizableName("Protection against memory overflow")]
        [Rank(5)]
        [Browsable(false)]
        public SystemProtectionSettings SystemProtection { get; set; }

        private EKernelProtection _loki;
        private ELevelOverflow _overflow;
        /// <summary>
        /// 0 lets the Overflow setter open the editor, 1 marks the editor as already open, and
        /// FromXml sets -1 while it loads. The setter checks for exactly 0, so any nonzero value
        /// skips the dialog.
        /// </summary>
        private int overflowEditorOpened = 0;
        /// <summary>
        /// Overflow and Loki are not set here, so they keep the zero value of their enums.
        /// </summary>
        public SystemBehaviorControl()
            {
            this.AllowInstallSoft = EInstallSoft.Allowed;
            this.PrivilegesProtect = EDisabledHighCriticalLevel.Disabled;
            this.RebootProtect = eEnabledDisabledSetting.Disabled;
            this.KeyLogger = EGeneralPolicyLevel.Low;


            this.SystemProtection = new SystemProtectionSettings();

            }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
            {
            // Setting the flag to -1 keeps any Overflow = Custom assignment made during the base
            // load from opening the modal editor.
            overflowEditorOpened = -1;
            base.FromXml(node, ev);
            XmlUtils.CallFromXmlFor(this.SystemProtection, node);
            // After the base load, a PrivilegesProtect attribute whose text is exactly "Enabled"
            // (compared ordinally, so case matters) is read as Critical.
            if (string.CompareOrdinal(node.GetAttributeValue("PrivilegesProtect"), "Enabled") == 0)
                {
                this.PrivilegesProtect = EDisabledHighCriticalLevel.Critical;
                }
            overflowEditorOpened = 0;
            }

        /// <summary>
        /// Each setting is written three times: its enum value, its integer value and a rid at a
        /// fixed offset from Id. For example, with Id = 100 the rids are AllowInstallSoft 100,
        /// PrivilegesProtect 101, RebootProtect 102, KeyLogger 104, Overflow 105 and Loki 106.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
            {
            XmlUtils.WriteAttribute(this, "AllowInstallSoft", this.AllowInstallSoft, w);
            XmlUtils.WriteAttribute(this, "AllowInstallSoftInt", ((int)this.AllowInstallSoft).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "AllowInstallSoftRid", this.Id.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "PrivilegesProtect", this.PrivilegesProtect, w);
            XmlUtils.WriteAttribute(this, "PrivilegesProtectInt", ((int)this.PrivilegesProtect).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "PrivilegesProtectRid", (this.Id + 1).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "RebootProtect", this.RebootProtect, w);
            // The integer is 1 minus the enum's numeric value, so values 0 and 1 swap in
            // RebootProtectInt.
            XmlUtils.WriteAttribute(this, "RebootProtectInt", (1 - (int)this.RebootProtect).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "RebootProtectRid", (this.Id + 2).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "KeyLogger", this.KeyLogger, w);
            XmlUtils.WriteAttribute(this, "KeyLoggerInt", ((int)this.KeyLogger).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "KeyLoggerRid", (this.Id + 4).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Loki", this.Loki, w);
            XmlUtils.WriteAttribute(this, "LokiInt", ((int)this.Loki).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "LokiRid", (this.Id + 6).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Overflow", this.Overflow, w);
            XmlUtils.WriteAttribute(this, "Lid", this.Lid.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "OverflowRid", (this.Id + 5).ToString(CultureInfo.InvariantCulture), w);
            // For any level other than Custom, OverflowInt is the enum number. For Custom it is
            // the packed mask from SystemProtection.Value, so a reader has to look at Overflow to
            // know which form OverflowInt holds.
            if (this.Overflow != ELevelOverflow.Custom)
                {
                XmlUtils.WriteAttribute(this, "OverflowInt", ((int)this.Overflow).ToString(CultureInfo.InvariantCulture), w);
                }
            else
                {
                XmlUtils.WriteAttribute(this, "OverflowInt", this.SystemProtection.Value.ToString(CultureInfo.InvariantCulture), w); 
                }
            this.SystemProtection.ToXml(w);
            // The denied-extension list is built fresh from AllowInstallSoft at each save and
            // written after the protection settings.
            XmlUtils.WriteCollectionToXml(new DeniedFileExtensionCollection(this.AllowInstallSoft), w);

            }
        #region IReservedId Membres

        [Browsable(false)]
        public long Id
            {
            get;
            set;
            }

        #endregion

        #region IReservedId Membres

        public Collection<object> ContainsId(long rid)
            {
            // The range is half-open: with Id = 100 and a count of n, rids from 100 through 100 +
            // n - 1 match and 100 + n does not. A match gives a new collection that holds only
            // this control; no match gives null.
            if (rid >= this.Id && rid < this.Id + this.ReservedIdsCount)
                {
                Collection<object> r = new Collection<object>();
                r.Add(this);
                return r;
                }
            else
                {
                return null;
                }

            }
        #endregion

        #region IReservedId Membres
        [Browsable(false)]
        public uint ReservedIdsCount
            {
            get
                {
                // The count equals the number of values declared in ESystemBehaviorRid. Adding a
                // value there makes the block larger, which moves the start of the process block
                // that the owner places right after it.
                return (uint)Enum.GetValues(typeof(ESystemBehaviorRid)).Length;
                }
            }
        #endregion
        }


    /// <summary>
    /// Holds the on/off settings that the Custom overflow editor edits, and packs them into one
    /// integer for saving.
    /// </summary>
    public class SystemProtectionSettings : SKObject
        {
        [LocalizableName("__KRP__")]
        [Rank(1)]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EOverflowState), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        public EOnOff KernelRand { get; set; }

        [LocalizableName("__RCP__")]
        [Rank(2)]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EOnOff), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        public EOnOff RetToLibC { get; set; }

        [LocalizableName("__HPP__")]
        [Rank(3)]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EOnOff), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        public EOnOff HoneyPot { get; set; }

        [LocalizableName("__NXP__")]
        [Rank(4)]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EOnOff), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        public EOnOff NoExecute { get; set; }

        [LocalizableName("__BKP__")]
        [Rank(5)]
        [EnumDisplayControl(Images = new[] { "generic_notification_enabled", "generic_notification_disabled" }, EnumType = typeof(EOnOff), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
        public EOnOff BackTrace { get; set; }

        [LocalizableName("__HSP__")]
        [Rank(6)]
        [EnumDisplayControl(Images = new[] { "generic_notification_disabled", "generic_notification_level_low", "generic_notification_level_high" }, EnumType = typeof(EGeneralPolicyLevel), ControlType = typeof(EnumDisplayControl), NoEditor = true, SingleClick = true)]
        [LocalizableEnumTypeConverter(new[] { "Disabled", "Low", "High" }, typeof(EOverflowHeapSprayLevel), typeof(GenericEnumTypeConverter))]
        public EOverflowHeapSprayLevel HeapSpray { get; set; }

        /// <summary>
        /// Starts from 0x00000003 and sets one bit for each setting that is Off. HeapSpray uses two
        /// bits: High sets 0x00200000, Low sets 0x00400000, and Disabled sets both (0x00600000).
        /// For example, with everything On and HeapSpray High the result is 0x00200003; with
        /// NoExecute Off and HeapSpray Disabled it is 0x00680003. If HeapSpray has any other value,
        /// neither of its bits is set.
        /// </summary>
        internal int Value
            {
            get
                {
                int protectionSettings = 0x00000003;
                if (this.KernelRand == EOnOff.Off)
                    {
                    protectionSettings |= 0x00010000;
                    // disable random stack protection
                    }
                if (this.RetToLibC == EOnOff.Off)
                    {
                    protectionSettings |= 0x00020000;
                    // disable protection against ret-to-libc
                    }
                if (this.HoneyPot == EOnOff.Off)
                    {
                    protectionSettings |= 0x00040000;
                    // disable honey-pot protection
                    }
                if (this.NoExecute == EOnOff.Off)
                    {
                    protectionSettings |= 0x00080000;
                    // disable no-execute protection
                    }
                if (this.BackTrace == EOnOff.Off)
                    {
                    protectionSettings |= 0x00100000;
                    // disable backtrace protection
                    }
                if (this.HeapSpray == EOverflowHeapSprayLevel.High)
                    {
                    // high heap-spray protection
                    protectionSettings |= 0x00200000;
                    }
                else if (this.HeapSpray == EOverflowHeapSprayLevel.Low)
                    {
                    // low heap-spray protection
                    protectionSettings |= 0x00400000;
                    }
                else if (this.HeapSpray == EOverflowHeapSprayLevel.Disabled)
                    {
                    protectionSettings |= 0x00600000;
                    // disable heap-spray protection
                    }
                return protectionSettings;
                }
            }

        /// <summary>
        /// By default every protection is On and heap spray is High, which gives a Value of
        /// 0x00200003.
        /// </summary>
        public SystemProtectionSettings()
            {
            this.KernelRand = EOnOff.On;
            this.RetToLibC = EOnOff.On;
            this.HoneyPot = EOnOff.On;
            this.NoExecute = EOnOff.On;
            this.BackTrace = EOnOff.On;
            this.HeapSpray = EOverflowHeapSprayLevel.High;
            }

        /// <summary>
        /// Copies all six settings from source and throws ArgumentNullException when source is
        /// null.
        /// </summary>
        public SystemProtectionSettings(SystemProtectionSettings source)
            {
            if (source == null)
                {
                throw new ArgumentNullException("source");
                }

            this.KernelRand = source.KernelRand;
            this.RetToLibC = source.RetToLibC;
            this.HoneyPot = source.HoneyPot;
            this.NoExecute = source.NoExecute;
            this.BackTrace = source.BackTrace;
            this.HeapSpray = source.HeapSpray;
            }

        /// <summary>
        /// Writes the six settings as enum attributes. The packed Value is not written here; it
        /// only appears as OverflowInt from the owning control.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
            {
            XmlUtils.WriteAttribute(this, "KernelRand", this.KernelRand, w);
            XmlUtils.WriteAttribute(this, "BackTrace", this.BackTrace, w);
            XmlUtils.WriteAttribute(this, "NoExecute", this.NoExecute, w);
            XmlUtils.WriteAttribute(this, "HoneyPot", this.HoneyPot, w);
            XmlUtils.WriteAttribute(this, "RetToLibC", this.RetToLibC, w);
            XmlUtils.WriteAttribute(this, "HeapSpray", this.HeapSpray, w);
            }
        }
    }
