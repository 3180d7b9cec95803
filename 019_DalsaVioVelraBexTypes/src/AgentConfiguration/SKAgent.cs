/*
 * Represents an agent configuration policy object that owns three parts: the agent settings
 * module, the web access settings and the learning settings. The constructor creates them and
 * passes this agent to the two parts that send change notifications. SettingChanged forwards those
 * notifications to the handler set in NotifyCurrentPanel. UpdateBrowsableAttrib decides from the
 * current switches which dependent properties are visible. XML reading and writing handle this
 * object's own values first and then hand the same node or writer to each part.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.ServerConfiguration;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
    [ImageName("policy_settings_policies")]
	public class SKAgent : SKGpo, INotifyMemberChanged, IDynamicBrowsable
	{
		AgentWebAccessConfiguration _hotspotConfiguration;
		AgentLearningConfiguration _learningConfiguration;		
		AgentConfigurationModule _agentConfigurationModule;

        /// <summary>
        /// Static, so it is shared by all agents; AgentConfigurationModule writes it as its
        /// Organization attribute.
        /// </summary>
        public static Guid OrganizationGuid { get; set; }

		MemberChangedEventHandler _notifyCurrentPanel;
        [Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel { get { return _notifyCurrentPanel; } set { _notifyCurrentPanel = value; } }

        /// <summary>
        /// Label is the localized Configuration text, a colon and the name; for an agent named
        /// Default it reads Configuration: Default.
        /// </summary>
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public string Label { get { return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Messages.GetString("Configuration", true), Name); } }

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		new public static string DBType { get { return "C"; } }

		[LocalizableCategory("Agent Configuration", 1, "policy_settings_dynamic_settings"),
		Rank(1)]
		public virtual AgentConfigurationModule AgentConfigurationModule
		{
			get { return _agentConfigurationModule; }
			set { _agentConfigurationModule = value; }
		}

		ElGamalValues _elGamalValues;

		[LocalizableCategory("__g_desc_webacces__", 2, "generic_network_wifi_access_point"),
		Rank(2)]
		public AgentWebAccessConfiguration HotspotConfiguration
		{
			get { return _hotspotConfiguration; }
			set { _hotspotConfiguration = value; }
		}

		public AgentLearningConfiguration LearningConfiguration
		{
			get { return _learningConfiguration; }
			set { _learningConfiguration = value; }
		}

		#region ISKGPO Members

		public override GpoType GpoType
		{
			get
			{
				return GpoType.AgentConfiguration;
			}
		}
		#endregion

		public void SettingChanged(string info)
		{
			var eventArgs = new MemberChangedEventArgs(info);
			// Does nothing when no handler is attached.
			if (_notifyCurrentPanel != null)
				_notifyCurrentPanel(this, eventArgs);
		}

		public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
		{
			if ((sender == null) || (e == null))
				return;

			var module = sender as AgentConfigurationModule;

			// SSMonState is visible unless the module's automatic launch is Off.
			if ((module != null) && e.Name.Equals("SSMonState"))
			{
				if (module.SSMonAutomaticLaunch == EOnOff.Off)
				{
					e.Browsable = false;
					return;
				}
				e.Browsable = true;
				return;
			}
			// For a web access sender the answer depends only on this agent's own WebAccess value,
			// whichever property is asked about; any other sender or property leaves e.Browsable
			// untouched.
			if (sender is AgentWebAccessConfiguration)
			{
				if (_hotspotConfiguration.WebAccess == EOnOff.Off)
				{
					e.Browsable = false; 
					return;
				}
				e.Browsable = true;
			}
		}

		public override SKGpo CreateGpoFromDatabaseInformation()
		{
			var newAgent = new SKAgent();
			// The copy starts from this agent's values and is then overlaid with the stored
			// database data; the MD5 is updated last so that it covers the loaded contents.
			newAgent.Clone(this);

			XmlUtils.LoadConfiguration(newAgent, GetDatabaseData(), null);
			newAgent.UpdateMD5();
			return newAgent;
		}

		public SKAgent()
		{
            // Parts that call SettingChanged receive this agent.
            _hotspotConfiguration = new AgentWebAccessConfiguration(this);
			_learningConfiguration = new AgentLearningConfiguration();			
			_agentConfigurationModule = new AgentConfigurationModule(this);

			_elGamalValues = new ElGamalValues();
		}

		#region IAgentExportable
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// This agent's own values are filled first, then each part reads from the same node.
			XmlUtils.FillObjectFromXml(this, node);
		    XmlUtils.CallFromXmlFor(AgentConfigurationModule, node);
		    XmlUtils.CallFromXmlFor(LearningConfiguration, node);
			XmlUtils.CallFromXmlFor(HotspotConfiguration, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{  
			XmlUtils.WriteAttribute(this, "Version", Version.ToString(DateTimeFormatInfo.InvariantInfo), w);
			// Date is the local date at the moment of writing, not a stored value.
			XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);

			// Parts are written after all attributes, since an XmlTextWriter takes attributes only
			// before element content.
			LearningConfiguration.ToXml(w);
			
			HotspotConfiguration.ToXml(w);
			AgentConfigurationModule.ToXml(w);

			_elGamalValues.ToXml(w);
		}
		#endregion
	}
}
