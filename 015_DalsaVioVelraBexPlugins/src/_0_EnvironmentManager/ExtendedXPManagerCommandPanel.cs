/*
 * A Windows Forms panel shows a tree of environments read from the database and lets the user add,
 * remove, rename, refresh and synchronize its entries. Each tree node carries a NodeTag that pairs
 * a controller, chosen by the data object's runtime type, with that object. The panel implements
 * INodeAccessor, so controllers build and attach nodes by calling back into it. Create loads the
 * first pool and its environments, and selecting a node then routes through UpdateNode, which
 * points each controller's Current at its object and refreshes the details area and toolbar.
 * Closing checks in any checked-out groups and policies once the user confirms, and drag-and-drop
 * moves hostnames between agent groups.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager
{
    internal class ExtendedXPManagerCommandPanel : VelraBexPanel, INodeAccessor
    {
        /// <summary>
        /// Set from the singleton in Create(pool); the synchronize handler reads it, so that button
        /// depends on Create having run first.
        /// </summary>
        ControllerFactory _ControllerFactory;

        public ExtendedXPManagerCommandPanel()
        {
            // InitializeComponent creates treeView, so it must run before DalsavioLoadComponent
            // configures the tree.
            InitializeComponent();
            DalsavioLoadComponent();            
            // Runs once per panel instance, adding the default test to the shared user-defined
            // test list on every construction.
            TypeCore.Instance.UserDefinedTests.Add(BatchEditorMainPanel._DefaultTest);

        }

        private void DalsavioLoadComponent()
        {
            // With a TreeViewNodeSorter set, the tree keeps nodes ordered as they are added,
            // including replacement nodes appended during a refresh.
            treeView.TreeViewNodeSorter = new TreeViewCommandPanelNodeSorter();
            Description = Messages.GetString("__g_desc_environmentmanager__");
            Description = Messages.GetString("__g_desc_environmentmanager__");
        }

        private static readonly Color UP_TO_DATE_COLOR = Color.FromArgb(0, 34, 177, 76);
        private static readonly Color OUT_OF_DATE_COLOR = Color.FromArgb(237, 28, 36);
        /// <summary>
        /// Handler registered on EnvironmentController.OnCheckIsUpToDateState; Invoke runs the
        /// colour change on the control's UI thread and blocks the caller until it completes.
        /// </summary>
        private void CheckIsUpToDateState(bool isUpToDate)
        {
            Invoke(new ThreadStart(() => SetButtonBackColor(isUpToDate)));
        }

        /// <summary>
        /// Up to date gives UP_TO_DATE_COLOR with the synch-ok tooltip; anything else gives the red
        /// colour and the need-synch tooltip.
        /// </summary>
        private void SetButtonBackColor(bool isUpToDate)
        {
            if (isUpToDate)
            {
                _btnSynchronize.BackColor = UP_TO_DATE_COLOR;
                _btnSynchronize.ToolTipText = Messages.GetString("__synch_ok__");
            }
            else
            {
                _btnSynchronize.BackColor = OUT_OF_DATE_COLOR;
                _btnSynchronize.ToolTipText = Messages.GetString("__need_synch__");
            }
        }

		public override EPermission[] PermissionRequired
		{
			get
			{
                // A new single-element array is built on each read.
                return new EPermission[] { EPermission.ManageEnvironment };
			}
		}

        /// <summary>
        /// Returns OK at once when nothing is checked out, e.g. 0 networks + 0 policies; with 2
        /// networks and 0 policies the sum is 2, so the warning is shown. Cancel is passed back
        /// unchanged, while OK checks in every outstanding network and then every policy before
        /// returning OK.
        /// </summary>
        private DialogResult ValidateChangesBeforeClosing()
        {
            List<skNetwork> outedNetworks = AgentGroups.GetOuttedAgentGroups();
            List<skPolicy> outedPolicies = Services.Policy.GetOuttedPolicies();
            if (outedNetworks.Count + outedPolicies.Count == 0)
                return DialogResult.OK;

            DialogResult dr = MessageBoxes.ShowWarningOKCancel(this, "__warn_still_checkedout__", "Environment Manager Notice");
            if (dr == DialogResult.Cancel)
                return dr;

            foreach (var network in outedNetworks)
                AgentGroups.CheckIn(network, false);
            foreach (var policy in outedPolicies)
                Services.Policy.CheckIn(policy, false);

            return DialogResult.OK;
        }


        public override bool CanClose()
        {
            // Closing is refused only when the user cancels the checked-out warning.
            DialogResult dr = ValidateChangesBeforeClosing();
            if (dr == DialogResult.Cancel)
                return false;

            return true;
        }

        public override void Create()
        {
            base.Create();

            // Fetches pools with a null filter and uses only the first; an empty or null result
            // throws InvalidOperationException.
            PoolCollection poolCollection = StoredProcedures.GetskPool(Core.Instance.databaseConnection, null);
            if (poolCollection == null || poolCollection.Count <= 0)
                throw new InvalidOperationException();
            skPool pool = poolCollection[0];

            Create(pool);
            // Selects the first child of the first root node; this needs at least one environment
            // node with one child, otherwise the index throws.
            treeView.SelectedNode = treeView.Nodes[0].Nodes[0];
        }

        private void Create(skPool pool)
        {
            _ControllerFactory = ControllerFactory.Instance;
            // Registers this panel so controllers can call CreateNode, AddNode and FindNode back
            // on it.
            _ControllerFactory.SetNodeAccessor(this);
            treeView.ImageList = _ControllerFactory.ControllerImageList;

            pool.Environments = StoredProcedures.GetskEnvironment(Core.Instance.databaseConnection, pool);

            EnvironmentController environmentController = _ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            // Subscribed before any environment node is built, so state reports raised while
            // building reach the synchronize button.
            environmentController.OnCheckIsUpToDateState += CheckIsUpToDateState;
            foreach (skEnvironment environment in pool.Environments)
            {
                TreeNodeBase node = environmentController.Create(environment);
                environmentController.Current = environment;
                // AddNode attaches under the selected node if there is one, otherwise at root
                // level.
                AddNode(node);
                // Expanding raises BeforeExpand, which loads the children of a node still holding
                // its placeholder child.
                node.Expand();
            }
        }

        

        #region Handling of nodes

        #region TreeView

        #region INodeAccessor Members
        public TreeNodeBase SelectedNode
        {
            get { return treeView.SelectedNode as TreeNodeBase; }
            set { treeView.SelectedNode = value; }
        }

		/// <summary>
		/// Reloads a node data from the database then refresh the displayed data.
		/// </summary>
        public void UpdateNode(TreeNodeBase node, bool displayDetails)
        {
            if (node == null)
                return;

            NodeTag tag = (NodeTag)node.Tag;
            if (tag == null)
                return;

            if (node.Parent != null)
                UpdateNode(node.Parent as TreeNodeBase, false);

            tag.Controller.Current = tag.Object;
            UpdateNodeState(node);
            if (displayDetails)
                tag.Controller.DisplayDetails(node, ParentContainer);

            UpdateToolBarState();
        }

        private void UpdateNodeState(TreeNodeBase node)
        {
            NodeTag tag = (NodeTag)node.Tag;
            skEntity entity = tag.Object as skEntity;
            if (entity != null)
                node.StateImageIndex = (int)(entity.DBState) - 1;
        }

        private void UpdateToolBarState()
        {
            // With no selection the controller is null, so both Add and Remove end up disabled.
            IController controller = GetSelectedController();
            bool isNodesContainer = controller is INodesContainer;
            AgentGroupController agc = controller as AgentGroupController;
            bool isDefaultGroup = false;
            if (agc != null)
                isDefaultGroup = agc.IsDefaultGroup;
            // The default agent group can never be removed from the toolbar, even though its
            // controller is deletable.
            bool isDeletable = controller is IDeletable && !isDefaultGroup;
            _btnAdd.Enabled = isNodesContainer;
            _btnRemove.Enabled = isDeletable;
        }

		/// <summary>
		/// Creates a node. The created node is associated to controller base on the type of object.
		/// </summary>
        public TreeNodeBase CreateNode(string text, string key, int imageindex, int selectedimageindex, object data, ContextMenu contextMenu)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key");
            if (data == null)
                throw new ArgumentNullException("data");

            // The controller is picked by data's runtime type, so each node's behaviour follows
            // the object it holds.
            IController controller = ControllerFactory.Instance.GetController(data.GetType());
            NodeTag tag = new NodeTag(controller, data);
            TreeNodeBase node = new TreeNodeBase(text, key, imageindex, selectedimageindex, contextMenu, tag);
            UpdateNodeState(node);

            // Current is set to data and then put back in the finally block, so the controller's
            // Current is the same after the call even if the setter throws.
            object oldCurrent = controller.Current;
            try
            {
                controller.Current = data;
            }
            finally
            {
                controller.Current = oldCurrent;
            }

            return node;
        }

        public void AddNode(TreeNodeBase node)
        {
            if (treeView.SelectedNode != null)
            {
                treeView.SelectedNode.Nodes.Add(node);
            }
            else
            {
                treeView.Nodes.Add(node);
            }
        }

        public TreeNodeBase FindParentNode(TreeNodeBase node, IController parentController)
        {
            return null;
        }

        public TreeNodeBase FindNode(string key)
        {
            // Searches the whole tree by node Name; two or more matches throw ArgumentException
            // and no match returns null.
            TreeNode[] searchResult = treeView.Nodes.Find(key, true);
            if (searchResult.Length > 1)
                throw new ArgumentException("key");
            if (searchResult.Length == 1)
                return searchResult[0] as TreeNodeBase;
            return null;
        }

        #region Refresh

        public override void Refresh()
        {
            // Refreshes the selected node, or the first root when nothing is selected, and
            // reselects it afterwards.
            RefreshNode(treeView.SelectedNode as TreeNodeBase ?? treeView.Nodes[0] as TreeNodeBase , true);
        }

        public void RefreshAll()
        {
            // Rebuilds from the first root without reselecting anything.
            RefreshNode(treeView.Nodes[0] as TreeNodeBase, false);
        }

        private void RefreshNode(TreeNodeBase node, bool selectNode)
        {
            if (node == null)
                return;

            // The top visible node is saved so the scroll position can be restored once the
            // rebuild ends.
            TreeNode topNode = treeView.TopNode;
            Cursor crs = Cursor.Current;
            try
            {
                treeView.BeginUpdate();
                Cursor.Current = Cursors.WaitCursor;
                string nodeName = node.Name;
                bool isExpanded = node.IsExpanded;

                TreeNodeBase parent = node.Parent as TreeNodeBase;
                if (parent == null)
                    parent = treeView.Nodes[0] as TreeNodeBase;

                RefreshNodeNoLock(parent);

                // The old node object has been replaced, so it is found again by name and the
                // first match is taken.
                TreeNode[] search = treeView.Nodes.Find(nodeName, true);
                if (selectNode && search.Length > 0)
                {
                    treeView.SelectedNode = search[0];
                    if (isExpanded)
                        treeView.SelectedNode.Expand();
                }
            }
            finally
            {
                treeView.EndUpdate();
                Cursor.Current = crs;
            }
            treeView.TopNode = topNode;
        }

        private void RefreshNodeNoLock(TreeNodeBase node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            NodeTag tag = (NodeTag)node.Tag;
            // Clears the selection before the old node is removed, so the node being discarded is
            // not left selected.
            treeView.SelectedNode = null;

            // The controller builds a fresh subtree from the same object, and it is inserted
            // before the old node is removed.
            TreeNodeBase newNode = tag.Controller.Create(tag.Object);
            if (node.Parent != null)
            {
                node.Parent.Nodes.Add(newNode);
            }
            else
            {
                treeView.Nodes.Add(newNode);
            }

            if (node.IsExpanded)
            {
                newNode.Expand();
                List<string> expandedNodes = new List<string>();
                // Expanded descendants are carried over by name from the old subtree to the new
                // one.
                SaveExpandedNodes(node.Nodes, expandedNodes);
                RestoreExpandedNodes(newNode.Nodes, expandedNodes);
            }

            if (node.Parent != null)
            {
                node.Parent.Nodes.Remove(node);
            }
            else
            {
                treeView.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Depth-first walk that records only expanded nodes and descends only into them, so
        /// children of a collapsed node are never saved.
        /// </summary>
        private void SaveExpandedNodes(TreeNodeCollection nodes, List<string> nodesToSave)
        {
            foreach (TreeNodeBase node in nodes)
            {
                if (node.IsExpanded)
                {
                    nodesToSave.Add(node.Name);
                    SaveExpandedNodes(node.Nodes, nodesToSave);
                }
            }
        }

        private void RestoreExpandedNodes(TreeNodeCollection nodes, List<string> expandedNodes)
        {
            foreach (TreeNodeBase node in nodes)
            {
                // Each name is removed once matched, so if two nodes share a name only the first
                // one reached is expanded.
                if (expandedNodes.Contains(node.Name))
                {
                    expandedNodes.Remove(node.Name);
                    node.Expand();
                    RestoreExpandedNodes(node.Nodes, expandedNodes);
                }
            }
        }

        #endregion

        public void Expand()
        {
            if (treeView.SelectedNode != null)
                treeView.SelectedNode.Expand();
        }

        #endregion

        #endregion //TreeView

        private IController GetSelectedController()
        {
            // Returns null when there is no selection or the node has no NodeTag.
            TreeNodeBase n = treeView.SelectedNode as TreeNodeBase;
            if (n == null)
                return null;

            NodeTag tag = n.Tag as NodeTag;
            if (tag == null)
                return null;

            return tag.Controller;
        }

        private void DeleteNode()
        {
            IDeletable deletable = GetSelectedController() as IDeletable;
            // Controllers that do not implement IDeletable make Delete a no-op.
            if (deletable != null)
                deletable.Delete();
        }


        #region Events

        #region TreeView

        //EXPAND/COLLAPSE NODE
        private void treeview_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Nodes are loaded lazily: a node still holding its placeholder child has it removed
            // and its controller, aimed at the node's object, asked for the real children. The
            // controller's previous Current, the cursor and tree painting are restored in the
            // finally block even if loading throws.
            TreeNodeBase node = (TreeNodeBase)e.Node;
            if (node == null)
                return;
                
            if (node.HasDummyNode)
            {
                Cursor oldCursor = Cursor.Current;
                NodeTag tag = (NodeTag)node.Tag;
                object oldCurrent = tag.Controller.Current;

                try
                {
                    treeView.BeginUpdate();
                    Cursor.Current = Cursors.WaitCursor;
                    node.RemoveDummyNode();
                    tag.Controller.Current = tag.Object;
                    tag.Controller.RequestNodes((TreeNodeBase)e.Node);
                }
                finally
                {
                    tag.Controller.Current = oldCurrent;
                    Cursor.Current = oldCursor;
                    treeView.EndUpdate();
                }
            }
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Right-click also selects, so actions that follow act on the clicked node and not on
            // the previous selection.
            if (e.Button == MouseButtons.Right)
                treeView.SelectedNode = e.Node;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
                return;

            // Every selection, whether by the user or by code, refreshes details and toolbar
            // through UpdateNode.
            UpdateNode(e.Node as TreeNodeBase, true);            
        }

        private void TreeView_KeyDown(object sender, KeyEventArgs args)
        {
            // Delete removes, F5 refreshes and F2 starts renaming the selected node.
            if (args.KeyCode == Keys.Delete)
            {
                DeleteNode();
            }

            if (args.KeyCode == Keys.F5)
            {
                Refresh();
            }

            if (args.KeyCode == Keys.F2 && treeView.SelectedNode != null)
            {
                treeView.SelectedNode.BeginEdit();
            }
        }

        #endregion //TreeView

        #region ToolBar

        private void BtnAdd_Click(object sender, EventArgs args)
        {
            INodesContainer container = GetSelectedController() as INodesContainer;
            // Only controllers that implement INodesContainer can add children; others ignore the
            // click.
            if(container != null)
                container.Add();
        }

        private void BtnRemove_Click(object sender, EventArgs args)
        {
            DeleteNode();
        }

        private void BtnSynchronize_Click(object sender, EventArgs e)
        {
            // Synchronize is always run on the environment controller, whatever node is selected.
            EnvironmentController environmentController = _ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            environmentController.Synchronize();
        }

        #endregion //ToolBar

        #endregion //Events

        #region Edit operations

        private void TreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs args)
        {
            // Editing is cancelled by default and allowed only when the selected controller
            // implements IRenamable and CanRename returns true.
            bool cancelEdition = true;
            IRenamable renamable = GetSelectedController() as IRenamable;
            if (renamable != null)
                cancelEdition = !renamable.CanRename();

            args.CancelEdit = cancelEdition;
        }
        private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs args)
        {
            // Label is null when the edit ends without a new text, so the edit is simply
            // cancelled.
            if (args.Label == null)
            {
                args.CancelEdit = true;
                return;
            }

            bool cancelEdition = true;
            IRenamable renamable = GetSelectedController() as IRenamable;
            // A new label is kept only if the name is valid and Rename returns true; otherwise the
            // old text comes back.
            if (renamable != null && renamable.IsValidName(args.Label))
                cancelEdition = !renamable.Rename(args.Label);

            // Reloads the node's state without redrawing details.
            UpdateNode(args.Node as TreeNodeBase, false);
            args.CancelEdit = cancelEdition;
        }

        #endregion

        #region Drag'n'drop operations

        private void treeView_DragEnter(object sender, DragEventArgs args)
        {
            // Only drags carrying a List<string> of hostnames get the Move effect.
            if (args.Data.GetDataPresent(typeof(List<string>)))
                args.Effect = DragDropEffects.Move;
        }

        private void treeView_DragOver(object sender, DragEventArgs args)
        {
            // Drag coordinates are in screen space and must be made relative to the tree before
            // hit-testing.
            Point targetPoint = (sender as TreeView).PointToClient(new Point(args.X, args.Y));
            TreeNode targetNode = treeView.GetNodeAt(targetPoint);
            if (targetNode != null)
            {
                NodeTag nodeTag = targetNode.Tag as NodeTag;
                skNetwork network = nodeTag.Object as skNetwork;
                // Dropping is refused off any node, on a node that is not an agent group, on a
                // default group, or on the group the controller is currently working on.
                if (network == null || AgentGroups.IsDefaultGroup(network.Name) || network == nodeTag.Controller.Current)
                {
                    args.Effect = DragDropEffects.None;
                }
                else
                {
                    args.Effect = DragDropEffects.Move;
                }
            }
            else
            {
                args.Effect = DragDropEffects.None;
            }
        }

        private void treeView_DragDrop(object sender, DragEventArgs args)
        {
            if (args.AllowedEffect == DragDropEffects.Move)
            {
                Point targetPoint = (sender as TreeView).PointToClient(new Point(args.X, args.Y));
                TreeNodeBase targetNode = treeView.GetNodeAt(targetPoint) as TreeNodeBase;
                if (targetNode == null)
                    return;

                NodeTag nodeTag = targetNode.Tag as NodeTag;
                // Drops on anything but an agent group node are ignored.
                skNetwork targetAgentGroup = nodeTag.Object as skNetwork;
                if (targetAgentGroup == null)
                    return;

                List<string> hostnames = args.Data.GetData(typeof(List<string>)) as List<string>;

                // This single controller, taken from the target node's tag, serves both groups;
                // the group it acts on follows its Current, which changes with selection through
                // AfterSelect and UpdateNode.
                AgentGroupController sourceController = nodeTag.Controller as AgentGroupController;
                TreeNodeBase currentNode = treeView.SelectedNode as TreeNodeBase;
                NodeTag currentNodeTag = currentNode.Tag as NodeTag;
                skNetwork currentAgentGroup = currentNodeTag.Object as skNetwork;
                if (currentAgentGroup == null)
                    return;

                // Validate first
                if (currentAgentGroup.DBState != skEntity.eDBState.ADD_COMMIT ||
                    targetAgentGroup.DBState != skEntity.eDBState.ADD_COMMIT)
                {
                    MessageBoxes.ShowWarningOK(this, "__warn_validate_before_move__");
                    return;
                }

                // Remove Source
                if (!AgentGroups.IsDefaultGroup(currentNode.Text))
                {
                    // Hostnames are removed from the source only if the source is not a default
                    // group and checkout succeeds.
                    if (sourceController.Checkout())
                        sourceController.DeleteHostname(hostnames);
                }
                // Add Destination
                if (!AgentGroups.IsDefaultGroup(targetNode.Text))
                {
                    // Selecting the target makes it the controller's Current before checkout,
                    // adding the hostnames and checking in.
                    treeView.SelectedNode = targetNode;
                    sourceController.Checkout();
                    foreach (string hostname in hostnames)
                        sourceController.AddHostname(hostname);
                    sourceController.Checkin(true);
                }

                // Re-select source node
                treeView.SelectedNode = treeView.Nodes.Find(currentNode.Name, true)[0];
                // The source node is selected again by name, making the source group Current
                // before this final check-in.
                sourceController.Checkin(true);
            }
        }


        #endregion

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer setup; the state image list holds outted.png at index 0 and locked.png at index
        /// 1, the order UpdateNodeState's index mapping relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedXPManagerCommandPanel));
            this.treeView = new System.Windows.Forms.TreeView();
            this._StateImageList = new System.Windows.Forms.ImageList(this.components);
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._btnAdd = new System.Windows.Forms.ToolStripButton();
            this._btnRemove = new System.Windows.Forms.ToolStripButton();
            this._btnSynchronize = new System.Windows.Forms.ToolStripButton();
            toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.treeView.FullRowSelect = true;
            this.treeView.HideSelection = false;
            this.treeView.ItemHeight = 16;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 25);
            this.treeView.Name = "treeView";
            this.treeView.PathSeparator = " >> ";
            this.treeView.Size = new System.Drawing.Size(255, 297);
            this.treeView.StateImageList = this._StateImageList;
            this.treeView.TabIndex = 0;
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TreeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TreeView_AfterLabelEdit);
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeview_BeforeExpand);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreeView_KeyDown);
            // 
            // _StateImageList
            // 
            this._StateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_StateImageList.ImageStream")));
            this._StateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._StateImageList.Images.SetKeyName(0, "outted.png");
            this._StateImageList.Images.SetKeyName(1, "locked.png");
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnAdd,
            this._btnRemove,
            this._btnSynchronize});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(255, 25);
            this.toolStrip1.TabIndex = 8;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // _btnAdd
            // 
            this._btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("_btnAdd.Image")));
            this._btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(23, 22);
            this._btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // _btnRemove
            // 
            this._btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("_btnRemove.Image")));
            this._btnRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(23, 22);
            this._btnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            // 
            // _btnSynchronize
            // 
            this._btnSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnSynchronize.Image = ((System.Drawing.Image)(resources.GetObject("_btnSynchronize.Image")));
            this._btnSynchronize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnSynchronize.Name = "_btnSynchronize";
            this._btnSynchronize.Size = new System.Drawing.Size(23, 22);
            this._btnSynchronize.Click += new System.EventHandler(this.BtnSynchronize_Click);
            // 
            // ExtendedXPManagerCommandPanel
            // 
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ExtendedXPManagerCommandPanel";
            this.Size = new System.Drawing.Size(255, 322);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion InitializeComponent

        #region Controls, events & variables

        /// <summary>
        /// Owns the designer components, such as the state image list, created with this container.
        /// </summary>
        private IContainer components;

        protected StaticImageList staticImageList1;
        /// <summary>
        /// Docked to fill the panel below the toolbar, with drag-drop and label editing enabled.
        /// </summary>
        private TreeView treeView;
        private ImageList _StateImageList;
        private ToolStrip toolStrip1;
        private ToolStripButton _btnAdd;
        private ToolStripButton _btnRemove;
        /// <summary>
        /// Colour and tooltip are changed at runtime by SetButtonBackColor.
        /// </summary>
        private ToolStripButton _btnSynchronize;

        #endregion Controls, events & variables
    }
}
