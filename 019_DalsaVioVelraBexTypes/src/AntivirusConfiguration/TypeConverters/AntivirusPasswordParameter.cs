/*
 * Holds eighteen on/off settings, each an EEnableState, and turns them into three forms: a bit
 * mask in SumParameter, an "n/18" summary in DisplayString, and XML attributes. Every mask bit and
 * every count is driven by a setting being Disabled. Other values, such as enabled ones, add
 * nothing. AntivirusPasswordSettingsConverter shows DisplayString in a property grid. XML reading
 * fills the properties from a node and then defers to the base class; writing emits one attribute
 * per setting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    public class AntivirusPasswordParameter : XmlGenerable
    {
        /// <summary>
        /// Seventeen of the settings start as Disabled; _configuration has no initializer, so it
        /// starts at EEnableState's zero value.
        /// </summary>
        private EEnableState _addAndModifyJobs = EEnableState.Disabled;
        private EEnableState _affectedObjectsProperties = EEnableState.Disabled;
        private EEnableState _configuration;
        private EEnableState _controlCenter = EEnableState.Disabled;
        private EEnableState _copyingAffectedObjects = EEnableState.Disabled;
        private EEnableState _deleteAffectedObjects = EEnableState.Disabled;
        private EEnableState _dlRescueCDFromInternet = EEnableState.Disabled;
        private EEnableState _firewall = EEnableState.Disabled;
        private EEnableState _guard = EEnableState.Disabled;
        private EEnableState _installUninstall = EEnableState.Disabled;
        private EEnableState _mailGuard = EEnableState.Disabled;
        private EEnableState _manuallySwitchConf = EEnableState.Disabled;
        private EEnableState _quarantine = EEnableState.Disabled;
        private EEnableState _rescanAffectedObjects = EEnableState.Disabled;
        private EEnableState _restoreAffectedObjects = EEnableState.Disabled;
        private EEnableState _sendMailToAvira = EEnableState.Disabled;
        private EEnableState _startProductUpdates = EEnableState.Disabled;
        /// <summary>
        /// Set only by the SumParameter getter, which rebuilds it from zero on every read, so a
        /// value stored here is never used as input.
        /// </summary>
        private long _sumParameter;
        private EEnableState _webGuard = EEnableState.Disabled;

        public AntivirusPasswordParameter()
        {
        }

        /// <summary>
        /// Copies all eighteen settings through their properties. SumParameter needs no copy
        /// because it is derived on each read. A null source throws ArgumentNullException.
        /// </summary>
        public AntivirusPasswordParameter(AntivirusPasswordParameter from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }
            ControlCenter = from.ControlCenter;
            Guard = from.Guard;
            MailGuard = from.MailGuard;
            Firewall = from.Firewall;
            WebGuard = from.WebGuard;
            Quarantine = from.Quarantine;
            RestoreAffectedObjects = from.RestoreAffectedObjects;
            RescanAffectedObjects = from.RescanAffectedObjects;
            AffectedObjectsProperties = from.AffectedObjectsProperties;
            DeleteAffectedObjects = from.DeleteAffectedObjects;
            SendMailToAvira = from.SendMailToAvira;
            CopyingAffectedObjects = from.CopyingAffectedObjects;
            AddAndModifyJobs = from.AddAndModifyJobs;
            StartProductUpdates = from.StartProductUpdates;
            DLRescueCDFromInternet = from.DLRescueCDFromInternet;
            Configuration = from.Configuration;
            ManuallySwitchConf = from.ManuallySwitchConf;
            InstallUninstall = from.InstallUninstall;
        }

        /// <summary>
        /// Each setting follows this pattern: a plain field-backed property with no validation,
        /// hidden from the property grid by Browsable(false), and carrying a localized name key and
        /// a two-image (not checked / checked) display attribute.
        /// </summary>
        [LocalizableName("__g_cbox_avpw_controlcenter__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ControlCenter
        {
            get { return _controlCenter; }
            set { _controlCenter = value; }
        }

        [LocalizableName("__g_cbox_avpw_guard__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState Guard
        {
            get { return _guard; }
            set { _guard = value; }
        }

        [LocalizableName("__g_cbox_avpw_mailguard__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState MailGuard
        {
            get { return _mailGuard; }
            set { _mailGuard = value; }
        }

        [LocalizableName("__g_cbox_avpw_firewall__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState Firewall
        {
            get { return _firewall; }
            set { _firewall = value; }
        }

        [LocalizableName("__g_cbox_avpw_webguard__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState WebGuard
        {
            get { return _webGuard; }
            set { _webGuard = value; }
        }

        /// <summary>
        /// When Quarantine is Disabled, SumParameter ignores the six settings that follow it, but
        /// DisplayString still counts each of them.
        /// </summary>
        [LocalizableName("__g_cbox_avpw_quaratine__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState Quarantine
        {
            get { return _quarantine; }
            set { _quarantine = value; }
        }

        [LocalizableName("__g_cbox_avpw_restoreAffectedObjects__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState RestoreAffectedObjects
        {
            get { return _restoreAffectedObjects; }
            set { _restoreAffectedObjects = value; }
        }

        [LocalizableName("__g_cbox_avpw_rescanAffectedObjects__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState RescanAffectedObjects
        {
            get { return _rescanAffectedObjects; }
            set { _rescanAffectedObjects = value; }
        }

        [LocalizableName("__g_cbox_avpw_AffectedObjectsProperties__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState AffectedObjectsProperties
        {
            get { return _affectedObjectsProperties; }
            set { _affectedObjectsProperties = value; }
        }

        [LocalizableName("__g_cbox_avpw_DeleteAffectedObjects__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState DeleteAffectedObjects
        {
            get { return _deleteAffectedObjects; }
            set { _deleteAffectedObjects = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MailTo")]
        [LocalizableName("__g_cbox_avpw_SendMailToAvira__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState SendMailToAvira
        {
            get { return _sendMailToAvira; }
            set { _sendMailToAvira = value; }
        }

        [LocalizableName("__g_cbox_avpw_CopyingAffectedObjects__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState CopyingAffectedObjects
        {
            get { return _copyingAffectedObjects; }
            set { _copyingAffectedObjects = value; }
        }

        [LocalizableName("__g_cbox_avpw_AddAndModifyJobs__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState AddAndModifyJobs
        {
            get { return _addAndModifyJobs; }
            set { _addAndModifyJobs = value; }
        }

        [LocalizableName("__g_cbox_avpw_StartProductUpdates__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState StartProductUpdates
        {
            get { return _startProductUpdates; }
            set { _startProductUpdates = value; }
        }

        [LocalizableName("__g_cbox_avpw_DlRescueCdFromInternet__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState DLRescueCDFromInternet
        {
            get { return _dlRescueCDFromInternet; }
            set { _dlRescueCDFromInternet = value; }
        }

        [LocalizableName("__g_cbox_avpw_Configuration__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        [LocalizableName("__g_cbox_avpw_ManuallySwitchConf__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState ManuallySwitchConf
        {
            get { return _manuallySwitchConf; }
            set { _manuallySwitchConf = value; }
        }

        [LocalizableName("__g_cbox_avpw_InstallUninstall__")]
        [Browsable(false)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.LIST_NOTCHECKED, StaticImageList.eImages.LIST_CHECKED }, typeof(EnumDisplayControl), false, true, true, true)]
        public EEnableState InstallUninstall
        {
            get { return _installUninstall; }
            set { _installUninstall = value; }
        }

        /// <summary>
        /// Hidden from the grid and not written by ToXmlCallBack; it is computed from the settings
        /// on every read.
        /// </summary>
        [Browsable(false)]
        public long SumParameter
        {
            get
            {
                // The mask is rebuilt from zero on each read, so the += steps below never add to
                // an earlier result. Each step adds a distinct bit, so the sum works like a
                // bitwise OR with no carries. Example: with only ControlCenter and WebGuard
                // Disabled and everything else in any other state, the result is 0x0001 + 0x010000
                // = 0x010001.
                _sumParameter = 0;

                if (_controlCenter == EEnableState.Disabled)
                {
                    _sumParameter += 0x0001;
                }

                if (_guard == EEnableState.Disabled)
                {
                    _sumParameter += 0x0010;
                }

                if (_mailGuard == EEnableState.Disabled)
                {
                    _sumParameter += 0x0020;
                }
                // 0x4017C0 contains the six bits the else branch can add (0x40, 0x80, 0x100,
                // 0x200, 0x400, 0x400000) plus 0x1000, which no single setting sets. So a Disabled
                // Quarantine yields all six sub-bits plus that extra bit, whatever the
                // sub-settings hold.
                if (_quarantine == EEnableState.Disabled)
                {
                    _sumParameter += 0x4017C0;
                }
                else
                {
                    if (_restoreAffectedObjects == EEnableState.Disabled)
                    {
                        _sumParameter += 0x0040;
                    }

                    if (_rescanAffectedObjects == EEnableState.Disabled)
                    {
                        _sumParameter += 0x0100;
                    }

                    if (_deleteAffectedObjects == EEnableState.Disabled)
                    {
                        _sumParameter += 0x0080;
                    }

                    if (_sendMailToAvira == EEnableState.Disabled)
                    {
                        _sumParameter += 0x0200;
                    }

                    if (_copyingAffectedObjects == EEnableState.Disabled)
                    {
                        _sumParameter += 0x400000;
                    }

                    if (_affectedObjectsProperties == EEnableState.Disabled)
                    {
                        _sumParameter += 0x0400;
                    }
                }
                // The remaining settings add their bits whatever the state of Quarantine.
                if (_configuration == EEnableState.Disabled)
                {
                    _sumParameter += 0x0800;
                }

                if (_installUninstall == EEnableState.Disabled)
                {
                    _sumParameter += 0x4000;
                }

                if (_firewall == EEnableState.Disabled)
                {
                    _sumParameter += 0x8000;
                }

                if (_webGuard == EEnableState.Disabled)
                {
                    _sumParameter += 0x010000;
                }

                if (_startProductUpdates == EEnableState.Disabled)
                {
                    _sumParameter += 0x020000;
                }

                if (_manuallySwitchConf == EEnableState.Disabled)
                {
                    _sumParameter += 0x040000;
                }

                if (_addAndModifyJobs == EEnableState.Disabled)
                {
                    _sumParameter += 0x080000;
                }

                if (_dlRescueCDFromInternet == EEnableState.Disabled)
                {
                    _sumParameter += 0x100000;
                }

                // Example with all eighteen settings Disabled: 0x1 + 0x10 + 0x20 + 0x4017C0 +
                // 0x800 + 0x4000 + 0x8000 + 0x10000 + 0x20000 + 0x40000 + 0x80000 + 0x100000 =
                // 0x5FDFF1.
                return _sumParameter;
            }
        }

        /// <summary>
        /// Counts the Disabled settings among all eighteen and returns "count/total", or the
        /// localized "None" when the count is zero. Example: with only Firewall and Guard Disabled
        /// it returns "2/18".
        /// </summary>
        public string DisplayString()
        {
            // Hard-coded to match the eighteen checks below, so adding or removing a setting means
            // changing this number as well.
            int total = 18;

            int nb = 0;

            if (_addAndModifyJobs == EEnableState.Disabled)
            {
                nb++;
            }

            if (_affectedObjectsProperties == EEnableState.Disabled)
            {
                nb++;
            }

            if (_configuration == EEnableState.Disabled)
            {
                nb++;
            }

            if (_controlCenter == EEnableState.Disabled)
            {
                nb++;
            }

            if (_copyingAffectedObjects == EEnableState.Disabled)
            {
                nb++;
            }

            if (_deleteAffectedObjects == EEnableState.Disabled)
            {
                nb++;
            }

            if (_dlRescueCDFromInternet == EEnableState.Disabled)
            {
                nb++;
            }

            if (_firewall == EEnableState.Disabled)
            {
                nb++;
            }

            if (_guard == EEnableState.Disabled)
            {
                nb++;
            }

            if (_installUninstall == EEnableState.Disabled)
            {
                nb++;
            }

            if (_mailGuard == EEnableState.Disabled)
            {
                nb++;
            }

            if (_manuallySwitchConf == EEnableState.Disabled)
            {
                nb++;
            }

            if (_quarantine == EEnableState.Disabled)
            {
                nb++;
            }

            if (_rescanAffectedObjects == EEnableState.Disabled)
            {
                nb++;
            }

            if (_restoreAffectedObjects == EEnableState.Disabled)
            {
                nb++;
            }

            if (_sendMailToAvira == EEnableState.Disabled)
            {
                nb++;
            }

            if (_startProductUpdates == EEnableState.Disabled)
            {
                nb++;
            }

            if (_webGuard == EEnableState.Disabled)
            {
                nb++;
            }

            // The count is formatted with the invariant culture, so the digits and slash do not
            // depend on the user's locale.
            if (nb > 0)
            {
                return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}", nb, total);
            }
            return Messages.GetString("None", true);
        }

        /// <summary>
        /// Fills this object's properties from the node first, then passes the same node and event
        /// to the base implementation.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }

        /// <summary>
        /// Writes one attribute per setting, named exactly like its property. SumParameter is not
        /// written, since it is rebuilt from these values when read.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "ControlCenter", ControlCenter, w);
            XmlUtils.WriteAttribute(this, "Guard", Guard, w);
            XmlUtils.WriteAttribute(this, "MailGuard", MailGuard, w);
            XmlUtils.WriteAttribute(this, "Firewall", Firewall, w);
            XmlUtils.WriteAttribute(this, "WebGuard", WebGuard, w);
            XmlUtils.WriteAttribute(this, "Quarantine", Quarantine, w);
            XmlUtils.WriteAttribute(this, "RestoreAffectedObjects", RestoreAffectedObjects, w);
            XmlUtils.WriteAttribute(this, "RescanAffectedObjects", RescanAffectedObjects, w);
            XmlUtils.WriteAttribute(this, "AffectedObjectsProperties", AffectedObjectsProperties, w);
            XmlUtils.WriteAttribute(this, "DeleteAffectedObjects", DeleteAffectedObjects, w);
            XmlUtils.WriteAttribute(this, "SendMailToAvira", SendMailToAvira, w);
            XmlUtils.WriteAttribute(this, "CopyingAffectedObjects", CopyingAffectedObjects, w);
            XmlUtils.WriteAttribute(this, "AddAndModifyJobs", AddAndModifyJobs, w);
            XmlUtils.WriteAttribute(this, "StartProductUpdates", StartProductUpdates, w);
            XmlUtils.WriteAttribute(this, "DLRescueCDFromInternet", DLRescueCDFromInternet, w);
            XmlUtils.WriteAttribute(this, "Configuration", Configuration, w);
            XmlUtils.WriteAttribute(this, "ManuallySwitchConf", ManuallySwitchConf, w);
            XmlUtils.WriteAttribute(this, "InstallUninstall", InstallUninstall, w);
        }
    }

    /// <summary>
    /// Read-only property-grid converter: strings cannot be converted back, and a string request
    /// for an AntivirusPasswordParameter shows its DisplayString, such as "3/18" or "None".
    /// </summary>
    public sealed class AntivirusPasswordSettingsConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            var text = value as AntivirusPasswordParameter;
            if (text != null && destinationType == typeof (string))
            {
                return text.DisplayString();
            }
            // Values of other types, or other destination types, fall through to the base
            // converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
