/*
 * Shows the current environment as a tree of controller-backed nodes, with a toolbar and a
 * per-node search box. The constructor wires the designer controls. Create registers the directory
 * connection and this panel with ControllerFactory, then builds, expands and selects the root.
 * Each node selection goes through UpdateNode, which sets the node controller's Current object,
 * shows the search box only for IFilterable controllers, and recomputes the toolbar through
 * RefreshButtonsState. Filters live in each node's NodeTag, GPOs can be dropped on IGpoDropable
 * nodes, and CanClose offers to check in checked-out internal directories and agent groups.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Directory.Forms;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.License;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.InternalDirectory;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager {
    public class DirectoryManagerCommandPanel : EnvironmentTreeViewCommandPanel {
        /// <summary>
        /// Height of the search panel saved while it is collapsed to 0. It stays 0 until the panel
        /// is first hidden, so showing the box before any hide leaves the height unchanged.
        /// </summary>
        private int _panelSearchBoxHeight;
        /// <summary>
        /// Set by treeView_MouseDown when a press follows the previous one within the system
        /// double-click time. treeView_BeforeExpandOrCollapse reads it once, so a double click on
        /// an internal directory node checks it in or out instead of also toggling it.
        /// </summary>
        private bool _preventExpand;
        private EnvironmentController _environmentController;

        #region windows designer 
        
        private IContainer components;
        private Panel PanelSearchBox;
        private TextBoxSearch _textBoxSearch;
        /// <summary>
        /// State icons are added in DalsavioLoadComponent in the order none, edited, locked,
        /// warning, so node state indexes 0 to 3 follow that order.
        /// </summary>
        private ImageList _StateImageList;
        private ToolBarEx toolBarAD;
        private ToolBarExButton toolBarButtonRefresh;
        private ToolBarExButton toolBarButtonShowComputers;
        private ToolBarExButton toolBarButtonSelectComputerGroups;
        private ToolBarExButton toolBarButtonAddAgentGroup;
        private ToolBarExButton toolBarButtonDuplicateAgentGroup;
        /// <summary>
        /// Time of the previous mouse press on the tree, used to detect a second click of a double
        /// click.
        /// </summary>
        private DateTime _lastMouseDown = DateTime.Now;

        #endregion

        /// <summary>
        /// InitializeComponent runs first because DalsavioLoadComponent uses the buttons and image
        /// list it creates.
        /// </summary>
        public DirectoryManagerCommandPanel() {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent() {
            treeView.TreeViewNodeSorter = new EnvironmentTreeViewCommandPanelNodeSorter();

            toolBarButtonRefresh.Click += toolBarButtonRefresh_Click;
            toolBarButtonShowComputers.Click += toolBarButtonComputer_Click;
            toolBarButtonSelectComputerGroups.Click += toolBarButtonSelectGroups_Click;
            toolBarButtonAddAgentGroup.Click += toolBarButtonAddAgentGroup_Click;
            toolBarButtonDuplicateAgentGroup.Click += toolBarButtonDuplicateAgentGroup_Click;

            // Tooltips come from localized message keys, not from designer text.
            toolBarButtonRefresh.ToolTipText = Messages.GetString("__g_tbutton_refresh__", true);
            toolBarButtonShowComputers.ToolTipText = Messages.GetString("__g_m_show_Computers__", true);
            toolBarButtonSelectComputerGroups.ToolTipText = Messages.GetString("__g_storm_group_select__", true);
            toolBarButtonAddAgentGroup.ToolTipText = Messages.GetString("__g_m_new_agent_group__", true);
            toolBarButtonDuplicateAgentGroup.ToolTipText = Messages.GetString("__g_m_duplicate_agent_group__", true);

            _StateImageList.Images.Add(Shared.generic_notification_none);
            _StateImageList.Images.Add(Shared.generic_notification_edited);
            _StateImageList.Images.Add(Shared.generic_notification_locked);
            _StateImageList.Images.Add(Shared.generic_notification_warning);

            // Node icons come from the image list shared through ControllerFactory, so controllers
            // and this tree use the same indexes.
            treeView.ImageList = ControllerFactory.ImageList;
            treeView.StateImageList = _StateImageList;
        }

        public override void Create() {
            base.Create();
            PluginDescription = Messages.GetString("__enum_obj_environment__", true);
            Image = Shared.environment_environment;
            LoadingRank = 2;
            PluginCategory = Messages.GetString("__g_desc_environmentmanager__", true);
            // Builds the tree only after the plugin description, image, rank and category are set.
            Create(Core.Instance.DirectoryConnection);
        }

        /// <summary>
        /// The DAO and this panel are handed to ControllerFactory before the EnvironmentController
        /// is fetched and asked to build the root node.
        /// </summary>
        private void Create(IDirectoryDao directoryDao) {
            ControllerFactory.SetDirectoryDao(directoryDao);
            ControllerFactory.SetDirectoryNodeAccessor(this);
            _environmentController = ControllerFactory.GetInstance<EnvironmentController>();

            var root = _environmentController.Create(Core.Instance.CurrentEnvironment);
            AddNode(root);
            root.Expand();

            // Selecting the first top-level node, which is the root just added, drives the first
            // UpdateNode and toolbar state.
            treeView.SelectedNode = treeView.Nodes[0];
            RefreshButtonsState();
        }

        /// <summary>
        /// Resets the four optional buttons to hidden and disables duplicate, then turns on only
        /// what applies. It returns early with everything hidden when the current object is not an
        /// SKEnvironment or its license expiry is earlier than the database time. Directory buttons
        /// need a directory connection, and agent group buttons need at least one internal
        /// directory.
        /// </summary>
        protected override void RefreshButtonsState() {
            var permissions = Core.Instance.Permissions;

            toolBarButtonSelectComputerGroups.Visible = false;
            toolBarButtonShowComputers.Visible = false;

            toolBarButtonAddAgentGroup.Visible = false;
            toolBarButtonDuplicateAgentGroup.Visible = false;

            toolBarButtonDuplicateAgentGroup.Enabled = false;

            var environment = ControllerFactory.GetInstance<EnvironmentController>()?.Current as SKEnvironment;
            if (environment == null) {
                return;
            }

            // Uses database time, not the local clock, for the license check.
            var now = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);
            if (LicenseManager.Instance.GetExpired(environment.Guid) < now) {
                return;
            }

            bool hasADConnector = Core.Instance.DirectoryConnection != null;
            bool hasInternalDirectory = InternalDirectory.Count > 0;

            if (hasADConnector) {
                toolBarButtonSelectComputerGroups.Visible = true;
                toolBarButtonShowComputers.Visible = true;
            }
            if (hasInternalDirectory) {
                toolBarButtonAddAgentGroup.Visible = true;
                toolBarButtonDuplicateAgentGroup.Visible = true;

                // Duplicate is enabled only when the selected node holds an SKAgentGroup that can
                // be checked out. Otherwise it stays disabled from the reset above.
                var group = GetTagObjectFromNode(treeView.SelectedNode) as SKAgentGroup;
                if (group != null) {
                    toolBarButtonDuplicateAgentGroup.Enabled = AgentGroup.CanCheckOut(group);
                }
            }
        }

        private void TextBoxSearch_TextChanged(object sender, EventArgs e) {
            ApplyFilter();
        }

        /// <summary>
        /// Hides the box by collapsing its height to 0 and restores the saved height when shown.
        /// For example, hiding at 30 saves 30 and sets 0, and showing sets 30 again. A second hide
        /// does not overwrite the saved 30 with 0.
        /// </summary>
        public void ShowSearchBox(bool value) {
            if (value) {
                if (_panelSearchBoxHeight > 0) {
                    PanelSearchBox.Height = _panelSearchBoxHeight;
                }
                return;
            }

            if (PanelSearchBox.Height > 0) {
                _panelSearchBoxHeight = PanelSearchBox.Height;
                PanelSearchBox.Height = 0;
            }
        }

        /// <summary>
        /// Returns true only when the search box is enabled, so Escape counts as handled only for
        /// filterable nodes.
        /// </summary>
        protected bool ClearFilter() {
            if (_textBoxSearch.Enabled) {
                _textBoxSearch.Text = String.Empty;
                ApplyFilter();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Filters the children of the selected node. It assumes that node is a TreeNodeBase with a
        /// NodeTag. The text is compared case-insensitively with the filter stored on the node, so
        /// changing "abc" to "ABC" does nothing unless force is set.
        /// </summary>
        private void ApplyFilter(bool force = false) {
            var node = (TreeNodeBase)treeView.SelectedNode;
            var tag = (NodeTag)node.Tag;
            string filter = _textBoxSearch.Text;

            // ne pas filtrer si c'est le même filtre
            if (!force && String.Compare(tag.Filter, filter, StringComparison.CurrentCultureIgnoreCase) == 0) {
                return;
            }

            // do filtering ...
            treeView.BeginUpdate();
            // The wait cursor and the paused tree redraw are undone in the finally block even if
            // filtering throws.
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try {
                // memorize filter
                tag.Filter = filter;

                // filtre vide : on restaure à l'état précédent
                if (String.IsNullOrEmpty(filter)) {
                    // With an empty filter, a child keeps FilteredParent if its parent has it and
                    // otherwise becomes FilteredChild. A node without a parent becomes
                    // NotFiltered. The node's children are then reloaded.
                    if (node.Parent != null) {
                        var parentTag = (NodeTag)node.Parent.Tag;
                        tag.FilterState = parentTag.FilterState == FilterState.FilteredParent ? FilterState.FilteredParent : FilterState.FilteredChild;
                    }
                    else {
                        tag.FilterState = FilterState.NotFiltered;
                    }

                    RefreshNodeNoLock(node);
                }
                else {
                    // Children are cleared and the controller adds only the matches. The
                    // IFilterable cast relies on UpdateNode enabling the box only for IFilterable
                    // controllers.
                    node.Nodes.Clear();
                    tag.FilterState = FilterState.FilteredRoot;

                    IFilterable filterableController = (IFilterable)tag.Controller;
                    filterableController.Apply(node, filter);

                    node.EnsureVisible();
                }

                // The node's font reflects its new filter state.
                FixNodeFont(node, tag.FilterState);
            }
            finally {
                treeView.EndUpdate();
                treeView.Focus();
                Cursor.Current = cursor;
            }
        }


        /// <summary>
        /// Returns early for a null node or a node without a NodeTag. In that case the controller,
        /// search box and toolbar keep their previous state.
        /// </summary>
        public override void UpdateNode(TreeNodeBase node, bool updateState, bool displayDetails) {
            if (node == null) {
                return;
            }

            base.UpdateNode(node, updateState, displayDetails);

            NodeTag tag = (NodeTag)node.Tag;
            if (tag == null) {
                return;
            }

            // The controller's Current object is set so that toolbar handlers and
            // RefreshButtonsState act on the selected object.
            tag.Controller.Current = tag.Object;

            if (tag.Controller is IFilterable) {
                ShowSearchBox(true);
                _textBoxSearch.Enabled = true;
                // Setting Text raises TextChanged and calls ApplyFilter. Because the text equals
                // the node's stored filter, ApplyFilter returns without filtering again.
                _textBoxSearch.Text = tag.Filter;
            }
            else {
                ShowSearchBox(false);
                _textBoxSearch.Enabled = false;
                _textBoxSearch.Text = string.Empty;
            }

            RefreshButtonsState();
        }

        protected override void TreeView_KeyDown(object sender, KeyEventArgs e) {
            base.TreeView_KeyDown(sender, e);

            if (!e.Handled) {
                switch (e.KeyCode) {
                    case Keys.Escape:
                        // Escape clears the filter only if the base handler left the key
                        // unhandled.
                        e.Handled = ClearFilter();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null when the node's Tag is not a NodeTag.
        /// </summary>
        private IController GetController(TreeNode node) {
            var tag = ((TreeNodeBase)node).Tag as NodeTag;
            return tag?.Controller;
        }

        /// <summary>
        /// A double click checks an agent group, or an internal directory, in or out through its
        /// controller. Other controllers do nothing.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            var controller = GetController(e.Node);
            if (controller == null) {
                return;
            }

            if (controller is AgentGroupController) {
                ((AgentGroupController)controller).AgentGroupCheckInOrOut();
            }

            if (controller is InternalDirectoryController) {
                ((InternalDirectoryController)controller).CheckInOrOut();
            }
        }

        private void treeView_BeforeExpandOrCollapse(object sender, TreeViewCancelEventArgs e) {
            var controller = GetController(e.Node);
            if (controller != null && controller is InternalDirectoryController) {
                // The flag is cleared after one use, so only the expand or collapse caused by the
                // double click is cancelled.
                e.Cancel = _preventExpand;
                _preventExpand = false;
            }
        }

        private void treeView_MouseDown(object sender, MouseEventArgs e) {
            // For example, with a double-click time of 500 ms, a press 300 ms after the previous
            // one sets the flag and a press at 700 ms clears it.
            int ms = (int)DateTime.Now.Subtract(_lastMouseDown).TotalMilliseconds;
            _preventExpand = ms < SystemInformation.DoubleClickTime;
            _lastMouseDown = DateTime.Now;
        }

        #region dragDrop
        /// <summary>
        /// These fields are static, so the drag-over state is shared by every instance of this
        /// panel.
        /// </summary>
        static private TreeNode previousDraggedOverNode = null;
        static private DateTime previousDraggedOverNodeDateTime = DateTime.Now;
        static private bool canDropGpo = false;

        /// <summary>
        /// Accepts only GPODragData that carries a GPO. A server configuration GPO is refused with
        /// a warning, and any other GPO gets the Link effect.
        /// </summary>
        private void treeView_DragEnter(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.None;

            GPODragData dragData = (e != null && e.Data != null && e.Data.GetDataPresent(typeof(GPODragData))) ? e.Data.GetData(typeof(GPODragData)) as GPODragData : null;
            if (dragData == null || dragData.Gpo == null) {
                return;
            }

            if (dragData.Gpo.GpoType == GpoType.ServerConfiguration) {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_create_servergpo_link_denied__", true), eMessageSeverity.Warning);
            }
            else {
                e.Effect = DragDropEffects.Link;
            }
        }

        private void treeView_DragDrop(object sender, DragEventArgs e) {
            // Drag coordinates are in screen space and must be converted before the hit test.
            Point point = treeView.PointToClient(new Point(e.X, e.Y));
            TreeViewHitTestInfo info = treeView.HitTest(point);
            if (info.Node != null) {
                var manager = GetControllerFromNode(info.Node) as IGpoDropable;
                if (manager != null) {
                    // CanDropGpo is checked again on drop. Only a successful DropGpo selects the
                    // target node and refreshes it.
                    if (manager.CanDropGpo(e.Data, info.Node, false)) {
                        if (manager.DropGpo(e.Data, info.Node)) {
                            treeView.SelectedNode = info.Node;
                            UpdateNode(treeView.SelectedNode as TreeNodeBase, true, true);
                        }
                    }
                }
            }
        }

        private void treeView_DragOver(object sender, DragEventArgs e) {
            // déterminer les DragDropEffects selon le noeud déssous le pointeur
            Point point = treeView.PointToClient(new Point(e.X, e.Y));
            TreeViewHitTestInfo info = treeView.HitTest(point);
            if (info.Node != null) {
                // The controller is asked only when the pointer moves to a different node. While
                // it stays over the same node, the cached canDropGpo answer is reused.
                if (!ReferenceEquals(previousDraggedOverNode, info.Node)) {
                    var manager = GetControllerFromNode(info.Node) as IGpoDropable;
                    canDropGpo = manager != null && manager.CanDropGpo(e.Data, info.Node, false);

                    previousDraggedOverNode = info.Node;
                    previousDraggedOverNodeDateTime = DateTime.Now;
                }
                else {
                    // Hovering over the same collapsed node for more than 1000 ms expands it. For
                    // example, at 1200 ms after entering the node it opens.
                    if (!info.Node.IsExpanded) {
                        var elapsed = DateTime.Now - previousDraggedOverNodeDateTime;
                        // expander que si on survole plus d'une seconde
                        if (elapsed.TotalMilliseconds > 1000) {
                            info.Node.Expand();
                        }
                    }
                }
            }

            // Over empty space no node is hit, so the last cached answer still decides the effect.
            e.Effect = canDropGpo ? DragDropEffects.Link : DragDropEffects.None;
        }
        #endregion

        private void toolBarButtonComputer_Click(object sender, EventArgs e) {
            var activeDirectoryController = ControllerFactory.GetInstance<ActiveDirectoryController>();
            // Groups are always shown, and computers are added only while the toggle button is
            // checked. The whole tree is then reloaded.
            activeDirectoryController.EntitiesToShow = EDirectoryKindFilters.GROUPS;
            if (toolBarButtonShowComputers.Checked) {
                activeDirectoryController.EntitiesToShow |= EDirectoryKindFilters.COMPUTERS;
            }
            RefreshAll();
        }

        private void toolBarButtonRefresh_Click(object sender, EventArgs e) {
            RefreshAll();
        }

        /// <summary>
        /// Compares the groups stored for the environment with the dialog's selection. Groups that
        /// were unticked are removed and new ones are added. A failure is logged as a warning and
        /// the loop continues. The tree is reloaded only if at least one add or remove was
        /// attempted.
        /// </summary>
        private void toolBarButtonSelectGroups_Click(object sender, EventArgs e) {
            if (Core.Instance.DirectoryConnection != null) {
                var groupsCollection = GroupService.GetAllGroupsFromBdd(Core.Instance.CurrentEnvironment);

                bool hasChanged = false;
                using (var form = new AdGroupListSelectorForm(groupsCollection)) {
                    bool okClicked = form.ShowDialog(this) == DialogResult.OK;

                    if (okClicked) {
                        foreach (var g in groupsCollection) {
                            if (!form.VelraBexGroups.Contains(g)) {
                                hasChanged = true;
                                if (!GroupService.RemoveGroup(g, Core.Instance.CurrentEnvironment)) {
                                    string msg = String.Format(Messages.GetString("__g_delete_group_failed__", true), g.Name);
                                    Logger.Instance.LogUserMessage(msg, eMessageSeverity.Warning);
                                }
                            }
                        }

                        foreach (var g in form.VelraBexGroups) {
                            if (!groupsCollection.Contains(g)) {
                                hasChanged = true;
                                if (!GroupService.AddGroup(g, Core.Instance.CurrentEnvironment)) {
                                    string msg = String.Format(Messages.GetString("__g_add_group_failed__", true), g.Name);
                                    Logger.Instance.LogUserMessage(msg, eMessageSeverity.Warning);
                                }
                            }
                        }
                    }
                }

                if (hasChanged) {
                    GroupService.GetAllGroupsFromBdd(Core.Instance.CurrentEnvironment);
                    RefreshAll();
                }
            }
        }

        private void toolBarButtonAddAgentGroup_Click(object sender, EventArgs e) {
            var internalDirectoryController = ControllerFactory.GetInstance<InternalDirectoryController>();
            // The controller call is skipped if the factory returns no
            // InternalDirectoryController, but the panel is still repainted.
            internalDirectoryController?.AddAgentGroup(true);

            Refresh();
        }

        private void toolBarButtonDuplicateAgentGroup_Click(object sender, EventArgs e) {
            var sourceAg = GetTagObjectFromNode(treeView.SelectedNode) as SKAgentGroup;
            if (sourceAg == null) {
                return;
            }

            // Duplication needs a source group that is not in the New state and can be checked
            // out.
            if (sourceAg.DBState != EDBState.New && AgentGroup.CanCheckOut(sourceAg, true)) {
                var internalDirectoryController = ControllerFactory.GetInstance<InternalDirectoryController>();
                internalDirectoryController?.DuplicateAgentGroup(sourceAg, true);
            }

            Refresh();
        }

        /// <summary>
        /// Sending follows the same check-in prompt as closing.
        /// </summary>
        public override bool CanSend() {
            return CanClose();
        }

        /// <summary>
        /// Returns true at once when nothing is checked out in the current environment. Otherwise
        /// it asks the user, then checks in agent groups before internal directories. A "No" answer
        /// or any failed check-in returns false, so the caller keeps the panel open.
        /// </summary>
        public override bool CanClose() {
            var environment = Core.Instance.CurrentEnvironment;

            var internalDirectories = new List<SKInternalDirectory>(InternalDirectory.GetCheckedOutInternalDirectories(environment));
            var agentGroups = new List<SKAgentGroup>(InternalDirectory.GetCheckedOutAgentGroups(environment));

            if (internalDirectories.Count == 0 && agentGroups.Count == 0) {
                return true;
            }

            if (MessageBoxes.ShowQuestionYesNo(null, "__g_checked_out_internal_directory_question__") != DialogResult.Yes) {
                return false;
            }

            if (!AgentGroup.Checkin(agentGroups, true)) {
                return false;
            }                

            if (!InternalDirectory.CheckIn(internalDirectories)) {
                return false;
            }                

            return true;
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The designer container is disposed only on explicit disposal, not from a finalizer.
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.PanelSearchBox = new System.Windows.Forms.Panel();
            this._textBoxSearch = new DalsaVio._Controls.TextBoxSearch();
            this._StateImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolBarAD = new DalsaVio._Controls.ToolBarEx();
            this.toolBarButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonShowComputers = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonSelectComputerGroups = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonAddAgentGroup = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonDuplicateAgentGroup = new DalsaVio._Controls.ToolBarExButton();
            this.skTreeViewBorder.SuspendLayout();
            this.PanelSearchBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.LabelEdit = true;
            this.treeView.Size = new System.Drawing.Size(241, 280);
            this.treeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpandOrCollapse);
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpandOrCollapse);
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            // 
            // skTreeViewBorder
            // 
            this.skTreeViewBorder.Location = new System.Drawing.Point(0, 25);
            this.skTreeViewBorder.Size = new System.Drawing.Size(243, 282);
            // 
            // PanelSearchBox
            // 
            this.PanelSearchBox.Controls.Add(this._textBoxSearch);
            this.PanelSearchBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelSearchBox.Location = new System.Drawing.Point(0, 307);
            this.PanelSearchBox.Name = "PanelSearchBox";
            this.PanelSearchBox.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.PanelSearchBox.Size = new System.Drawing.Size(243, 30);
            this.PanelSearchBox.TabIndex = 3;
            this.PanelSearchBox.TabStop = true;
            // 
            // _textBoxSearch
            // 
            this._textBoxSearch.AutomaticMode = false;
            this._textBoxSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxSearch.Location = new System.Drawing.Point(0, 5);
            this._textBoxSearch.MenuSearchVisible = false;
            this._textBoxSearch.Name = "_textBoxSearch";
            this._textBoxSearch.Padding = new System.Windows.Forms.Padding(1);
            this._textBoxSearch.Size = new System.Drawing.Size(243, 25);
            this._textBoxSearch.TabIndex = 0;
            this._textBoxSearch.TextChanged += new System.EventHandler(this.TextBoxSearch_TextChanged);
            // 
            // _StateImageList
            // 
            this._StateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._StateImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._StateImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolBarAD
            // 
            this.toolBarAD.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarButtonRefresh,
            this.toolBarButtonShowComputers,
            this.toolBarButtonSelectComputerGroups,
            this.toolBarButtonAddAgentGroup,
            this.toolBarButtonDuplicateAgentGroup});
            this.toolBarAD.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarAD.Location = new System.Drawing.Point(0, 0);
            this.toolBarAD.Name = "toolBarAD";
            this.toolBarAD.OmitBottomBorder = true;
            this.toolBarAD.Size = new System.Drawing.Size(243, 25);
            this.toolBarAD.TabIndex = 1;
            // 
            // toolBarButtonRefresh
            // 
            this.toolBarButtonRefresh.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.toolBarButtonRefresh.ImageName = "generic_action_refresh";
            this.toolBarButtonRefresh.Parent = this.toolBarAD;
            // 
            // toolBarButtonShowComputers
            // 
            this.toolBarButtonShowComputers.Bounds = new System.Drawing.Rectangle(29, 1, 29, 24);
            this.toolBarButtonShowComputers.CheckBox = true;
            this.toolBarButtonShowComputers.ImageName = "generic_network_ad_computer";
            this.toolBarButtonShowComputers.Parent = this.toolBarAD;
            // 
            // toolBarButtonSelectComputerGroups
            // 
            this.toolBarButtonSelectComputerGroups.Bounds = new System.Drawing.Rectangle(60, 1, 27, 24);
            this.toolBarButtonSelectComputerGroups.ImageName = "generic_network_ad_computer_group";
            this.toolBarButtonSelectComputerGroups.Parent = this.toolBarAD;
            // 
            // toolBarButtonAddAgentGroup
            // 
            this.toolBarButtonAddAgentGroup.Bounds = new System.Drawing.Rectangle(89, 1, 27, 24);
            this.toolBarButtonAddAgentGroup.ImageName = "generic_action_add";
            this.toolBarButtonAddAgentGroup.Parent = this.toolBarAD;
            // 
            // toolBarButtonDuplicateAgentGroup
            // 
            this.toolBarButtonDuplicateAgentGroup.Bounds = new System.Drawing.Rectangle(118, 1, 27, 24);
            this.toolBarButtonDuplicateAgentGroup.ImageName = "generic_action_duplicate";
            this.toolBarButtonDuplicateAgentGroup.Parent = this.toolBarAD;
            // 
            // DirectoryManagerCommandPanel
            // 
            this.Controls.Add(this.toolBarAD);
            this.Controls.Add(this.PanelSearchBox);
            this.Name = "DirectoryManagerCommandPanel";
            this.Size = new System.Drawing.Size(243, 337);
            this.Controls.SetChildIndex(this.PanelSearchBox, 0);
            this.Controls.SetChildIndex(this.toolBarAD, 0);
            this.Controls.SetChildIndex(this.skTreeViewBorder, 0);
            this.skTreeViewBorder.ResumeLayout(false);
            this.PanelSearchBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
