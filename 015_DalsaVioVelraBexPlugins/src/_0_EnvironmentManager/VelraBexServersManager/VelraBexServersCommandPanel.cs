/*
 * Plugin entry for the servers view of the environment manager: it sets its description, image and
 * category, builds a hidden servers panel on Create, and offers the add, remove, check-out,
 * check-in and undo operations that panel calls back into. Each of these operations first checks
 * the current user's server-configuration permission, then the server's database state, and hands
 * persistence to the Server and MasterLink services. Removal and check-in can also delete the
 * master links tied to a server, which needs a separate master-link edit permission and a user
 * confirmation. Closing or sending is blocked while servers in the current environment stay
 * checked out, unless the user agrees to check them all in.
 */
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.ServersObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.VelraBexServersManager
{
    public class VelraBexServersCommandPanel : VelraBexPlugin
    {
        /// <summary>
        /// Hides the base member and reads permissions from the Core singleton on every access, so
        /// each check below sees the permissions current at call time.
        /// </summary>
        public new Types.UserManagement.Permissions.PermissionCollection CurrentPermissions => Core.Instance.Permissions;

        public VelraBexServersCommandPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets only the plugin metadata shown in the environment manager; LoadingRank 0 is the
        /// rank used when plugins are loaded.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(AgentMonitoringCommandPanel));

            this.PluginDescription = Messages.GetString("__g_servers__");
            this.Image = Shared.environment_ses_servers;
            this.LoadingRank = 0;
            this.PluginCategory = Messages.GetString("__g_desc_environmentmanager__");
        }

        public override void Create()
        {
            try
            {
                // The panel is given this command panel so its actions can call the public
                // operations below; it stays hidden until the host shows it.
                this.MainPanel = new VelraBexServersPanel(this);
                this.MainPanel.Hide();
                // Server resource state is checked and notified before base.Create runs, so that
                // runs only if panel construction and this check succeed.
                Server.CheckAndNotifyServersResourcesState();
                base.Create();
            }
            catch (Exception exc)
            {
                // A failed Create leaves MainPanel null and only shows the exception, so the host
                // must cope with a plugin that has no panel.
                this.MainPanel = null;
                Logger.Instance.ShowException(exc, Logger.eLogMode.Show);
            }
        }

        /// <summary>
        /// Disposes the servers panel before base.Destroy; any exception is shown to the user and
        /// not rethrown.
        /// </summary>
        public override void Destroy()
        {
            try
            {
                (this.MainPanel as VelraBexServersPanel).Dispose();
                base.Destroy();
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.Show);
            }
        }

        #region IVelraBexSaveable Members

        /// <summary>
        /// Sending follows the same rule as closing: it may proceed only once no server stays
        /// checked out.
        /// </summary>
        public override bool CanSend()
        {
            return CanClose();
        }

        public override bool CanClose()
        {
            // Copies the checked-out servers of the current environment into a list; an empty list
            // lets the close go ahead with no prompt.
            List<SKServerObject> serversCheckedOut = new List<SKServerObject>(Server.GetList(Core.Instance.CurrentEnvironment, EDBState.CheckedOut));
            if (serversCheckedOut.Count == 0)
            {
                return true;
            }

            // Example: with two servers checked out, answering No returns false and checks nothing
            // in; answering Yes checks both in with one service call.
            if (MessageBoxes.ShowQuestionYesNo(null, "__g_checked_out_servers_question__") != DialogResult.Yes)
            {
                return false;
            }

            if (!Server.Checkin(serversCheckedOut, true))
            {
                return false;
            }
            return true;
        }

        public override EPermission[] PermissionRequired => new EPermission[] { EPermission.GPO_WRITE };

        /// <summary>
        /// Loads the server list fresh from the database for the current environment on each call
        /// and wraps it for display.
        /// </summary>
        public ServerObjectsInformation DisplayDetails()
        {
            var serversList = Server.LoadServersFromDatabase(Core.Instance.CurrentEnvironment);
            ServerObjectsInformation optForRetry = new ServerObjectsInformation(serversList);
            if (optForRetry == null)
            {
                return null;
            }

            return optForRetry;
        }

        public void AddExternalServer(SKServerObject server)
        {
            // A null server and a missing server-configuration permission both end in the same
            // ArgumentNullException; a failed Create is only logged, never thrown.
            if (server == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)))
            {
                throw new ArgumentNullException(nameof(server));
            }
            if (!Server.Create(server, Core.Instance.CurrentEnvironment))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_external_servers_delete_failed__"), eMessageSeverity.error);
            }
        }

        /// <summary>
        /// Returns true only when the server and its master links were deleted; false covers
        /// missing permission, a locked server, the last primary, denied cascade permission, a
        /// cancelled prompt and service failures.
        /// </summary>
        public bool RemoveExternalServer(SKServerObject server)
        {
            if (server == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)))
            {
                return false;
            }
            if (server.DBState == EDBState.Locked)
            {
                return false;
            }

            if (!MasterLink.IsServerDeletable(server.Guid))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_master_link_cannot_delete_last_primary__"), eMessageSeverity.warning);
                return false;
            }

            List<MasterLinkDatabaseInfo> masterLinksToDelete = new List<MasterLinkDatabaseInfo>();

            // Master links are gathered only for a server whose database record carries a GPO
            // guid; for any other server the list stays empty and the generic prompt is used.
            if (server.DBGpoGuid != Guid.Empty)
            {
                if (!CanDeleteMasterLinksCascade(server, out masterLinksToDelete))
                {
                    return false;
                }
            }

            string msgQuestion = string.Empty;
            // Example: three links give the plural message formatted with 3, one link gives the
            // singular message, none gives the plain removal question.
            if (masterLinksToDelete.Count > 0)
            {
                if (masterLinksToDelete.Count == 1)
                {
                    msgQuestion = Messages.GetString("__g_delete_server_links_cascade__");
                }
                else if (masterLinksToDelete.Count > 1)
                {
                    msgQuestion = string.Format(Messages.GetString("__g_delete_server_links_cascade_plural__"), masterLinksToDelete.Count);
                }
            }
            else
            {
                msgQuestion = ("Remove selected item(s) ?");
            }

            // Cancelling returns false, so callers can tell a cancel from a completed delete.
            if (MessageBoxes.ShowQuestionOKCancel(null, msgQuestion) == DialogResult.OK)
            {
                // Links are deleted before the server, so a failed server delete returns false
                // after the links are already gone.
                if (!MasterLink.DeleteMasterLinksFromServer(server.Guid))
                {
                    return false;
                }

                if (!Server.Delete(server))
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__g_external_servers_delete_failed__"), eMessageSeverity.error);
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always assigns the out list, empty when the check fails early; returns false when the
        /// server is the last primary or when links exist and the user lacks master-link edit
        /// permission.
        /// </summary>
        private bool CanDeleteMasterLinksCascade(SKServerObject server, out List<MasterLinkDatabaseInfo> linksToDelete)
        {
            if (server == null)
            {
                throw new ArgumentNullException(nameof(server));
            }

            linksToDelete = new List<MasterLinkDatabaseInfo>();

            if (!MasterLink.IsServerDeletable(server.Guid))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_master_link_cannot_delete_last_primary__"), eMessageSeverity.warning);
                return false;
            }

            MasterLink.GetMasterLinkListFromServerGuid(server.Guid);

            linksToDelete = MasterLink.GetMasterLinkListFromServerGuid(server.Guid);

            // If the user hasnt the permission to remove masterlinks, then they cannot delete a cascaded server
            if (linksToDelete.Count > 0 && !CurrentPermissions.IsPermitted(EPermission.PERM_EDIT_MASTER_LINK))
            {
                string masterString = Messages.GetString("__g_delete_masterlinks_cascade_denied__");
                // The translated name of the missing permission fills the placeholder of the
                // denial message.
                var permTranslated = Messages.GetString(EPermission.PERM_EDIT_MASTER_LINK.ToString());
                Logger.Instance.LogUserMessage(string.Format(masterString, permTranslated), eMessageSeverity.error);
                return false;
            }

            return true;
        }

        public bool Checkout(SKServerObject server)
        {
            if (server == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)))
            {
                return false;
            }
            // Check-out is allowed from None or from CheckedOut; a locked server or any other
            // state returns false without calling the service.
            if (server.DBState != EDBState.None && server.DBState != EDBState.CheckedOut)
            {
                return false;
            }
            if (!Server.Checkout(server))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_external_server_checkout_failed__"), eMessageSeverity.error);
                return false;
            }
            return true;
        }

        public bool Checkin(SKServerObject server)
        {
            if (server == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)))
            {
                return false;
            }
            // Only a server that is checked out can be checked in.
            if (server.DBState != EDBState.CheckedOut)
            {
                return false;
            }

            string msgQuestion = "Remove selected item(s) ?";
            // If this server is standalone but has a database gponguid, then it will cascade a deletion on masterlinks
            if (server.GpoGuid == Guid.Empty && server.DBGpoGuid != Guid.Empty)
            {
                List<MasterLinkDatabaseInfo> masterLinksToDelete = new List<MasterLinkDatabaseInfo>();
                if (!CanDeleteMasterLinksCascade(server, out masterLinksToDelete))
                {
                    return false;
                }

                if (masterLinksToDelete.Count > 0)
                {
                    if (masterLinksToDelete.Count == 1)
                    {
                        msgQuestion = Messages.GetString("__g_delete_links_cascade__");
                    }
                    else if (masterLinksToDelete.Count > 1)
                    {
                        msgQuestion = string.Format(Messages.GetString("__g_delete_links_cascade_plural__"), masterLinksToDelete.Count);
                    }

                    if (MessageBoxes.ShowQuestionOKCancel(null, msgQuestion) != DialogResult.OK)
                    {
                        return false;
                    }
                    if (!MasterLink.DeleteMasterLinksFromServer(server.Guid))
                    {
                        return false;
                    }
                }
            }
            // Failure reports the service's own last error message and severity rather than a
            // fixed text.
            if (!Server.Checkin(server, true))
            {
                Logger.Instance.LogUserMessage(Services.Server.LastErrorMessage, Services.Server.LastErrorSeverity);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls the same service check-in as Checkin but with false as the second argument, and
        /// skips any master-link cascade.
        /// </summary>
        public bool UndoCheckout(SKServerObject server)
        {
            var permissions = CurrentPermissions;
            if (server == null || !permissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)))
            {
                return false;
            }
            if (server.DBState != EDBState.CheckedOut && server.DBState == EDBState.Locked && !permissions.IsPermitted(EPermission.UNLOCK))
            {
                return false;
            }
            // Breaking a lock needs explicit confirmation; the warning names the server and its
            // lock owner, and any answer but Yes returns false.
            if (server.DBState == EDBState.Locked && MessageBoxes.ShowWarningYesNo(null, Messages.FormatString("__g_server_confirm_break_lock__", server.Name, server.LockOwner)) != DialogResult.Yes)
            {
                return false;
            }

            if (!Server.Checkin(server, false))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_external_server_checkin_failed__"), eMessageSeverity.error);
                return false;
            }
            return true;
        }

        #endregion IVelraBexSaveable Members
    }
}
