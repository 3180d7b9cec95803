/*
 * Hosts four tabs for one internal directory: policy links, servers, agent group order and the
 * group matching simulation. Setting Controller looks up the directory by the controller's current
 * GUID and hands the controller to every tab. The links and servers tabs both target the
 * directory's default agent group.
 */
using DalsaVio._Controls;

using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    public partial class InternalDirectoryMainPanel : SkyUserControl
    {
        public InternalDirectoryMainPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            // The tab captions replace the designer's "##" placeholders with localized texts.
            this.tabPage_Policies.Text = _Localization.Messages.GetString("__g_gpo_links__", true);
            this.tabPage_Servers.Text = _Localization.Messages.GetString("__g_servers__", true);
            this.tabPage_GroupOrder.Text = _Localization.Messages.GetString("__g_agent_groups_order__", true);
            this.tabPage_GroupMatching.Text = _Localization.Messages.GetString("__g_agent_groups_simulation__", true);

            // init permission of the panel
            directoryGpoLinksMainPanel.CurrentPermissions = DalsaVio.VelraBex.Core.Instance.Permissions;

            // init permission of servers tab
            internalDirectoryServersPanel.CurrentPermissions = directoryGpoLinksMainPanel.CurrentPermissions;
        }

        public InternalDirectoryController Controller
        {
            set
            {
                // The directory is fetched through the service by GUID, and value must not be
                // null. The group matching tab separately requires value.Current and throws
                // ArgumentNullException when it is null.
                SKInternalDirectory directory = Services.InternalDirectory.GetInternalDirectory(value.CurrentDirectoryGuid);
                this.directoryGpoLinksMainPanel.Controller = value;
                this.directoryGpoLinksMainPanel.LinksTarget = directory.DefaultAgentGroup;

                this.internalDirectoryOrderPanel1.Controller = value;
                this.internalDirectoryGroupMatching1.Controller = value;

                // initialize servers tab
                this.internalDirectoryServersPanel.Controller = value;
                this.internalDirectoryServersPanel.ServerTarget = directory.DefaultAgentGroup;
            }
        }

    }
}
