/*
 * Defines a log monitoring plugin whose constructor sets its description, image and loading rank,
 * whose Create builds a LogMonitoringMainPanel before base creation, and whose Create and Destroy
 * show any exception in a popup instead of letting it propagate.
 */
using System;
using System.Text;
using DalsaVio.VelraBex.Interfaces;
using System.Resources;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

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
			ImageId = DalsaVio._Controls.StaticImageList.eImages.syslog;
			LoadingRank = 2;
		}//InitializeComponent

		public override void Create()
		{
			try
			{
				_MainPanel = new LogMonitoringMainPanel();
				base.Create();
			}
			catch (Exception exc)
			{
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

		public override EPermission[] PermissionRequired
		{
			// Each read returns a new one-element array, so callers may change it without
			// affecting later reads.
			get { return new EPermission[] { EPermission.VIEW_CENTRAL_LOGS_API }; }
		}//PermissionRequired
	}
}//LogMonitoringCommandPanel
