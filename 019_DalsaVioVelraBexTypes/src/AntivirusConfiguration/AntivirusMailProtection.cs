using System;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.ComponentModel;
using DalsaVio._Localization;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
	/// <summary>
	/// This class manages parameters related to antivirus mail protection
	/// </summary>
	public class AntivirusMailProtection : XmlGenerable, INotifyMemberChanged, IIniConf
	{
		#region Member fields

		/// <summary>
		/// Mail protection starts disabled, in automatic mode, with delete-mail as the action; the
		/// other three fields take the enum's zero value until set or loaded from XML.
		/// </summary>
		private eEnabledDisabledSetting _mailProtection = eEnabledDisabledSetting.Disabled;
		private EAutoInteractiveSetting _mailProtectionMode = EAutoInteractiveSetting.Automatic;
		private EMailAction _mailProtectionAction = EMailAction.DeleteMail;
		private EMailSubjectInfected _mailInfectedSubject;
		private eEnabledDisabledSetting _antiSpam;
		private eEnabledDisabledSetting _markSpamSubject;

		#endregion

		#region Properties

		/// <summary>
		/// Returns or sets mail protection
		/// </summary>
		[EnumDisplayControl(new object[] { StaticImageList.eImages.Enable, StaticImageList.eImages.Disable }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting),
			 typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_enable_mail_protection__")]
		[Rank(1)]
		public eEnabledDisabledSetting MailProtection
		{
			get
			{
				return _mailProtection;
			}

			set
			{
				_mailProtection = value;

				// Only MailProtection and MailProtectionMode raise SettingChanged; the action,
				// subject, anti-spam and spam-marking setters change the field without notifying
				// the panel or MemberChanged listeners.
				SettingChanged("MailProtection");
			}
		}

		/// <summary>
		/// Returns or sets mail protection action mode mode (interactive or auto)
		/// </summary>
		[EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "interactive", "__av_automatic__" }, typeof(EAutoInteractiveSetting),
			 typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_action_type__")]
		[Rank(2)]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.NotBrowsable)]
		public EAutoInteractiveSetting MailProtectionMode
		{
			get
			{
				return _mailProtectionMode;
			}

			set
			{
				_mailProtectionMode = value;

				SettingChanged("MailProtectionMode");
			}
		}

		/// <summary>
		/// Returns or sets mail's action on infected files
		/// </summary>
		[EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { 
			"__av_mail_delete__",
			"__av_mail_quarantine__",
			"__av_mail_ignore_delete_attachment__",
			"__av_mail_ignore_quarantine_attachment__",
			"__av_mail_ignore_all__", 
		}, typeof(EMailAction), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_first_action_on_infected_file__")]
		[Rank(3)]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.NotBrowsable)]
		public EMailAction MailProtectionAction
		{
			get
			{
				return _mailProtectionAction;
			}

			set
			{
				_mailProtectionAction = value;
			}
		}

		/// <summary>
		/// Returns or sets antivirus mail subject
		/// </summary>
		[EnumDisplayControl(new object[] { }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { 
			"__av_simple__",
			"__av_detailed__"
		}, typeof(EMailSubjectInfected), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_mail_infected_subject__")]
		[Rank(4)]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.NotBrowsable)]
		public EMailSubjectInfected MailInfectedSubject
		{
			get
			{
				return _mailInfectedSubject;
			}

			set
			{
				_mailInfectedSubject = value;
			}
		}

		/// <summary>
		/// Returns or sets antispam protection
		/// </summary>
		[EnumDisplayControl(new object[] { StaticImageList.eImages.Enable, StaticImageList.eImages.Disable }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting),
			 typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_enable_antispam__")]
		[Rank(5)]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.NotBrowsable)]
		public eEnabledDisabledSetting AntiSpam
		{
			get
			{
				return _antiSpam;
			}

			set
			{
				_antiSpam = value;
			}
		}

		/// <summary>
		/// Returns or sets whether the subject of spam mails is marked
		/// </summary>
		[EnumDisplayControl(new object[] { StaticImageList.eImages.Enable, StaticImageList.eImages.Disable }, typeof(EnumDisplayControl), true,
			 false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting),
			 typeof(GenericEnumTypeConverter))]
		[LocalizableName("__av_mark_spam_subject__")]
		[Rank(6)]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.NotBrowsable)]
		public eEnabledDisabledSetting MarkSpamSubject
		{
			get
			{
				return _markSpamSubject;
			}

			set
			{
				_markSpamSubject = value;
			}
		}


		#endregion


		#region IIniConf Members

		/// <summary>
		/// Updates values in the antivirus INI file according to this class' values :
		/// * [POP3CONFIG]
		///		*		Activated = (0 or 1)  (mandatory)
		///		*		ActionMode = (0 or 1)  (mandatory)
		///		*		DesinfFlags = value  (mandatory)
		///		*		MarkingMode = (0 or 1)  (mandatory)
		///		*		AntiSpam = (0 or 1)  (optional)
		///		*		AntiSpamMarkSubject = (0 or 1)  (optional)
		/// </summary>
		/// <param name="conf">the INI configuration to fill</param>
		public void FillIniConfig(AntivirusIniConfig conf)
		{
			if (conf == null)
			{
				throw new ArgumentNullException("conf");
			}

			// Each enum is flattened to an INI digit here, so the enum members and these keys must
			// stay in step with what the agent reads under POP3CONFIG.
			conf.AddValue("POP3CONFIG", "Activated", MailProtection == eEnabledDisabledSetting.Enabled ? "1" : "0");
			// The mapping is inverted relative to the other flags: Automatic writes "0" and any
			// other mode writes "1".
			conf.AddValue("POP3CONFIG", "ActionMode", MailProtectionMode == EAutoInteractiveSetting.Automatic ? "0" : "1");
			// DesinfFlags is the raw numeric value of EMailAction, so reordering or renumbering
			// that enum changes what the agent receives. It is formatted with the invariant
			// culture so the digits never pick up locale-specific characters.
			conf.AddValue("POP3CONFIG", "DesinfFlags", ((int)MailProtectionAction).ToString(System.Globalization.CultureInfo.InvariantCulture));
			// Detailed writes "1"; every other subject setting writes "0".
			conf.AddValue("POP3CONFIG", "MarkingMode", MailInfectedSubject == EMailSubjectInfected.Detailed ? "1" : "0");
			conf.AddValue("POP3CONFIG", "AntiSpam", AntiSpam == eEnabledDisabledSetting.Enabled ? "1" : "0");
			conf.AddValue("POP3CONFIG", "AntiSpamMarkSubject", MarkSpamSubject == eEnabledDisabledSetting.Enabled ? "1" : "0");
		}

		#endregion

		/// <summary>
		/// This function should be called in order to notify all parent nodes of a change
		/// in this node. This function returns false when the change cannot be accepted.
		///   This function will trigger the detailled OnSettingChanged (with all parameters) 
		/// and the simple OnMemberChanged (with only information about the member changed).
		/// </summary>
		/// <param name="info">informations about the source of change </param>
		/// <returns>false if the change cannot be accepted</returns>
		protected bool SettingChanged(string info)
		{
			// A single args instance is passed to both handlers, so a Cancel set by the panel
			// handler is still visible to MemberChanged listeners and to the return value.
			MemberChangedEventArgs args = new MemberChangedEventArgs(info);

			// The panel hook runs before the public event; either may be null, and with no
			// handlers the change is always accepted.
			if (_NotifyCurrentPanel != null)
				_NotifyCurrentPanel(this, args);

			if (this.MemberChanged != null)
			{
				this.MemberChanged(this, args);
			}

			// The value has already been stored by the caller before this runs, so a returned
			// false does not roll the field back.
			return !args.Cancel;
		}


		/// <summary>
		/// This event will be triggered whenever a value is changed in the GUI
		/// </summary>
		public event MemberChangedEventHandler MemberChanged;

		private MemberChangedEventHandler _NotifyCurrentPanel;

		/// <summary>
		///  This event should be triggered by the child node when it is itself
		///  triggered its event.
		///	Should be set to null with the attribute Browsable(false),
		///	in order to respect the IRightManagement interface
		/// </summary>
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel { set { _NotifyCurrentPanel = value; } }

		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
		{
			// Properties are filled from the node before the base class processes it.
			XmlUtils.FillObjectFromXml(this, node);

			base.FromXml(node, ev);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The attribute names match the property names, which FillObjectFromXml relies on to
			// read them back.
			XmlUtils.WriteAttribute(this, "MailProtection", MailProtection, w);
			XmlUtils.WriteAttribute(this, "MailProtectionMode", MailProtectionMode, w);
			XmlUtils.WriteAttribute(this, "MailProtectionAction", MailProtectionAction, w);
			XmlUtils.WriteAttribute(this, "MailInfectedSubject", MailInfectedSubject, w);
			XmlUtils.WriteAttribute(this, "AntiSpam", AntiSpam, w);
			XmlUtils.WriteAttribute(this, "MarkSpamSubject", MarkSpamSubject, w);
		}
	}
}
