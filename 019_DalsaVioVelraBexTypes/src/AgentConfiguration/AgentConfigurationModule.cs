/*
 * Holds the agent-wide settings shown in the module's dynamic settings pane and turns them into
 * XML attributes. It is built by its owning SKAgent. The agent's SettingChanged is called when the
 * notification launch switch changes, and the agent's LearningConfiguration actually stores the
 * StopAgent value. Turning SSMonAutomaticLaunch off also forces SSMonState off, and
 * SKAgent.UpdateBrowsableAttrib hides SSMonState while the launch switch is off. FromXml fills the
 * properties and the two rule objects from one node. ToXmlCallBack writes the settings, fixed
 * connection values read from SKMaster and SKServer, and then the two rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Schema;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.ServerConfiguration;
using Type = System.Type;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	public class AgentConfigurationModule : SKObject
	{
		/// <summary>
		/// Browsable parameters in module dynamic settings pane
		/// </summary>

		// Organization
		[Browsable(false)]
		public Guid Organization { get; set; }

		// SS_moncontrol enable
		private EOnOff _ssMonState = EOnOff.On;
		/// <summary>
		/// Owning agent passed to the constructor; it is used to raise change notifications and as
		/// the storage behind StopAgent.
		/// </summary>
		readonly SKAgent _currentAgent;

		EOnOff _ssMonAutomaticLaunch;

 		[LocalizableName("__label_ssMonAutomaticLaunch__"),
 		Rank(1),
		EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }),
		LocalizableEnumTypeConverter(new[] { "__enum_trust_enabled__", "__enum_trust_disabled__" })]
		public EOnOff SSMonAutomaticLaunch
		{
			get { return _ssMonAutomaticLaunch; }
			set
			{
				// The new value is stored before any notification is raised, so a listener that
				// reads the property back sees the new value.
				_ssMonAutomaticLaunch = value;
				_currentAgent.SettingChanged("__label_ssMonAutomaticLaunch__");

				// Switching to Off also forces SSMonState off and reports that change under its
				// display name; switching back to On leaves SSMonState as it is.
				if (value == EOnOff.Off)
				{
					SSMonState = EOnOff.Off;
					_currentAgent.SettingChanged("Notification (Pop-up)");
				}
			}
		}

		// GUI enable
		[LocalizableName("Notification (Pop-up)"),
		Rank(2),
		EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }),
		LocalizableEnumTypeConverter(new[] { "__enum_trust_enabled__", "__enum_trust_disabled__" })]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
		public EOnOff SSMonState
		{
			// Setting this raises no notification, unlike SSMonAutomaticLaunch, whose Off value
			// also overwrites it.
			set { _ssMonState = value; }
			get { return _ssMonState; }
		}


		// Agent lock-down
		EAgentMode _AgentMode;

		[EnumDisplayControl(new string[] { }),
		LocalizableEnumTypeConverter(new[] { "Normal", "Warning", "Standby" }),
		LocalizableName("Agent Protection Mode"),
		Rank(3)]
		public EAgentMode AgentMode
		{
			get { return _AgentMode; }

			set { _AgentMode = value; }

		}

		// Language
		ELocale _localSsMon = ELocale.EN;

		[Rank(4),
		LocalizableName("Reporting Interface Agent Language"),
		LocalizableEnumTypeConverter(new[] { "Deutsch", "English", "Español", "Français", "Português (do Brasil)" }, typeof(ELocale), typeof(ELocaleTypeConverter)),
		EnumDisplayControl]
		public ELocale LocalSSMon
		{
			get { return _localSsMon; }

			set { _localSsMon = value; }

		}

		// Stop agent allowed
		[EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }),
		LocalizableEnumTypeConverter(new[] { "allowed", "denied" }),
		LocalizableName("Allow stop agent"),
		Rank(5)]
		public EOnOff StopAgent
		{
			// There is no field here: reads and writes go to the agent's LearningConfiguration,
			// which serializes the value, so this module's own XML output does not include it.
			get { return _currentAgent.LearningConfiguration.StopAgent; }

			set { _currentAgent.LearningConfiguration.StopAgent = value; }
		}


		// LID4
		RuleLid0 _Lid4Rid0 = new RuleLid0();

		[LocalizableName("__label_dropridzero__"),
		Rank(6),
		TypeConverter(typeof(RuleLidTypeConverter)),
		Editor(typeof(RuleLidTypeEditor), typeof(UITypeEditor))]
		public RuleLid0 Lid4Rid0
		{
			get { return _Lid4Rid0; }
			set { _Lid4Rid0 = value; }
		}

		RuleLidff _Lid4RidFF = new RuleLidff();

		[LocalizableName("__label_dropridff__"),
		TypeConverter(typeof(RuleLidTypeConverter)),
		Editor(typeof(RuleLidTypeEditor), typeof(UITypeEditor)),
		Rank(7)]
		public RuleLidff Lid4RidFF
		{
			get { return _Lid4RidFF; }
			set { _Lid4RidFF = value; }
		}

		readonly int _canListenOnSecurePort;

		/// <summary>
		/// Constructor. Sets default values for browsable parameters
		/// </summary>
		public AgentConfigurationModule(SKAgent agent)
		{
			_currentAgent = agent;

			// Every output of Lid4Rid0 starts disabled; Lid4RidFF keeps whatever defaults its own
			// constructor gives it.
			_Lid4Rid0.ToDatabase = ELidState.Disabled;
			_Lid4Rid0.ToSyslog = ELidState.Disabled;
			_Lid4Rid0.ToSmtp = ELidState.Disabled;
			_Lid4Rid0.ToPopup = ELidState.Disabled;
			_Lid4Rid0.ToFile = ELidState.Disabled;

			// Replaces the EN initializer with JalviLiaization.DefaultLocalization.
			_localSsMon = JalviLiaization.DefaultLocalization;
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// A null node leaves every current value unchanged.
			if (node == null)
				return;

			// Plain properties are filled first, then each rule object reads its own data from the
			// same node.
			XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(Lid4Rid0, node);
            XmlUtils.CallFromXmlFor(Lid4RidFF, node);
		}

		/// <summary>
		/// Fixed values are written verbatim as attributes in every output; nothing in this class
		/// changes them.
		/// </summary>
		const string _modCertUrl = "/ssl/cgi";
		const string _modCertCycle = "5";
		const string _modCertReconnectTime1 = "60";
		const string _modCertReconnectTime2 = "120";


		public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
			// The locale is written in the form returned by ELocaleWriter.FromEnumToIso639, the
			// same conversion used for ResourceLanguages below.
			XmlUtils.WriteAttribute(this, "LocalSSMon", ELocaleWriter.FromEnumToIso639(LocalSSMon), w);

			// GUI enable
			XmlUtils.WriteAttribute(this, "SSMonState", SSMonState.ToString(), w);
			// Each Int attribute stores 1 minus the enum's underlying value, so an underlying 0 is
			// written as 1 and an underlying 1 as 0; numbers use the invariant culture.
			XmlUtils.WriteAttribute(this, "SSMonStateInt", (1 - (int)SSMonState).ToString(CultureInfo.InvariantCulture), w);
			// Automatic launch of notification 
			XmlUtils.WriteAttribute(this, "SSMonAutomaticLaunch", SSMonAutomaticLaunch.ToString(), w);
			XmlUtils.WriteAttribute(this, "SSMonAutomaticLaunchInt", (1 - (int)SSMonAutomaticLaunch).ToString(CultureInfo.InvariantCulture), w);

			// Agent Protection Mode
			XmlUtils.WriteAttribute(this, "AgentMode", AgentMode, w);
			// AgentModeInt, unlike the two Int attributes above, is the underlying value itself.
			XmlUtils.WriteAttribute(this, "AgentModeInt", ((int)AgentMode).ToString(CultureInfo.InvariantCulture), w);

		    // The organization comes from the static SKAgent.OrganizationGuid, not from this
		    // instance's Organization property; format D gives 32 hex digits in hyphenated groups.
		    XmlUtils.WriteAttribute(this, "Organization", SKAgent.OrganizationGuid.ToString("D"), w);

		    XmlUtils.WriteAttribute(this, "modCertUrl", _modCertUrl, w);
		    XmlUtils.WriteAttribute(this, "modCertCycle", _modCertCycle, w);
		    XmlUtils.WriteAttribute(this, "modCertReconnectTime1", _modCertReconnectTime1, w);
		    XmlUtils.WriteAttribute(this, "modCertReconnectTime2", _modCertReconnectTime2, w);

	    	var resourceLanguages = new StringBuilder();
			// Every ELocale value is appended with a trailing semicolon: with three values a, b
			// and c the builder holds a;b;c; and the Remove call below cuts it to a;b;c.
			foreach(ELocale language in Enum.GetValues(typeof(ELocale)))
	    	{
				resourceLanguages.Append(ELocaleWriter.FromEnumToIso639(language));
				resourceLanguages.Append(";");
	    	}
			//remove trailing semi column
			resourceLanguages.Remove(resourceLanguages.Length-1, 1);
			XmlUtils.WriteAttribute(this, "ResourceLanguages", resourceLanguages.ToString(), w);

			// Connection limits and port numbers are read from static SKMaster and SKServer
			// members at write time, not from this object.
			XmlUtils.WriteAttribute(this, "MaxConnectionsPerIp", SKMaster.MaxConnectionsPerIP.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "ListenerTimeout", SKMaster.ListenerTimeout.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "AcceptTimeout", SKMaster.AcceptTimeout.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "DispatchThreadCount", SKMaster.DispatchThreadCount.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "UnsecurePort", SKServer.DefaultUnsecuredPort.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "SecuredPort", SKServer.DefaultSecuredPort.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "SecuredPortLogs", SKServer.DefaultSecuredPortLogs.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "CanListenOnSecurePort", _canListenOnSecurePort.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "ClientCount", SKMaster.ClientCount.ToString(CultureInfo.InvariantCulture), w);

			// The rules are written after all attributes, since an XmlTextWriter accepts
			// attributes for an element only before any of its content.
			Lid4Rid0.ToXml(w);
			Lid4RidFF.ToXml(w);
		}
	}
}
