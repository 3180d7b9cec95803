/*
 * Shows environment objects in a tree view whose nodes each carry a NodeTag holding a controller,
 * the object it acts on and a filter state. Selecting, renaming, deleting or expanding a node
 * points the controller's Current at that node's object and passes the action to the controller.
 * Children load lazily: expanding a node whose children are Dirty waits in the background for the
 * directory connection, then asks the controller for child nodes on the UI thread. A refresh
 * rebuilds or re-filters a subtree and records in the shared loadingState which nodes were
 * expanded and which nodes were selected and on top. It re-expands those nodes as their children
 * arrive and restores selection and scroll position once no load is pending; a selection made by
 * the user during the refresh cancels that restore.
 */
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager
{
    public class EnvironmentTreeViewCommandPanel : VelraBexPanel, INodeAccessor, IRequestFocus
    {
        /// <summary>
        /// Bookkeeping for one refresh, shared between RefreshNodeNoLock, ExpandNodes,
        /// PopulateNodeChildren, FinishRefresh and TreeView_AfterSelect; every access goes through
        /// lock (loadingState).
        /// </summary>
        private class LoadingState
        {
            /// <summary>
            /// Idle unless a refresh has started and FinishRefresh has not yet run; while it is
            /// RefreshInProgress, further refresh requests are ignored.
            /// </summary>
            public ETreeState TreeState;

            /// <summary>
            /// FullPath strings of the nodes that were expanded before the refresh; entries are
            /// removed as they are expanded again.
            /// </summary>
            public HashSet<string> NodesToExpandPath = new HashSet<string>();
            /// <summary>
            /// Nodes whose children are still being loaded during a refresh; the refresh finishes
            /// when this becomes empty.
            /// </summary>
            public HashSet<TreeNodeBase> LoadingQueue = new HashSet<TreeNodeBase>();
            /// <summary>
            /// Node Name chains from root to leaf, used by FinishRefresh to restore selection and
            /// scroll position; set to null when nothing should be restored.
            /// </summary>
            public List<string> PreviousSelectedNodePath;
            public List<string> PreviousTopNodePath;
        }

        /// <summary>
        /// Refresh phase stored in LoadingState.TreeState.
        /// </summary>
        private enum ETreeState
        {
            Idle = 0,
            RefreshInProgress = 1
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        /// <value>The selected node.</value>
        public TreeNodeBase SelectedNode
        {
            get { return (TreeNodeBase)treeView.SelectedNode; }
            // Assigning the node that is already selected raises no AfterSelect, so the update
            // that AfterSelect would do is run here directly; assigning any other node goes
            // through the tree view and its AfterSelect handler.
            set
            {
                if (treeView.SelectedNode == value)
                {
                    var node = (TreeNodeBase)treeView.SelectedNode;
                    UpdateNode(node, IsStateUpdateRequired(node), true);
                }
                else
                {
                    treeView.SelectedNode = value;
                }
            }
        }

        /// <summary>
        /// Starts hidden; becoming visible later runs
        /// EnvironmentTreeViewCommandPanel_VisibleChanged, which selects the root if needed. The
        /// fonts are set after InitializeComponent and are used by FixNodeFont and
        /// AddSizeLimitExceededNode.
        /// </summary>
        protected EnvironmentTreeViewCommandPanel()
        {
            InitializeComponent();
            Visible = false;

            _defaultFont = Fonts.Medium;
            _italicFont = Fonts.MediumItalic;
            _italicBoldFont = Fonts.BigBoldItalic;
        }

        /// <summary>
        /// Points the node's controller at the node's object, refreshes the state icon and text,
        /// and shows details in ParentContainer only when this panel is the plugin currently shown.
        /// Null nodes and nodes without a NodeTag are ignored.
        /// </summary>
        public virtual void UpdateNode(TreeNodeBase node, bool updateState, bool displayDetails)
        {
            if (node == null) return;

            var tag = (NodeTag)node.Tag;
            if (tag == null) return;

            tag.Controller.Current = tag.Object;
            UpdateNodeState(node, updateState);
            if (displayDetails && Core.Instance.PluginManager.CurrentPlugin == this)tag.Controller.DisplayDetails(node, ParentContainer);
        }


        /// <summary>
        /// Creates the node.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="key">The key.</param>
        /// <param name="imageindex">The imageindex.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="data">The data.</param>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="filterState"></param>
        /// <param name="isUserText">Should be false if using localization</param>
        /// <returns></returns>
        public TreeNodeBase CreateNode(string text,
            string key,
            int imageindex, IController controller,
            object data,
            ContextMenu contextMenu,
            FilterState filterState, bool isUserText = true) 
        {
            // Key and data are required; the key becomes the node's name, which RefreshNode uses
            // with Find to locate a node by its Guid and FinishRefresh uses to follow stored
            // paths.
            if (string.IsNullOrEmpty(key)) throw new ArgumentException("key");
            if (data == null) throw new ArgumentNullException("data");

            var tag = new NodeTag(controller, data, filterState);
            var node = new TreeNodeBase(text, key, imageindex, contextMenu, isUserText, tag);
            // Important, apply the filter before adding the node to the tree, Don't remove...
            FixNodeFont(node, filterState);

            // UpdateNodeState reads state through the controller's Current, so Current is pointed
            // at the new node's data for that call and put back in finally, leaving the controller
            // on whatever node the user had selected.
            object current = controller.Current;

            try
            {
                controller.Current = data;
                UpdateNodeState(node, true);
            }
            finally
            {
                controller.Current = current;
            }

            return node;
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddNode(TreeNodeBase node)
        {
            // Appends under the selected node, or as a new top-level node when nothing is
            // selected.
            if (treeView.SelectedNode != null)
                treeView.SelectedNode.Nodes.Add(node);
            else
                treeView.Nodes.Add(node);

        }

        protected virtual void DeleteNode(TreeNodeBase node)
        {
            // Only controllers that implement IDeletable react; Delete takes no node argument, so
            // it acts on what the controller holds, which selecting a node sets through
            // UpdateNode.
            var controller = GetControllerFromNode(node) as IDeletable;
            if (controller != null)
            {
                controller.Delete();
            }
        }

        /// <summary>
        /// Finds the parent node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parentController">The parent controller.</param>
        /// <returns></returns>
        public TreeNodeBase FindParentNode(TreeNodeBase node, IController parentController)
        {
            // Walks up from the node's parent until it reaches a node whose controller is
            // parentController. The walk also stops at a node without a tag, returning that node,
            // and returns null once it passes the root without a match. A node with no parent is
            // returned as is.
            if (node == null) throw new ArgumentNullException("node");

            if (node.Parent == null) // This is the root node (no parent), return node
                return node;

            NodeTag tag;
            do
            {
                node = (TreeNodeBase)node.Parent;

                if (node != null)
                    tag = (NodeTag)node.Tag;
                else
                    tag = null;
            }
            while (tag != null && tag.Controller != parentController);

            return node;
        }

        /// <summary>
        /// Overrides Control.Refresh so that a generic refresh reloads only the selected subtree.
        /// </summary>
        public override void Refresh()
        {
            RefreshNode((TreeNodeBase)treeView.SelectedNode);
        }

        /// <summary>
        /// Assumes the tree has at least one top-level node; the first one is treated as the root.
        /// </summary>
        public void RefreshAll()
        {
            RefreshNode((TreeNodeBase)treeView.Nodes[0]);
            RefreshButtonsState();
        }

        public void Expand()
        {
            if (treeView.SelectedNode != null)
                treeView.SelectedNode.Expand();
        }

        /// <summary>
        /// Returns null for a node without a tag instead of throwing.
        /// </summary>
        object INodeAccessor.GetObject(TreeNodeBase node)
        {
            if (node == null) throw new ArgumentNullException("node");

            var tag = (NodeTag)node.Tag;
            return tag != null ? tag.Object : null;
        }

        /// <summary>
        /// State image 3 marks a partial search result and carries a tooltip; -1 removes the state
        /// image and the tooltip.
        /// </summary>
        public void MakePartial(TreeNodeBase node, bool partial)
        {
            if (node == null) throw new ArgumentNullException("node");
            if (partial)
            {
                node.StateImageIndex = 3;
                node.ToolTipText = Messages.GetString("__g_partial_search_results__", true);
            }
            else
            {
                node.StateImageIndex = -1;
                node.ToolTipText = String.Empty;
            }
        }

        /// <summary>
        /// Adds an italic child built by SizeLimitController under the given node, keyed
        /// "__sizelimit"; its object is a new LimitExceeded, so CreateNode's data check passes.
        /// </summary>
        public void AddSizeLimitExceededNode(TreeNodeBase node, int imageIndex)
        {
            if (node == null) throw new ArgumentNullException("node");
            var controller = ControllerFactory.GetInstance<SizeLimitController>();
            var child = CreateNode(Messages.GetString("__dir_size_limit_exceeded_node",true), "__sizelimit", imageIndex, controller, new LimitExceeded(), null, FilterState.NotFiltered, false);
            child.ToolTipText = Messages.GetString("__dir_size_limit_exceeded",true);
            child.NodeFont = _italicFont;
            node.Nodes.Add(child);
        }

        #region Event Handler

        /// <summary>
        /// F2, F5 and Delete are marked handled even when nothing is selected, so the tree view
        /// does not process those keys itself.
        /// </summary>
        protected virtual void TreeView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F2:
                    // Editing starts only when LabelEdit is on; TreeView_BeforeLabelEdit still
                    // decides whether the edit may go ahead.
                    if (treeView.SelectedNode != null && treeView.LabelEdit)
                        treeView.SelectedNode.BeginEdit();

                    e.Handled = true;
                    return;

                case Keys.F5:
                    RefreshNode((TreeNodeBase)treeView.SelectedNode);
                    e.Handled = true;
                    return;

                case Keys.Delete:
                    DeleteNode((TreeNodeBase)treeView.SelectedNode);
                    e.Handled = true;
                    return;
            }
        }

        /// <summary>
        /// Fills a node's children on its first expansion; filtered nodes are left out because
        /// their children come from the filter, not from the controller.
        /// </summary>
        void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var node = (TreeNodeBase)e.Node;
            if (node == null) return;

            if (node.ChildrenState == TreeNodeBase.EChildrenState.Dirty)
            {
                if (node.Tag == null || (((NodeTag)node.Tag).FilterState == FilterState.NotFiltered))
                {
// Cannot do much here, the parent cannot have Dirty children and partial results
                    PopulateNodeChildren(node);
                }
            }
        }

        /// <summary>
        /// Any top-level node stays expanded; collapsing child nodes is still allowed.
        /// </summary>
        protected void TreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode child in treeView.Nodes)
            {
                if (child == e.Node)
                {
                    e.Cancel = true; // Cannot collapse the node
                    return;
                }
            }

        }

        /// <summary>
        /// Wired to both single and double click. Clicking the node that is already selected raises
        /// no AfterSelect, so it is invoked here to update the node and its details again.
        /// </summary>
        protected void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (treeView.SelectedNode == e.Node)
            {
                TreeView_AfterSelect(sender, new TreeViewEventArgs(e.Node));
            }

            // A right click moves the selection to the clicked node so that context actions act on
            // it.
            if (e.Button == MouseButtons.Right)
            {
                treeView.SelectedNode = e.Node;
            }

        }

        /// <summary>
        /// Returns false only when the node's object is an SKEntity in CheckedOut state, so a
        /// checked-out entity's state is not reloaded on selection; null nodes, missing tags and
        /// other objects return true.
        /// </summary>
        private bool IsStateUpdateRequired(TreeNodeBase node)
        {
            if (node == null) return true;
            var tag = node.Tag as NodeTag;
            if (tag == null || tag.Object == null) return true;
            var obj = tag.Object as SKEntity;
            if (obj == null) return true;
            return obj.DBState != EDBState.CheckedOut;
        }

        protected virtual void TreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Editing is refused unless the controller implements IRenamable and its BeforeRename
            // clears CancelEdit.
            e.CancelEdit = true;

            var controller = GetControllerFromNode(e.Node) as IRenamable;
            if (controller != null)
            {
                controller.BeforeRename(e);
                if (!e.CancelEdit)
                {
                    var node = e.Node as TreeNodeBase;
                    if (node != null) UpdateNode(node, IsStateUpdateRequired(node), true);
                }
            }
        }

        protected virtual void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The new label is refused unless IRenamable.Rename clears CancelEdit; only an
            // accepted rename updates the node.
            e.CancelEdit = true;

            var controller = GetControllerFromNode(e.Node) as IRenamable;
            if (controller != null)
            {
                controller.Rename(e);
            }
            if (!e.CancelEdit)
            {
                var node = e.Node as TreeNodeBase;
                if (node != null) UpdateNode(node, IsStateUpdateRequired(node), true);

            }
        }

        protected virtual void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null) return;
            // Only mouse and keyboard selections count as user choices; selections made in code,
            // including the restore in FinishRefresh, leave the stored paths alone.
            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                lock (loadingState)
                {
                    // If a refresh is in progress, disable expand restore.
                    // Note that if no previous node was selected, these variables are already set to null
                    if (loadingState.TreeState == ETreeState.RefreshInProgress)
                    {
                        loadingState.PreviousSelectedNodePath = null;
                        loadingState.PreviousTopNodePath = null;
                    }
                }
            }

            var node = e.Node as TreeNodeBase;
            if (node != null) UpdateNode(node, IsStateUpdateRequired(node), true);
        }

        #endregion

        #region Utils

        /// <summary>
        /// Hook for subclasses; called at the start of every RefreshNode and after RefreshAll. Does
        /// nothing here.
        /// </summary>
        protected virtual void RefreshButtonsState()
        {
        }

        /// <summary>
        /// Fixes the node font.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="filterState">State of the node</param>
        protected void FixNodeFont(TreeNodeBase node, FilterState filterState)
        {

            // Font and colour follow the filter state: italic grey for nodes shown only as context
            // of a match, bold italic for the root of a filter, plain otherwise. Special group
            // policies and default agent groups are italic afterwards whatever the filter state.
            switch (filterState)
            {
                case FilterState.FilteredChild:
                    node.NodeFont = _italicFont;
                    node.ForeColor = Colors.ControlDarkDark;
                    node.Text = node.Text; // Change the display text using the customised text property
                    break;
                case FilterState.FilteredRoot:
                    node.NodeFont = _italicBoldFont;
                    node.ForeColor = treeView.ForeColor;
                    node.Text = node.Text; // Change the display text using the customised text property
                    break;
                case FilterState.NotFiltered:
                    node.NodeFont = _defaultFont;
                    node.ForeColor = treeView.ForeColor;
                    node.Text = node.Text;// Change the display text using the customised text property
                    break;
            }


            // Special group policies italic display
            var tag = node.Tag as NodeTag;
            if (tag == null)
                return;

            // These checks read node.Tag, so they take effect only when the tag is already set at
            // this point, as in CreateNode where the NodeTag is passed to the node.
            var gpo = tag.Object as SKGpo;
            if (gpo != null && gpo.SpecialAttributes.HasFlag(EGpoSpecialAttributes.Special))
            {
                node.NodeFont = _italicFont;
            }

            // Default agent group oblique display
            var group = tag.Object as SKAgentGroup;
            if (group != null && AgentGroup.IsDefault(group))
            {
                node.NodeFont = _italicFont;
            }
        }

        /// <summary>
        /// Visits every node, with no subtree skipped.
        /// </summary>
        private static IEnumerable<T> BreadthFirstTraversal<T>(T rootNode)
            where T : TreeNode
        {
            return BreadthFirstTraversal<T>(rootNode, x => true);
        }

        /// <summary>
        /// Yields the root, then the whole subtree of each child in order, which is a pre-order
        /// walk; a node's children are visited only when exploreDescendants returns true for it.
        /// Because it is lazy, nodes added while iterating may or may not be seen.
        /// </summary>
        private static IEnumerable<T> BreadthFirstTraversal<T>(T rootNode, Func<T, bool> exploreDescendants)
            where T : TreeNode
        {
            yield return rootNode;
            if (exploreDescendants(rootNode))
            {
                foreach (var child in rootNode.Nodes.OfType<T>())
                {
                    foreach (var node in BreadthFirstTraversal<T>(child, exploreDescendants))
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the path by node Name from rootNode and returns the deepest node reached.
        /// Example: path Domain, Group, User where Group exists but has no child User returns the
        /// Group node. It never returns null for a non-null rootNode.
        /// </summary>
        private static TreeNode FindClosestNode(TreeNode rootNode, IEnumerable<string> path)
        {
            var node = rootNode;
            foreach (var childName in path)
            {
                var child =
                    node.Nodes.Cast<TreeNode>().FirstOrDefault(childNode => childNode.Name == childName);
                if (child == null)
                    return node;
                else
                    node = child;
            }
            return node;
        }

        /// <summary>
        /// Collects Name values from the node up to its root, so the root's name comes first;
        /// FinishRefresh skips that first entry because it starts its search at Nodes[0]. A null
        /// node gives an empty list.
        /// </summary>
        private static List<string> GetNodePath(TreeNode node)
        {
            var path = new List<string>();
            if (node == null)
                return path;

            for (var n = node; n != null; n = n.Parent)
            {
                path.Insert(0, n.Name);
            }

            return path;
        }

        /// <summary>
        /// Returns FullPath of every expanded node whose ancestors are all expanded, excluding
        /// filter roots and everything below them. FullPath is built from the node texts joined by
        /// the " / " PathSeparator, so a node whose text changes during a refresh is not
        /// re-expanded.
        /// </summary>
        private List<string> GetExpandedNodes(TreeNodeBase root)
        {
            return
                BreadthFirstTraversal(root,
                        n => n.IsExpanded && ((NodeTag)n.Tag).FilterState != FilterState.FilteredRoot)
                    .OfType<TreeNodeBase>()
                    .Where(n => n.IsExpanded && ((NodeTag)n.Tag).FilterState != FilterState.FilteredRoot)
                    .Select(n => n.FullPath)
                    .ToList();
        }

        /// <summary>
        /// Called after a rebuild and again whenever a node finishes loading, because children that
        /// are still loading cannot be found by this walk yet. Expanding a Dirty node goes through
        /// TreeView_BeforeExpand to PopulateNodeChildren on this same thread; Monitor locks are
        /// reentrant, so that call can take loadingState again.
        /// </summary>
        private void ExpandNodes(TreeNodeBase rootNode)
        {
            foreach (var node in BreadthFirstTraversal(rootNode))
            {
                lock (loadingState)
                {
                    // Stops as soon as every remembered path has been handled.
                    if (!loadingState.NodesToExpandPath.Any())
                        return;

                    var nodePath = node.FullPath;
                    if (loadingState.NodesToExpandPath.Contains(nodePath))
                    {
                        // A Dirty node is queued before Expand starts its load, so the refresh
                        // does not finish early; the queue is a set, so the second Add from
                        // PopulateNodeChildren has no effect.
                        if (node.ChildrenState == TreeNodeBase.EChildrenState.Dirty)
                        {
                            loadingState.LoadingQueue.Add(node);
                        }
                        loadingState.NodesToExpandPath.Remove(nodePath);

                        node.Expand();
                    }
                }
            }
        }

        private void PopulateNodeChildren(TreeNodeBase node)
        {
            // The state moves Dirty, Loading, Loaded, so a node that is already loading or loaded
            // is never requested twice.
            if (node.ChildrenState != TreeNodeBase.EChildrenState.Dirty)
                return;

            node.ChildrenState = TreeNodeBase.EChildrenState.Loading;

            var tag = (NodeTag)node.Tag;
            object currentObject = tag.Controller.Current;

            lock (loadingState)
            {
                if (loadingState.TreeState == ETreeState.RefreshInProgress)
                {
                    loadingState.LoadingQueue.Add(node);
                }
            }


            LoadingAnimationHandler loadingAnim = null;
            // Assumes a Dirty node holds a placeholder first child that keeps the expand button
            // visible; its text is changed while the children are fetched.
            node.Nodes[0].Text = Messages.GetString("...", true);// Used to show the expand button

            // Wait for the directory service in background 

            Task.Factory.StartNew(() =>
            {
                // Runs on a worker thread so the UI does not block while the directory connection
                // becomes ready; the loading animation is shown only when that wait is needed.
                var dir = Core.Instance.DirectoryConnection;
                if (dir != null && !dir.IsReady)
                {
                    loadingAnim = Core.Instance.GetLoadingAnimationHandler();
                    loadingAnim.Show(Messages.GetString("__directory_loading_subdomains",true));
                    dir.WaitForReady();
                }
            }).ContinueWith((t) =>
                {
                    if (loadingAnim != null)
                        loadingAnim.Dispose();

                    // The continuation runs after the wait ends; Invoke moves the node request
                    // onto the UI thread, which owns the tree view.
                    Invoke(new System.Action(() =>
                        {
                            treeView.BeginUpdate();
                            Cursor.Current = Cursors.WaitCursor;
                            try
                            {
                                // The controller builds the children for its Current object, so
                                // Current is set to this node's object for the call and restored
                                // in finally, as in CreateNode.
                                tag.Controller.Current = tag.Object;
                                tag.Controller.RequestNodes(node);
                            }
                            finally
                            {
                                tag.Controller.Current = currentObject;
                                Cursor.Current = Cursors.Default;
                                treeView.EndUpdate();
                            }

                            // During a refresh, the loaded node leaves the queue, its newly added
                            // children are checked against the remembered paths, and the refresh
                            // ends when nothing is left to load.
                            node.ChildrenState = TreeNodeBase.EChildrenState.Loaded;
                            lock (loadingState)
                            {
                                if (loadingState.TreeState == ETreeState.RefreshInProgress)
                                {
                                    loadingState.LoadingQueue.Remove(node);
                                    ExpandNodes(node);
                                    if (!loadingState.LoadingQueue.Any())
                                    {
                                        FinishRefresh();
                                    }
                                }
                            }
                        }));
                });
        }

        /// <summary>
        /// For an object with a Guid, the parent is rebuilt, because rebuilding replaces the node
        /// itself, and the node with that Guid as key is selected again. A top-level node with a
        /// Guid is not refreshed at all.
        /// </summary>
        protected void RefreshNode(TreeNodeBase node)
        {
            RefreshButtonsState();

            if (node == null) return;

            Cursor.Current = Cursors.WaitCursor;
            treeView.BeginUpdate();
            try
            {
                // Assumes the node carries a NodeTag; a node without one throws here.
                var nodeGuid = ((NodeTag)node.Tag).Object as IGuidIdentifiable;
                if (nodeGuid != null)
                {
                    var parent = node.Parent as TreeNodeBase;
                    if (parent == null)
                        return;

                    RefreshNodeNoLock(parent);
                    // Find with true searches the whole tree by key, so the new copy of the node
                    // is found wherever it ended up.
                    var founded = treeView.Nodes.Find(nodeGuid.Guid.ToString(), true);
                    if (founded.Length > 0)
                    {
                        treeView.SelectedNode = founded[0];
                    }
                }
                else
                {
                    RefreshNodeNoLock(node);
                }
            }
            finally
            {
                treeView.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing while another refresh is still running. Rebuilds or re-filters the subtree,
        /// re-expands what was expanded, and finishes the refresh now if no child load is pending,
        /// or later from PopulateNodeChildren.
        /// </summary>
        protected void RefreshNodeNoLock(TreeNodeBase node)
        {
            if (node == null) throw new ArgumentNullException("node");

            lock (loadingState)
            {
                if (loadingState.TreeState == ETreeState.RefreshInProgress)
                    return;

                // Store nodes to expand
                loadingState.NodesToExpandPath = new HashSet<string>(GetExpandedNodes(node));
                loadingState.TreeState = ETreeState.RefreshInProgress;
                // Both paths are taken before the rebuild because the old nodes are removed or
                // cleared below.
                loadingState.PreviousTopNodePath = treeView.TopNode != null ? GetNodePath(treeView.TopNode) : null;
                loadingState.PreviousSelectedNodePath = treeView.SelectedNode != null
                    ? GetNodePath(treeView.SelectedNode)
                    : null;
            }

            var tag = (NodeTag)node.Tag;

            TreeNodeBase nodeToExpand;
            // An unfiltered node is replaced by a fresh node from the controller. The new node is
            // appended with Add before the old one is removed, so it ends up last among its
            // siblings.
            if (tag.FilterState == FilterState.NotFiltered)
            {
                var newNode = tag.Controller.Create(tag.Object);
                if (node.Parent != null)
                    node.Parent.Nodes.Add(newNode);
                else
                    treeView.Nodes.Add(newNode);

                if (node.Parent != null)
                    node.Parent.Nodes.Remove(node);
                else
                    treeView.Nodes.Remove(node);
                nodeToExpand = newNode;
            }
            else
            {
                // When removing the last result, the node will need to change because all it's children are removed
                // So when it's a child node, search for the parent node
                var filteredRoot = node;
                NodeTag filteredRootTag;
                // A filtered child is re-filtered from the nearest filter root above it, since
                // removing results can change the whole filtered branch; the loop assumes such a
                // root exists higher up.
                if (tag.FilterState == FilterState.FilteredChild)
                {
                    // The node cannot become non filtered, because this means it's children are removed, don't care
                    do
                    {
                        filteredRoot = (TreeNodeBase)filteredRoot.Parent;
                        filteredRootTag = (NodeTag)filteredRoot.Tag;
                    } while (filteredRootTag.FilterState != FilterState.FilteredRoot);
                }
                else
                {
                    filteredRootTag = (NodeTag)node.Tag;
                }

                // Clears partial filtered search results
                node.Nodes.Clear();

                ((IFilterable)filteredRootTag.Controller).Apply(filteredRoot, filteredRootTag.Filter);
                nodeToExpand = node;
            }

            // Reopens the remembered nodes in the rebuilt subtree; Dirty ones are queued and
            // finish through PopulateNodeChildren.
            ExpandNodes(nodeToExpand);

            lock (loadingState)
            {
                if (!loadingState.LoadingQueue.Any())
                {
                    FinishRefresh();
                }
            }

            UpdateNodeState(nodeToExpand, true);
        }

        /// <summary>
        /// Always called with loadingState locked. The restore follows node names, so a selected or
        /// top node that no longer exists falls back to its deepest surviving ancestor. This
        /// selection is made in code, so TreeView_AfterSelect leaves the paths alone.
        /// </summary>
        private void FinishRefresh()
        {
            loadingState.TreeState = ETreeState.Idle;
            if (loadingState.PreviousSelectedNodePath != null)
            {
                var node = FindClosestNode(treeView.Nodes[0],
                    loadingState.PreviousSelectedNodePath.Skip(1));
                if (node != null)
                {
                    treeView.SelectedNode = node;
                }
            }
            if (loadingState.PreviousTopNodePath != null)
            {
                var node = FindClosestNode(treeView.Nodes[0],
                    loadingState.PreviousTopNodePath.Skip(1));
                if (node != null)
                {
                    treeView.TopNode = node;
                }

            }
        }

        /// <summary>
        /// Only IEditable controllers change the node, and the caller must have pointed the
        /// controller's Current at the node's object. State images: -1 for NotFound and None, 1 for
        /// CheckedOut, 2 for Locked. The node text is then synced to DisplayName.
        /// </summary>
        protected static void UpdateNodeState(TreeNodeBase node, bool refreshEntity)
        {
            var controller = ((NodeTag)node.Tag).Controller as IEditable;
            if (controller != null)
            {
                // When refreshEntity is false, the state already held by the controller is shown
                // without reloading it.
                if (refreshEntity)
                    controller.UpdateState();

                switch (controller.State)
                {
                    case EDBState.NotFound:
                        node.StateImageIndex = -1;
                        // The struck-out font is derived from the node's current font, so it keeps
                        // the italic or bold set by FixNodeFont.
                        node.NodeFont = new Font(node.NodeFont, FontStyle.Strikeout);
                        break;
                    case EDBState.None:
                        node.StateImageIndex = -1;
                        break;
                    case EDBState.CheckedOut:
                        node.StateImageIndex = 1;
                        break;
                    case EDBState.Locked:
                        node.StateImageIndex = 2;
                        break;
                }

                // Use custom display name
                var text = controller.DisplayName;
                if (node.Text != text) node.Text = text;
            }
        }

        /// <summary>
        /// Null-safe lookup: returns null when the node, its tag, or a NodeTag is missing.
        /// </summary>
        protected static IController GetControllerFromNode(TreeNode node)
        {
            if (node == null) return null;
            if (node.Tag == null) return null;
            var tag = node.Tag as NodeTag;
            if (tag == null) return null;
            return tag.Controller;
        }

        protected static object GetTagObjectFromNode(TreeNode node)
        {
            if (node == null) return null;
            if (node.Tag == null) return null;
            var tag = node.Tag as NodeTag;
            if (tag == null) return null;
            return tag.Object;
        }

        #endregion

        #region Override properties

        /// <summary>
        /// Gets the permission required to display this panel.
        /// Parent panel visibility depend on this permission.
        /// </summary>
        /// <value>The permission required.</value>
        public override EPermission[] PermissionRequired
        {
            // A new array is returned on each read.
            get { return new[] { EPermission.ManageEnvironment }; }
        }

        #endregion

        #region IRequestFocus implementation

        /// <summary>
        /// Backed by the protected _RequestFocus field so that subclasses can raise it as well.
        /// </summary>
        public event EventHandler RequestFocus
        {
            add { _RequestFocus += value; }
            remove { _RequestFocus -= value; }
        }

        /// <summary>
        /// Raises RequestFocus with null event args; nothing happens when no handler is attached.
        /// </summary>
        public void SelectPluginNode()
        {
            if (_RequestFocus != null) _RequestFocus(this, null);
        }

        #endregion

        #region Animation

        /// <summary>
        /// Exposes the control's marshalling to code that only holds an INodeAccessor, so it can
        /// reach the UI thread.
        /// </summary>
        System.IAsyncResult INodeAccessor.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        object INodeAccessor.Invoke(Delegate method)
        {
            return Invoke(method);
        }

        #endregion Animation
        #region Autosizing

        /// <summary>
        /// Reports the current size whatever size is proposed, so layout does not resize the panel
        /// by preference.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return Size;
        }

        #endregion AUtosizing

        #region Visibility

        /// <summary>
        /// On each show, selects the root if nothing is selected and then shows the selected node's
        /// details without reloading its state.
        /// </summary>
        void EnvironmentTreeViewCommandPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;

            if (SelectedNode == null && treeView.Nodes.Count > 0)
            { // If no node is selected, try to select the root
                SelectedNode = treeView.Nodes[0] as TreeNodeBase;
            }

            UpdateNode(SelectedNode, false, true);
        }
        #endregion Visibility
        #region Data Members

        /// <summary>
        /// Fonts chosen in the constructor and applied by FixNodeFont and AddSizeLimitExceededNode.
        /// </summary>
        protected Font _defaultFont;
        protected Font _italicFont;
        protected Font _italicBoldFont;
        /// <summary>
        /// Single instance for the panel's lifetime; also used as the lock object for its own
        /// fields.
        /// </summary>
        private readonly LoadingState loadingState = new LoadingState();
        /// <summary>
        /// Handlers of RequestFocus.
        /// </summary>
        protected EventHandler _RequestFocus;

        #endregion Data Members
        #region On Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region INITCOMP
        private IContainer components;
        protected ThemedTreeView treeView;
        protected SKControlBorder skTreeViewBorder;
        private Panel panelTopMargin;

        /// <summary>
        /// PathSeparator " / " determines the FullPath strings used to remember expanded nodes.
        /// HideSelection false keeps the selection visible when the tree is not focused, and double
        /// clicks share the single-click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView = new ThemedTreeView();
            this.skTreeViewBorder = new SKControlBorder();
            this.panelTopMargin = new Panel();
            this.skTreeViewBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.BorderStyle = BorderStyle.None;
            this.treeView.Dock = DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new Point(1, 3);
            this.treeView.Name = "treeView";
            this.treeView.PathSeparator = " / ";
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new Size(241, 205);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(TreeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(TreeView_AfterLabelEdit);
            this.treeView.BeforeCollapse += new TreeViewCancelEventHandler(TreeView_BeforeCollapse);
            this.treeView.BeforeExpand += new TreeViewCancelEventHandler(TreeView_BeforeExpand);
            this.treeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseClick);
            this.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseClick);
            this.treeView.KeyDown += new KeyEventHandler(TreeView_KeyDown);
            // 
            // skTreeViewBorder
            // 
            this.skTreeViewBorder.Controls.Add(this.treeView);
            this.skTreeViewBorder.Controls.Add(this.panelTopMargin);
            this.skTreeViewBorder.Dock = DockStyle.Fill;
            this.skTreeViewBorder.Location = new Point(0, 0);
            this.skTreeViewBorder.Name = "skTreeViewBorder";
            this.skTreeViewBorder.Padding = new Padding(1);
            this.skTreeViewBorder.Size = new Size(243, 209);
            this.skTreeViewBorder.TabIndex = 1;
            // 
            // panelTopMargin
            // 
            this.panelTopMargin.BackColor = Colors.Window;
            this.panelTopMargin.Dock = DockStyle.Top;
            this.panelTopMargin.Location = new Point(1, 1);
            this.panelTopMargin.Name = "panelTopMargin";
            this.panelTopMargin.Size = new Size(241, 2);
            this.panelTopMargin.TabIndex = 1;
            // 
            // EnvironmentTreeViewCommandPanel
            // 
            this.Controls.Add(this.skTreeViewBorder);
            this.Name = "EnvironmentTreeViewCommandPanel";
            this.Size = new Size(243, 209);
            this.VisibleChanged += new EventHandler(EnvironmentTreeViewCommandPanel_VisibleChanged);
            this.skTreeViewBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion INITCOMP
    }
}
