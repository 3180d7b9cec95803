/*
 * Holds the settings of one antivirus scan: its schedule, the folders, volumes and boot sectors to
 * scan, how infected files are handled, archive and priority options, and the paths to skip.
 * Property-grid attributes drive how each setting is edited and labelled. A few setters silently
 * reject out-of-range values, and three of them raise SettingChanged, which calls the panel
 * handler first and then the MemberChanged event. The object can be saved to XML and read back,
 * and FillIniConfig writes its state into SEARCH, SCANNER and SKIPFILES sections before passing
 * the same config to the nested scan parameters. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes in the compiled assembly, because that attribute is marked conditional on this
 * symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Xml;
using DalsaVio.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;
using DalsaVio._Localization;
using System.Text;
using System.Xml.Schema;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
    #region AntivirusScan class

    /// <summary>
    /// An Antivirus Scan
    /// </summary>
    public class AntivirusScan : XmlGenerable, INotifyMemberChanged, IIniConf
    {
        #region Private fields
        /// <summary>
        /// Single handler set through the write-only NotifyCurrentPanel property. SettingChanged
        /// calls it before any MemberChanged subscriber.
        /// </summary>
        private MemberChangedEventHandler _notifyCurrentPanel;
        /// <summary>
        /// The default of 20 lies inside the inclusive 1..99 range that the RecursiveDepthLimit
        /// setter enforces.
        /// </summary>
        private int _recursiveDepthLimit = 20;
        /// <summary>
        /// Inclusive lower bound for RecursiveDepthLimit. It is also inserted into the warning
        /// shown when a value is rejected.
        /// </summary>
        private const int recursiveDepthMinimumLimit = 1;
        /// <summary>
        /// Inclusive upper bound for RecursiveDepthLimit, used in the same warning text.
        /// </summary>
        private const int recursiveDepthMaximumLimit = 99;

        /// <summary>
        /// This field and the other fields without an initializer start at the zero value of their
        /// enum type.
        /// </summary>
        private EAutoInteractiveSetting _actionType;
        private EAntivirusSchedule _scanSchedule;
        private eEnabledDisabledSetting _scanArchives;
        private eEnabledDisabledSetting _scanNetworkDrives;
        /// <summary>
        /// Warnings start disabled. The flag only reaches the INI output when ActionType is
        /// Automatic.
        /// </summary>
        private eEnabledDisabledSetting _showWarningMessages = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Stopping a running scan is denied unless the user changes it.
        /// </summary>
        private eAllowedDenied _enableScanStop = eAllowedDenied.Denied;
        private eEnabledDisabledSetting _smartExtensionScan;
        /// <summary>
        /// Weekly scans default to Monday.
        /// </summary>
        private eDays _scheduleDateDays = eDays.Monday;
        private EScanPriority _scanPriority;
        /// <summary>
        /// Defaults to All, which FillIniConfig writes as ScanAllFiles=1.
        /// </summary>
        private EFilesToScan _filesToScan = EFilesToScan.All;
        /// <summary>
        /// Repair is the default first action. It is also the only first action that makes
        /// FillIniConfig write the second action.
        /// </summary>
        private EActionOnInfectedFile _firstActionOnInfectedFile = EActionOnInfectedFile.Repair;
        /// <summary>
        /// Used only as the fallback after Repair, so Rename is what happens by default when a
        /// repair fails.
        /// </summary>
        private ESecondActionOnInfectedFile _secondActionOnInfectedFile = ESecondActionOnInfectedFile.Rename;
        /// <summary>
        /// Set in the constructor rather than here. ToXmlCallBack reads its Hours, so it must stay
        /// non-null; the setter refuses null.
        /// </summary>
        private TimeValue _scheduleHour;
        private eEnabledDisabledSetting _scanRootKits;
        /// <summary>
        /// Starts at 1 and only accepts values from 1 to 31 through the setter.
        /// </summary>
        private ushort _scheduleDateMonths = 1;
        #endregion

        #region constructors
        /// <summary>
        /// Build an AntivirusScan
        /// </summary>
        public AntivirusScan()
        {
			// A 14-hour time value. It passes the same rule as the setter, which requires Hours
			// below 24.
			_scheduleHour = new TimeValue(14,ETimeValueFormats.Hours);
            // All four lists start empty, so FillIniConfig and ToXmlCallBack can loop over them
            // right after construction. With empty lists they write empty strings or no keys at
            // all.
            BootSectors = new EditorItemList<AntivirusBootSector>();
            Volumes = new EditorItemList<AntivirusVolume>();
            Paths = new EditorItemList<AntivirusFolder>();
            FilesAndDirToExclude = new EditorItemList<AntivirusFile>();
            // FillIniConfig and ToXmlCallBack call into ScanParameters with no null check, so this
            // instance is what they rely on.
            ScanParameters = new AntivirusScanParameter();
        }
        #endregion
        #region public properties

        /// <summary>
        /// Paths of the scan
        /// </summary>
        [LocalizableName("__av_paths_scan__"), TypeConverter(typeof(TypeConverters.AntivirusExtensionScanConverter<AntivirusFolder>))]
        [Editor(typeof(TypeConverters.AntivirusExtensionScanUITypeEditor<AntivirusFolder>), typeof(UITypeEditor))]
        [Rank(4)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public EditorItemList<AntivirusFolder> Paths { get; set; }

        /// <summary>
        /// Volumes of the scan
        /// </summary>
        [LocalizableName("__av_volumes_scan__"), TypeConverter(typeof(TypeConverters.AntivirusExtensionScanConverter<AntivirusVolume>))]
        [Editor(typeof(TypeConverters.AntivirusExtensionScanUITypeEditor<AntivirusVolume>), typeof(UITypeEditor))]
        [Rank(5)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public EditorItemList<AntivirusVolume> Volumes { get; set; }

        /// <summary>
        /// Boot sectors of the scan
        /// </summary>
        [LocalizableName("__av_bootsectors_scan__"), TypeConverter(typeof(TypeConverters.AntivirusExtensionScanConverter<AntivirusBootSector>))]
        [Editor(typeof(TypeConverters.AntivirusExtensionScanUITypeEditor<AntivirusBootSector>), typeof(UITypeEditor))]
        [Rank(6)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public EditorItemList<AntivirusBootSector> BootSectors { get; set; }

        /// <summary>
        /// Scan parameters
        /// </summary>
        [LocalizableName("__av_scan_parameters__"), TypeConverter(typeof(TypeConverters.AntivirusScannerParametersConverter))]
        [Editor(typeof(TypeConverters.AntivirusScannerParameterUITypeEditor), typeof(UITypeEditor))]
        [Rank(7)]
        public AntivirusScanParameter ScanParameters
        {
            // Plain auto-property with no validation or change notification, unlike ScanSchedule.
            get;
            set;
        }

        /// <summary>
        /// The schedule for the antivirus scan
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_schedule_none__", "__av_schedule_monthly__", "__av_schedule_weekly__", "__av_schedule_daily__" }, typeof(EAntivirusSchedule), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_period_schedule__")]
        [Rank(0)]
        public EAntivirusSchedule ScanSchedule
        {
            // Changing the schedule is reported to listeners, unlike the date and hour fields that
            // depend on it.
            get { return _scanSchedule; }
            set
            {
                // The value is stored before the notification, so listeners read the new schedule.
                // SettingChanged's result is ignored, so a listener setting Cancel does not undo
                // the assignment.
                _scanSchedule = value;
                // Tell the tree
                SettingChanged("ScanSchedule");
            }
        }
        #region Date settings
        /// <summary>
        /// Months: of a scan with the monthly schedule
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [LocalizableName("__av_period_date__")]
        [Rank(1)]
        public ushort ScheduleDateMonths
        {
            get { return _scheduleDateMonths; }
            set
            {
                // Only 1 to 31 is accepted. For example, 0 or 32 is dropped silently and the
                // previous value (1 at first) is kept, with no warning and no change event.
                if (value > 0 && value < 32)
                {
                    _scheduleDateMonths = value;
                }
            }
        }

        /// <summary>
        /// Days of a scan with a weekly schedule
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [EnumDisplayControl((object[])null, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" }, typeof(eDays), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_period_date__")]
        [Rank(2)]
        public eDays ScheduleDateDays
        {
            get { return _scheduleDateDays; }
            // No range check and no SettingChanged call, unlike ScanSchedule.
            set { _scheduleDateDays = value; }
        }
        #endregion

        /// <summary>
        /// Hour of execution of the scan (programed one)
        /// </summary>
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hide)]
        [TypeConverter(typeof(TimeTypeConverterHour))]
        [LocalizableName("__av_period_time__")]
        [Rank(3)]
        public TimeValue ScheduleHour
        {
            get { return _scheduleHour; }
            set
            {
                // A null value, or one whose Hours is 24 or more, is ignored and the current time
                // is kept. For example, setting Hours = 24 leaves the default 14.
                if (value != null && (value.Hours < 24)) 
                {
                    _scheduleHour = value;
                }
            }
        }

        /// <summary>
        /// Specifies the files that will be scanned
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_all__", "__av_smartSelection__" }, typeof(EFilesToScan), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_scan_filestoscan__")]
        [Rank(8)]
        public EFilesToScan FilesToScan
        {
            get { return _filesToScan; }
            set { _filesToScan = value; }
        }

        /// <summary>
        /// Specifies the type of user-set patterns for active scan session
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "interactive", "__av_automatic__" }, typeof(EAutoInteractiveSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_action_type__"), Rank(9)]
        public EAutoInteractiveSetting ActionType
        {
            // Written to the INI as ScanActionMode, and it decides whether the automatic-only keys
            // are written at all.
            get { return _actionType; }
            set
            {
                // Listeners are told about the change after it is stored, because the
                // automatic-mode settings depend on this value.
                _actionType = value;
                // Tell the tree
                SettingChanged("ActionType");
            }
        }

        /// <summary>
        /// Possibility to show or not the different warning pop-up messages when in automatic mode
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_showwarningmessages__"), Rank(10)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        public eEnabledDisabledSetting ShowWarningMessages
        {
            // Written as ShowWarningMessages=1 or 0, but only when ActionType is Automatic.
            get { return _showWarningMessages; }
            set { _showWarningMessages = value; }
        }

        /// <summary>
        /// Action to take when in automatic mode if a file is infected (first action)
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_Repair", "__av_Rename", "__av_Quarantine", "__av_Delete", "__av_Ignore", "__av_OverwriteDelete" }, typeof(EActionOnInfectedFile), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_first_action_on_infected_file__"), Rank(11)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        public EActionOnInfectedFile FirstActionOnInfectedFile
        {
            // Its integer value becomes PrimaryActionForInfected in automatic mode.
            get { return _firstActionOnInfectedFile; }
            set
            {
                // Raised after the store. Whether the second action matters depends on this value
                // being Repair.
                _firstActionOnInfectedFile = value;
                // Tell the tree
                SettingChanged("FirstActionOnInfectedFile");
            }
        }

        /// <summary>
        /// Action to take when in automatic mode if a file is infected (second action)
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_Rename", "__av_Quarantine", "__av_Delete", "__av_Ignore", "__av_OverwriteDelete" }, typeof(ESecondActionOnInfectedFile), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_second_action_on_infected_file__"), Rank(12)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        public ESecondActionOnInfectedFile SecondActionOnInfectedFile
        {
            // Written as SecondaryActionForInfected only when ActionType is Automatic and
            // FirstActionOnInfectedFile is Repair.
            get { return _secondActionOnInfectedFile; }
            set { _secondActionOnInfectedFile = value; }
        }

        /// <summary>
        /// If this property is equal to true, the scan will look inside archives
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_scan_archives__"), Rank(13)]
        public eEnabledDisabledSetting ScanArchives
        {
            // Written as ScanArchiveScan, where Enabled gives "1" and anything else gives "0".
            get { return _scanArchives; }
            set { _scanArchives = value; }
        }

        /// <summary>
        /// If this property is equal to true, the scan will be limited to usual archive extensions
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_smart_extension_scan__"), Rank(14)]
        public eEnabledDisabledSetting SmartExtensionScan
        {
            // Written as ScanArchivSmartExtensions, where Enabled gives "1" and anything else
            // gives "0".
            get { return _smartExtensionScan; }
            set { _smartExtensionScan = value; }
        }

        /// <summary>
        /// Depth beyond which the scan stops when an archive is encountered
        /// </summary>
        [LocalizableName("__av_recursive_depth_limit__"), Rank(15)]
        public int RecursiveDepthLimit
        {
            // Written as ScanArchiveRecursionDepth using invariant-culture digits, for example
            // "20".
            get { return _recursiveDepthLimit; }
            set
            {
                // Inclusive check: 1 and 99 are accepted, while 0 or 100 keeps the old value and
                // only logs a warning.
                if ((value >= recursiveDepthMinimumLimit) && (value <= recursiveDepthMaximumLimit))
                {
                    _recursiveDepthLimit = value;
                }
                else
                {
                    // The localized template receives the bounds as {0} and {1}, which gives the
                    // user the range 1 to 99. Invariant culture keeps the digits independent of
                    // the user's locale.
                    string message = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__av_recursive_depth_limit_infos__", true), recursiveDepthMinimumLimit, recursiveDepthMaximumLimit);
                    // The rejection is reported as a user-visible warning rather than an
                    // exception, so callers such as the XML loader are not interrupted.
                    Logger.Instance.LogUserMessage(message, eMessageSeverity.Warning);
                }
            }
        }

        /// <summary>
        /// Scanner's priority
        /// </summary>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_low__", "__av_normal__", "__av_high__" }, typeof(EScanPriority), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_scan_priority__"), Rank(16)]
        public EScanPriority ScanPriority
        {
            // Its enum integer value is written as ScanPriority.
            get { return _scanPriority; }
            set { _scanPriority = value; }
        }
        /// <summary>
        /// Possibility to scan or not rootkits 
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_scan_rootkits__"), Rank(17)]
        public eEnabledDisabledSetting ScanRootKits
        {
            // Written as ScanRootkits, where Enabled gives "1" and anything else gives "0".
            get { return _scanRootKits; }
            set { _scanRootKits = value; }
        }
        /// <summary>
        /// Possibility to stop the scan
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_enable_scan_stop__"), Rank(18)]
        public eAllowedDenied EnableScanStop
        {
            // Written as StopAllowed, where Allowed gives "1" and anything else gives "0".
            get { return _enableScanStop; }
            set { _enableScanStop = value; }
        }
        /// <summary>
        /// Possibility to scan or not network drives
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Ok, StaticImageList.eImages.NOk }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_scan_network_drives__"), Rank(19)]
        public eEnabledDisabledSetting ScanNetworkDrives
        {
            // Written as NoNetDrv with inverted meaning: Enabled gives "0" and any other value
            // gives "1".
            get { return _scanNetworkDrives; }
            set { _scanNetworkDrives = value; }
        }

        /// <summary>
        /// Paths to skip during the scan. FillIniConfig writes them to the SKIPFILES section,
        /// numbered from Path0.
        /// </summary>
        [LocalizableName("__av_scan_files_and_folders_to_exclude__")]
        [TypeConverter(typeof(TypeConverters.AntivirusExtensionScanConverter<AntivirusFile>))]
        [Editor(typeof(TypeConverters.AntivirusExtensionScanUITypeEditor<AntivirusFile>), typeof(UITypeEditor))]
        [Rank(20)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public EditorItemList<AntivirusFile> FilesAndDirToExclude { get; set; }

        /// <summary>
        /// Adds this scan's values to conf and throws ArgumentNullException when conf is null. Keys
        /// are added in a fixed order: SEARCH first, then SCANNER, then SKIPFILES, then whatever
        /// ScanParameters adds.
        /// </summary>
        public void FillIniConfig(AntivirusIniConfig conf)
        {
            if (conf == null)
                throw new ArgumentNullException("conf");

            StringBuilder builder;
            // Each folder gets its own numbered key. For example, two folders produce Path0 and
            // Path1 in the SEARCH section.
            for (int i = 0; i < Paths.Count; ++i)
            {
                conf.AddValue("SEARCH", "Path" + i, Paths[i].Name);
            }

            builder = new StringBuilder();
            // Volume names are joined with commas and no trailing comma. For example, "C:" and
            // "D:" give "C:,D:", and no volumes gives an empty value.
            for (int i = 0; i < Volumes.Count; ++i)
            {
                builder.Append(Volumes[i].Name);
                if (i < Volumes.Count - 1)
                    builder.Append(",");
            }
            // The joined volume list is stored under the key RootkitPath.
            conf.AddValue("SEARCH", "RootkitPath", builder.ToString());

            builder = new StringBuilder();
            // Boot sectors are joined the same way, and the result is written as BootSectors.
            for (int i = 0; i < BootSectors.Count; ++i)
            {
                builder.Append(BootSectors[i].Name);
                if (i < BootSectors.Count - 1)
                    builder.Append(",");
            }
            conf.AddValue("SEARCH", "BootSectors", builder.ToString());

            // All maps to "1" and any other selection to "2".
            conf.AddValue("SCANNER", "ScanAllFiles", FilesToScan == EFilesToScan.All ? "1" : "2");
            // Interactive maps to "1" and any other mode to "0".
            conf.AddValue("SCANNER", "ScanActionMode", (ActionType == EAutoInteractiveSetting.Interactive) ? "1" : "0");
            // Warning and infected-file action keys are only written in automatic mode. In other
            // modes they are absent from the output, not written as defaults.
            if (ActionType == EAutoInteractiveSetting.Automatic)
            {
                conf.AddValue("SCANNER", "ShowWarningMessages", (ShowWarningMessages == eEnabledDisabledSetting.Enabled) ? "1" : "0");
                // The enum's integer value is written with invariant culture, so the numbering of
                // EActionOnInfectedFile determines the output.
                conf.AddValue("SCANNER", "PrimaryActionForInfected", ((int)FirstActionOnInfectedFile).ToString(CultureInfo.InvariantCulture));
                // The second action is written only when the first is Repair. For any other first
                // action the key is omitted.
                if (FirstActionOnInfectedFile == EActionOnInfectedFile.Repair)
                {
                    // Used only when repair fails
                    conf.AddValue("SCANNER", "SecondaryActionForInfected", ((int)SecondActionOnInfectedFile).ToString(CultureInfo.InvariantCulture));
                }
            }
            conf.AddValue("SCANNER", "ScanArchiveScan", (ScanArchives == eEnabledDisabledSetting.Enabled) ? "1" : "0");
            conf.AddValue("SCANNER", "ScanArchivSmartExtensions", (SmartExtensionScan == eEnabledDisabledSetting.Enabled) ? "1" : "0");
            // The setter keeps this value within 1..99, so the written depth is always in that
            // range.
            conf.AddValue("SCANNER", "ScanArchiveRecursionDepth", RecursiveDepthLimit.ToString(CultureInfo.InvariantCulture));
            conf.AddValue("SCANNER", "ScanPriority", ((int)ScanPriority).ToString(CultureInfo.InvariantCulture));
            conf.AddValue("SCANNER", "ScanRootkits", (ScanRootKits == eEnabledDisabledSetting.Enabled) ? "1" : "0");
            conf.AddValue("SCANNER", "StopAllowed", (EnableScanStop == eAllowedDenied.Allowed) ? "1" : "0");
            // The flag is inverted here because the key names the opposite of the property: "0"
            // means network drives are scanned.
            conf.AddValue("SCANNER", "NoNetDrv", (ScanNetworkDrives == eEnabledDisabledSetting.Enabled) ? "0" : "1");

            // Exclusions are numbered from Path0 on their own, in a separate section from the scan
            // paths, so equal key names do not clash.
            for (int i = 0; i < FilesAndDirToExclude.Count; ++i)
            {
                conf.AddValue("SKIPFILES", "Path" + i, FilesAndDirToExclude[i].Name);
            }

            // The nested parameters add their own keys after this object's keys, into the same
            // config.
            ScanParameters.FillIniConfig(conf);
        }

        #endregion

        #region Implements INotifyMemberChanged
        /// <summary>
        /// A member is set and a parameter notifies the panel
        /// except if this are this attributes
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Assignment replaces any earlier handler rather than combining with it, so only one
            // panel is notified at a time.
            set { _notifyCurrentPanel = value; }
        }

        /// <summary>
        /// Called when a member has changed
        /// </summary>
        /// <param name="info">additional information</param>
        protected bool SettingChanged(string info)
        {
            // The panel handler and the MemberChanged subscribers share one args object, so a
            // Cancel set by one is seen by the next. The method returns the negation of Cancel
            // after all of them have run.
            MemberChangedEventArgs args = new MemberChangedEventArgs(info);
            if (_notifyCurrentPanel != null)
            {
                _notifyCurrentPanel(this, args);
            }
            if (MemberChanged != null)
            {
                MemberChanged(this, args);
            }
            return !args.Cancel;
        }

        /// <summary>
        /// The global tree or an ancestor should listen to this event
        /// </summary>
        public event MemberChangedEventHandler MemberChanged;

        #endregion

        #region XmlGenerable methods

        /// <summary>
        /// Update this object with value contained in the given XmlNode
        /// </summary>
        /// <param name="node">The XmlNode containing value to update this object</param>
        /// <param name="ev">See XmlGenerableEvent for more info</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Simple values are read first, then the nested parameters, then the base class, and
            // finally the four lists. The list element names match the ones ToXmlCallBack writes,
            // so a saved object can be read back.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.ScanParameters, node);
            base.FromXml(node, ev);
            XmlUtils.CallFromXml(this.Paths, "Paths", node);
            XmlUtils.CallFromXml(this.Volumes, "Volumes", node);
            XmlUtils.CallFromXml(this.BootSectors, "BootSectors", node);
            XmlUtils.CallFromXml(this.FilesAndDirToExclude, "FilesAndDirToExclude", node);
        }

        /// <summary>
        /// Called by ToXml
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="w">The underlying XmlTextWriter</param>
        public override void ToXmlCallBack(Object sender, XmlTextWriter w)
        {
            // Each enum is written twice, once through WriteAttribute with its value and once as
            // an "Int" attribute holding its integer in invariant-culture digits.
            XmlUtils.WriteAttribute(this, "ScanSchedule", ScanSchedule, w);
            XmlUtils.WriteAttribute(this, "ScanScheduleInt", ((int)ScanSchedule).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ScheduleDateDays", ScheduleDateDays, w);
            XmlUtils.WriteAttribute(this, "ScheduleDateDaysInt", ((int)ScheduleDateDays).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ScheduleDateMonths", ScheduleDateMonths, w);
            XmlUtils.WriteAttribute(this, "ScheduleDateMonthsInt", ScheduleDateMonths.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ScheduleHour", ScheduleHour, w);
            // Reads Hours directly, which depends on ScheduleHour never being null. The
            // constructor and the setter keep it non-null.
            XmlUtils.WriteAttribute(this, "ScheduleHourInt", ScheduleHour.Hours.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "FilesToScan", FilesToScan, w);
            XmlUtils.WriteAttribute(this, "ActionType", ActionType, w);
            XmlUtils.WriteAttribute(this, "ShowWarningMessages", ShowWarningMessages, w);
            XmlUtils.WriteAttribute(this, "FirstActionOnInfectedFile", FirstActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "SecondActionOnInfectedFile", SecondActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "ScanArchives", ScanArchives, w);
            XmlUtils.WriteAttribute(this, "SmartExtensionScan", SmartExtensionScan, w);
            // Writes the depth, which the setter keeps between 1 and 99.
            XmlUtils.WriteAttribute(this, "RecursiveDepthLimit", RecursiveDepthLimit, w);
            XmlUtils.WriteAttribute(this, "ScanPriority", ScanPriority, w);
            XmlUtils.WriteAttribute(this, "ScanRootKits", ScanRootKits, w);
            XmlUtils.WriteAttribute(this, "EnableScanStop", EnableScanStop, w);
            XmlUtils.WriteAttribute(this, "ScanNetworkDrives", ScanNetworkDrives, w);
            // The nested parameters are written before the lists, matching the order in which
            // FromXml reads them back.
            ScanParameters.ToXml(w);
            // Each list goes under a fixed name that FromXml looks up: Paths, Volumes, BootSectors
            // and FilesAndDirToExclude.
            XmlUtils.WriteToXml(this.Paths, "Paths", w);
            XmlUtils.WriteToXml(this.Volumes, "Volumes", w);
            XmlUtils.WriteToXml(this.BootSectors, "BootSectors", w);
            XmlUtils.WriteToXml(this.FilesAndDirToExclude, "FilesAndDirToExclude", w);
        }

        #endregion
    }
    #endregion

}
