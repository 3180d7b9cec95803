/*
 * Registers the agent monitoring screen as a plugin. The constructor sets its description, icon,
 * loading rank 5 and category. Create builds the main panel, and Destroy hands teardown to that
 * panel before the base class runs.
 */
using System;
using System.Resources;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex.Interfaces;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager;
using DalsaVio._Resources;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class AgentMonitoringCommandPanel : VelraBexPlugin
	{
		public AgentMonitoringCommandPanel()
		{
			InitializeComponent();
		}

		#region Plugin Interface
		override public void Create()
		{
			try
			{
                // MainPanel is assigned before base.Create, which the existing comment says must
                // be called.
                MainPanel = new AgentMonitoringMainPanel();

				// must be call
				base.Create();
			}
			catch (System.Exception e)
			{
				// On failure MainPanel is reset to null, so a partly built panel is not kept.
				MainPanel = null;
				Logger.Instance.ShowException(e, Logger.eLogMode.Message, false);
			}
		}

		override public void Destroy()
		{
			try
			{
                (MainPanel as AgentMonitoringMainPanel).Destroy();
				base.Destroy();
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Message, false);
			}
		}
		#endregion

		#region Designer Requirement
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(AgentMonitoringCommandPanel));
			PluginDescription = Messages.GetString("Agent Monitoring", true);
			Image = Shared.monitoring_agent_monitor;
			LoadingRank = 5;
			PluginCategory = Messages.GetString("__g_desc_monitoring__", true);
		}
		#endregion

		#region Property

		public override DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission[] PermissionRequired
		{
			get
			{
				// Access needs only the monitoring screen setting permission.
				return new DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission[] { 
                    DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.SETTING_MONITORING_SCREEN
				};
			}
		}
		#endregion
	}
}
