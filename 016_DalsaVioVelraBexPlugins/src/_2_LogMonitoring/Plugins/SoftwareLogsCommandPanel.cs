/*
 * Registers the software log view as a monitoring plugin. Its description fills a shared localized
 * name pattern with another localized string. Create installs a SoftwareLogMonitoringPanel as the
 * main panel and Destroy disposes it. Exceptions from either call are caught and logged in Ignore
 * mode instead of propagating.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

using DalsaVio._Utils;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Plugins
{
    public sealed class SoftwareLogsCommandPanel : VelraBexPlugin
    {
        public SoftwareLogsCommandPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareLogsCommandPanel));
            PluginDescription = DalsaVio._Localization.Messages.FormatString("__Logs_plugin_name_", new object[] { DalsaVio._Localization.Messages.GetString("__g_rbutton_softwareevent__", true) });
            this.Image = Shared.monitoring_software_log;
            this.LoadingRank = 6;
            PluginCategory = DalsaVio._Localization.Messages.GetString("__g_desc_monitoring__", true);
        }

        public override void Create()
        {
            try
            {
                this.MainPanel = new SoftwareLogMonitoringPanel();
                base.Create();
            }
            catch (Exception e)
            {
                // If the panel constructor or base.Create fails, no half-built main panel is left
                // behind.
                this.MainPanel = null;
                Logger.Instance.ShowException(e, Logger.eLogMode.Ignore, false);
            }
        }

        public override void Destroy()
        {
            try
            {
                ((SoftwareLogMonitoringPanel)this.MainPanel).Dispose();
                // Skipped if disposing the panel throws, because control jumps straight to the
                // logging handler.
                base.Destroy();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Ignore, false);
            }
        }

        public override EPermission[] PermissionRequired
        {
            get
            {
                // A fresh one-element array is built on every access.
                return new EPermission[] { EPermission.VIEW_CENTRAL_LOGS_API };
            }
        }
    }
}
