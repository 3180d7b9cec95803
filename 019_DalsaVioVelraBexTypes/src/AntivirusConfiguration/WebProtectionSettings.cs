/*
 * Holds the web protection options as enum properties whose attributes control how an editor
 * shows, ranks and localizes them. The options are turned into WEBGUARD keys of an
 * AntivirusIniConfig and into XML attributes. Only the WebProtection and ActionType setters raise
 * change notifications, through SettingChanged, to a panel delegate and to the MemberChanged
 * event.
 */
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    public class WebProtectionSettings : XmlGenerable, INotifyMemberChanged, IIniConf
    {
        public WebProtectionSettings()
        {
        }

        /// <summary>
        /// Starts as Automatic, which makes FillIniConfig also write ActionShowWarningMessages and
        /// Action.
        /// </summary>
        private Enums.EAutoInteractiveSetting _actionType = Enums.EAutoInteractiveSetting.Automatic;
        /// <summary>
        /// Gets or sets the action mode.
        /// </summary>
        /// <value>The action mode.</value>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "interactive", "__av_automatic__" }, typeof(Enums.EAutoInteractiveSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_action_type__"), Rank(2)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Unused)]
        public Enums.EAutoInteractiveSetting ActionType
        {
            get { return _actionType; }
            // The value is stored before handlers run, and the bool that SettingChanged returns is
            // ignored, so a handler setting Cancel does not undo it.
            set { _actionType = value; this.SettingChanged("ActionType"); }
        }

        private eEnabledDisabledSetting _ActionShowWarningMessages = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Gets or sets whether warning messages are shown.
        /// </summary>
        /// <value>The warning messages setting.</value>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Tick, StaticImageList.eImages.ForbiddenSymbolRed }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_showwarningmessages__"), Rank(3)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Unused)]
        public eEnabledDisabledSetting ActionShowWarningMessages
        {
            get { return _ActionShowWarningMessages; }
            // Unlike ActionType, this setter raises no change notification.
            set { _ActionShowWarningMessages = value; }
        }

        private eEnabledDisabledSetting _webProtection = eEnabledDisabledSetting.Disabled;
        /// <summary>
        /// Gets or sets whether web protection is enabled.
        /// </summary>
        /// <value>The web protection setting.</value>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Tick, StaticImageList.eImages.ForbiddenSymbolRed }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_enable_web_protection__"), Rank(1)]
        public eEnabledDisabledSetting WebProtection
        {
            get { return _webProtection; }
            set { _webProtection = value; this.SettingChanged("WebProtection"); }
        }

        /// <summary>
        /// Starts at the enum's zero value; FillIniConfig writes it as its integer value.
        /// </summary>
        private Enums.EAntivirusAction _webActionType;

        /// <summary>
        /// Gets or sets the action taken on web threats.
        /// </summary>
        /// <value>The web action.</value>
        [EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__av_denied__", "__av_quanrantine__", "__av_ignore__" }, typeof(Enums.EAntivirusAction), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_web_action_type__"), Rank(4)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Unused)]
        public Enums.EAntivirusAction WebActionType
        {
            get { return _webActionType; }
            set { _webActionType = value; }
        }

        /// <summary>
        /// Starts at the enum's zero value, since it has no initializer.
        /// </summary>
        private eEnabledDisabledSetting _categoryFilter;
        /// <summary>
        /// Gets or sets whether the web category filter is enabled.
        /// </summary>
        /// <value>The category filter setting.</value>
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Tick, StaticImageList.eImages.ForbiddenSymbolRed }, typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__av_category_filter__"), Rank(5)]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Unused)]
        public eEnabledDisabledSetting CategoryFilter
        {
            get { return _categoryFilter; }
            set { _categoryFilter = value; }
        }

        #region IIniConf Members

        /// <summary>
        /// Writes to the literal "WEBGUARD", the same section name as AntivirusIniConfig.WebGuard,
        /// so these values overwrite that section's defaults. Each enabled/disabled option becomes
        /// "1" only when it is Enabled, otherwise "0". ActionShowWarningMessages and Action are
        /// written only in Automatic mode; in interactive mode any earlier values for those keys
        /// stay unchanged. Action is the enum's integer, for example 2 becomes "2", and the
        /// invariant culture keeps it as plain digits.
        /// </summary>
        public void FillIniConfig(AntivirusIniConfig conf)
        {
            if (conf == null)
            {
                throw new ArgumentNullException("conf");
            }

            conf.AddValue("WEBGUARD", "WebguardEnabled", WebProtection == eEnabledDisabledSetting.Enabled ? "1" : "0");
            conf.AddValue("WEBGUARD", "ActionMode", ActionType == Enums.EAutoInteractiveSetting.Automatic ? "1" : "0");
            if (ActionType == Enums.EAutoInteractiveSetting.Automatic)
            {
                conf.AddValue("WEBGUARD", "ActionShowWarningMessages", ActionShowWarningMessages == eEnabledDisabledSetting.Enabled ? "1" : "0");
                conf.AddValue("WEBGUARD", "Action", ((int)WebActionType).ToString(CultureInfo.InvariantCulture));
            }
            conf.AddValue("WEBGUARD", "BlockWebCategorizer", CategoryFilter == eEnabledDisabledSetting.Enabled ? "1" : "0");
        }

        #endregion

        #region INotifyMemberChanged Members

        /// <summary>
        /// A single delegate that the set-only property replaces on each assignment, unlike the
        /// MemberChanged event, which can hold several handlers.
        /// </summary>
        private MemberChangedEventHandler _NotifyCurrentPanel;
        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel { set { _NotifyCurrentPanel = value; } }
        /// <summary>
        /// Calls the panel delegate first and then MemberChanged, passing both the same event-args
        /// instance, so a Cancel set by either is seen in the result; it returns false when Cancel
        /// is set.
        /// </summary>
        protected bool SettingChanged(string info)
        {
            MemberChangedEventArgs e = new MemberChangedEventArgs(info);
            if (_NotifyCurrentPanel != null)
            {
                _NotifyCurrentPanel(this, e);
            }
            if (MemberChanged != null)
            {
                MemberChanged(this, e);
            }
            return !e.Cancel;
        }
        public event MemberChangedEventHandler MemberChanged;
        #endregion

        #region Overrides
        /// <summary>
        /// Writes each of the five properties as an XML attribute under its property name, in this
        /// fixed order.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "WebProtection", WebProtection, w);
            XmlUtils.WriteAttribute(this, "WebActionType", WebActionType, w);
            XmlUtils.WriteAttribute(this, "ActionType", ActionType, w);
            XmlUtils.WriteAttribute(this, "ActionShowWarningMessages", ActionShowWarningMessages, w);
            XmlUtils.WriteAttribute(this, "CategoryFilter", CategoryFilter, w);
        }
        #endregion
    }
}
