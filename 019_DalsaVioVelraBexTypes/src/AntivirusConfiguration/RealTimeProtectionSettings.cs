/*
 * Holds the real-time protection options and moves them between three places: XML attributes plus
 * two nested exclusion lists through ToXmlCallBack and FromXml, and GUARD section keys in an
 * AntivirusIniConfig through FillIniConfig. The setters for RealTimeProtection, ActionType and
 * FirstActionOnInfectedFile call SettingChanged, which tells the handler given through
 * NotifyCurrentPanel first and MemberChanged subscribers second; the other setters raise nothing.
 * Loading reads simple members, then the base class, then the two lists, using the same list names
 * that saving writes.
 */
using System;
using DalsaVio._Utils;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using DalsaVio._Gui;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;
using DalsaVio._Controls;
using System.Drawing.Design;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.References;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
	/// <summary>
	/// Configuration for realtime protection.
	/// </summary>
	public class RealTimeProtectionSettings: XmlGenerable, INotifyMemberChanged, IIniConf
	{
        /// <summary>
        /// Defaults hold until a setter or FromXml changes them: protection and network drive
        /// scanning on, warning messages and archive scanning off, automatic action mode.
        /// </summary>
        private eEnabledDisabledSetting _realTimeProtection = eEnabledDisabledSetting.Enabled;
        private Enums.EAutoInteractiveSetting _actionType = Enums.EAutoInteractiveSetting.Automatic;
        private eEnabledDisabledSetting _protectNetworkDrives = eEnabledDisabledSetting.Enabled;
        private eEnabledDisabledSetting _showWarningMessages = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Both lists are created in the constructor, so FillIniConfig and FromXml use them without
        /// null checks; the public setters accept null, so callers must not assign null before
        /// those calls.
        /// </summary>
        private EditorItemList<AntivirusProcess> _processesToExclude;
        private EditorItemList<AntivirusFile> _extToExclude;
        private eEnabledDisabledSetting _archiveScan = eEnabledDisabledSetting.Disabled; 
        /// <summary>
        /// Repair is the default first action, and it is the only first action for which
        /// FillIniConfig also writes the second action.
        /// </summary>
        private Enums.EActionOnInfectedFile _firstActionOnInfectedFile = Enums.EActionOnInfectedFile.Repair;
        private Enums.ESecondActionOnInfectedFile _secondActionOnInfectedFile = Enums.ESecondActionOnInfectedFile.Rename;

        /// <summary>
        /// A single handler rather than an event, so each assignment through NotifyCurrentPanel
        /// replaces the previous one; SettingChanged calls it before MemberChanged subscribers.
        /// </summary>
        MemberChangedEventHandler _notifyCurrentPanel;
        

        /// <summary>
        /// Creates TRealTimeProtectionSettings
        /// </summary>
        public RealTimeProtectionSettings()
        {
            ProcessesToExclude = new EditorItemList<AntivirusProcess>();
            ExtToExclude = new EditorItemList<AntivirusFile>();
        }

        /// <summary>
        /// Get and Set the real time protection value
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.ENABLED, StaticImageList.eImages.DISABLED })]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_real_time_protection__")]
        [Rank(1)]
        [Browsable(false)]
        public eEnabledDisabledSetting RealTimeProtection
        {
            // The setter stores the value and then notifies listeners; it ignores the bool from
            // SettingChanged, so a receiver setting Cancel does not revert the stored value.
            get { return _realTimeProtection; }
            set
            {
                _realTimeProtection = value;
                SettingChanged("RealTimeProtection");
            }
        }

        /// <summary>
        /// Get and Set the ProtectNetworkDrives value
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.ENABLED, StaticImageList.eImages.DISABLED })]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_protect_network_drives__")]
        [Rank(2)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public eEnabledDisabledSetting ProtectNetworkDrives
        {
            // Unlike RealTimeProtection, this setter raises no change notification.
            get { return _protectNetworkDrives; }
            set { _protectNetworkDrives = value; }
        }

        /// <summary>
        /// Get and Set the ActionType property
        /// </summary>
        [LocalizableEnumTypeConverter(new string[] { "interactive", "__av_automatic__" } , typeof(Enums.EAutoInteractiveSetting))]
        [LocalizableName("__av_action_type__")]
        [Rank(3)]
        [EnumDisplayControl]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public Enums.EAutoInteractiveSetting ActionType
        { 
            get { return _actionType; } 
            set 
            {
                // Stored before notifying, so receivers reading ActionType inside their handler
                // already see the new value.
                _actionType = value;
                SettingChanged("ActionType");
            }
        }


        /// <summary>
        /// Get and Set the ShowWarningMessages value
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.ENABLED, StaticImageList.eImages.DISABLED }, typeof(DalsaVio._Utils.eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_showwarningmessages__")]
        [Rank(4)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public eEnabledDisabledSetting ShowWarningMessages
        {
            get { return _showWarningMessages; }
            set { _showWarningMessages = value; }
        }
     
        /// <summary>
        /// Get and Set the FirstActionOnInfectedFile property
        /// </summary>
        [LocalizableEnumTypeConverter(new string[] { "__av_Repair", "__av_Rename", "__av_Quarantine", "__av_Delete", "__av_Ignore", "__av_OverwriteDelete" }, typeof(Enums.EActionOnInfectedFile))]
        [LocalizableName("__av_first_action_on_infected_file__")]
        [Rank(5)]
        [EnumDisplayControl]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public Enums.EActionOnInfectedFile FirstActionOnInfectedFile
        {
            get { return _firstActionOnInfectedFile; }
            set
            {
                // This value decides whether FillIniConfig writes SecondaryActionForInfected, and
                // listeners learn of the change through SettingChanged.
                _firstActionOnInfectedFile = value;
                SettingChanged("FirstActionOnInfectedFile");
            }
        }

        /// <summary>
        /// Get and Set the SecondActionOnInfectedFile property
        /// </summary>
        [LocalizableEnumTypeConverter(new string[] { "__av_Rename", "__av_Quarantine", "__av_Delete", "__av_Ignore", "__av_OverwriteDelete" }, typeof(Enums.ESecondActionOnInfectedFile))]
        [LocalizableName("__av_second_action_on_infected_file__")]
        [Rank(6)]
        [EnumDisplayControl]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public Enums.ESecondActionOnInfectedFile SecondActionOnInfectedFile
        {
            // No notification is raised here, so receivers only learn of first-action changes.
            get { return _secondActionOnInfectedFile; }
            set { _secondActionOnInfectedFile = value; }
        }

        /// <summary>
        /// Get and Set the ProcessesToExclude property
        /// </summary>
        [LocalizableName("__av_processestoexclude__")]
        [TypeConverter(typeof(AntivirusExtensionScanConverter<AntivirusProcess>))]
        [Editor(typeof(AntivirusExtensionScanUITypeEditor<AntivirusProcess>), typeof(UITypeEditor))]
        [Rank(7)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public EditorItemList<AntivirusProcess> ProcessesToExclude
        {
            // Assigning replaces the list reference; FromXml loads into the field, so items are
            // read into whatever list is assigned here.
            get { return _processesToExclude; }
            set { _processesToExclude = value; }
        }

        /// <summary>
        /// Get and Set the ExtToExclude property
        /// </summary>
        [LocalizableName("__av_exttoexclude__")]
        [TypeConverter(typeof(AntivirusExtensionScanConverter<AntivirusFile>))]
        [Editor(typeof(AntivirusExtensionScanUITypeEditor<AntivirusFile>), typeof(UITypeEditor))]
        [Rank(8)]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public EditorItemList<AntivirusFile> ExtToExclude
        {
            get { return _extToExclude; }
            set { _extToExclude = value; }
        }

        /// <summary>
        /// Get and Set the ArchiveScan property
        /// </summary>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.ENABLED, StaticImageList.eImages.DISABLED }, typeof(eEnabledDisabledSetting))]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting))]
        [LocalizableName("__av_enable_archive_scan__")]
        [Rank(9)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ENOTUSED)]
        public eEnabledDisabledSetting ArchiveScan
        {
            get { return _archiveScan; }
            set { _archiveScan = value; }
        }

        #region MemberChanged
		///<summary> This event is triggered when a member is changed.</summary>
		public event MemberChangedEventHandler MemberChanged;

		/// <summary>
		/// Raises the MemberChanged evenement
		/// </summary>
		/// <param name="info">Name of the changing field</param>
		/// <returns> False if the change must be cancel </returns>
		protected bool SettingChanged( string info )
		{
			// One args object is passed to both receivers, so a Cancel set by the panel handler is
			// seen by MemberChanged subscribers and by the return value.
			MemberChangedEventArgs ev = new MemberChangedEventArgs(info);
            if (_notifyCurrentPanel != null)
            {
                _notifyCurrentPanel(this, ev);
            }
			
			if (MemberChanged != null)
			{
				MemberChanged(this, ev);
			}
			// Returns true unless a receiver set Cancel; with no panel handler and no subscribers
			// the result is true.
			return !ev.Cancel;
		}

        /// <summary>
        /// Notify the current panel when a setting has been changed
        /// </summary>
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel
        {
            // Write-only: the handler can be replaced or cleared with null but not read back.
            set { _notifyCurrentPanel = value; }
        }

		#endregion

		#region IIniConf Members

		/// <summary>
		/// Fill the ini conf with config
		/// </summary>
		/// <param name="conf">IniConfig to fill.</param>
		public void FillIniConfig(AntivirusIniConfig conf)
		{
			// Unlike AntivirusScanParameter.FillIniConfig, which returns silently on null, this
			// method throws for a null conf.
			if (conf == null)
				throw new ArgumentNullException("conf");

            // Enabled maps to "1" and Disabled to "0".
            conf.AddValue("GUARD", "OnAccessScanNetworkDrives", (this.ProtectNetworkDrives == eEnabledDisabledSetting.Enabled ? "1" : "0"));
			// Inverted from what the default suggests: "1" means Interactive, so the default
			// Automatic setting writes "0".
			conf.AddValue("GUARD","ScanActionMode",(this.ActionType == Enums.EAutoInteractiveSetting.Interactive? "1" : "0"));
            conf.AddValue("GUARD", "ShowWarningMessages", (this.ShowWarningMessages == eEnabledDisabledSetting.Enabled ? "1" : "0"));


            // Processes get numbered keys from zero: two processes give OnAccessExcludedProcess0
            // and OnAccessExcludedProcess1. No count key is written for processes.
            for (int i = 0; i < ProcessesToExclude.Count; i++)
			{
				conf.AddValue("GUARD","OnAccessExcludedProcess"+i,ProcessesToExclude[i].Name);
			}

			// Extensions use keys Path0, Path1 and so on; three entries give Path0 to Path2
			// followed by OnAccessFileExclusionCount set to 3, and an empty list writes only the
			// count 0.
			for (int i = 0; i < ExtToExclude.Count; i++)
			{
				conf.AddValue("GUARD","Path"+i,ExtToExclude[i].Name);
			}
			conf.AddValue("GUARD","OnAccessFileExclusionCount",ExtToExclude.Count.ToString(CultureInfo.InvariantCulture));

			// The numeric enum value is written, formatted with the invariant culture so the
			// digits do not depend on the current culture.
			conf.AddValue("GUARD","PrimaryActionForInfected",((int)FirstActionOnInfectedFile).ToString(CultureInfo.InvariantCulture));

			// For any first action other than Repair the SecondaryActionForInfected key is left
			// out entirely.
			if(FirstActionOnInfectedFile == Enums.EActionOnInfectedFile.Repair)
				conf.AddValue("GUARD","SecondaryActionForInfected",((int)SecondActionOnInfectedFile).ToString(CultureInfo.InvariantCulture));

            // Written last, after the action keys, with the same 1/0 mapping as the other
            // switches.
            conf.AddValue("GUARD", "ArcScan", (this.ArchiveScan == eEnabledDisabledSetting.Enabled ? "1" : "0"));
		}
		#endregion

        /// <summary>
        /// Init the object from an XML stream.
        /// </summary>
        /// <param name="node"> An System.Xml.XmlNode used to fill the object.</param>
        /// <param name="ev"> XmlGenerableEvent associated to the loading in order to catch informations like ennumeratino not loaded</param>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            // Simple members are filled by the shared helper and then the base class, before the
            // exclusion lists are read.
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);

            // The fields are passed directly, so items are loaded into the lists created by the
            // constructor or assigned through the setters, under the names ToXmlCallBack writes.
            XmlUtils.CallFromXml<AntivirusProcess>(this._processesToExclude, "ProcessesToExclude", node);
            XmlUtils.CallFromXml<AntivirusFile>(this._extToExclude, "ExtToExclude", node);
        }

        /// <summary>
        /// Creates an XML representation of the object to save it on file or send it to server.
        /// Warning, XML must be re-readble with FromXml.
        /// </summary>
        /// <param name="sender"> The sender of the save request </param>
        /// <param name="w"> A System.Xml.XmlTextWriter object in which the object will save it XML representation</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // RealTimeProtection is saved to XML but FillIniConfig writes no key for it.
            XmlUtils.WriteAttribute(this, "RealTimeProtection", RealTimeProtection, w);
            XmlUtils.WriteAttribute(this, "ProtectNetworkDrives", this.ProtectNetworkDrives, w);
            XmlUtils.WriteAttribute(this, "ActionType", this.ActionType, w);
            XmlUtils.WriteAttribute(this, "ShowWarningMessages", this.ShowWarningMessages, w);
            XmlUtils.WriteAttribute(this, "FirstActionOnInfectedFile", this.FirstActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "SecondActionOnInfectedFile", this.SecondActionOnInfectedFile, w);
            XmlUtils.WriteAttribute(this, "ArchiveScan", this.ArchiveScan, w);

            // The lists are written after every attribute, under the same names FromXml passes to
            // CallFromXml, so a saved object reloads its exclusions.
            XmlUtils.WriteToXml<AntivirusProcess>(this._processesToExclude, "ProcessesToExclude", w);
            XmlUtils.WriteToXml<AntivirusFile>(this._extToExclude, "ExtToExclude", w);
        }
    }
}
