/*
 * Registers the reporting screen as a host plugin, giving it a localized description, a shared
 * icon, loading rank 10 and the localized monitoring category. The main panel is built only when
 * the host calls Create.
 */
using System;
using System.Drawing;

using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Controls.Winform;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using WinInterfaces = DalsaVio.VelraBex._Interfaces;
using WinTypes = DalsaVio.VelraBex._Types;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Reporting
{
    public class ReportingCommandPanel : VelraBexPlugin
    {
          public ReportingCommandPanel()
        {
            base.PluginDescription = Messages.GetString("Reporting", true);

            base.Image = _Resources.Shared.monitoring_reporting;
            base.LoadingRank = 10;
            base.PluginCategory = Messages.GetString("__g_desc_monitoring__", true);
        }

        public override void Create()
        {
            try
            {
                // The panel must be assigned before base.Create runs. If building it fails,
                // MainPanel is set back to null and the error is logged instead of rethrown.
                base.MainPanel = new ReportingMainPanelV2();
                base.Create();
            }
            catch (Exception e)
            {
                base.MainPanel = null;
                Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
            }
        }

        public override Types.CommonConfiguration.Enums.EPermission[] PermissionRequired
        {
            get
            {
                // Returns a one-element array that holds the enum's default (zero) value.
                return new Types.CommonConfiguration.Enums.EPermission[1];
            }
        }
    }
}
