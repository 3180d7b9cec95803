using System;
using DalsaVio._Utils;
using System.Xml;
using System.Globalization;
using DalsaVio._Localization;
using System.Text;
using System.ComponentModel;
using DalsaVio._Controls;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
	/// <summary>
	/// Contains basic antivirus virus scanning options
	/// </summary>
	public class AntivirusScanParameter : XmlGenerable
	{
		/// <summary>
		/// All six options start Disabled, so a new or partly loaded object counts as "None" in
		/// DisplayString.
		/// </summary>
		private EEnableState    _checkWinTrusts = EEnableState.Disabled;
		private EEnableState    _scanBootSector = EEnableState.Disabled;
        private EEnableState _scanMainBootSector = EEnableState.Disabled;
        private EEnableState _scanRegistry = EEnableState.Disabled;
        private EEnableState _ignoreOfflineFiles = EEnableState.Disabled;
        private EEnableState _resolveSymLinks = EEnableState.Disabled;

        /// <summary>
        /// Constructor
        /// </summary>
        public AntivirusScanParameter()
		{

		}

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="from"></param>
        public AntivirusScanParameter(AntivirusScanParameter from)
        {
            // Every field is an enum value, so a field-by-field copy leaves nothing shared with
            // the source.
            if (from == null)
                throw new ArgumentNullException("from");
            _scanRegistry = from._scanRegistry;
            _resolveSymLinks = from._resolveSymLinks;
            _ignoreOfflineFiles = from._ignoreOfflineFiles;
            _scanBootSector = from._scanBootSector;
            _scanMainBootSector = from._scanMainBootSector;
            _checkWinTrusts = from._checkWinTrusts;

        }

        #region getteur/setteur

        /// <summary>
		/// Get and Set the scan registry property
		/// </summary>
        [LocalizableName("__g_cbox_av_scn_registry__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ScanRegistry
		{
			get { return _scanRegistry; }
			set { _scanRegistry = value; }
		}

        /// <summary>
		/// Get and Set the resolve symlinks property
		/// </summary>
        [LocalizableName("__g_cbox_av_resolveSymlinks__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ResolveSymLinks
        {
            get { return _resolveSymLinks; }
            set { _resolveSymLinks = value; }
        }

        /// <summary>
		/// Get and Set the ignore offline files option
		/// </summary>
        [LocalizableName("__g_cbox_av_ignore_offline_files__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState IgnoreOfflineFiles
        {
            get { return _ignoreOfflineFiles; }
            set { _ignoreOfflineFiles = value; }
        }

        /// <summary>
		/// Get and Set the scan boot sector setting
		/// </summary>
        [LocalizableName("__g_cbox_av_scan_boot_sector__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ScanBootSector
		{
			get { return this._scanBootSector; }
			set { _scanBootSector = value; }
		}

		/// <summary>
		/// Get and Set the scan main boot sector 
		/// </summary>
        [LocalizableName("__g_cbox_av_scan_main_boot_sector__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ScanMainBootSector
        {
			get	{ return _scanMainBootSector; }
			set	{ _scanMainBootSector = value; }
		}


        /// <summary>
		/// Get and Set the check win trust property
		/// </summary>
        [LocalizableName("__g_cbox_av_check_wintrusts__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.CHECKEDCHECKBOX, StaticImageList.eImages.UNCHECKEDCHECKBOX }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState CheckWinTrusts
        {
            get { return _checkWinTrusts; }
            set { _checkWinTrusts = value; }
        }

		#endregion

		#region Public Method
        /// <summary>
        /// Display string 
        /// </summary>
        /// <returns></returns>
        public string DisplayString()
        {
            // The number of options counted below; it must be raised or lowered whenever one of
            // the six checks is added or removed, or the ratio stops matching.
            const int MAX = 6;
            int counter = 0;

            if (_scanRegistry == EEnableState.Enabled)
            {
                counter++;
            }
            if (_resolveSymLinks == EEnableState.Enabled)
            {
                counter++;
            }
            if (_ignoreOfflineFiles == EEnableState.Enabled)
            {
                counter++;
            }
            if (_scanBootSector == EEnableState.Enabled)
            {
                counter++;
            }
            if (_scanMainBootSector == EEnableState.Enabled)
            {
                counter++;
            }
            if (_checkWinTrusts == EEnableState.Enabled)
            {
                counter++;
            }

            if (counter > 0)
            {
                // With three options enabled this gives "3/6"; invariant culture keeps the digits
                // the same in every locale.
                return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", counter, MAX);
            }
            else
            {
                // Shown when no option is enabled, so the summary never reads "0/6".
                return Messages.GetString("None", true);
            }
        }
        /// <summary>
        /// Fill ini conf.
        /// </summary>
        /// <param name="conf"></param>
        public void FillIniConfig( AntivirusIniConfig conf )
        {
            // A null configuration is ignored here, while the real-time settings throw on null
            // instead.
            if (conf == null)
                return;
			// Each option becomes a "1" or "0" entry in the SCANNER section; only the Enabled
			// state writes "1".
			conf.AddValue("SCANNER","ScanCheckSystemFiles",CheckWinTrusts == EEnableState.Enabled ? "1" : "0");
            conf.AddValue("SCANNER", "BootsektorStart", ScanBootSector == EEnableState.Enabled ? "1" : "0");
            conf.AddValue("SCANNER", "MasterBootSectors", ScanMainBootSector == EEnableState.Enabled ? "1" : "0");
            conf.AddValue("SCANNER", "ScanSkipOfflineFiles", IgnoreOfflineFiles == EEnableState.Enabled ? "1" : "0");
            conf.AddValue("SCANNER", "ScanRegistry", ScanRegistry == EEnableState.Enabled ? "1" : "0");
            // The INI key asks whether to skip reparse points, so the value is inverted:
            // ResolveSymLinks enabled writes "0", disabled writes "1".
            conf.AddValue("SCANNER", "ScanSkipReparsePoint", ResolveSymLinks == EEnableState.Enabled ? "0" : "1");
        }
		#endregion

        /// <summary>
        /// Init the object from an XML stream.
        /// </summary>
        /// <param name="node"> An System.Xml.XmlNode used to fill the object.</param>
        /// <param name="ev"> XmlGenerableEvent associated to the loading in order to catch informations like ennumeratino not loadded</param>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            // Properties are filled from the node before the base class sees it, so the base
            // loading runs on an already populated object.
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }

        /// <summary>
        /// Creates an XML representation of the object to save it on file or send it to server.
        /// Warning, XML must be re-readble with FromXml.
        /// </summary>
        /// <param name="sender"> The sender of the save request </param>
        /// <param name="w"> A System.Xml.XmlTextWriter object in which the object will save it XML representation</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Each attribute name matches its property name, which FromXml relies on when filling
            // the object back from the node.
            XmlUtils.WriteAttribute(this, "ScanBootSector", this.ScanBootSector, w);
            XmlUtils.WriteAttribute(this, "ScanMainBootSector", this.ScanMainBootSector, w);
            XmlUtils.WriteAttribute(this, "IgnoreOfflineFiles", this.IgnoreOfflineFiles, w);
            XmlUtils.WriteAttribute(this, "CheckWinTrusts", this.CheckWinTrusts, w);
            XmlUtils.WriteAttribute(this, "ResolveSymLinks", this.ResolveSymLinks, w);
            XmlUtils.WriteAttribute(this, "ScanRegistry", this.ScanRegistry, w);
        }
    }
}
