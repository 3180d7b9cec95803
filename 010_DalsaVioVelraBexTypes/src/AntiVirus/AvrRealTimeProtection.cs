/*
 * Holds the real-time scanning settings of an antivirus configuration. Attributes on each property
 * give its grid order, localized name and enum display. FromXml loads the six scalar settings and
 * then the two exclusion lists, and ToXmlCallBack writes the same values back in the same order.
 * FillIniConfig copies every setting into the "GUARD" section, either as a "1"/"0" flag or as the
 * enum's integer value. In this class only the FirstActionOnInfectedFile setter raises change
 * notifications: the panel handler runs first, then MemberChanged subscribers.
 */
namespace DalsaVio.VelraBex._Types.AntiVirus
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Xml;
    using DalsaVio.ComponentModel;
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex._Types.AntiVirus.Converter;
    #region AvrRealTimeProtection
    /// <summary>
    /// Represent the real time protection part of antivirus
    /// </summary>
    public class AvrRealTimeProtection : XmlGenerable, INotifyMemberChanged, IIniConf
	{
        #region Event Seting Changed
        /// <summary>
        /// Internal function when the setting has changed
        /// </summary>
        protected bool SettingChanged(string info)
        {
            // Both handlers receive the same args object, so a Cancel set by the panel handler is
            // still visible to MemberChanged subscribers and to the return value.
            MemberChangedEventArgs ev = new MemberChangedEventArgs(info);
            // The panel handler runs before outside subscribers; with no panel assigned it is
            // skipped.
            if (_NotifyCurrentPanel != null)
                _NotifyCurrentPanel(this, ev);
            if (MemberChanged != null)
                MemberChanged(this, ev);
            // Returns true unless some handler set Cancel.
            return !ev.Cancel;
        }
        #endregion

        #region INotifyMemberChanged Members
        /// <summary>
        /// Notify for member change
        /// </summary>
        public event MemberChangedEventHandler MemberChanged;
        #endregion

        #region NotifyCurrentPanel
        /// <summary>
        /// Holds a single handler. Assigning the property replaces the previous handler, and
        /// assigning null turns panel notification off.
        /// </summary>
        private MemberChangedEventHandler _NotifyCurrentPanel;
        /// <summary>
        /// Kept out of the property grid; the property has no getter, so it can only be assigned.
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            set
            {
                _NotifyCurrentPanel = value;
            }
        }
        #endregion

        #region ProtectLocalDrives
        /// <summary>
        /// Has no initializer, so it starts at the enum's default value.
        /// </summary>
        private eEnabledDisabledSetting _protectLocalDrives;
        /// <summary>
        /// Rank sets the row order in the grid. The ranks in this class run from 2 to 9.
        /// </summary>
        [LocalizableNameAttribute("__av_protect_local_drives__")] 
		[Rank(2)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
			typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[]{"Enabled", "Disabled"}, 
			 typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        public eEnabledDisabledSetting ProtectLocalDrives
        {
            get { return _protectLocalDrives; }
            set { _protectLocalDrives = value; }
        }
        #endregion

        #region ProtectNetworkDrives
        private eEnabledDisabledSetting _protectNetworkDrives;
        [LocalizableNameAttribute("__av_protect_network_drives__")]
		[Rank(3)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled },
			typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[]{"Enabled", "Disabled"}, 
			 typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        public eEnabledDisabledSetting ProtectNetworkDrives
        {
            get { return _protectNetworkDrives; }
            set { _protectNetworkDrives = value; }
        }
        #endregion

        #region Action Type
        /// <summary>
        /// Automatic is the default, and FillIniConfig writes it as ScanActionMode "1".
        /// </summary>
        private AvrEnums.eAutoInteractiveSetting _actionType = AvrEnums.eAutoInteractiveSetting.Automatic;
        [LocalizableNameAttribute("__av_action_type__")]
		[Rank(4)]
		[EnumDisplayControl(new object[] { },
			typeof(AvrEnums.eAutoInteractiveSetting), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[]{"__av_automatic__", "__av_interactive__"}, 
			 typeof(AvrEnums.eAutoInteractiveSetting), typeof(GenericEnumTypeConverter))]
        public AvrEnums.eAutoInteractiveSetting ActionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }
        #endregion

        #region Process to exclude
        /// <summary>
        /// Created in the constructor, because FromXml and FillIniConfig use the list without a
        /// null check.
        /// </summary>
        private List<AvProcess> _processesToExclude;
        /// <summary>
        /// The generic editor and converter edit and display the items as AvProcess entries.
        /// </summary>
        [LocalizableNameAttribute("__av_processestoexclude__")]
		[Rank(5)]
        [Editor(typeof(AvExtensionScanUITypeEditor<AvProcess>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(AvExtensionScanConverter<AvProcess>))]
        public List<AvProcess> ProcessesToExclude
        {
            get { return _processesToExclude; }
            set { _processesToExclude = value; }
        }
        #endregion

        #region File extension to Exclude
        /// <summary>
        /// Initialised in the constructor for the same reason as the process list.
        /// </summary>
        private List<AvFile> _extToExclude;
        [LocalizableNameAttribute("__av_exttoexclude__")]
		[Rank(6)]
        [Editor(typeof(AvExtensionScanUITypeEditor<AvFile>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(AvExtensionScanConverter<AvFile>))]
        public List<AvFile> ExtToExclude
        {
            get { return _extToExclude; }
            set { _extToExclude = value; }
        }
        #endregion

        #region FirstActionOnInfectedFile
        /// <summary>
        /// Repair is the default. It is also the only first action for which FillIniConfig writes a
        /// secondary action.
        /// </summary>
        private AvrEnums.eFirstActionOnInfectedFile _firstActionOnInfectedFile = AvrEnums.eFirstActionOnInfectedFile.Repair;

        /// <summary>
        /// The list has seven labels, starting with Repair.
        /// </summary>
        [EnumDisplayControl(new object[] { },
            typeof(AvrEnums.eFirstActionOnInfectedFile), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_Repair", "__av_Rename", "__av_Quarantine", "__av_Delete",
                "__av_Ignore", "__av_OverwriteDelete", "__av_Block" }, 
            typeof(AvrEnums.eFirstActionOnInfectedFile), typeof(GenericEnumTypeConverter))]
        [LocalizableNameAttribute("__av_first_action_on_infected_file__")]
        [Rank(7)]
        public AvrEnums.eFirstActionOnInfectedFile FirstActionOnInfectedFile
        {
            get { return _firstActionOnInfectedFile; }
            // The field is assigned before handlers are notified under the property name; no other
            // setter here raises a notification.
            set { _firstActionOnInfectedFile = value; SettingChanged("FirstActionOnInfectedFile"); }
        }
        #endregion

        #region SecondActionOnInfectedFile

        /// <summary>
        /// Its label list below has six entries and no Repair, so Rename is the first label.
        /// </summary>
        private AvrEnums.eSecondActionOnInfectedFile _secondActionOnInfectedFile = AvrEnums.eSecondActionOnInfectedFile.Rename;

        /// <summary>
        /// DynamicBrowsable marks this row as enabled in the grid.
        /// </summary>
        [LocalizableEnumTypeConverter(new string[] {"__av_Rename", "__av_Quarantine", "__av_Delete", 
            "__av_Ignore", "__av_OverwriteDelete", "__av_Block" }, 
            typeof(AvrEnums.eSecondActionOnInfectedFile), typeof(GenericEnumTypeConverter))]
        [LocalizableNameAttribute("__av_second_action_on_infected_file__")]
        [Rank(8)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Enabled)] 
        [EnumDisplayControl(new object[] { },
            typeof(AvrEnums.eSecondActionOnInfectedFile), typeof(EnumDisplayControl), true, false, false, false)]
        public AvrEnums.eSecondActionOnInfectedFile SecondActionOnInfectedFile
        {
            get { return _secondActionOnInfectedFile; }
            set { _secondActionOnInfectedFile = value; }
        }
        #endregion

        #region ArchiveScan
        /// <summary>
        /// Starts Disabled, so FillIniConfig writes ArcScan "0" until this is changed.
        /// </summary>
        private eEnabledDisabledSetting _archiveScan = eEnabledDisabledSetting.Disabled;
        [Rank(9)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, 
            typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_enable_archive_scan__")]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Enabled, StaticImageList.eImages.Disabled }, typeof(eEnabledDisabledSetting), 
            typeof(EnumDisplayControl), true, false, false, false)]
        public eEnabledDisabledSetting ArchiveScan
        {
            get { return _archiveScan; }
            set { _archiveScan = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public AvrRealTimeProtection()
        {
            // The lists are created empty so FromXml can load into these instances and
            // serialization always finds a list.
            _processesToExclude = new List<AvProcess>();
            _extToExclude = new List<AvFile>();
        }
        #endregion

        #region FromXml
        /// <summary>
        /// From the xml node
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // The helper fills this object from the node before the base class handles it.
            XmlUtils.FillObjectFromXml(this, node);   
            base.FromXml(node, ev);
           
            // Loads entries from the node into the lists created by the constructor, under the
            // same names ToXmlCallBack uses.
            XmlUtils.CallFromXml<AvProcess>(_processesToExclude, "ProcessesToExclude", node);
            XmlUtils.CallFromXml<AvFile>(_extToExclude, "ExtToExclude", node);
        }
        #endregion
        #region ToXml
        /// <summary>
        /// Called before writting to xml
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
			// Each attribute is written under its property name, matching what FromXml reads back.
			XmlUtils.WriteAttribute(this, "ProtectLocalDrives", ProtectLocalDrives, w);
			XmlUtils.WriteAttribute(this, "ProtectNetworkDrives", ProtectNetworkDrives, w);
			XmlUtils.WriteAttribute(this, "ActionType", ActionType, w);
            XmlUtils.WriteAttribute(this, "FirstActionOnInfectedFile", FirstActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "SecondActionOnInfectedFile", SecondActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "ArchiveScan", ArchiveScan, w);

            // The two lists are written after all attributes, under the names that FromXml reads.
            XmlUtils.WriteToXml<AvProcess>(_processesToExclude, "ProcessesToExclude", w);
            XmlUtils.WriteToXml<AvFile>(_extToExclude, "ExtToExclude", w);
        }
        #endregion

        #region IIniConf Members
        /// <summary>
        /// Fill the ini config
        /// </summary>
        public void FillIniConfig(AvrIniConfig iniConf)
        {
            // Protect local drives
            iniConf.AddValue("GUARD", "OnAccessScanLocalDrives", 
                 ProtectLocalDrives == eEnabledDisabledSetting.Enabled ? "1" : "0");
            // Protect network drives
            iniConf.AddValue("GUARD", "OnAccessScanNetworkDrives", 
                ProtectNetworkDrives == eEnabledDisabledSetting.Enabled ? "1" : "0");
            // Automatic maps to "1"; any other value maps to "0".
            iniConf.AddValue("GUARD", "ScanActionMode",
                ActionType == AvrEnums.eAutoInteractiveSetting.Automatic ? "1" : "0");
            // Process to exclude (excluded applications)
            for (int i = 0; i < ProcessesToExclude.Count; i++)
                iniConf.AddValue("GUARD", "OnAccessExcludedProcess" + i.ToString(), ProcessesToExclude[i].Name);
            // Exluding files
            for (int i = 0; i < ExtToExclude.Count; i++)
                iniConf.AddValue("GUARD", "Path" + i.ToString(), ExtToExclude[i].Name);
            // The count follows the numbered Path keys. For example, three entries produce Path0,
            // Path1, Path2 and then "3"; an empty list writes only "0". Process exclusions get
            // numbered OnAccessExcludedProcess keys in the same way, but no count.
            iniConf.AddValue("GUARD", "OnAccessFileExclusionCount", ExtToExclude.Count.ToString());
            // Set primary action for infected files
            iniConf.AddValue("GUARD", "PrimaryActionForInfected", ((int)FirstActionOnInfectedFile).ToString());
            // The secondary action is written only when the first action is Repair. For example, a
            // first action of Quarantine writes PrimaryActionForInfected alone, as the enum's
            // integer value.
            if(FirstActionOnInfectedFile == AvrEnums.eFirstActionOnInfectedFile.Repair)
                iniConf.AddValue("GUARD", "SecondaryActionForInfected", 
                    ((int)SecondActionOnInfectedFile).ToString());
            // Enabled maps to "1"; any other value maps to "0".
            iniConf.AddValue("GUARD", "ArcScan", 
                ArchiveScan == eEnabledDisabledSetting.Enabled ? "1" : "0");
        }
        #endregion
    }
    #endregion
}
