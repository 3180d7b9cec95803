/*
 * Holds the settings of one scheduled antivirus scan, shows them as property-grid items, and
 * converts them to and from XML and to INI key/value pairs. The attributes on each property give
 * its localized name, its display order (Rank), and its converter or editor. The constructor
 * creates every list and the scan-parameter object before FromXml runs, because FromXml fills
 * those existing objects rather than replacing them. ToXmlCallBack and FromXml must use the same
 * child-element names. FillIniConfig writes a SEARCH section and a SCANNER section. Only the
 * ScanSchedule and FirstActionOnInfectedFile setters raise change notifications, through
 * SettingChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Types.AntiVirus.Converter;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	public class AvrScan: XmlGenerable, INotifyMemberChanged, IIniConf
	{
		#region "enum and constants"
		/// <summary>
		/// Values start at 1 and run to 6 in declaration order. FillIniConfig writes the numeric
		/// value as PrimaryActionForInfected, so the order of the localized names on
		/// FirstActionOnInfectedFile must match this order.
		/// </summary>
		public enum eFirstActionOnInfectedFileScan
		{
			Repair = 1,
			Rename,
			Quarantine,
			Delete,
			Ignore,
			OverwriteDelete,
		}

		/// <summary>
		/// Starts at 2 so each shared action has the same number as in
		/// eFirstActionOnInfectedFileScan: Rename is 2, Quarantine 3, Delete 4, Ignore 5,
		/// OverwriteDelete 6. Repair has no entry, so the secondary action can never be a repair.
		/// </summary>
		public enum eSecondActionOnInfectedFileScan
		{
			Rename = 2,
			Quarantine,
			Delete,
			Ignore,
			OverwriteDelete,
		}

		/// <summary>
		/// Day of the month for a monthly schedule. The default is 1, and the setter keeps the
		/// value within 1 to 31.
		/// </summary>
		private ushort _scheduleDateMonths = 1;
		private eDays _scheduleDateDays = eDays.Monday;
		private AvrEnums.eFilesToScan _filesToScan = AvrEnums.eFilesToScan.All;
		private AvrScan.eFirstActionOnInfectedFileScan _firstActionOnInfectedFile = AvrScan.eFirstActionOnInfectedFileScan.Repair;
		private AvrScan.eSecondActionOnInfectedFileScan _secondActionOnInfectedFile = AvrScan.eSecondActionOnInfectedFileScan.Rename;
		/// <summary>
		/// Default archive recursion depth. The setter does no range check, and the value is
		/// written unchanged as ScanArchiveCutRecursionDepth.
		/// </summary>
		private int _recursiveDepthLimit = 20;
		private eAllowedDenied _enableScanStop = eAllowedDenied.Denied;
		#endregion

		#region "Private variables"
		private AvrEnums.eAvrSchedule _scanSchedule;
		private TimeValue _scheduleHour;
		private List <AvFolder> _paths;
		private List <AvVolume> _volumes;
		private List<AvBootSector> _bootSectors;
		private AvScanParam _scanParameters;
		private AvrEnums.eAutoInteractiveSetting _actionType;
		private eEnabledDisabledSetting _scanArchives;
		private eEnabledDisabledSetting _smartExtensionScan;
		private AvrEnums.eScanPriority _scanPriority;
		private eEnabledDisabledSetting _scanRootKits;
		private eEnabledDisabledSetting _scanNetworkDrives;
		private List <AvFile> _filesAndDirToExclude;

		/// <summary>
		/// A single callback that is replaced, not added to, each time NotifyCurrentPanel is set.
		/// SettingChanged calls it before any MemberChanged subscriber.
		/// </summary>
		private MemberChangedEventHandler _NotifyCurrentPanel;
		#endregion
		
		#region "Public Props"
		/// <summary>
		/// The localized names are listed in enum order, so they line up with the values of
		/// eAvrSchedule.
		/// </summary>
		[LocalizableName("__av_period_schedule__"),
		Rank(0),
		LocalizableEnumTypeConverter(new String[] {
			"__av_schedule_none__",
			"__av_schedule_monthly__",
			"__av_schedule_weekly__",
			"__av_schedule_daily__"
		}, typeof(AvrEnums.eAvrSchedule)),
		
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eAvrSchedule))]
		public AvrEnums.eAvrSchedule ScanSchedule
		{
			get { return _scanSchedule; }
			set {
				_scanSchedule = value;
				SettingChanged("ScanSchedule");
			}
		}

		[LocalizableName("__av_period_date__"),
		Rank(1),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Show)]
		public ushort ScheduleDateMonths
		{
			get { return _scheduleDateMonths; }
			set
			{
				// Values outside 1 to 31 are dropped without an error and the previous day is
				// kept. For example, 0 or 32 leaves the value at 1 after construction. The day is
				// not checked against the length of the month, so 31 is accepted for every month.
				if ((value > 0) && (value < 32))
				{
					_scheduleDateMonths = value;
				}
			}
		}

		[LocalizableName("__av_period_date__"),
		Rank(2),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Show),
		LocalizableEnumTypeConverter(new String[] {
			"Sunday",
			"Monday",
			"Tuesday",
			"Wednesday",
			"Thursday",
			"Friday",
			"Saturday"
		}, typeof(eDays)),
				
		EnumDisplayControl(null, typeof(eDays))]
		public eDays ScheduleDateDays
		{
			get { return _scheduleDateDays; }
			set { _scheduleDateDays = value; }
		}

		[LocalizableName("__av_period_time__"),
		Rank(3),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Show),
		TypeConverter(typeof(TimeTypeConverterHour))]
		public TimeValue ScheduleHour
		{
			get { return _scheduleHour; }
			set
			{
				// Only the hour part is checked. A value of 24 or more is ignored and the earlier
				// time is kept.
				if (value.Hours < 24)
				{
					_scheduleHour = value;
				}
			}
		}

		[LocalizableName("__av_paths_scan__"),
		Rank(4),
		TypeConverter(typeof(AvExtensionScanConverter<AvFolder>)),
		Editor(typeof(AvExtensionScanUITypeEditor<AvFolder>), typeof(UITypeEditor))]
		public List <AvFolder> Paths
		{
			get { return _paths; }
			set { _paths = value; }
		}

		[LocalizableName("__av_volumes_scan__"),
		Rank(5),
		TypeConverter(typeof(AvExtensionScanConverter<AvVolume>)),
		Editor(typeof(AvExtensionScanUITypeEditor<AvVolume>), typeof(UITypeEditor))]
		public List <AvVolume> Volumes
		{
			get { return _volumes; }
			set { _volumes = value; }
		}

		[LocalizableName("__av_bootsectors_scan__"),
		Rank(6),
		TypeConverter(typeof(AvExtensionScanConverter<AvBootSector>)),
		Editor(typeof(AvExtensionScanUITypeEditor<AvBootSector>), typeof(UITypeEditor))]
		public List<AvBootSector> BootSectors
		{
			get { return _bootSectors; }
			set { _bootSectors = value; }
		}

		[LocalizableName("__av_scan_parameters__"),
		Rank(7),
		TypeConverter(typeof(AvScannerParametersConverter)),
		Editor(typeof(AvScannerParameterUITypeEditor), typeof(UITypeEditor))]
		public AvScanParam ScanParameters
		{
			get { return _scanParameters; }
			set { _scanParameters = value; }
		}

		[LocalizableName("__av_scan_filestoscan__"),
		Rank(8),
		LocalizableEnumTypeConverter(new String[] {
			"__av_all__",
			"__av_smartSelection__"
		}, typeof(AvrEnums.eFilesToScan)),
				
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eFilesToScan))]
		public AvrEnums.eFilesToScan FilesToScan
		{
			get { return _filesToScan; }
			set { _filesToScan = value; }
		}

		[LocalizableName("__av_action_type__"),
		Rank(9),
		LocalizableEnumTypeConverter(new String[] {
			"__av_automatic__",
			"__av_interactive__"
		}, typeof(AvrEnums.eAutoInteractiveSetting)),
				
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eAutoInteractiveSetting))]
		public AvrEnums.eAutoInteractiveSetting ActionType
		{
			get { return _actionType; }
			set { _actionType = value; }
		}

		[LocalizableName("__av_first_action_on_infected_file__"),
		Rank(10),
		LocalizableEnumTypeConverter(new String[] {
			"__av_Repair",
			"__av_Rename",
			"__av_Quarantine",
			"__av_Delete",
			"__av_Ignore",
			"__av_OverwriteDelete"
		}, typeof(AvrScan.eFirstActionOnInfectedFileScan)),
				
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eFirstActionOnInfectedFile))]
		public AvrScan.eFirstActionOnInfectedFileScan FirstActionOnInfectedFile
		{
			// Setting this value also raises SettingChanged, so the panel callback and subscribers
			// can react, for example by showing or hiding SecondActionOnInfectedFile.
			get { return _firstActionOnInfectedFile; }
			set
			{
				_firstActionOnInfectedFile = value;
				SettingChanged("FirstActionOnInfectedFile");
			}
		}

		[LocalizableName("__av_second_action_on_infected_file__"),
		Rank(11),LocalizableEnumTypeConverter(new String[] {
			"__av_Rename",
			"__av_Quarantine",
			"__av_Delete",
			"__av_Ignore",
			"__av_OverwriteDelete"
		}, typeof(AvrScan.eSecondActionOnInfectedFileScan)),
				
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eSecondActionOnInfectedFile)),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.PartialShow)]
		public AvrScan.eSecondActionOnInfectedFileScan SecondActionOnInfectedFile
		{
			get { return _secondActionOnInfectedFile; }
			set {
				
				// No notification is raised here. This value reaches the INI file only when the
				// first action is Repair.
				_secondActionOnInfectedFile = value;
			}
		}

		[LocalizableName("__av_scan_archives__"),
		Rank(12),
		LocalizableEnumTypeConverter(new String[] {
			"Enabled",
			"Disabled"
		}, typeof(eEnabledDisabledSetting)),
				
		EnumDisplayControl(new Object[] {
		StaticImageList.eImages.valid,
		StaticImageList.eImages.invalid
	},	typeof(eEnabledDisabledSetting))]
		public eEnabledDisabledSetting ScanArchives
		{
			get { return _scanArchives; }
			set { _scanArchives = value; }
		}

		[LocalizableName("__av_smart_extension_scan__"),
		Rank(13),
		LocalizableEnumTypeConverter(new String[] {
			"Enabled",
			"Disabled"
		}, typeof(eEnabledDisabledSetting)),
				
		EnumDisplayControl(new Object[] {
		StaticImageList.eImages.valid,
		StaticImageList.eImages.invalid
	},	typeof(eEnabledDisabledSetting))]
		public eEnabledDisabledSetting SmartExtensionScan
		{
			get { return _smartExtensionScan; }
			set { _smartExtensionScan = value; }
		}

		[LocalizableName("__av_recursive_depth_limit__"),
		Rank(14)]
		public int RecursiveDepthLimit
		{
			// Any int is accepted, including zero and negative numbers.
			get { return _recursiveDepthLimit; }
			set { _recursiveDepthLimit = value; }
		}

		[LocalizableName("__av_scan_priority__"),
		Rank(15),
		LocalizableEnumTypeConverter(new String[] {
			"__av_low__",
			"__av_normal__",
			"__av_high__"
		}, typeof(AvrEnums.eScanPriority)),
				
		EnumDisplayControl(new Object[] { }, typeof(AvrEnums.eScanPriority))]
		public AvrEnums.eScanPriority ScanPriority
		{
			get { return _scanPriority; }
			set { _scanPriority = value; }
		}

		[LocalizableName("__av_scan_rootkits__"),
		Rank(16),
		LocalizableEnumTypeConverter(new String[] {
			"Enabled",
			"Disabled"
		}, typeof(eEnabledDisabledSetting)),

		EnumDisplayControl(new Object[] {
		StaticImageList.eImages.valid,
		StaticImageList.eImages.invalid
	},    typeof(eEnabledDisabledSetting))]
		public eEnabledDisabledSetting ScanRootKits
		{
			get { return _scanRootKits; }
			set { _scanRootKits = value; }
		}

		[LocalizableName("__av_enable_scan_stop__"),
		Rank(17),
				
		EnumDisplayControl(new Object[] {
		StaticImageList.eImages.valid,
		StaticImageList.eImages.invalid
	}, typeof(eAllowedDenied)),
	
		LocalizableEnumTypeConverter(new String[] {
			"Allowed",
			"Denied"
		}, typeof(eAllowedDenied))]
		public eAllowedDenied EnableScanStop
		{
			get { return _enableScanStop; }
			set { _enableScanStop = value; }
		}

		[LocalizableName("__av_scan_network_drives__"),
		Rank(18),
		LocalizableEnumTypeConverter(new String[] {
			"Enabled",
			"Disabled"
		}, typeof(eEnabledDisabledSetting)),
				
		EnumDisplayControl(new Object[] {
		StaticImageList.eImages.valid,
		StaticImageList.eImages.invalid
	}, typeof(eEnabledDisabledSetting))]
		public eEnabledDisabledSetting ScanNetworkDrives
		{
			get { return _scanNetworkDrives; }
			set { _scanNetworkDrives = value; }
		}

		[LocalizableName("__av_scan_files_and_folders_to_exclude__"),
		Rank(19),
		TypeConverter(typeof(AvExtensionScanConverter<AvFile>)),
		Editor(typeof(AvExtensionScanUITypeEditor<AvFile>), typeof(UITypeEditor))]
		public List <AvFile> FilesAndDirToExclude
		{
			get { return _filesAndDirToExclude; }
			set { _filesAndDirToExclude = value; }
		}
		#endregion

		#region "INotifyMemberChanged Members"
		/// <summary>
		/// Builds one event-args object and passes it first to the panel callback, then to the
		/// MemberChanged subscribers. A Cancel set by the first is therefore visible to the second.
		/// It returns false if either one cancelled.
		/// </summary>
		protected bool SettingChanged(String info)
		{
			MemberChangedEventArgs mEv = new MemberChangedEventArgs(info);

			if (_NotifyCurrentPanel != null)
			{
				_NotifyCurrentPanel(this, mEv);
			}
			// an avrscan event
			if (_memberChanged != null)
			{
				_memberChanged(this, mEv);
			}

			// Both setters assign the field before they call this method and do not use the
			// result, so a cancel does not restore the old value.
			return (!mEv.Cancel);
		}

		public event MemberChangedEventHandler MemberChanged
		{
			// Synchronized locks the instance while a handler is added or removed, so handlers
			// subscribing at the same time cannot overwrite each other's change to the delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
				  add { _memberChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
				  remove { _memberChanged -= value; }
		}
		private MemberChangedEventHandler _memberChanged;

		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel
		{
			// Write-only and hidden from the property grid by Browsable(false), so the grid never
			// shows the callback.
			set	{ _NotifyCurrentPanel = value;	}
		}
		#endregion

		/// <summary>
		/// The lists and scan parameters start empty but non-null, so FromXml, ToXmlCallBack and
		/// FillIniConfig can use them without null checks. The schedule time starts at 1 hour. Enum
		/// fields with no initializer start at their zero value.
		/// </summary>
		public AvrScan()
		{
			_scheduleHour = new TimeValue(1, eTimeValueFormat.Hours);
			_bootSectors = new List<AvBootSector>();
			_volumes = new List<AvVolume>();
			_paths = new List<AvFolder>();
			_filesAndDirToExclude = new List<AvFile>();
			_scanParameters = new AvScanParam();
		}

		#region "Xml"
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Copies the node's data onto this object first. Lists and nested objects are filled
			// in the steps after this.
			XmlUtils.FillObjectFromXml(this, node);

			// Reads from the same node, because ToXmlCallBack writes the scan-parameter contents
			// inside this element rather than as a separate child.
			ScanParameters.FromXml(node, ev);

			base.FromXml(node, ev);

			// These element names must match the names passed to WriteToXml in ToXmlCallBack,
			// otherwise the lists come back empty. Items are added to the lists created by the
			// constructor.
			XmlUtils.CallFromXml<AvFolder>(Paths, "Paths", node);
			XmlUtils.CallFromXml<AvVolume>(Volumes, "Volumes", node);
			XmlUtils.CallFromXml<AvBootSector>(BootSectors, "BootSectors", node);
			XmlUtils.CallFromXml<AvFile>(FilesAndDirToExclude, "FilesAndDirToExclude", node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// avr attributes
			XmlUtils.WriteAttribute(this, "ScanSchedule", ScanSchedule, w);
			// Each setting is written as an attribute of this element, so FromXml can read it back
			// through FillObjectFromXml.
			XmlUtils.WriteAttribute(this, "ScheduleDateMonths", ScheduleDateMonths, w);
			XmlUtils.WriteAttribute(this, "ScheduleDateDays", ScheduleDateDays, w);
			XmlUtils.WriteAttribute(this, "ScheduleHour", ScheduleHour, w);
			// ScanParameters is written here as an attribute and also expanded below through its
			// own ToXmlCallBack.
			XmlUtils.WriteAttribute(this, "ScanParameters", ScanParameters, w);
			XmlUtils.WriteAttribute(this, "FilesToScan", FilesToScan, w);
			XmlUtils.WriteAttribute(this, "ActionType", ActionType, w);
			XmlUtils.WriteAttribute(this, "FirstActionOnInfectedFile", FirstActionOnInfectedFile, w);
			XmlUtils.WriteAttribute(this, "SecondActionOnInfectedFile", SecondActionOnInfectedFile, w);
			XmlUtils.WriteAttribute(this, "ScanArchives", ScanArchives, w);
			XmlUtils.WriteAttribute(this, "SmartExtensionScan", SmartExtensionScan, w);
			XmlUtils.WriteAttribute(this, "RecursiveDepthLimit", RecursiveDepthLimit, w);
			XmlUtils.WriteAttribute(this, "ScanPriority", ScanPriority, w);
			XmlUtils.WriteAttribute(this, "ScanRootKits", ScanRootKits, w);
			XmlUtils.WriteAttribute(this, "EnableScanStop", EnableScanStop, w);
			XmlUtils.WriteAttribute(this, "ScanNetworkDrives", ScanNetworkDrives, w);

			// subelement of avrscan
			// AvScanParam
			ScanParameters.ToXmlCallBack(sender, w);

			// The lists are written last as named child elements. FromXml reads them back under
			// the same names.
			XmlUtils.WriteToXml(Paths, "Paths", w);
			XmlUtils.WriteToXml(Volumes, "Volumes", w);
			XmlUtils.WriteToXml(BootSectors, "BootSectors", w);
			XmlUtils.WriteToXml(FilesAndDirToExclude, "FilesAndDirToExclude", w);
		}
		#endregion

		#region IIniConf Members
		public void FillIniConfig(AvrIniConfig iniConf)
		{
			// One builder is used to join the volume names. It is then replaced with a new one for
			// the boot sectors, so the two lists do not mix.
			StringBuilder sb = new StringBuilder();
			
			//
			// base configuration for a schedule avr: 
			//
			int i;

			//
			// Search settings:
			//

			// paths
			for (i = 0; i < Paths.Count; i++)
			{
				// Each path gets a numbered key. For example, the paths C:\a and D:\b become
				// Path0=C:\a and Path1=D:\b in SEARCH.
				iniConf.AddValue("SEARCH", "Path" + i, Paths[i].Name);
			}

			// volumes
			for (i = 0; i < Volumes.Count; i++)
			{
				// Joins the volume names with commas, with no comma at the end. For example, the
				// volumes C: and D: give "C:,D:". An empty list still writes the key, with an
				// empty value.
				sb.Append(Volumes[i].Name);
				// The separator is added only between items: for the last index, i equals Count -
				// 1 and the test fails.
				if (i < Volumes.Count - 1)
				{
					sb.Append(",");
				}
			}
			// The joined volume list is stored under the RootkitPath key.
			iniConf.AddValue("SEARCH", "RootkitPath", sb.ToString());

			// bootsectors
			sb = new StringBuilder();
			// The same comma join as for volumes, applied to the boot sector names.
			for (i = 0; i < BootSectors.Count; i++)
			{
				sb.Append(BootSectors[i].Name);
				if (i < BootSectors.Count - 1)
				{
					sb.Append(",");
				}
			}
			// The boot sector key is written even when its value is empty. The next key formats
			// SumParameter as 0x followed by eight lowercase hex digits, so 37 becomes 0x00000025.
			iniConf.AddValue("SEARCH", "BootSectors", sb.ToString());

			// parameters
			iniConf.AddValue("SEARCH", "Paramater", "0x" + String.Format("{0:x8}", ScanParameters.SumParameter));

			// 
			// Avr anti-viral configuration
			//

			// FilesToScan
			iniConf.AddValue("SCANNER", "ScanAllFiles", FilesToScan == AvrEnums.eFilesToScan.All ? "1" : "0");

			// ActionType
			iniConf.AddValue("SCANNER", "ScanActionMode", ActionType == AvrEnums.eAutoInteractiveSetting.Automatic ? "1" : "0");

			// FirstActionOnInfectedFile
			iniConf.AddValue("SCANNER", "PrimaryActionForInfected", ((int)FirstActionOnInfectedFile).ToString());

			// SecondActionOnInfectedFile
			if (FirstActionOnInfectedFile == eFirstActionOnInfectedFileScan.Repair)
			{
				// Written only when the primary action is Repair. For example, with Quarantine as
				// the first action, only PrimaryActionForInfected=3 is written. The following
				// NoNetDrv key reverses the flag: an enabled network scan writes 0.
				iniConf.AddValue("SCANNER", "SecondaryActionForInfected", ((int)SecondActionOnInfectedFile).ToString());
			}

			// ScanArchives
			iniConf.AddValue("SCANNER", "ScanArchiveScan", ScanArchives == eEnabledDisabledSetting.Enabled ? "1" : "0");

			// SmartExtensionScan
			iniConf.AddValue("SCANNER", "ScanArchiveSmartExtensions", SmartExtensionScan == eEnabledDisabledSetting.Enabled ? "1" : "0");

			// RecursiveDepthLimit
			iniConf.AddValue("SCANNER", "ScanArchiveCutRecursionDepth", RecursiveDepthLimit.ToString());

			// ScanPriority
			iniConf.AddValue("SCANNER", "ScanPriority", ((int)ScanPriority).ToString());

			// ScanRootKits
			iniConf.AddValue("SCANNER", "ScanRootkits", ScanRootKits == eEnabledDisabledSetting.Enabled ? "1" : "0");

			// EnableScanStop
			iniConf.AddValue("SCANNER", "StopAllowed", EnableScanStop == eAllowedDenied.Allowed ? "1" : "0");

			// ScanNetworkDrives - tests reversed
			iniConf.AddValue("SCANNER", "NoNetDrv", ScanNetworkDrives == eEnabledDisabledSetting.Enabled ? "0" : "1");

			// FilesAndDirToExclude
			for (i = 0; i < FilesAndDirToExclude.Count; i++)
			{
				// Exclusions reuse the Path0, Path1 key names, but in the SCANNER section, so the
				// section alone keeps them apart from the search paths in SEARCH.
				iniConf.AddValue("SCANNER", "Path" + i, FilesAndDirToExclude[i].Name);
			}
		}
		#endregion

		public String DisplayString()
		{
			// Returns the localized "None" text whatever the settings are.
			return _Localization.Messages.GetString("None");
		}
	}
}
