/*
 * Handles drag and drop, keys and selection for the environment tree, whose single root node holds
 * the skPool. Dragging a policy node starts a drag. DragOver checks the move and the drop target,
 * opens a node hovered over for a second, and scrolls the tree. DragDrop copies or moves the
 * policy through StoredProcedures into the target's PolicyCollection, then reloads the tree from
 * the pool. BeforeSelect sets TypeCore's current environment and policy list, reloads network
 * data, and passes the parent domain to the editor panels. It then swaps the container's control
 * and label by the type of the selected node's Tag.
 */
using System;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Wizards;
using DalsaVio.VelraBex.Plugins.AgentManager;
using DalsaVio.VelraBex.Reporting;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Summary description for EnvironmentManagerCommandPanel.
    /// </summary>
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        #region Private Methods

        /// <summary>
        /// Moves the dragged policy into the PolicyCollection node found above the drop target, but
        /// only when both collections hang directly under an environment or pool node. Each failed
        /// check returns with no change. MovePolicy does the database move and the in-memory
        /// transfer.
        /// </summary>
        private static void MoveNode(TreeNode nodefrom, TreeNode nodeto)
        {
            try
            {
                if (nodefrom == null || nodefrom.Tag == null || nodeto == null || nodeto.Tag == null)
                    return;

                // GetParentNodeFromType looks up the PolicyCollection node for the drop target; if
                // none is found the drop is ignored.
                TreeNode nodeto_parent = GetParentNodeFromType(nodeto, new Type[] { typeof(PolicyCollection) });

                if (nodeto_parent == null || nodeto_parent.Nodes == null || nodeto_parent.Tag == null ||
                    !(nodeto_parent.Tag is PolicyCollection))
                    return;

                TreeNode nodefrom_parent = GetParentNodeFromType(nodefrom, new Type[] { typeof(PolicyCollection) });

                if (nodefrom_parent == null || nodefrom_parent.Nodes == null || nodefrom_parent.Tag == null ||
                    !(nodefrom_parent.Tag is PolicyCollection))
                    return;

                // Only nodes tagged skPolicy can be moved; other tagged nodes fall through with no
                // effect.
                if (!(nodefrom.Tag is skPolicy))
                    return;

                // The source collection must belong to an environment or pool, whose entities
                // supply the Guids passed to MovePolicy.
                if (nodefrom_parent.Parent != null && nodefrom_parent.Parent.Tag != null &&
                    (nodefrom_parent.Parent.Tag is skEnvironment || nodefrom_parent.Parent.Tag is skPool))
                {
                    if (nodeto_parent.Parent != null && nodeto_parent.Tag != null &&
                        (nodeto_parent.Parent.Tag is skEnvironment || nodeto_parent.Parent.Tag is skPool))
                    {
                        skEntity environmentfrom = nodefrom_parent.Parent.Tag as skEntity;
                        if (environmentfrom == null)
                            return;

                        skEntity environmentto = nodeto_parent.Parent.Tag as skEntity;
                        if (environmentto == null)
                            return;

                        // MovePolicy changes the collections only after the database call
                        // succeeds, so a false result leaves both lists as they were.
                        if (!MovePolicy(nodefrom_parent.Tag as PolicyCollection, nodeto_parent.Tag as PolicyCollection,
                            environmentfrom.Guid, environmentto.Guid, nodefrom.Tag as skPolicy))
                            return;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown to the user through the Logger in DISPLAY mode and not
                // rethrown, so a failure stays inside this handler; the other methods here use the
                // same pattern.
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
        }

        /// <summary>
        /// Copies the dragged policy into the target's PolicyCollection. Unlike MoveNode, it never
        /// looks up the source collection, so only the target has to sit under an environment or
        /// pool.
        /// </summary>
        private static void CopyNode(TreeNode nodefrom, TreeNode nodeto)
        {
            try
            {
                if (nodefrom == null || nodefrom.Tag == null || nodeto == null || nodeto.Tag == null)
                    return;

                TreeNode nodeto_parent = GetParentNodeFromType(nodeto, new Type[] { typeof(PolicyCollection) });

                if (nodeto_parent == null || nodeto_parent.Nodes == null || nodeto_parent.Tag == null ||
                    !(nodeto_parent.Tag is PolicyCollection))
                    return;

                if (!(nodefrom.Tag is skPolicy))
                    return;

                if (nodeto_parent.Parent != null && nodeto_parent.Tag != null &&
                    (nodeto_parent.Parent.Tag is skEnvironment || nodeto_parent.Parent.Tag is skPool))
                {
                    skEntity environmentto = nodeto_parent.Parent.Tag as skEntity;
                    if (environmentto == null)
                        return;

                    // CopyPolicy creates the database row and adds the copy to the target
                    // collection; it returns null when the database gives no name.
                    skPolicy to = CopyPolicy(nodeto_parent.Tag as PolicyCollection, environmentto.Guid, nodefrom.Tag as skPolicy);
                    if (to == null || to.Name == null)
                        return;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
        }

        /// <summary>
        /// Works database first: StoredProcedures.MovePolicy must return 0 before the policy is
        /// removed from colfrom and added to colto. Returns false on a null argument, a nonzero
        /// result or an exception.
        /// </summary>
        private static bool MovePolicy(PolicyCollection colfrom, PolicyCollection colto, Guid envfrom, Guid envto, skPolicy policy)
        {
            try
            {
                if (colfrom == null || colto == null || policy == null)
                    return false;

                if (StoredProcedures.MovePolicy(Core.Instance.databaseConnection, policy.Guid, envto) != 0)
                    return false;

                colfrom.Remove(policy);
                colto.Add(policy);

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
            return false;
        }

        /// <summary>
        /// Builds a copy with the skPolicy copy constructor and registers it under envto through
        /// CreateskPolicy, which returns the name to use. A null name aborts before anything is
        /// added. Otherwise the copy is renamed, written with UpdateskPolicy, marked Locked and
        /// added to colto.
        /// </summary>
        private static skPolicy CopyPolicy(PolicyCollection colto, Guid envto, skPolicy policy)
        {
            try
            {
                if (colto == null || policy == null)
                    return null;


                skPolicy policyCopy = new skPolicy(policy);

                string newname = StoredProcedures.CreateskPolicy(Core.Instance.databaseConnection,
                    policyCopy.Guid, envto);

                if (newname == null)
                    return null;

                policyCopy.Name		= newname;
                // ResetRid(0) runs after the name is set and before UpdateskPolicy, so the update
                // writes the reset value along with the new name.
                policyCopy.ResetRid(0);
                
                StoredProcedures.UpdateskPolicy(Core.Instance.databaseConnection, policyCopy);

                // Locked is the state BuildCurrentEnv filters on, so the new copy shows up in the
                // checked-out menus.
                policyCopy.DBState = skEntity.eDBState.Locked;

                colto.Add(policyCopy);

                return policyCopy;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
            return null;
        }

        #endregion Private Methods

        #region TreeView

        /// <summary>
        /// Decides the drag effect while the pointer moves over the tree. The order matters: the
        /// dragged node is checked first, then the move rules, then the drop target. Only after
        /// that does the hover timer open nodes.
        /// </summary>
        private void treeView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
            try
            {
                if (e == null)
                    return;

                TreeNode	nodeItem    = GetNode(e);
                
                if (nodeItem == null || nodeItem.Tag == null)
                    return;

                // UpdateDragEffect must set e.Effect before IsMove and IsCopy read it below.
                UpdateDragEffect(e);

                // A pure move of a node that CanMove rejects is refused. If the effect also
                // includes copy, the drag goes on as a copy.
                if (IsMove(e.Effect) && !IsCopy(e.Effect) && !CanMove(nodeItem))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                TreeNode	nodeOver    = GetNodeAt(e);
                
                if (nodeOver == null)
                    return;
                
                // GetDragonNode gives the node that would receive the drop, and CanAddPolicy
                // decides whether a policy may be added there.
                TreeNode    nodeItem2   = GetDragonNode(e);

                if (nodeItem2 == null || nodeItem2.Tag == null)
                    return;

                if (!CanAddPolicy(nodeItem2))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // _LastTime restarts whenever the pointer reaches a different node, so it marks
                // when hovering over the current node began.
                if (_SittedNode != nodeOver)
                    _LastTime = System.DateTime.Now;

                // Once the elapsed Seconds value reaches 1 over the same node, that node is
                // expanded and the timer restarts, so a hovered branch opens without a click.
                if ((System.DateTime.Now - _LastTime).Seconds >= 1)
                {
                    _LastTime = System.DateTime.Now;

                    nodeOver.Expand();
                }

		        QuickLaunchCommandPanel.DragScroll(treeView1, 10);

                // The hovered node is remembered so the next DragOver can tell whether the pointer
                // has moved to another node.
                _SittedNode = nodeOver;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.DISPLAY);
            }
		}

		/// <summary>
		/// Applies the drop. When both flags are set, copy wins over move, and the tree is reloaded
		/// either way so the new position shows.
		/// </summary>
		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
            try
            {
                TreeNode	nodeItem    = GetNode(e);

                if (nodeItem == null)
                    return;

			    UpdateDragEffect(e);

                TreeNode    nodeDest     = GetDragonNode(e);

                if (nodeDest == null || nodeDest.Tag == null)
                    return;

			    if (IsCopy(e.Effect))
				    CopyNode(nodeItem, nodeDest);
			    else if (IsMove(e.Effect))
				    MoveNode(nodeItem, nodeDest);

			    // Refresh reloads the whole pool from the root node, so the moved or copied policy
			    // appears in its new collection.
			    Refresh();

			    // Expands the destination and every ancestor up to the root, so the drop target
			    // stays visible after the reload.
			    while (nodeDest != null)
			    {
				    nodeDest.Expand();
				    nodeDest = nodeDest.Parent; 
			    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.DISPLAY);
            }
		}

		/// <summary>
		/// Only nodes tagged skPolicy start a drag. DragDropEffects.All lets DragOver and DragDrop
		/// pick copy or move from the current effect.
		/// </summary>
		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
            try
            {
                if (e == null || e.Item == null || !(e.Item is TreeNode))
                    return;

                TreeNode	NodeDragged	= e.Item as TreeNode;

                if (NodeDragged == null || NodeDragged.Tag == null || !(NodeDragged.Tag is skPolicy))
                    return;

                DoDragDrop(NodeDragged, DragDropEffects.All);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.DISPLAY);
            }
  		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            try
            {
                // Records whether this press is a double click, for other handlers to read; two or
                // more clicks count.
                _DoubleClick = e.Clicks >= 2;

                QuickLaunchCommandPanel.TreeViewMouseDown(treeView1, e, (ContextMenu)null);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.DISPLAY);
            }
		}

		/// <summary>
		/// Maps keys to actions. Delete removes the selected item or all items of a collection, F2
		/// renames, F5 reloads, F9 runs a garbage collection, and Alt+S calls DebugAtlS.
		/// </summary>
		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            try
            {
                if (e == null)
                    return;

                // Delete is compared by KeyData, so it works only with no modifier held. The other
                // keys compare KeyCode and still work with modifiers.
                if (e.KeyData == Keys.Delete)
                {
                    TreeNode	node	= treeView1.SelectedNode;

                    if (node == null || node.Tag == null || node.Nodes == null)
                        return;

                    if (node.Tag is skEntity)
                    {
                        // An entity is deleted only if it can be checked out or checked in.
                        if (!CanCheckOut(treeView1.SelectedNode) && !CanCheckIn(treeView1.SelectedNode)) return;

                        skEntity entity = node.Tag as skEntity;
                        if (entity == null)
                            return;
                        // The pool itself is never removed by Delete, only other entity types.
                        if(!(entity is skPool))
                            RemoveFromType(entity.GetType());
                    }
                    else if (node.Tag is PolicyCollection)
                    {
                        // On a collection node, Delete removes every item of the type that
                        // collection holds.
                        RemoveAllFromType(typeof(skPolicy));
                    }
                    else if (node.Tag is NetworkCollection)
                    {
                        RemoveAllFromType(typeof(skNetwork));
                    }
                    else if (node.Tag is SlaveCollection)
                    {
                        RemoveAllFromType(typeof(skSlave));
                    }
                }
                else if (e.KeyCode == Keys.F2)
                {
                    menuItemRenameNode_Click(null, null);
                }
                else if (e.KeyCode == Keys.F5)
                {
                    Refresh();
                }
                else if (e.KeyCode == Keys.F9)
                {
                    System.GC.Collect();
                }
                else if (e.KeyCode == Keys.S && e.Alt == true)
                {
                    DebugAtlS(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.DISPLAY);
            }
		}

        /// <summary>
        /// Returns the root node's Tag when the tree has at least one root and the first root holds
        /// an skPool; otherwise it returns null.
        /// </summary>
        private skPool Pool
        {
            get
            {
                try
                {
                    if (treeView1 == null || treeView1.Nodes == null || treeView1.Nodes.Count <= 0)
                        return null;

                    TreeNode	node	= treeView1.Nodes[0];

                    if (node == null || !(node.Tag is skPool))
                        return null;

                    return node.Tag as skPool;
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
                }
                return null;
            }
        }

		/// <summary>
		/// Reloads the tree from the pool in its single root node and re-displays the selected
		/// node's properties. It does nothing unless the tree has exactly one root. The garbage
		/// collection runs in its own try, so it still runs after a failed load.
		/// </summary>
		public void Refresh()
		{
			try
			{
				if (treeView1 == null || treeView1.Nodes == null || treeView1.Nodes.Count != 1)
					return;

				TreeNode	node	= treeView1.Nodes[0];

				if (node == null || !(node.Tag is skPool))
					return;

				skPool	pool		= node.Tag as skPool;
				if (pool == null)
					return;

				LoadExistingPool(treeView1.Nodes, node, pool);

                DisplayProperties(treeView1.SelectedNode);
			}
			catch (Exception e)
			{
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
			}

			try
			{
				System.GC.Collect();
			}
			catch (Exception e)
			{
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
			}
		}

        /// <summary>
        /// Adds one submenu named after the domain, with an item for each Locked policy; each
        /// item's Tag holds its policy for the callback. With three policies of which one is
        /// Locked, the submenu gets one item. With none Locked, the submenu is disposed and not
        /// added. There is no try here, so exceptions reach the caller's handler.
        /// </summary>
        private void BuildCurrentEnv(Menu.MenuItemCollection collection, skDomain env, EventHandler callback)
        {
            MenuItem	item_var	= new MenuItem(env.Name);

            foreach (skPolicy policy in env.Policies)
            {
                if (policy.DBState == skEntity.eDBState.Locked)
                {
                    MenuItem	item_policy	= new MenuItem(policy.Name, callback);
                    item_policy.Tag	= policy;
                    item_var.MenuItems.Add(item_policy);
                }
            }

            if (item_var.MenuItems.Count > 0)
                collection.Add(item_var);
            else
                item_var.Dispose();
        }

        /// <summary>
        /// Lists checked-out policies as menu items: the pool's own policies first, then each
        /// non-null environment's in collection order.
        /// </summary>
        private void BuildChechOutedEntity(Menu.MenuItemCollection collection, EventHandler callback)
        {
            try
            {
                skPool pool = Pool;
                if (pool == null)
                    return;

                BuildCurrentEnv(collection, pool, callback);

                foreach (skEnvironment environment in pool.Environments)
                {
                    if(environment != null)
                        BuildCurrentEnv(collection, environment, callback);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
        }

        /// <summary>
        /// Walks pool, environments, masters and networks, and reloads each network that is not
        /// Locked from the database. Null entries at any level are skipped.
        /// </summary>
        public static void UpdateTypeCoreConfigurations(skPool pool)
        {
            try
            {
                if (pool == null)
                    return;

                foreach (skEnvironment environment in pool.Environments)
                {
                    if (environment != null && environment.Masters != null)
                    {
                        foreach (skMaster master in environment.Masters)
                        {
                            if (master != null && master.Networks != null)
                            {
                                foreach (skNetwork network in master.Networks)
                                {
                                    // Locked networks are skipped so lists being edited are not
                                    // overwritten with database contents.
                                    // The policy and configuration links are part of the network's saved data.
                                    if (network != null && network.DBState != skEntity.eDBState.Locked)
                                        StoredProcedures.GetDataskEntity(Core.Instance.databaseConnection, null, network);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
        }

        /// <summary>
        /// Rebuilds TypeCore.Instance.Policies for the selected node. Under an environment, the
        /// list gets that environment's PolicyCollection entries followed by the root pool's
        /// policies. Directly under the pool, it gets only the pool's policies, and with neither it
        /// is empty. Returns the environment or pool node found, or null.
        /// </summary>
        public TreeNode UpdateTypeCorePolicies(TreeNode node)
        {
            try
            {
                if (node == null)
                    return null;

                PolicyCollection parents_policies = new PolicyCollection();
                PolicyCollection childs_policies = new PolicyCollection();

                TreeNode parent_env = GetParentNodeFromType(node, new Type[] { typeof(skEnvironment), typeof(skPool) });

                if (parent_env != null && parent_env.Tag is skPool)
                {
                    foreach (skPolicy policy in (parent_env.Tag as skPool).Policies)
                        childs_policies.Add(policy);
                }
                else if (parent_env != null && parent_env.Tag is skEnvironment)
                {
                    AddEntities(parents_policies, GetChildNodeFromType(parent_env, typeof(PolicyCollection)));
                    foreach (skPolicy policy in ((skPool)treeView1.Nodes[0].Tag).Policies)
                        childs_policies.Add(policy);
                }

                // The parents list itself becomes the TypeCore list, so the policies added below
                // come after it.
                TypeCore.Instance.Policies = parents_policies;

                foreach (skPolicy policy in childs_policies)
                    TypeCore.Instance.Policies.Add(policy);

                foreach (skPolicy policy in TypeCore.Instance.Policies)
                {
                }

                return parent_env;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
            return null;
        }

        /// <summary>
        /// Write-only: passes the domain, together with the current root pool, to each of the five
        /// editor panels.
        /// </summary>
        public skDomain ParentDomain
        {
            set
            {
                skPool pool = Pool;

                _ConfigEditorMainPanel.ParentDomain(value, pool);
                _BatchEditorMainPanel.ParentDomain(value, pool);
                _CipherEditorMainPanel.ParentDomain(value, pool);
                _AvEditorMainPanel.ParentDomain(value, pool);
                _AgentCollectionPanel.ParentDomain(value, pool);
            }
        }

        /// <summary>
        /// Runs in this order: policies first, since that step finds the parent node; then network
        /// data for the whole pool; then, if the parent node holds an skDomain, the editor panels
        /// get it as ParentDomain.
        /// </summary>
        public void UpdateTypeCore(TreeNode node)
        {
            try
            {
                if (node == null)
                    return;

                TreeNode parent_env = UpdateTypeCorePolicies(node);
                UpdateTypeCoreConfigurations(Pool);

                
                if (parent_env != null && parent_env.Tag is skDomain)
                    ParentDomain = parent_env.Tag as skDomain;                
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.DISPLAY);
            }
        }

		/// <summary>
		/// Updates the shared state and the right-hand panel before a node is selected. Selecting
		/// the node already shown is ignored, and nothing happens unless the container is hosted in
		/// a parent with controls.
		/// </summary>
		private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			try
			{
				if (e == null || e.Node == null || e.Node.Equals(_LastSelectedNode))
					return;

				if (_ParentContainer == null || _ParentContainer.Parent == null ||
					_ParentContainer.Parent.Controls == null)
					return;

                if (e.Node.Tag == null)
                    return;

                // The current environment is the nearest skEnvironment above the node, else the
                // pool, else null.
                TreeNode Parent_Env = GetParentNodeFromType(e.Node, new Type[] { typeof(skEnvironment) });

                if (Parent_Env != null)
                    TypeCore.Instance.CurrentEnv = Parent_Env.Tag as skDomain;
                else
                {

                    Parent_Env = GetParentNodeFromType(e.Node, new Type[] { typeof(skPool) });

                    if (Parent_Env != null)
                        TypeCore.Instance.CurrentEnv = Parent_Env.Tag as skDomain;
                    else
                        TypeCore.Instance.CurrentEnv = null;
                }

                // TypeCore is updated before any display call, so the panels read the new policy
                // list and domain.
                UpdateTypeCore(e.Node);

                DisplayProperties(e.Node);

                // Policy nodes open the policy view. Every other node clears
                // _PolicyAdvancedManager.Policy so no policy stays shown in it.
                if (e.Node.Tag is skPolicy)
                    DisplayPolicy(e.Node, false);
                else
                {
                    // The collection test comes first, so any DalsaVioCollectionBase tag is routed
                    // to DisplayCollection before the entity types are checked.
                    if (e.Node.Tag is DalsaVioCollectionBase)//collection
                        DisplayCollection(e);
                    else if (e.Node.Tag is skPool)
                        DisplayPool(e);
                    else if (e.Node.Tag is skEnvironment)
                        DisplayEnvironment(e);
                    else if (e.Node.Tag is skNetwork || e.Node.Tag is skMaster || e.Node.Tag is skSlave)
                        DisplayNetwork(e);
                    else if (e.Node.Tag is skAgents)
                        DisplayAgents(e);
                    else
                        DisplayOthers(e);

                    _PolicyAdvancedManager.Policy = null;
                }

				// This is set only after the display succeeds, so after an exception, selecting
				// the same node runs the whole update again.
				_LastSelectedNode = e.Node;
			}
			catch (Exception e2)
			{
                Logger.Instance.ShowException(e2, Logger.eLogMode.DISPLAY);
			}
        }

        /// <summary>
        /// Expects the node's parent to be tagged skMaster and castable to skServer. It builds an
        /// skAgents whose only value set here is the Guid from
        /// WanServerNetworkConfiguration.AgentsCollection, then hands it to the network editor
        /// panel.
        /// </summary>
        private void DisplayAgents(TreeViewCancelEventArgs e)
        {
            _ParentContainer.Label = Description + " >> " + ((skMaster)e.Node.Parent.Tag).Name + " >> " + Messages.GetString("__g_node_grp_agents__");
            if (_ParentContainer.Control != _NetworkEditorMainPanel)
                _ParentContainer.Control = _NetworkEditorMainPanel;

            skAgents agent_list = new skAgents();
            agent_list.Guid = ((skServer)(skMaster)e.Node.Parent.Tag).WanServerNetworkConfiguration.AgentsCollection;

            _NetworkEditorMainPanel.UpdateNetworks(agent_list);
            _ParentContainer.ImageIndex = 8;
        }

        /// <summary>
        /// The label joins Description and the node text with " &gt;&gt; ", so a Description of
        /// "Environments" and a node named "Prod" give "Environments &gt;&gt; Prod".
        /// </summary>
        private void DisplayOthers(TreeViewCancelEventArgs e)
        {
            _EnvironmentMainPanel.Object = e.Node.Tag;
            if (_ParentContainer.Control != _EnvironmentListPanel)
                _ParentContainer.Control = _EnvironmentListPanel;

            _ParentContainer.Label = Description + " >> " + e.Node.Text;

            _ParentContainer.ImageIndex = this.ImageIndex;
        }

        /// <summary>
        /// Shows the selected network, master or slave in the environment main panel, setting
        /// Control only when it changes.
        /// </summary>
        private void DisplayNetwork(TreeViewCancelEventArgs e)
        {
            _EnvironmentMainPanel.Object = e.Node.Tag;
            if (_ParentContainer.Control != _EnvironmentMainPanel)
                _ParentContainer.Control = _EnvironmentMainPanel;

            _ParentContainer.Label = Description + " >> " + e.Node.Text;

            _ParentContainer.ImageIndex = this.ImageIndex;
        }

        /// <summary>
        /// Lists the environment's masters in the list panel; a Tag that is not an skEnvironment
        /// changes nothing.
        /// </summary>
        private void DisplayEnvironment(TreeViewCancelEventArgs e)
        {
            skEnvironment env = e.Node.Tag as skEnvironment;
            if (env != null)
            {
                _EnvironmentListPanel.EntityCollection = env.Masters;
                if (_ParentContainer.Control != _EnvironmentListPanel)
                    _ParentContainer.Control = _EnvironmentListPanel;

                _ParentContainer.Label = Description + " >> " + e.Node.Text;

                _ParentContainer.ImageIndex = this.ImageIndex;
            }
        }

        /// <summary>
        /// Lists the pool's environments in the list panel, with the pool's node text in the label.
        /// </summary>
        private void DisplayPool(TreeViewCancelEventArgs e)
        {
            skPool pool = e.Node.Tag as skPool;
            if (pool != null)
            {
                _EnvironmentListPanel.EntityCollection = pool.Environments;
                if (_ParentContainer.Control != _EnvironmentListPanel)
                    _ParentContainer.Control = _EnvironmentListPanel;

                _ParentContainer.ImageIndex = this.ImageIndex;
                _ParentContainer.Label = Description + " >> " + e.Node.Text;
            }
        }


        /// <summary>
        /// Each known collection type picks its editor panel, a localized label and an image.
        /// Control is assigned only when it differs, so the shown panel is not reset on every
        /// selection. Unknown collection types go to the list panel with the collection itself and
        /// the plain Description label.
        /// </summary>
        private void DisplayCollection(TreeViewCancelEventArgs e)
        {
            DalsaVioCollectionBase skEntitycollection = e.Node.Tag as DalsaVioCollectionBase;
			
            // manage security policy list
            if (e.Node.Tag is PolicyCollection)
            {
                _ParentContainer.Label = Messages.GetString("__g_desc_securitypolicyeditor__");
                if (_ParentContainer.Control != _EnvironmentListPanel)
                    _ParentContainer.Control = _EnvironmentListPanel;
                _ParentContainer.ImageIndex = 188;
            }

            else if (e.Node.Tag is skBatchCollection)
            {
                _ParentContainer.Label = Messages.GetString("__g_desc_scripteditor__");
                if (_ParentContainer.Control != _BatchEditorMainPanel)
                    _ParentContainer.Control = _BatchEditorMainPanel;
                _ParentContainer.ImageIndex = 213;
            }

            else if (e.Node.Tag is AgentConfigurationCollection)
            {
                _ParentContainer.Label = Messages.GetString("__g_desc_configurationeditor__");
                if (_ParentContainer.Control != _ConfigEditorMainPanel)
                    _ParentContainer.Control = _ConfigEditorMainPanel;
                _ParentContainer.ImageIndex = 211;
            }
            else if (e.Node.Tag is CipherPolicyCollection)
            {
                _ParentContainer.Label = Messages.GetString("__environment_ciphereditor__");
                if (_ParentContainer.Control != _CipherEditorMainPanel)
                    _ParentContainer.Control = _CipherEditorMainPanel;
                _ParentContainer.ImageIndex = 226;
            }
            else if (e.Node.Tag is AntiVirusConfCollection)
            {
                _ParentContainer.Label = Messages.GetString("__environment_aveditor__");
                if (_ParentContainer.Control != _AvEditorMainPanel)
                    _ParentContainer.Control = _AvEditorMainPanel;
                _ParentContainer.ImageIndex = 238;
            }
            else if (e.Node.Tag is AgentCollection)
            {
                _ParentContainer.Label = Messages.GetString("agents_collections");
                if (_ParentContainer.Control != _AgentCollectionPanel)
                    _ParentContainer.Control = _AgentCollectionPanel;
                _ParentContainer.ImageIndex = 60; 
            }
            else
            {
                _EnvironmentListPanel.EntityCollection = skEntitycollection;
                if (_ParentContainer.Control != _EnvironmentListPanel)
                    _ParentContainer.Control = _EnvironmentListPanel;
                _ParentContainer.ImageIndex = this.ImageIndex;
                _ParentContainer.Label = Description;
            }
        }
		#endregion TreeView

    }
}
