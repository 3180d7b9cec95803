/*
 * Registers the user manager as an administration console plugin. The constructor sets its
 * description, image, loading rank 13 and category, and Create installs a UserManagerMainPanel as
 * the main panel before calling the base. If building the panel throws, MainPanel is cleared and
 * the exception goes to the logger in message-box mode. Opening it needs the user-manager access
 * permission, which is returned in a fresh array each time.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Resources;

using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class UserManagerCommandPanel : VelraBexPlugin
    {
        public UserManagerCommandPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        private void InitializeComponent()
        {
            ResourceManager rm = new ResourceManager(typeof(UserManagerCommandPanel));
            base.PluginDescription = Messages.GetString("User Manager");
            base.Image = Shared.rights_administrators;
            LoadingRank = 13;
            PluginCategory = Messages.GetString("__g_desc_console_administration__");
        }

        public override void Create()
        {
            try
            {
                MainPanel = new UserManagerMainPanel();
                base.Create();
            }
            catch (Exception ex_UserManagerCommandPanel)
            {
                MainPanel = null;

                Logger.Instance.ShowException(ex_UserManagerCommandPanel, Logger.eLogMode.MessageBox);
            }
        }


        public override EPermission[] PermissionRequired
        {
            get
            {
                return new EPermission[] { EPermission.PROTECTED_CONSOLE_USER_MANAGER_ACCESS};
            }
        }
    }
}
