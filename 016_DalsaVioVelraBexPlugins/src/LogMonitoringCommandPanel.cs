using System;
using System.Text;
using DalsaVio.VelraBex._Types;
using System.Resources;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class LogMonitoringCommandPanel : VelraBexPlugin
	{
		public LogMonitoringCommandPanel()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ResourceManager rm = new ResourceManager(typeof(LogMonitoringCommandPanel));
			Description = Messages.GetString("Log Monitoring");
			ImageIndex = 114;
			LoadingRank = 2;
		}//InitializeComponent

		public override void Create()
		{
			try
			{
				// The main panel must be assigned before base.Create(), which presumably uses
				// _MainPanel; reversing the order would create the section without its panel.
				_MainPanel = new LogMonitoringMainPanel();
				base.Create();
			}
			catch (Exception exc)
			{
				// Failures are shown in a popup rather than rethrown, so one failing plugin does
				// not stop the console from loading.
				Logger.Instance.ShowException(exc, Logger.eLogMode.PopupBox);
			}
		}//Create
		public override void Destroy()
		{
			try
			{
				base.Destroy();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.PopupBox);
			}
		}//Destroy

		public override ePermissions[] PermissionRequired
		{
			// A new array is returned on each get, so callers cannot alter the required
			// permissions.
			get { return new ePermissions[] { ePermissions.READ }; }
		}//PermissionRequired
	}
}//LogMonitoringCommandPanel
