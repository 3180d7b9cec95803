/*
 * Registers the event viewer as a console administration plugin with its label, icon, loading rank
 * and category. Create builds an AdminLogMainPanel, Destroy tears it down, and the plugin requires
 * the Admin_event permission.
 */
using System;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils; using DalsaVio.VelraBex.Interfaces;
using DalsaVio._Localization; using DalsaVio._Resources;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins
{
  public sealed class AdminLogCommandPanel : VelraBexPlugin
  {
    public AdminLogCommandPanel()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      PluginDescription = Messages.GetString("Event viewer", true);
      Image = Shared.monitoring_event_viewer; LoadingRank = 15;
      PluginCategory = Messages.GetString(@"__g_desc_console_administration__", true);
    }

    public override void Create()
    {
      try
      {
        // The panel must exist before base.Create runs; if either step throws, MainPanel is reset
        // to null and the error is shown instead of propagating.
        base.MainPanel = new AdminLogMainPanel();
        base.Create();
      }
      catch (Exception ex)
      {
        base.MainPanel = null;
        Logger.Instance.ShowException(ex);
      }
    }

    public override void Destroy()
    {
      try
      {
        AdminLogMainPanel adminLogMainPanel = base.MainPanel as AdminLogMainPanel;
        if (adminLogMainPanel != null) adminLogMainPanel.Destroy();
        base.Destroy();
      }
      catch (Exception ex)
      {
        Logger.Instance.ShowException(ex);
      }
    }

    public override EPermission[] PermissionRequired { get { return new EPermission[] { EPermission.Admin_event }; } }
  }
}
