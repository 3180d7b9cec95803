/*
 * Shows the servers the command panel returns in a grid and lets the user add, remove, check out,
 * check in and undo them. It also lets the user edit a row's agent IP and policy, and lists the
 * targets assigned to the selected server. When the panel becomes visible it loads permissions and
 * master links, then rebuilds the grid: RefreshDataGridView adds one row per server through
 * AddExternalServer and then sets the toolbar with UpdateButtonsState. A selection change
 * re-evaluates the buttons and starts a background thread that resolves the server's master-link
 * targets and hands each result to the UI thread with Invoke. Every toolbar or key action goes
 * through the command panel and ends by rebuilding the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using System.Threading;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.VelraBexServersManager
{
    public partial class VelraBexServersPanel : SkyUserControl
    {
        #region Properties
        /// <summary>
        /// Command panel that supplies the server list and performs add, remove, checkout, checkin
        /// and undo; every grid action is delegated to it.
        /// </summary>
        private readonly VelraBexServersCommandPanel serverController;
        /// <summary>
        /// Snapshot returned by DisplayDetails on the last grid rebuild; a null value or null
        /// Servers list leaves the grid empty.
        /// </summary>
        private ServerObjectsInformation _CurrentServersInformation;
        /// <summary>
        /// Read by UpdateButtonsState; stays null until the panel first becomes visible, and while
        /// null every modifying button stays disabled.
        /// </summary>
        private PermissionCollection _CurrentPermissions = null;
        /// <summary>
        /// Worker that fills the assignment list; RefreshTargetList waits for it to finish before
        /// starting a new one.
        /// </summary>
        private Thread _loadtargetsThread = null;
        /// <summary>
        /// Cooperative stop flag polled by the worker before loading and before each link, so a new
        /// selection can end an older load early.
        /// </summary>
        private static bool _AbortTargetListThread = false;
        /// <summary>
        /// Indices into DbStateImageList, all -1 until SetupImages adds the images; rows must not
        /// be built before that.
        /// </summary>
        private int _OuttedImageIndex = -1;
        private int _LockedImageIndex = -1;
        private int _NoneImageIndex = -1;
        private int _CheckGreenImageIndex = -1;
        private int _CheckRedImageIndex = -1;

        /// <summary>
        /// Resolvers tried in order by the worker thread: internal directory, then Active
        /// Directory, then environment.
        /// </summary>
        private readonly ActiveDirectoryController _ActiveDirectoryController;
        private readonly InternalDirectoryController _InternalDirectoryController;
        private readonly EnvironmentController _EnvironmentController;
        #endregion

        #region Public
        /// <summary>
        /// InitializeComponent must run first because DalsavioLoadComponent writes to the
        /// designer-created columns, buttons and group boxes.
        /// </summary>
        public VelraBexServersPanel(VelraBexServersCommandPanel serversController)
        {
            InitializeComponent();
            DalsavioLoadComponent();
            _ActiveDirectoryController = ControllerFactory.GetInstance<ActiveDirectoryController>();
            _InternalDirectoryController = ControllerFactory.GetInstance<InternalDirectoryController>();
            _EnvironmentController = ControllerFactory.GetInstance<EnvironmentController>();
            serverController = serversController;
        }
        #endregion

        #region Private
        /// <summary>
        /// Replaces the designer's placeholder header and button texts with localized strings,
        /// applies group-box fonts and colors, and builds the state image list.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            ColumnName.HeaderText = Messages.GetString("__g_column_name__", true);
            ColumnIpConsoleSync.HeaderText = Messages.GetString("__server_ip_console_sync__", true);
            ColumnIpAgentSync.HeaderText = Messages.GetString("__server_ip_agent_sync__", true);
            ColumnGpo.HeaderText = Messages.GetString("__g_gpo_name__", true);
            Column_LastSyncDate.HeaderText = Messages.GetString("__last_sync_date__", true);
            Column_Status.HeaderText = Messages.GetString("status", true);
            ColumnDirectory.HeaderText = Messages.GetString("__g_column_directory__", true);

            toolbarExButtonAdd.Text = Messages.GetString("__g_tbutton_add__", true);
            toolBarExButtonRemove.Text = Messages.GetString("__g_tbutton_remove__", true);
            toolBarExButtonCheckout.Text = Messages.GetString("__g_m_checkout__", true);
            toolBarExButtonCheckin.Text = Messages.GetString("__g_m_checkin__", true);
            toolBarExButtonUndo.Text = Messages.GetString("__g_m_undo__", true);
            gotoGpoButton.Text = Messages.GetString("__g_m_gpo_link_gotogpo__", true);

            // Gives the grid an initial ascending name sort; RefreshDataGridView later keeps
            // whatever column and order the user has chosen.
            serversDataGridView.Sort(ColumnName, System.ComponentModel.ListSortDirection.Ascending);

            gbServerList.Label = Messages.GetString("server list", true);
            gbServerTargetsList.Label = Messages.GetString("__g_server_target_list__", true);
            gbServerList.FontColor = Colors.GroupBoxSubTitle;
            gbServerTargetsList.FontColor = Colors.GroupBoxSubTitle;
            gbServerList.HeaderFont = Fonts.GroupBoxTitleSmall;
            gbServerTargetsList.HeaderFont = Fonts.GroupBoxTitleSmall;

            lbLoadingTargetList.Text = Messages.GetString("__g_loading_server_target_list__", true);

            serversDataGridView.SetupFontAndColors();
            // Must run before any row is added, since AddExternalServer indexes DbStateImageList
            // with the indices recorded here.
            SetupImages();
        }
        /// <summary>
        /// Each call appends one resource image and stores its returned index, so the five indices
        /// follow the order of these calls.
        /// </summary>
        private void SetupImages()
        {
            _OuttedImageIndex = CommandPanel.Utils.AddResourceImage(DbStateImageList, "generic_notification_edited");
            _LockedImageIndex = CommandPanel.Utils.AddResourceImage(DbStateImageList, "generic_notification_locked");
            _NoneImageIndex = CommandPanel.Utils.AddResourceImage(DbStateImageList, "generic_notification_none");
            _CheckGreenImageIndex = CommandPanel.Utils.AddResourceImage(DbStateImageList, "generic_notification_enabled");
            _CheckRedImageIndex = CommandPanel.Utils.AddResourceImage(DbStateImageList, "generic_notification_status_off");
        }

        /// <summary>
        /// Rebuilds every row from the command panel's current data, keeping the user's sort and
        /// the selected row position.
        /// </summary>
        private void RefreshDataGridView()
        {
            EnvironmentController environmentController = ControllerFactory.GetInstance<EnvironmentController>();
            // Applies the console-wide time format to the LastSyncDate column before any date
            // values are written.
            serversDataGridView.Columns[serversDataGridView.Columns.IndexOf(Column_LastSyncDate)].DefaultCellStyle.Format = DalsaVio.VelraBex._Types.ConsoleConfiguration.sTimeFormat;

            if (environmentController != null)
            {
                // Reloads the shared list of server-configuration policies for the current
                // environment; AddExternalServer reads it to fill every row's policy combo box.
                DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.GpoServerList = DalsaVio.VelraBex.Services.Gpo.ListGpoFromGpoTypeByEnvironment(DalsaVio.VelraBex.Types.GpoType.ServerConfiguration, environmentController.Current as SKEnvironment);
            }

            _CurrentServersInformation = serverController.DisplayDetails();

            // Only the row index is remembered, because all rows are cleared and recreated below.
            int previousSelectedRow = -1;

            if (serversDataGridView.SelectedRows.Count > 0)
            {
                previousSelectedRow = serversDataGridView.SelectedRows[0].Index;
            }

            serversDataGridView.Rows.Clear();

            if (_CurrentServersInformation == null || _CurrentServersInformation.Servers == null)
            {
                return;
            }

            // The handler is unhooked while rows are filled so that writing cell values does not
            // run the edit logic and write back into the server objects.
            serversDataGridView.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.externalServersDataGridView_CellValueChanged);
            foreach (SKServerObject server in _CurrentServersInformation.Servers)
            {
                AddExternalServer(server);
            }
            serversDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.externalServersDataGridView_CellValueChanged);

            UpdateButtonsState();

            // keep the actual grid sorting
            DataGridViewColumn c = serversDataGridView.SortedColumn ?? ColumnName;
            // ListSortDirection has Ascending as 0 and Descending as 1, so an Ascending grid maps
            // to 0 and any other SortOrder, including None, maps to Descending.
            System.ComponentModel.ListSortDirection o = (System.ComponentModel.ListSortDirection)(serversDataGridView.SortOrder == SortOrder.Ascending ? 0 : 1);
            serversDataGridView.Sort(c, o);

            serversDataGridView.ClearSelection();
            // The remembered index is reselected only if it still exists; with 5 rows before and 3
            // after, a previous index of 4 leaves nothing selected.
            if (previousSelectedRow >= 0 && previousSelectedRow <= serversDataGridView.Rows.Count - 1)
            {
                // Selection is restored by position, so after re-sorting or a removal this can be
                // a different server than before.
                serversDataGridView.Rows[previousSelectedRow].Selected = true;
            }
        }

        /// <summary>
        /// Appends one row for a server, storing the server object in the row's Tag, which every
        /// handler later reads back.
        /// </summary>
        private void AddExternalServer(SKServerObject server)
        {
            System.Windows.Forms.DataGridViewRow row = null;

            int rowIndex = serversDataGridView.Rows.Add();

            if (rowIndex < 0)
            {
                return;
            }

            row = serversDataGridView.Rows[rowIndex];

            row.Tag = server;
            int imageIndex = -1;
            // Rows stay read-only unless the server is CheckedOut, so only
            // checked-out-and-edited servers accept agent IP or policy edits.
            bool readOnly = true;

            // The state icon is the None image by default, the Locked image for Locked servers,
            // and the edited image for CheckedOut servers, which also unlock the row.
            imageIndex = _NoneImageIndex;
            if (server.DBState == EDBState.Locked)
            {
                imageIndex = _LockedImageIndex;
            }
            else if (server.DBState == EDBState.CheckedOut)
            {
                imageIndex = _OuttedImageIndex;
                readOnly = false;
            }

            ((DataGridViewComboBoxCell)row.Cells[serversDataGridView.Columns.IndexOf(ColumnGpo)]).Items.Clear();
            ((DataGridViewComboBoxCell)row.Cells[serversDataGridView.Columns.IndexOf(ColumnGpo)]).Items.Add(DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.ConvertTo(Guid.Empty));

            foreach (var gpo in DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.GpoServerList)
            {
                ((DataGridViewComboBoxCell)row.Cells[serversDataGridView.Columns.IndexOf(ColumnGpo)]).Items.Add(DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.ConvertTo(gpo.Guid));
            }

            row.Cells[serversDataGridView.Columns.IndexOf(ColumnName)].Value = server.Name;
            row.Cells[serversDataGridView.Columns.IndexOf(ColumnDbState)].Value = DbStateImageList.Images[imageIndex];
            row.Cells[serversDataGridView.Columns.IndexOf(ColumnIpConsoleSync)].Value = server.ConsoleIPSync;

            // An empty agent IP defaults to the console IP; this writes into the server object
            // itself, not only into the cell.
            if (server.AgentIPSync == string.Empty)
            {
                server.AgentIPSync = server.ConsoleIPSync;
            }
            row.Cells[serversDataGridView.Columns.IndexOf(ColumnIpAgentSync)].Value = server.AgentIPSync;

            row.Cells[serversDataGridView.Columns.IndexOf(ColumnGpo)].Value = DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.ConvertTo(server.GpoGuid);

            // The Status column shows the green check when the server is not outdated and the red
            // status-off image otherwise.
            imageIndex = (server.Outdated == false) ? _CheckGreenImageIndex : _CheckRedImageIndex;
            row.Cells[serversDataGridView.Columns.IndexOf(Column_Status)].Value = DbStateImageList.Images[imageIndex];
            row.Cells[serversDataGridView.Columns.IndexOf(Column_LastSyncDate)].Value = server.LastSyncDate;

            // The Directory text comes from the assigned directories: "Active Directory" alone,
            // the internal directory name alone, or both joined, e.g. "Active Directory & Sales".
            string s = String.Empty;

            if(server.ActiveDirectoryGuid != Guid.Empty)
            {
                s = Messages.GetString("__g_active_directory__", true);
            }

            if (server.InternalDirectoryGuid != Guid.Empty)
            {
                SKInternalDirectory internalDirectory = DalsaVio.VelraBex.Services.InternalDirectory.GetInternalDirectory(server.InternalDirectoryGuid);

                // An internal directory GUID that does not resolve adds nothing to the text.
                if (internalDirectory != null)
                {
                    if (string.IsNullOrWhiteSpace(s))
                    {
                        s = internalDirectory.Name;
                    }
                    else
                    {
                        s += " & " + internalDirectory.Name;
                    }
                }
            }

            row.Cells[serversDataGridView.Columns.IndexOf(ColumnDirectory)].Value = s;

            row.ReadOnly = readOnly;
        }


        /// <summary>
        /// Starts with checkout, checkin and undo hidden and disabled and remove disabled, then
        /// reveals buttons from the permissions and the states of the selected rows.
        /// </summary>
        private void UpdateButtonsState()
        {
            toolBarExButtonCheckin.Enabled = false;
            toolBarExButtonCheckin.Visible = false;
            toolBarExButtonUndo.Enabled = false;
            toolBarExButtonUndo.Visible = false;
            toolBarExButtonCheckout.Enabled = false;
            toolBarExButtonCheckout.Visible = false;
            toolBarExButtonRemove.Enabled = false;

            bool enableModify = false;

            if (_CurrentPermissions != null)
            {
                // Modifying requires the permission mapped from the server-configuration policy
                // type; with no permissions loaded it stays false.
                enableModify = _CurrentPermissions.IsPermitted(Services.GpoLink.GpoTypeToPermission(GpoType.ServerConfiguration)) ;
            }

            bool cortexModify = _CurrentPermissions != null && _CurrentPermissions.IsPermitted(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.PERMISSION_ENVIRONMENT_CORTEX_CONFIGURATION_MODIFY);

            // Add depends only on this permission; the other buttons stay off when nothing is
            // selected or the permission is missing.
            toolbarExButtonAdd.Enabled = enableModify;

            if (serversDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            if (!enableModify)
            {
                return;
            }

            // Each flag starts true and is cleared by any selected row whose state rules it out,
            // so the buttons reflect the whole selection.
            bool allCheckedout = true;
            bool allOuted = true;
            bool enableRemove = true;
            bool enableUndo = true;

            foreach (var selectedRow in serversDataGridView.SelectedRows)
            {
                SKServerObject server = (selectedRow as DataGridViewRow).Tag as SKServerObject;

                if (server == null)
                {
                    continue;
                }

                // None rows clear checkin and undo; Locked rows clear checkin, remove and checkout
                // and set undo to the cortex permission; CheckedOut rows clear checkout. Two
                // CheckedOut rows, for example, show checkin and undo and enable remove.
                switch (server.DBState)
                {
                    // State: V
                    case EDBState.None:
                        allOuted = false;
                        enableUndo = false;
                        break;

                    // State: R
                    case EDBState.Locked:
                        allOuted = false;
                        enableRemove = false;
                        allCheckedout = false;
                        enableUndo = cortexModify;
                        break;

                    // State: O
                    case EDBState.CheckedOut:
                        allCheckedout = false;
                        break;

                    default:
                        // should never occur
                        break;

                }
            }

            // Checkin and checkout are shown only when enabled, so they appear or disappear with
            // the selection instead of being greyed out.
            toolBarExButtonCheckin.Enabled = toolBarExButtonCheckin.Visible = allOuted;
            toolBarExButtonUndo.Enabled = toolBarExButtonUndo.Visible = enableUndo;
            toolBarExButtonCheckout.Enabled = toolBarExButtonCheckout.Visible = allCheckedout;
            toolBarExButtonRemove.Enabled = enableRemove;
        }

        /// <summary>
        /// Asks the command panel to remove every selected server, then rebuilds the grid once so
        /// the rows match the command panel's new data.
        /// </summary>
        private void RemoveServers()
        {
            if (serversDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            foreach (var selectedRow in serversDataGridView.SelectedRows)
            {
                SKServerObject server = (selectedRow as DataGridViewRow).Tag as SKServerObject;

                if (server != null)
                {
                    serverController.RemoveExternalServer(server);
                }
            }

            RefreshDataGridView();
        }

        #region Event Management
        /// <summary>
        /// Runs on every selection change, including the clear and reselect done by
        /// RefreshDataGridView.
        /// </summary>
        private void externalServersDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtonsState();
            RefreshTargetList();
        }

        /// <summary>
        /// Returns the first row whose server has exactly this console IP under an ordinal,
        /// case-sensitive comparison, or null if none matches.
        /// </summary>
        private DataGridViewRow FindRowFromIP(string ip)
        {
            foreach (DataGridViewRow row in serversDataGridView.Rows)
            {
                SKServerObject server = row.Tag as SKServerObject;

                if (server != null)
                {
                    if (string.CompareOrdinal(server.ConsoleIPSync, ip) == 0)
                    {
                        return row;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the assignment list and, only when exactly one row with a server is selected,
        /// replaces any running load with a new one for that server.
        /// </summary>
        private void RefreshTargetList()
        {
            lvTargetList.Lines.Clear();

            if (serversDataGridView.SelectedRows.Count != 1)
            {
                return;
            }

            SKServerObject server = serversDataGridView.SelectedRows[0].Tag as SKServerObject;

            if (server == null)
            {
                return;
            }

            // Raising the flag makes the old worker stop at its next check, and the loop waits
            // until it has exited.
            _AbortTargetListThread = true;
            while(_loadtargetsThread != null && _loadtargetsThread.IsAlive)
            {
                Thread.Sleep(10);
                try
                {
                    // Messages are pumped while waiting because the worker calls Invoke, which
                    // needs the UI thread to run its delegate; blocking without pumping could
                    // leave both threads waiting forever.
                    Application.DoEvents();
                }
                catch(InvalidOperationException) // do event may produce exception no need to care
				{                    
                }
            }

            // The loading label covers the list until the worker hides it at the end of its run.
            lbLoadingTargetList.Visible = true;

            // The flag is lowered only after the old thread has ended, so the old thread does not
            // pick up this value; the server is handed to the new thread as its start parameter.
            _AbortTargetListThread = false;
            _loadtargetsThread = new Thread(TargetListLoadingThread);
            _loadtargetsThread.Start(server);
        }

        /// <summary>
        /// Runs off the UI thread: fetches the server's master links, resolves each target, and
        /// adds every resolved target to the list through Invoke.
        /// </summary>
        private void TargetListLoadingThread(object parameter)
        {
            SKServerObject server = parameter as SKServerObject;

            if (server == null)
            {
                return;
            }

			if (_AbortTargetListThread)
			{
				return;
			}

			List<MasterLinkDatabaseInfo> masterlinks = Services.MasterLink.GetMasterLinkListFromServerGuid(server.Guid);

			// Each Invoke is skipped once the panel is disposed, because Invoke needs a live
			// control handle.
			if (IsDisposed == false)
			{
                Invoke((ThreadStart)delegate
                {
                    lvTargetList.BeginRefresh();
                    lvTargetList.Lines.Clear();
                });				
			}

			foreach (MasterLinkDatabaseInfo m in masterlinks)
			{
				if (_AbortTargetListThread)
				{
					break;
				}

				IServerLinksTarget target = null;
				// An empty target GUID means the default agent group; if that returns null, the
				// Active Directory and environment resolvers are still tried with the same GUID.
				if (m.TargetGuid == Guid.Empty)
				{
					target = _InternalDirectoryController.GetDefaultAgentGroup();
				}
				else
				{
					target = _InternalDirectoryController.ResolveServerTargetFromGuid(m.TargetGuid);
				}
				if (target == null)
				{
					target = _ActiveDirectoryController.ResolveServerTargetFromGuid(m.TargetGuid);
				}
				if (target == null)
				{
					target = _EnvironmentController.ResolveServerTargetFromGuid(m.TargetGuid);
				}

				// An unresolved target is logged at medium severity and skipped, so one bad link
				// does not stop the rest of the list.
				if (target == null)
				{
					Logger.Instance.LogUserMessage(Messages.FormatString("_g_error_server_target_not_found__", m.TargetGuid), eMessageSeverity.SEVERITY_MEDIUM);
					continue;
				}

				if (IsDisposed == false)
				{
                    // The target is attached to the line, and the line's only item is the
                    // "DisplayPath" entry.
                    Invoke((ThreadStart)delegate
                    {
                        ListViewLineEx line = new ListViewLineEx(1, lvTargetList.Lines, target);
                        line.Items.Add(new ListViewItemEx("DisplayPath"));
                    });					
				}
			}

			// This final Invoke also runs after an abort break, so the list refresh is always
			// ended and the loading label hidden.
			if (IsDisposed == false)
			{
                Invoke((ThreadStart)delegate
                {
                    lvTargetList.EndRefresh();
                    lbLoadingTargetList.Visible = false;
                });				
			}
		}

		/// <summary>
		/// Jumps to the policy of the single selected server; no selection, several selected rows,
		/// or an empty policy GUID does nothing, and the jump is skipped if no policy container
		/// controller is available.
		/// </summary>
		private void GoToGpo()
		{
			if (serversDataGridView.SelectedRows.Count != 1)
			{
				return;
			}

			SKServerObject server = serversDataGridView.SelectedRows[0].Tag as SKServerObject;

			if (server == null)
			{
				return;
			}

			if (server.GpoGuid == Guid.Empty)
			{
				return;
			}

			ControllerFactory.GetInstance<GPOContainerController>()?.JumpOnGpo(server.GpoGuid);
		}
		#endregion

		#region Buttons actions

		/// <summary>
		/// Handles only left double-clicks on data rows; a header row has a negative index.
		/// </summary>
		private void externalServersDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.Button == MouseButtons.Left)
            {
                SKServerObject server = serversDataGridView.Rows[e.RowIndex].Tag as SKServerObject;
                if (server != null)
                {
                    // Double-click checks out only servers in None; servers that are checked
                    // out or modified ignore it.
                    if (server.DBState == EDBState.None)
                    {
                        serverController.Checkout(server);
                        RefreshDataGridView();
                    }
                }
            }
        }

        private void gotoGpoButton_Click(object sender, EventArgs e)
        {
            GoToGpo();
        }

        private void externalServersDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected servers and F5 reloads the grid from the command panel.
            if (e.KeyCode == Keys.Delete)
            {
                RemoveServers();
            }
            else if (e.KeyCode == Keys.F5)
            {
                RefreshDataGridView();
            }
        }
        private void toolbarExButtonAdd_Click(object sender, EventArgs e)
        {
            SKServerObject server = new SKServerObject();

            // The dialog's own server object is the one added; a new server is added only when no
            // current row already has the same console IP.
            using (ExternalServerAddEditor editServer = new ExternalServerAddEditor())
            {
                if (editServer.ShowDialog(this) == DialogResult.OK)
                {
                    // The grid is reloaded before the duplicate check so that FindRowFromIP
                    // searches the current server list.
                    RefreshDataGridView();
                    if (FindRowFromIP(editServer.Server.ConsoleIPSync) == null)
                    {
                        serverController.AddExternalServer(editServer.Server);
                    }
                    else
                    {
                        // A duplicate console IP is only reported at high severity; nothing is
                        // added.
                        Logger.Instance.LogUserMessage(Messages.GetString("__g_server_already_exists__", true), eMessageSeverity.SEVERITY_HIGH);
                    }
                }
            }

            RefreshDataGridView();
        }

        /// <summary>
        /// Checks out every selected server and rebuilds once, which re-runs UpdateButtonsState for
        /// the new states.
        /// </summary>
        private void toolBarExButtonCheckout_Click(object sender, EventArgs e)
        {
            if (serversDataGridView.SelectedRows == null)
            {
                return;
            }

            foreach (var selectedRow in serversDataGridView.SelectedRows)
            {
                SKServerObject server = (selectedRow as DataGridViewRow).Tag as SKServerObject;

                if (server != null)
                {
                    serverController.Checkout(server);
                }
            }
            RefreshDataGridView();
        }

        /// <summary>
        /// Checks in every selected server and then rebuilds the grid once, so each row shows its
        /// new state icon.
        /// </summary>
        private void toolBarExButtonCheckin_Click(object sender, EventArgs e)
        {
            if (serversDataGridView.SelectedRows == null)
            {
                return;
            }

            foreach (var selectedRow in serversDataGridView.SelectedRows)
            {
                SKServerObject server = (selectedRow as DataGridViewRow).Tag as SKServerObject;

                if (server != null)
                {
                    serverController.Checkin(server);
                }
            }
            RefreshDataGridView();
        }

        /// <summary>
        /// Any edited cell causes both the agent IP and the policy cells of that row to be read
        /// back into its server object.
        /// </summary>
        private void externalServersDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == null || e == null || e.RowIndex < 0)
            {
                return;
            }

            DataGridViewRow row = serversDataGridView.Rows[e.RowIndex];
            SKServerObject server = row.Tag as SKServerObject;

            // column sync ip can only be modified by user
            string value = row.Cells[serversDataGridView.Columns.IndexOf(ColumnIpAgentSync)].Value as string;

            // An emptied agent IP cell falls back to the console IP; a valid IP list replaces the
            // stored value, and an invalid one is ignored, so "abc" puts back the previous value.
            if (String.IsNullOrEmpty(value))
            {
                server.AgentIPSync = server.ConsoleIPSync;
            }
            else
            {
                if (NetworkUtils.IsValidIpList(value) == true)
                {
                    if (server.AgentIPSync != value)
                    {
                        server.AgentIPSync = value;
                    }
                }
            }
            // The handler is unhooked while the normalized value is written back, because that
            // write would otherwise raise this event again.
            serversDataGridView.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.externalServersDataGridView_CellValueChanged);
            row.Cells[serversDataGridView.Columns.IndexOf(ColumnIpAgentSync)].Value = server.AgentIPSync;
            serversDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.externalServersDataGridView_CellValueChanged);
            // A selected policy name is turned back into its GUID; an empty cell keeps the current
            // GpoGuid.
            string gpostring = row.Cells[serversDataGridView.Columns.IndexOf(ColumnGpo)].Value as string;
            if (!String.IsNullOrEmpty(gpostring))
            {
                Guid gpoguid = DalsaVio.VelraBex.Types.ServersObjects.SKGpoServerGuidTypeConverter.ConvertFromName(gpostring);
                if (server.GpoGuid != gpoguid)
                {
                    server.GpoGuid = gpoguid;
                }
            }
        }

        private void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            RemoveServers();
        }

        /// <summary>
        /// Reverts the checkout of every selected server, then rebuilds the grid once so the rows
        /// and buttons show the reverted states.
        /// </summary>
        private void toolBarExButtonUndo_Click(object sender, EventArgs e)
        {
            if (serversDataGridView.SelectedRows == null)
            {
                return;
            }

            foreach (var selectedRow in serversDataGridView.SelectedRows)
            {
                SKServerObject server = (selectedRow as DataGridViewRow).Tag as SKServerObject;

                if (server != null)
                {
                    serverController.UndoCheckout(server);
                }
            }
            RefreshDataGridView();
        }


        #endregion

        /// <summary>
        /// Runs only when the panel becomes visible; hiding it does nothing.
        /// </summary>
        private void VelraBexServersPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == false)
            {
                return;
            }
            // Permissions are read before the grid is rebuilt because UpdateButtonsState, run
            // inside RefreshDataGridView, uses them to enable the buttons.
            _CurrentPermissions = serverController.CurrentPermissions;
            Services.MasterLink.LoadMasterLinksFromDatabase();
            RefreshDataGridView();
        }
        #endregion
    }
}
