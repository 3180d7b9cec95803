/*
 * Registers the role manager as an administration console plugin. The constructor sets its
 * description, image, loading rank and category, Create builds a RoleManagerMainPanel as its main
 * panel, and access requires the user-manager permission. Static helpers let role code tell fixed
 * system roles apart and compare a role name with the role of the signed-in SQL login, which is
 * looked up once when the class is initialised.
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
using DalsaVio.VelraBex.Types.UserManagement;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class RoleManagerCommandPanel : VelraBexPlugin
    {
        #region Specific attributes

        #region static public values
        /// <summary>
        /// Names listed here count as system roles for IsSystemRole, and the comparison is exact
        /// and case-sensitive.
        /// </summary>
        public static readonly string[] SystemRoles = new string[] { "Administrator", "Public" };
        /// <summary>
        /// Computed once at type initialisation by getCurrentUserRole and never refreshed, so later
        /// role changes are not seen here.
        /// </summary>
        public static readonly SKUserRole CurrentUserRole = getCurrentUserRole();

        /// <summary>
        /// Loads all users over the core database connection and returns the role of the first user
        /// whose Name equals the current SQL login; it returns null when the list is null or no
        /// name matches.
        /// </summary>
        private static SKUserRole getCurrentUserRole()
        {
            UserCollection users = StoredProcedures.GetUsers(Core.Instance.DatabaseConnection);

            if (users == null)
                return null;

            foreach (User usr in users)
            {
                if (usr.Name == Core.Instance.CurrentSqlLogin)
                    return usr.Role;
            }

            return null;
        }


        #endregion

        #region static public methods
        public static bool IsSystemRole(string roleName)
        {
    
            bool IsSys = false;

            foreach(string rName in SystemRoles)
            {
                if(roleName == rName)
                {
                    IsSys = true;
                    break;
                }
            }

            return IsSys;
        }

        /// <summary>
        /// A null current role makes every name count as the current user's role, so when the login
        /// was not found any role name returns true.
        /// </summary>
        public static bool IsCurrentUsersRole(string rolename)
        {
            return CurrentUserRole == null || rolename == CurrentUserRole.Name;
        }
        #endregion
        #endregion

        private RoleManagerMainPanel _RoleMainPanel
        {
            get
            {
			    // The as cast yields null instead of throwing when MainPanel is unset or of
			    // another type.
			    return MainPanel as RoleManagerMainPanel;
            }
        }

        public RoleManagerCommandPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Closing is decided by the role main panel, so MainPanel must hold a RoleManagerMainPanel
        /// when this is asked.
        /// </summary>
        public override bool CanClose()
        {
            return _RoleMainPanel.CanClose();
        }

        private void InitializeComponent()
        {
            ResourceManager rm = new ResourceManager(typeof(RoleManagerCommandPanel));
            base.PluginDescription = Messages.GetString("Role Manager");
            base.Image = Shared.rights_role_manager;
            LoadingRank = 14;
            PluginCategory = Messages.GetString("__g_desc_console_administration__");
        }

        public override void Create()
        {
            try
            {
                // The panel is assigned before base.Create runs; on any exception MainPanel is
                // reset to null and the error goes to the logger in message-box mode.
                MainPanel = new RoleManagerMainPanel();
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
                // A new array is built on each read, so a caller may change it without affecting
                // later reads.
                return new EPermission[] { EPermission.PROTECTED_CONSOLE_USER_MANAGER_ACCESS};
            }
        }
    }
}
