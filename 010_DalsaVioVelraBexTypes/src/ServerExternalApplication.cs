using System;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Server configuration containing external details attributes
	/// </summary>
	public class ServerExternalApplication : DalsavioObject, INotifyMemberChanged
	{
		/// <summary>
		/// private attributes
		/// </summary>
		private eExternalLogging _ExternalLogging;
		/// <summary>
		/// ExternalLogging state
		/// </summary>
		[Rank(0)]
		[LocalizableName("__label_external_application_enable__")]
		[LocalizableEnumTypeConverter(new string[] { "none", "Syslog", "SMTP", }, typeof(eExternalLogging), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(null, typeof(eExternalLogging))]
		public eExternalLogging ExternalLogging
		{
			get { return _ExternalLogging; }
			set
			{
				_ExternalLogging = value;
				// The value is stored before listeners are told, and the result of SettingChanged
				// is discarded. A listener setting Cancel does not undo the change.
				SettingChanged("__label_external_application_enable__");
			}
		}

		private eLocal _LocalReporting = eLocal.en;

		[Rank(1)]
		[LocalizableName("Reporting language")]
		[LocalizableEnumTypeConverter(new string[] { "Deutsch", "English", "Español", "Français", "Português (do Brasil)" }, typeof(eLocal), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(null, typeof(eLocal))]
		public eLocal LocalReporting
		{
			get { return _LocalReporting; }
			set { _LocalReporting = value; }
		}
		/// <summary>
		/// Generic constructor
		/// </summary>
		public ServerExternalApplication()
		{
			// This replaces the eLocal.en field initializer with the application default.
			_LocalReporting = jalviLiaization.DefaultLocalization;
		}
		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="from"></param>
		public ServerExternalApplication(ServerExternalApplication from)
		{
			_ExternalLogging = from._ExternalLogging;
			_LocalReporting = from._LocalReporting;
		}
		/// <summary>
		/// Make part of xml current panel file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="w"></param>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "LocalReporting", LocalReporting, w);
			XmlUtils.WriteAttribute(this, "ExternalLogging", ExternalLogging, w);
		}
		/// <summary>
		/// Make legacy xml
		/// </summary>
		/// <param name="w"></param>
		public void ToConfXml(XmlTextWriter w)
		{
			w.WriteStartElement("extern");
			{
				// The three-state enum becomes two flags. none writes both as 0, and at most one
				// of them is ever 1.
				w.WriteAttributeString("status", ExternalLogging == eExternalLogging.syslog ? "1" : "0");
				w.WriteAttributeString("smtp", ExternalLogging == eExternalLogging.smtp ? "1" : "0");
				// Underscores in the enum name become hyphens, so a member named pt_BR would be
				// written as pt-BR.
				w.WriteAttributeString("lang", LocalReporting.ToString().Replace("_", "-")); 
			}
			w.WriteEndElement();
		}
		/// <summary>
		/// Fire a memberChanged "event"
		/// </summary>
		/// <param name="info">the modified member</param>
		/// <returns>member can be changed</returns>
		private bool SettingChanged(string info)
		{
			MemberChangedEventArgs args = new MemberChangedEventArgs(info);

			// The panel callback runs before the public event. Both get the same args, so either
			// can set Cancel.
			if (_NotifyCurrentPanel != null)
			{
				_NotifyCurrentPanel(this, args);
			}
			if (MemberChanged != null)
			{
				MemberChanged(this, args);
			}
			// This returns true unless some handler set Cancel.
			return !args.Cancel;
		}
		/// <summary>
		/// providing INotifyMemberChanged compliancy
		/// </summary>
		public event MemberChangedEventHandler MemberChanged;
		private MemberChangedEventHandler _NotifyCurrentPanel;
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel { set { _NotifyCurrentPanel = value; } }
	}
}
