/*
 * Lets the user assign servers to a directory target and set their order. The upper grid lists the
 * current environment's servers that have a GPO. The lower grid lists the links applied to the
 * target, followed by read-only links inherited from other targets. Setting ServerTarget reloads
 * the master-link cache and refills both grids; each add, remove or reorder writes through
 * MasterLink and then rebuilds the applied list from the database. SetLinkOrder keeps applied
 * LinkOrder values at 1..n in list order, and the lower grid is sorted on that column, so applied
 * rows come first and the offset inherited rows follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

using Messages = DalsaVio._Localization.Messages;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers
{
    public class ServersPanel : SkyUserControl
    {
        /// <summary>
        /// Servers from the current environment, minus those whose DBGpoGuid is empty; each one is
        /// the Tag of a row in the upper grid.
        /// </summary>
        private List<SKServerObject> _availableMastersList;
        /// <summary>
        /// Links applied directly to ServerTarget, kept sorted by LinkOrder. Because applied rows
        /// sort first in the lower grid, row index i maps to entry i only for indexes below this
        /// list's count.
        /// </summary>
        private List<MasterLinkDatabaseInfo> _appliedServersList;
        /// <summary>
        /// Links inherited from other targets, with LinkOrder shifted past the applied count so
        /// they sort after the applied rows.
        /// </summary>
        private List<MasterLinkDatabaseInfo> _inheritedServersList;
        private IServerLinksTarget _ServerTarget;
        /// <summary>
        /// Set by SetAddButtonState from the current upper-grid selection. Both the add button's
        /// Enabled state and the start of a drag in AvailableServersGridView_CellMouseDown read it.
        /// </summary>
        private bool _canDragThisServer;

        private System.ComponentModel.IContainer components;
        private ToolBarExButton addServerButton;
        private SKDataGridView activeServersDataGridView;
        private ToolBarEx appliedServersToolbar;
        private ToolBarExButton removeServerButton;
        private ToolBarExButton putLastButton;
        private ToolBarExButton moveDownButton;
        private ToolBarExButton moveUpButton;
        private ToolBarExButton putFirstButton;
        private DataGridViewTextBoxColumn AppliedOrder;
        private DataGridViewTextBoxColumn AppliedServerName;
        private DataGridViewTextBoxColumn AppliedPolicyName;
        private DataGridViewTextBoxColumn InheritedFromDN;
        private GroupBoxContainer AssignedGroupboxContainer;
        private DalsaVio._Controls.GroupBox AssignedServersGroupbox;
        private ToolBarEx toolbarManageServers;
        private SplitterEx splitterEx1;
        private GroupBoxContainer availableServerGroupBoxContainer;
        private DalsaVio._Controls.GroupBox AvailableServersGroupBox;
        private SKDataGridView availableServersGridView;
        private DataGridViewTextBoxColumn ServerName;
        private DataGridViewTextBoxColumn PolicyName;
        private DataGridViewTextBoxColumn ServerDN;
        private SKControlBorder skBorder1;
        private SKControlBorder skControlBorder1;

        /// <summary>
        /// Must be set before ServerTarget whenever servers exist, because FillAvailableServers
        /// reads Controller.CurrentDirectoryGuid for every server without a null check.
        /// </summary>
        public IServerLinksTargetController Controller
        {
            private get;
            set;
        }

        /// <summary>
        /// When null, SetAddButtonState leaves adding disabled and the lower grid's selection
        /// handler disables every reorder and remove button.
        /// </summary>
        public PermissionCollection CurrentPermissions
        {
            get;
            set;
        }

        /// <summary>
        /// A null value is ignored and keeps the previous target. Any other value reloads the
        /// master-link cache and rebuilds both grids.
        /// </summary>
        public IServerLinksTarget ServerTarget
        {
            get
            {
                return _ServerTarget;
            }
            set
            {
                if (value != null)
                {
                    this._ServerTarget = value;
                    MasterLink.LoadMasterLinksFromDatabase();
                    RefreshDataGridViews();
                }
            }
        }

        private readonly System.Drawing.Color _linkSelectionBackColor = Colors.ListView_SelectionBack;

        /// <summary>
        /// The lists start empty, and the grids stay empty until ServerTarget is assigned.
        /// </summary>
        public ServersPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();

            this._availableMastersList = new List<SKServerObject>();
            this._appliedServersList = new List<MasterLinkDatabaseInfo>();
            this._inheritedServersList = new List<MasterLinkDatabaseInfo>();
        }

        /// <summary>
        /// Replaces the designer's placeholder header and label texts with localized strings, and
        /// applies the shared grid font and colors.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            activeServersDataGridView.SetupFontAndColors();
            availableServersGridView.SetupFontAndColors();
            addServerButton.ToolTipText = Messages.GetString("__g_tbutton_add__", true);

            removeServerButton.ToolTipText = Messages.GetString("__g_tbutton_remove__", true);
            putFirstButton.ToolTipText = Messages.GetString("__g_tbutton_fill_up__", true);
            moveUpButton.ToolTipText = Messages.GetString("__g_tbutton_up__", true);
            moveDownButton.ToolTipText = Messages.GetString("__g_tbutton_down__", true);
            putLastButton.ToolTipText = Messages.GetString("__g_tbutton_fill_down__", true);

            this.ServerName.HeaderText = Messages.GetString("__g_column_server_name__", true);
            this.PolicyName.HeaderText = Messages.GetString("__g_gpo_name__", true);
            this.ServerDN.HeaderText = Messages.GetString("__g_column_server_address__", true);

            this.AppliedServerName.HeaderText = Messages.GetString("__g_column_server_name__", true);
            this.AppliedPolicyName.HeaderText = Messages.GetString("__g_gpo_name__", true);
            this.AppliedOrder.HeaderText = Messages.GetString("__g_order_", true);
            this.InheritedFromDN.HeaderText = Messages.GetString("__inherited_from__", true);

            this.AvailableServersGroupBox.Label = Messages.GetString("__available_servers__", true);
            this.AssignedServersGroupbox.Label = Messages.GetString("__assigned_servers__", true);
        }

        /// <summary>
        /// The applied list must be rebuilt before SetAddButtonState, which rejects servers already
        /// present in _appliedServersList.
        /// </summary>
        private void RefreshDataGridViews()
        {
            RefreshAvailableServersList();

            RefreshAppliedServersList();

            SetAddButtonState();
        }

        private void RefreshAvailableServersList()
        {
            // FillAvailableServers turns each server's GpoGuid into a policy name through this
            // converter, so the converter's list is loaded first.
            SKGpoServerGuidTypeConverter.GpoServerList = Gpo.ListGpoFromGpoTypeByEnvironment(DalsaVio.VelraBex.Types.GpoType.ServerConfiguration, Core.Instance.CurrentEnvironment);

            _availableMastersList = new List<SKServerObject>(Server.LoadServersFromDatabase(Core.Instance.CurrentEnvironment));

            // Servers with no GPO are dropped, so they can never be assigned.
            _availableMastersList.RemoveAll(srv => srv.DBGpoGuid == Guid.Empty);

            FillAvailableServers();
        }

        private void RefreshAppliedServersList()
        {
            // Reloads the cache, takes the target's links in LinkOrder order, then builds the
            // inherited list, whose offsets depend on the applied count.
            activeServersDataGridView.Rows.Clear();
            MasterLink.LoadMasterLinksFromDatabase();
            this._appliedServersList = MasterLink.GetMasterLinkListFromTarget(this.ServerTarget);
            this._appliedServersList.Sort(CompareMasterLinkByLinkOrder);
            this.GetInheritedMastersList();
            // Only a user allowed to manage server configuration GPOs triggers the renumbering in
            // CheckAppliedServersLists, because that step writes to the database.
            bool isServerPermitted = Core.Instance.Permissions.IsPermitted(GpoLink.GpoTypeToPermission(DalsaVio.VelraBex.Types.GpoType.ServerConfiguration));

            if (isServerPermitted)
                this.CheckAppliedServersLists();
            this.FillAppliedServers();

        }

        /// <summary>
        /// Renumbers and saves the applied links when the highest LinkOrder differs from the count.
        /// For example, orders 1, 2, 5 across three links give a maximum of 5, which is not 3, so
        /// they are rewritten as 1, 2, 3.
        /// </summary>
        private void CheckAppliedServersLists()
        {
            int appliedServersCount = this._appliedServersList.Count;
            if (appliedServersCount < 1)
                return;

            int lastLinkOrder = 0;
            foreach (MasterLinkDatabaseInfo linkInfo in this._appliedServersList)
            {
                if (linkInfo.LinkOrder > lastLinkOrder)
                    lastLinkOrder = linkInfo.LinkOrder;
            }

            if (lastLinkOrder != appliedServersCount)
            {
                if (this._appliedServersList.Count > 0)
                {
                    this._appliedServersList.Sort(CompareMasterLinkByLinkOrder);

                    this.SetLinkOrder();
                }
                // Reloads the cache after the writes SetLinkOrder made.
                MasterLink.LoadMasterLinksFromDatabase();
            }
        }

        /// <summary>
        /// Applied rows are added first with the highlighted selection color. Inherited rows get
        /// plain colors so a selection does not show on them. The final sort on AppliedOrder puts
        /// the rows in the order used by the index checks in
        /// activeServersDataGridView_SelectionChanged.
        /// </summary>
        private void FillAppliedServers()
        {
            activeServersDataGridView.Rows.Clear();
            foreach (MasterLinkDatabaseInfo masterLink in this._appliedServersList)
            {
                int rowIndex = activeServersDataGridView.Rows.Add();
                DataGridViewRow row = activeServersDataGridView.Rows[rowIndex];
                row.DefaultCellStyle.SelectionBackColor = _linkSelectionBackColor;
                row.Tag = masterLink;
                row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedServerName)].Value = masterLink.ServerName;
                row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedPolicyName)].Value = masterLink.PolicyName;
                row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedOrder)].Value = masterLink.LinkOrder;
            }

            foreach (MasterLinkDatabaseInfo masterLink in this._inheritedServersList)
            {
                // An inherited link whose owning target no longer resolves gets no row.
                IServerLinksTarget target = Controller.ResolveServerTargetFromGuid(masterLink.TargetGuid);
                if (target != null)
                {
                    int rowIndex = activeServersDataGridView.Rows.Add();
                    DataGridViewRow row = activeServersDataGridView.Rows[rowIndex];
                    row.Tag = masterLink;
                    row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedServerName)].Value = masterLink.ServerName;
                    row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedPolicyName)].Value = masterLink.PolicyName;
                    row.Cells[activeServersDataGridView.Columns.IndexOf(AppliedOrder)].Value = masterLink.LinkOrder;
                    // Inherited rows show the owning target's name in the extra column; applied
                    // rows leave it empty.
                    row.Cells[activeServersDataGridView.Columns.IndexOf(InheritedFromDN)].Value = target.Name;
                    row.Selected = false;
                    row.DefaultCellStyle.BackColor = Colors.Window;
                    row.DefaultCellStyle.SelectionBackColor = row.DefaultCellStyle.BackColor; ;
                    row.DefaultCellStyle.SelectionForeColor = Colors.ControlText;
                }
            }

            activeServersDataGridView.Sort(AppliedOrder, System.ComponentModel.ListSortDirection.Ascending);
        }

        /// <summary>
        /// Each inherited target's links are shifted by a running offset. For example, with 3
        /// applied links, a first target holding orders 1 and 2 becomes 4 and 5, and a second
        /// target's order 1 becomes 6. With no Controller the inherited list stays empty.
        /// </summary>
        private void GetInheritedMastersList()
        {
            this._inheritedServersList.Clear();

            if (Controller != null)
            {
                // The offset starts at the applied count, so inherited orders begin right after
                // the last applied one.
                short linkOrder = (short)this._appliedServersList.Count;

                foreach (IServerLinksTarget serverLinksTarget in Controller.ListInheritedServersTargets(this._ServerTarget))
                {
                    List<MasterLinkDatabaseInfo> tempList = MasterLink.GetMasterLinkListFromTarget(serverLinksTarget);
                    foreach (MasterLinkDatabaseInfo linkInfo in tempList)
                    {
                        linkInfo.LinkOrder = (short)(linkInfo.LinkOrder + linkOrder);
                        this._inheritedServersList.Add(linkInfo);
                    }
                    linkOrder = (short)(linkOrder + tempList.Count);
                }
            }
        }

        /// <summary>
        /// Servers that Server.CanLinkToDirectory rejects for the current directory are still
        /// listed but made read-only and italic. Their name is prefixed with the directories they
        /// are tied to, for example "(X) srv" when only an internal directory named X applies, or
        /// "(&lt;Active Directory label&gt; &amp; X) srv" when both apply.
        /// </summary>
        private void FillAvailableServers()
        {
            availableServersGridView.Rows.Clear();
            foreach (SKServerObject server in this._availableMastersList)
            {
                int rowIndex = availableServersGridView.Rows.Add();
                DataGridViewRow row = availableServersGridView.Rows[rowIndex];
                row.Tag = server;
                row.Cells[availableServersGridView.Columns.IndexOf(ServerName)].Value = server.Name;
                row.Cells[availableServersGridView.Columns.IndexOf(PolicyName)].Value = SKGpoServerGuidTypeConverter.ConvertTo(server.GpoGuid);
                row.Cells[availableServersGridView.Columns.IndexOf(ServerDN)].Value = server.ConsoleIPSync;
                if (Server.CanLinkToDirectory(server, Controller.CurrentDirectoryGuid) == false)
                {
                    string directoriesNames = string.Empty;

                    if (server.ActiveDirectoryGuid != Guid.Empty)
                        directoriesNames = Messages.GetString("__g_active_directory__", true);

                    if (server.InternalDirectoryGuid != Guid.Empty)
                    {
                        // The internal-directory cache is reloaded for the server's environment
                        // before each lookup, so the name reflects the database.
                        DalsaVio.VelraBex.Services.InternalDirectory.LoadInternalDirectoriesFromDatabase(server.Environment, false);
                        SKInternalDirectory directory = DalsaVio.VelraBex.Services.InternalDirectory.GetInternalDirectory(server.InternalDirectoryGuid);
                        if (directory != null)
                        {
                            if (string.IsNullOrWhiteSpace(directoriesNames))
                                directoriesNames = directory.Name;
                            else
                                directoriesNames = directoriesNames + " & " + directory.Name;
                        }
                    }

                    string cellTxt = string.Format(CultureInfo.CurrentCulture, "({0}) {1}", directoriesNames, server.Name);

                    row.ReadOnly = true;
                    row.Cells[availableServersGridView.Columns.IndexOf(ServerName)].Value = cellTxt;
                    row.DefaultCellStyle.BackColor = Colors.Window;
                    row.DefaultCellStyle.SelectionBackColor = Colors.Window;
                    row.DefaultCellStyle.SelectionForeColor = Colors.ControlText;
                    row.DefaultCellStyle.Font = new System.Drawing.Font(row.InheritedStyle.Font, System.Drawing.FontStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Adding is allowed only when the user holds the assign permission, exactly one upper row
        /// is selected, its server is not already applied (matched by Guid), and it may link to the
        /// current directory. The early returns leave the flag false but do not reach the line that
        /// updates the button.
        /// </summary>
        private void SetAddButtonState()
        {
            this._canDragThisServer = false;
            if (this.CurrentPermissions != null && this.CurrentPermissions.IsPermitted(EPermission.SKPERM_ASSIGN_SERVER))
            {
                if (availableServersGridView.SelectedRows.Count != 1)
                    return;

                SKServerObject server = availableServersGridView.SelectedRows[0].Tag as SKServerObject;

                if (server == null)
                    return;

                if (this._appliedServersList.Find(masterLink => server.Guid == masterLink.ServerGuid) == null)
                {
                    if (Server.CanLinkToDirectory(server, Controller.CurrentDirectoryGuid))
                        this._canDragThisServer = true;
                }
            }

            addServerButton.Enabled = _canDragThisServer;
        }

        /// <summary>
        /// The new link gets order count + 1, which places it after every applied link. The list is
        /// then rebuilt from the database rather than edited in place.
        /// </summary>
        private void AddServerObject(SKServerObject serverToAdd)
        {
            if (serverToAdd == null)
                return;

            short lastLinkOrder = (short)(this._appliedServersList.Count + 1);
            MasterLink.CreateMasterLink(ServerTarget, serverToAdd.Guid, lastLinkOrder);
            this.RefreshAppliedServersList();

            this.SetAddButtonState();
        }

        /// <summary>
        /// The drag payload is the SKServerObject that DoDragDrop placed in the data; any other
        /// payload becomes null and AddServerObject ignores it.
        /// </summary>
        private void ActiveServersDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            SKServerObject serverInfo = e.Data.GetData(typeof(SKServerObject)) as SKServerObject;

            AddServerObject(serverInfo);
        }

        /// <summary>
        /// The row is selected before the flag is read. Selecting it raises SelectionChanged, which
        /// runs SetAddButtonState, so the flag reflects the row being pressed.
        /// </summary>
        private void AvailableServersGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                availableServersGridView.ClearSelection();
                availableServersGridView.Rows[e.RowIndex].Selected = true;

                if (this._canDragThisServer)
                {
                    SKServerObject serverInfo = availableServersGridView.Rows[e.RowIndex].Tag as SKServerObject;

                    if (serverInfo != null)
                        availableServersGridView.DoDragDrop(serverInfo, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Only an SKServerObject payload gets the Copy effect. Any other payload keeps the default
        /// effect, so no drop occurs.
        /// </summary>
        private void ActiveServersDataGridView_DragEnter(object sender, DragEventArgs e)
        {
            SKServerObject server = e.Data.GetData(typeof(SKServerObject)) as SKServerObject;
            if (server != null)
                e.Effect = DragDropEffects.Copy;
        }

        private void AddServerButton_Click(object sender, EventArgs e)
        {
            if (availableServersGridView.SelectedRows.Count != 1)
                return;

            SKServerObject serverToAdd = availableServersGridView.SelectedRows[0].Tag as SKServerObject;

            AddServerObject(serverToAdd);
        }

        /// <summary>
        /// After a successful delete, the remaining links are renumbered 1..n and saved, so no gap
        /// is left in the order. The grid is then rebuilt from the database.
        /// </summary>
        private void removeServerButton_Click(object sender, EventArgs e)
        {
            if (activeServersDataGridView.SelectedRows.Count != 1)
                return;

            MasterLinkDatabaseInfo masterLink = activeServersDataGridView.SelectedRows[0].Tag as MasterLinkDatabaseInfo;
            if (masterLink != null)
            {
                if (MasterLink.DeleteMasterLink(this.ServerTarget, masterLink.ServerGuid) == true)
                {
                    this._appliedServersList.Remove(masterLink);
                }

                SetLinkOrder();
            }
            MasterLink.LoadMasterLinksFromDatabase();
            this.RefreshAppliedServersList();

            SetAddButtonState();
        }

        private void _AvailableServersGridView_SelectionChanged(object sender, EventArgs e)
        {
            this.SetAddButtonState();
        }

        /// <summary>
        /// The target position is the link's order minus one. At the top this gives 0, which
        /// moveAppliedServer rejects.
        /// </summary>
        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (activeServersDataGridView.SelectedRows.Count != 1)
                return;

            int rowIndex = activeServersDataGridView.SelectedRows[0].Index;
            if (rowIndex >= 0)
            {
                MasterLinkDatabaseInfo currentMasterLink = activeServersDataGridView.SelectedRows[0].Tag as MasterLinkDatabaseInfo;

                if (currentMasterLink != null)
                    this.moveAppliedServer(currentMasterLink.LinkOrder - 1);
            }
        }

        /// <summary>
        /// The target position is the link's order plus one. At the bottom this exceeds the count
        /// and moveAppliedServer rejects it.
        /// </summary>
        private void moveDownButton_Click(object sender, EventArgs e)
        {
            if (activeServersDataGridView.SelectedRows.Count != 1)
                return;

            int rowIndex = activeServersDataGridView.SelectedRows[0].Index;
            if (rowIndex >= 0)
            {
                MasterLinkDatabaseInfo currentMasterLink = activeServersDataGridView.SelectedRows[0].Tag as MasterLinkDatabaseInfo;

                if (currentMasterLink != null)
                    this.moveAppliedServer(currentMasterLink.LinkOrder + 1);
            }
        }

        private void putFirstButton_Click(object sender, EventArgs e)
        {
            this.moveAppliedServer(1);
        }

        private void putLastButton_Click(object sender, EventArgs e)
        {
            this.moveAppliedServer(this._appliedServersList.Count);
        }

        /// <summary>
        /// Valid positions are 1..count. The link is removed and reinserted at newPosition - 1,
        /// then all links are renumbered and saved. For example, A1 B2 C3 with C moved to 1 becomes
        /// C, A, B, saved as 1, 2, 3.
        /// </summary>
        private void moveAppliedServer(int newPosition)
        {
            if (activeServersDataGridView.SelectedRows.Count != 1)
                return;

            if (newPosition < 1 || newPosition > this._appliedServersList.Count)
                return;

            MasterLinkDatabaseInfo currentMasterLink = activeServersDataGridView.SelectedRows[0].Tag as MasterLinkDatabaseInfo;
            if (currentMasterLink != null)
            {
                if (currentMasterLink.LinkOrder != newPosition)
                {
                    this._appliedServersList.Sort(CompareMasterLinkByLinkOrder);

                    this._appliedServersList.Remove(currentMasterLink);
                    this._appliedServersList.Insert(newPosition - 1, currentMasterLink);

                    SetLinkOrder();
                    MasterLink.LoadMasterLinksFromDatabase();
                    this.RefreshAppliedServersList();

                    activeServersDataGridView.ClearSelection();
                    // Applied rows occupy the first grid rows in order, so the moved link is now
                    // at index newPosition - 1.
                    activeServersDataGridView.Rows[newPosition - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Gives each link its list position plus one: the pre-increment assigns 1 at index 0. Each
        /// link is saved together with its target's current name, or a localized placeholder when
        /// the target no longer resolves.
        /// </summary>
        private void SetLinkOrder()
        {
            int linkOrder = 0;
            while (linkOrder < this._appliedServersList.Count)
            {
                MasterLinkDatabaseInfo link = this._appliedServersList[linkOrder];
                link.LinkOrder = (short)(++linkOrder);
                string containerName = Messages.GetString("__target_no_longer_available__", true);
                IServerLinksTarget linkTarget = MasterLink.FindLinkTarget(link.TargetGuid);
                if (linkTarget != null)
                {
                    containerName = linkTarget.Name;
                }

                MasterLink.UpdateMasterLink(link.TargetGuid, link.ServerGuid, containerName, link.LinkOrder);
            }
        }

        /// <summary>
        /// Sorts ascending by LinkOrder. List.Sort is not stable, so links with equal orders may
        /// swap places.
        /// </summary>
        private int CompareMasterLinkByLinkOrder(MasterLinkDatabaseInfo x, MasterLinkDatabaseInfo y)
        {
            if (x.LinkOrder == y.LinkOrder)
                return 0;

            if (x.LinkOrder < y.LinkOrder)
                return -1;

            return 1;
        }

        /// <summary>
        /// Indexes at or past the applied count belong to inherited rows, so every button is
        /// disabled for them. For example, with 3 applied links, index 0 enables remove, down and
        /// last; index 2 enables remove, up and first; index 3 enables nothing. When the selection
        /// is not exactly one row, the buttons keep their previous state.
        /// </summary>
        private void activeServersDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (this.CurrentPermissions != null && this.CurrentPermissions.IsPermitted(EPermission.SKPERM_ASSIGN_SERVER))
            {
                if (activeServersDataGridView.SelectedRows.Count != 1)
                    return;

                bool isPermited = activeServersDataGridView.SelectedRows[0].Index <= (this._appliedServersList.Count - 1);
                bool isMondable = isPermited && activeServersDataGridView.SelectedRows[0].Index > 0;
                bool isLowerpermited = isPermited && activeServersDataGridView.SelectedRows[0].Index < (this._appliedServersList.Count - 1);

                removeServerButton.Enabled = isPermited;
                putFirstButton.Enabled = isMondable;
                moveUpButton.Enabled = isMondable;
                putLastButton.Enabled = isLowerpermited;
                moveDownButton.Enabled = isLowerpermited;
            }
            else
            {
                removeServerButton.Enabled = false;
                putFirstButton.Enabled = false;
                moveUpButton.Enabled = false;
                putLastButton.Enabled = false;
                moveDownButton.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The available group is docked at the top with a splitter below it, and the assigned
        /// group fills the rest. Only the lower grid accepts drops, and both grids allow a single
        /// full-row selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.addServerButton = new ToolBarExButton();
            this.toolbarManageServers = new ToolBarEx();
            this.activeServersDataGridView = new SKDataGridView();
            this.AppliedOrder = new DataGridViewTextBoxColumn();
            this.AppliedServerName = new DataGridViewTextBoxColumn();
            this.AppliedPolicyName = new DataGridViewTextBoxColumn();
            this.InheritedFromDN = new DataGridViewTextBoxColumn();
            this.appliedServersToolbar = new ToolBarEx();
            this.removeServerButton = new ToolBarExButton();
            this.putLastButton = new ToolBarExButton();
            this.moveDownButton = new ToolBarExButton();
            this.moveUpButton = new ToolBarExButton();
            this.putFirstButton = new ToolBarExButton();
            this.AssignedGroupboxContainer = new GroupBoxContainer();
            this.AssignedServersGroupbox = new DalsaVio._Controls.GroupBox();
            this.skControlBorder1 = new SKControlBorder();
            this.splitterEx1 = new SplitterEx();
            this.availableServerGroupBoxContainer = new GroupBoxContainer();
            this.AvailableServersGroupBox = new DalsaVio._Controls.GroupBox();
            this.skBorder1 = new SKControlBorder();
            this.availableServersGridView = new SKDataGridView();
            this.ServerName = new DataGridViewTextBoxColumn();
            this.PolicyName = new DataGridViewTextBoxColumn();
            this.ServerDN = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.activeServersDataGridView)).BeginInit();
            this.AssignedGroupboxContainer.SuspendLayout();
            this.AssignedServersGroupbox.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            this.availableServerGroupBoxContainer.SuspendLayout();
            this.AvailableServersGroupBox.SuspendLayout();
            this.skBorder1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.availableServersGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // addServerButton
            // 
            this.addServerButton.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.addServerButton.ImageName = "generic_action_add";
            this.addServerButton.Parent = this.toolbarManageServers;
            this.addServerButton.Click += new EventHandler(this.AddServerButton_Click);
            // 
            // toolbarManageServers
            // 
            this.toolbarManageServers.Buttons.AddRange(new ToolBarExButton[] { this.addServerButton });
            this.toolbarManageServers.Dock = DockStyle.Top;
            this.toolbarManageServers.Location = new System.Drawing.Point(0, 28);
            this.toolbarManageServers.Name = "toolbarManageServers";
            this.toolbarManageServers.OmitBottomBorder = true;
            this.toolbarManageServers.Size = new System.Drawing.Size(709, 25);
            this.toolbarManageServers.TabIndex = 0;
            // 
            // activeServersDataGridView
            // 
            this.activeServersDataGridView.AllowDrop = true;
            this.activeServersDataGridView.AllowUserToAddRows = false;
            this.activeServersDataGridView.AllowUserToDeleteRows = false;
            this.activeServersDataGridView.AllowUserToResizeRows = false;
            this.activeServersDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.activeServersDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.activeServersDataGridView.BorderStyle = BorderStyle.None;
            this.activeServersDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.activeServersDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.activeServersDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.AppliedOrder,
                this.AppliedServerName,
                this.AppliedPolicyName,
                this.InheritedFromDN});
            this.activeServersDataGridView.Dock = DockStyle.Fill;
            this.activeServersDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.activeServersDataGridView.Location = new System.Drawing.Point(1, 1);
            this.activeServersDataGridView.MultiSelect = false;
            this.activeServersDataGridView.Name = "activeServersDataGridView";
            this.activeServersDataGridView.RowHeadersVisible = false;
            this.activeServersDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.activeServersDataGridView.Size = new System.Drawing.Size(707, 209);
            this.activeServersDataGridView.TabIndex = 4;
            this.activeServersDataGridView.SelectionChanged += new EventHandler(this.activeServersDataGridView_SelectionChanged);
            this.activeServersDataGridView.DragDrop += new DragEventHandler(this.ActiveServersDataGridView_DragDrop);
            this.activeServersDataGridView.DragEnter += new DragEventHandler(this.ActiveServersDataGridView_DragEnter);
            // 
            // AppliedOrder
            // 
            this.AppliedOrder.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AppliedOrder.HeaderText = "AppliedOrder";
            this.AppliedOrder.Name = "AppliedOrder";
            this.AppliedOrder.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.AppliedOrder.Width = 84;
            // 
            // AppliedServerName
            // 
            this.AppliedServerName.HeaderText = "AppliedServerName";
            this.AppliedServerName.Name = "AppliedServerName";
            this.AppliedServerName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // AppliedPolicyName
            // 
            this.AppliedPolicyName.HeaderText = "AppliedPolicyName";
            this.AppliedPolicyName.Name = "AppliedPolicyName";
            this.AppliedPolicyName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // InheritedFromDN
            // 
            this.InheritedFromDN.HeaderText = "AppliedServerDN";
            this.InheritedFromDN.Name = "InheritedFromDN";
            this.InheritedFromDN.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // appliedServersToolbar
            // 
            this.appliedServersToolbar.Buttons.AddRange(new ToolBarExButton[] {
                this.removeServerButton,
                this.putLastButton,
                this.moveDownButton,
                this.moveUpButton,
                this.putFirstButton});
            this.appliedServersToolbar.Dock = DockStyle.Top;
            this.appliedServersToolbar.Location = new System.Drawing.Point(0, 28);
            this.appliedServersToolbar.Name = "appliedServersToolbar";
            this.appliedServersToolbar.OmitBottomBorder = true;
            this.appliedServersToolbar.Size = new System.Drawing.Size(709, 25);
            this.appliedServersToolbar.TabIndex = 6;
            // 
            // removeServerButton
            // 
            this.removeServerButton.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.removeServerButton.ImageName = "generic_action_delete";
            this.removeServerButton.Parent = this.appliedServersToolbar;
            this.removeServerButton.Click += new EventHandler(this.removeServerButton_Click);
            // 
            // putLastButton
            // 
            this.putLastButton.Bounds = new System.Drawing.Rectangle(29, 1, 27, 24);
            this.putLastButton.ImageName = "generic_navigation_arrow_end";
            this.putLastButton.Parent = this.appliedServersToolbar;
            this.putLastButton.Click += new EventHandler(this.putLastButton_Click);
            // 
            // moveDownButton
            // 
            this.moveDownButton.Bounds = new System.Drawing.Rectangle(58, 1, 27, 24);
            this.moveDownButton.ImageName = "generic_navigation_arrow_down";
            this.moveDownButton.Parent = this.appliedServersToolbar;
            this.moveDownButton.Click += new EventHandler(this.moveDownButton_Click);
            // 
            // moveUpButton
            // 
            this.moveUpButton.Bounds = new System.Drawing.Rectangle(87, 1, 27, 24);
            this.moveUpButton.ImageName = "generic_navigation_arrow_up";
            this.moveUpButton.Parent = this.appliedServersToolbar;
            this.moveUpButton.Click += new EventHandler(this.moveUpButton_Click);
            // 
            // putFirstButton
            // 
            this.putFirstButton.Bounds = new System.Drawing.Rectangle(116, 1, 27, 24);
            this.putFirstButton.ImageName = "generic_navigation_arrow_beginning";
            this.putFirstButton.Parent = this.appliedServersToolbar;
            this.putFirstButton.Click += new EventHandler(this.putFirstButton_Click);
            // 
            // AssignedGroupboxContainer
            // 
            this.AssignedGroupboxContainer.Controls.Add(this.AssignedServersGroupbox);
            this.AssignedGroupboxContainer.Dock = DockStyle.Fill;
            this.AssignedGroupboxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.AssignedServersGroupbox });
            this.AssignedGroupboxContainer.Location = new System.Drawing.Point(0, 202);
            this.AssignedGroupboxContainer.Name = "AssignedGroupboxContainer";
            this.AssignedGroupboxContainer.Size = new System.Drawing.Size(709, 264);
            this.AssignedGroupboxContainer.TabIndex = 4;
            // 
            // AssignedServersGroupbox
            // 
            this.AssignedServersGroupbox.Controls.Add(this.skControlBorder1);
            this.AssignedServersGroupbox.Controls.Add(this.appliedServersToolbar);
            this.AssignedServersGroupbox.Dock = DockStyle.Fill;
            this.AssignedServersGroupbox.Image = Shared.environment_environment_server;
            this.AssignedServersGroupbox.Label = "Assigned Servers";
            this.AssignedServersGroupbox.Location = new System.Drawing.Point(0, 0);
            this.AssignedServersGroupbox.Name = "AssignedServersGroupbox";
            this.AssignedServersGroupbox.Padding = new Padding(0, 28, 0, 0);
            this.AssignedServersGroupbox.Size = new System.Drawing.Size(709, 264);
            this.AssignedServersGroupbox.TabIndex = 1;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.activeServersDataGridView);
            this.skControlBorder1.Dock = DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 53);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(709, 211);
            this.skControlBorder1.TabIndex = 7;
            // 
            // splitterEx1
            // 
            this.splitterEx1.Dock = DockStyle.Top;
            this.splitterEx1.Location = new System.Drawing.Point(0, 196);
            this.splitterEx1.MinExtra = 0;
            this.splitterEx1.MinSize = 0;
            this.splitterEx1.Name = "splitterEx1";
            this.splitterEx1.Size = new System.Drawing.Size(709, 6);
            this.splitterEx1.TabIndex = 6;
            this.splitterEx1.TabStop = false;
            // 
            // availableServerGroupBoxContainer
            // 
            this.availableServerGroupBoxContainer.Controls.Add(this.AvailableServersGroupBox);
            this.availableServerGroupBoxContainer.Dock = DockStyle.Top;
            this.availableServerGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.AvailableServersGroupBox });
            this.availableServerGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.availableServerGroupBoxContainer.Name = "availableServerGroupBoxContainer";
            this.availableServerGroupBoxContainer.Size = new System.Drawing.Size(709, 196);
            this.availableServerGroupBoxContainer.TabIndex = 2;
            // 
            // AvailableServersGroupBox
            // 
            this.AvailableServersGroupBox.Controls.Add(this.skBorder1);
            this.AvailableServersGroupBox.Controls.Add(this.toolbarManageServers);
            this.AvailableServersGroupBox.Dock = DockStyle.Fill;
            this.AvailableServersGroupBox.Image = Shared.environment_server_settings;
            this.AvailableServersGroupBox.Label = "AvailableServers";
            this.AvailableServersGroupBox.Location = new System.Drawing.Point(0, 0);
            this.AvailableServersGroupBox.Name = "AvailableServersGroupBox";
            this.AvailableServersGroupBox.Padding = new Padding(0, 28, 0, 0);
            this.AvailableServersGroupBox.Size = new System.Drawing.Size(709, 196);
            this.AvailableServersGroupBox.TabIndex = 1;
            // 
            // skBorder1
            // 
            this.skBorder1.Controls.Add(this.availableServersGridView);
            this.skBorder1.Dock = DockStyle.Fill;
            this.skBorder1.Location = new System.Drawing.Point(0, 53);
            this.skBorder1.Name = "skBorder1";
            this.skBorder1.Padding = new Padding(1);
            this.skBorder1.Size = new System.Drawing.Size(709, 143);
            this.skBorder1.TabIndex = 2;
            // 
            // availableServersGridView
            // 
            this.availableServersGridView.AllowUserToAddRows = false;
            this.availableServersGridView.AllowUserToDeleteRows = false;
            this.availableServersGridView.AllowUserToResizeRows = false;
            this.availableServersGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.availableServersGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.availableServersGridView.BorderStyle = BorderStyle.None;
            this.availableServersGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.availableServersGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.availableServersGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.ServerName,
                this.PolicyName,
                this.ServerDN});
            this.availableServersGridView.Dock = DockStyle.Fill;
            this.availableServersGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.availableServersGridView.Location = new System.Drawing.Point(1, 1);
            this.availableServersGridView.MultiSelect = false;
            this.availableServersGridView.Name = "availableServersGridView";
            this.availableServersGridView.RowHeadersVisible = false;
            this.availableServersGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.availableServersGridView.Size = new System.Drawing.Size(707, 141);
            this.availableServersGridView.TabIndex = 1;
            this.availableServersGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.AvailableServersGridView_CellMouseDown);
            this.availableServersGridView.SelectionChanged += new EventHandler(this._AvailableServersGridView_SelectionChanged);
            // 
            // ServerName
            // 
            this.ServerName.HeaderText = "ServerName";
            this.ServerName.Name = "ServerName";
            // 
            // PolicyName
            // 
            this.PolicyName.HeaderText = "PolicyName";
            this.PolicyName.Name = "PolicyName";
            // 
            // ServerDN
            // 
            this.ServerDN.HeaderText = "ServerDN";
            this.ServerDN.Name = "ServerDN";
            // 
            // ServersPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.AssignedGroupboxContainer);
            this.Controls.Add(this.splitterEx1);
            this.Controls.Add(this.availableServerGroupBoxContainer);
            this.Name = "ServersPanel";
            this.Size = new System.Drawing.Size(709, 466);
            ((System.ComponentModel.ISupportInitialize)(this.activeServersDataGridView)).EndInit();
            this.AssignedGroupboxContainer.ResumeLayout(false);
            this.AssignedServersGroupbox.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            this.availableServerGroupBoxContainer.ResumeLayout(false);
            this.AvailableServersGroupBox.ResumeLayout(false);
            this.skBorder1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.availableServersGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
