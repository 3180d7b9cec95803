/*
 * Holds the web protection settings: an on/off switch, an automatic or interactive mode, the
 * action to take and a category filter. The same four values travel three ways: as XML attributes
 * through ToXmlCallBack and FromXml, as INI entries in the WEBGUARD section through FillIniConfig,
 * and out to editors through change notification. Only a WebProtection change is announced, first
 * to the handler set through NotifyCurrentPanel and then to MemberChanged subscribers. The other
 * three setters store their value silently.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Logging;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Common;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	/// <summary>
	/// Summary description for AvrWebProtection.
	/// </summary>
	public class AvrWebProtection : XmlGenerable, INotifyMemberChanged, IIniConf
	{
        #region members
        /// <summary>
        /// Web protection starts disabled and automatic. The action and category filter start at
        /// their enum's default value.
        /// </summary>
        private eEnabledDisabledSetting _webProtection = eEnabledDisabledSetting.Disabled;
        private AvrEnums.eAutoInteractiveSetting _actionType = AvrEnums.eAutoInteractiveSetting.Automatic;
        private AvrEnums.eAction _webActionType;
        private eEnabledDisabledSetting _categoryFilter;
        #endregion

        #region methods

        #region INotifyMemberChanged
        private event MemberChangedEventHandler _MemberChanged;
        /// <summary>
        /// Notifies the single panel handler before the event subscribers, sharing one args object,
        /// so either can set Cancel. Returns true unless one of them did.
        /// </summary>
        protected bool SettingChanged(string info)
        {
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);
            if(_NotifyCurrentPanel!=null)
                _NotifyCurrentPanel(this, e);
            if(_MemberChanged!=null)
                _MemberChanged(this, e);
            return !e.Cancel;
        }
        public event MemberChangedEventHandler MemberChanged
        {
            // Subscription changes lock on the instance so handlers added or removed from several
            // threads are not lost.
            add { lock(this) { _MemberChanged+=value; } }
            remove { lock(this) { _MemberChanged-=value; } }
        }
        MemberChangedEventHandler _NotifyCurrentPanel;
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel { 
            set { _NotifyCurrentPanel = value ; } }
        #endregion
        #endregion

        #region XmlGenerable
        /// <summary>
        /// Values come from the node before the base class processes it.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            base.FromXml(node, ev);
        }

        /// <summary>
        /// Attribute names match the property names so FillObjectFromXml can map them back on load.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "WebProtection",WebProtection, w);
            XmlUtils.WriteAttribute(this, "WebActionType",WebActionType, w);
            XmlUtils.WriteAttribute(this, "ActionType",ActionType, w);
            XmlUtils.WriteAttribute(this, "CategoryFilter", CategoryFilter, w);
        }

        #endregion

        #region Serializable properties

        [EnumDisplayControl(new object[] { StaticImageList.eImages.OK_sm,
											 StaticImageList.eImages.KO_sm },
            typeof(eEnabledDisabledSetting),
			typeof(DalsaVio._Controls.EnumDisplayControl), true,false,false,false)]
        [LocalizableName("__av_enable_web_protection__")]
        [Rank(1)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting),typeof(GenericEnumTypeConverter))]
        public eEnabledDisabledSetting WebProtection
        {
            get { return _webProtection; }
            set
            {
                // The value is stored before listeners hear of it, and the result of
                // SettingChanged is not used here, so a listener setting Cancel does not undo the
                // assignment.
                _webProtection = value;
                SettingChanged("WebProtection");
            }
        }
        [EnumDisplayControl(typeof(AvrEnums.eAutoInteractiveSetting), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableName("__av_action_type__")]
        [LocalizableEnumTypeConverter(
             new string[] {
                    "__av_automatic__",
                             "__av_interactive__" }, typeof(AvrEnums.eAutoInteractiveSetting), typeof(GenericEnumTypeConverter))]
        [Rank(2)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        public AvrEnums.eAutoInteractiveSetting ActionType
        {
            get { return _actionType; }
            set
            {
                _actionType = value;
            }
        }
        [EnumDisplayControl(typeof(AvrEnums.eAction), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableName("__av_web_action_type__")]
        [LocalizableEnumTypeConverter(
             new string[] {
                    "__av_denied__",
                    "__av_quanrantine__",
                    "__av_ignore__" }, typeof(AvrEnums.eAction), typeof(GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        [Rank(3)]
        public AvrEnums.eAction WebActionType
        {
            get { return _webActionType; }
            set
            {
                _webActionType = value;
            }
        }

        [EnumDisplayControl(new object[] { StaticImageList.eImages.OK_sm,
											 StaticImageList.eImages.KO_sm },
	typeof(eEnabledDisabledSetting),
	typeof(DalsaVio._Controls.EnumDisplayControl), true,false,false,false)]
        [LocalizableName("__av_category_filter__")]
        [Rank(4)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting),typeof(GenericEnumTypeConverter))]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ReadOnly)]
        public eEnabledDisabledSetting CategoryFilter
        {
            get { return _categoryFilter; }
            set
            {
                _categoryFilter = value;
            }
        }
        #endregion

        #region IIniConf Members

        /// <summary>
        /// Writes the four settings as text values in the WEBGUARD section. Each on/off or
        /// automatic setting becomes "1" or "0", and the action is written as its enum's integer
        /// value. CategoryFilter is written under the key OnAccessScanLocalDrives.
        /// </summary>
        public void FillIniConfig(AvrIniConfig iniConf)
        {
            iniConf.AddValue("WEBGUARD", "WebguardEnabled", (WebProtection==eEnabledDisabledSetting.Enabled) ? "1":"0");
            iniConf.AddValue("WEBGUARD", "ActionMode", (ActionType==AvrEnums.eAutoInteractiveSetting.Automatic) ? "1":"0");
            iniConf.AddValue("WEBGUARD", "Action", ((int)WebActionType).ToString());
            iniConf.AddValue("WEBGUARD", "OnAccessScanLocalDrives", (CategoryFilter==eEnabledDisabledSetting.Enabled) ? "1":"0");
        }

        #endregion
    }
}
