/*
 * Builds and maintains the environment tree in this panel, and runs the stored-procedure calls
 * that create, check out, check in and remove the entities behind its nodes. NewEntity gathers
 * input through dialogs and adds a TreeNodeEx tagged with the new entity under the right
 * collection node, then calls the Create and Update procedures. The New*Node factories build the
 * fixed nodes for pools, environments, policies, masters, slaves, networks and the shared
 * collections. Check-out, check-in and remove go through InvokeStoredProc and treat an int result
 * of 0 as success. The Can* predicates decide from node tags and Core.Instance.Permissions which
 * commands are allowed. Nearly every method catches its own exceptions and passes them to
 * Logger.Instance.ShowException, so a failure returns null, false or nothing instead of
 * propagating.
 */
namespace DalsaVio.VelraBex.Plugins
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Management;
    using System.Windows.Forms;
    using System.Text;
    using DalsaVio;
    using DalsaVio.VelraBex;
    using DalsaVio._Localization;
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex._Types;
    using DalsaVio.VelraBex._Utils;
    using DalsaVio.VelraBex._Controls;
    using DalsaVio.VelraBex.Plugins;
    using DalsaVio.VelraBex.Reporting;
    using DalsaVio.VelraBex.Wizards;
    using EPermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission;

    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        #region CTX

        #region Commands and UI setup

        /// <summary>
        /// Creates an entity of the given type below the selected node. Each branch fills the same
        /// locals: the entity, the parent node whose entity Guid goes to Create, the destination
        /// node that receives the new node, its icons and its context menu. A type with no branch
        /// leaves entity null and ends at the guard below.
        /// </summary>
        private void NewEntity(Type type)
        {
            try
            {
                TreeNode selected = this.treeView1.SelectedNode;
                // A selection without a tag cannot hold an entity, so there is nothing to create
                // under it.
                if (selected == null || selected.Tag == null || selected.Nodes == null) return;

                skEntity entity = null;
                skEntity parententity = null;
                TreeNode parent = null;
                TreeNode destination = null;
                int nBaseImageIndex = 0;
                int nBaseImageSelectedIndex = 0;
                ContextMenu cProperties = null;

                if (type == typeof(skEnvironment))
                {
                    entity = new skEnvironment();
                    // For an environment the pool ancestor is both the owner and the node that
                    // receives the new environment.
                    parent = GetParentNodeFromType(selected, typeof(skPool));
                    destination = parent;
                    nBaseImageIndex = (int)imageindex.environment;
                    nBaseImageSelectedIndex = (int)imageindex.environment;
                    cProperties = this.contextMenuEnvironment;
                }
                else if (type == typeof(skPolicy))
                {
                    // The policy comes from the dialog. On Cancel, entity stays null, and the null
                    // check below stops the method before the tree changes.
                    using (PolicyCreator pc = new PolicyCreator())
                        if (pc.ShowDialog(this) == DialogResult.OK)
                            entity = pc.Policy;
                    // A policy can belong to a pool or to an environment, so both types are
                    // passed. The node is placed in the PolicyCollection child of the selection,
                    // not directly under the owner.
                    parent = GetParentNodeFromType(selected, typeof(skPool), typeof(skEnvironment));
                    destination = GetChildNodeFromType(selected, typeof(PolicyCollection));
                    nBaseImageIndex = (int)imageindex.policy;
                    nBaseImageSelectedIndex = (int)imageindex.policy;
                    cProperties = this.contextMenuPolicy;
                }
                else if (type == typeof(skMaster))
                {
                    entity = new skMaster();
                    // The editor edits the new master's WAN IP address list in place, so the
                    // address is already stored on the entity when the dialog returns OK. Cancel
                    // returns before any node or database row exists.
                    using (HostCollectionEditor editor = new HostCollectionEditor(((skMaster)entity).WanServerNetworkConfiguration.IPAddress, eAddressType.IPV4 | eAddressType.HOSTNAME | eAddressType.IPV6, eAddressType.CIDRIPV4, true))
                    {
                        editor.strIPAddress = Messages.GetString("IP Address:");
                        if (editor.ShowDialog(this) != DialogResult.OK)
                            return;
                    }
                    parent = GetParentNodeFromType(selected, typeof(skEnvironment));
                    destination = parent;
                    nBaseImageIndex = (int)imageindex.master;
                    nBaseImageSelectedIndex = (int)imageindex.master;
                    cProperties = this.contextMenuMaster;
                    // When the owning environment does not use advanced agent collections, the
                    // master gets a batch from createBatch, keyed by the environment's Guid.
                    if (!((skEnvironment)parent.Tag).AdvancedAgentCollection)
                        ((skMaster)entity).WanServerNetworkConfiguration.AgentsCollection = DalsaVio.VelraBex._Utils.CtxStoredProcedures.createBatch(Core.Instance.databaseConnection, "", eBatchType.INSTALL_OR_UPDATE, ((skEnvironment)parent.Tag).Guid);
                }
                else if (type == typeof(skNetwork))
                {
                    entity = new skNetwork();
                    // The network identifier is filled by the editor and added to the network only
                    // after OK, so a cancelled dialog leaves the new network unused.
                    NetworkIdentifier air = new NetworkIdentifier();
                    using (HostCollectionEditor editor = new HostCollectionEditor(air.IPAddress, eAddressType.IPV4 | eAddressType.HOSTNAME | eAddressType.CIDRIPV4, eAddressType.CIDRIPV4))
                    {
                        editor.strIPAddress = Messages.GetString("IP Address:");
                        if (editor.ShowDialog(this) != DialogResult.OK)
                            return;
                    }
                    ((skNetwork)entity).WanWiviserConfiguration.Identifier.Add(air);
                    // When the selected node is the environment itself, it is the owner. Otherwise
                    // the environment is looked up from the selection's ancestors.
                    if (selected.Tag is skEnvironment)
                        parent = selected;
                    else
                        parent = GetParentNodeFromType(selected, typeof(skEnvironment));
                    destination = GetChildNodeFromType(selected, typeof(NetworkCollection));
                    nBaseImageIndex = (int)imageindex.network;
                    nBaseImageSelectedIndex = (int)imageindex.network;
                    cProperties = this.contextMenuNetwork;
                }
                else if (type == typeof(skSlave))
                {
                    entity = new skSlave();
                    using (HostCollectionEditor editor = new HostCollectionEditor(((skSlave)entity).WanServerNetworkConfiguration.IPAddress, eAddressType.IPV4 | eAddressType.HOSTNAME | eAddressType.IPV6, eAddressType.CIDRIPV4))
                    {
                        editor.strIPAddress = Messages.GetString("IP Address:");
                        if (editor.ShowDialog(this) != DialogResult.OK)
                            return;
                    }
                    // A slave is owned by its master, but its node goes into the SlaveCollection
                    // child of the selection.
                    parent = GetParentNodeFromType(selected, typeof(skMaster));
                    destination = GetChildNodeFromType(selected, typeof(SlaveCollection));
                    nBaseImageIndex = (int)imageindex.slave;
                    nBaseImageSelectedIndex = (int)imageindex.slave;
                    cProperties = this.contextMenuSlave;
                }

                // Every branch can produce a null parent or destination, for example when no
                // matching ancestor or collection node exists. Stopping here keeps the tree and
                // the database unchanged.
                if (entity == null || parent == null || parent.Tag == null || parent.Nodes == null || destination == null || destination.Tag == null || destination.Nodes == null)
                    return;
                parententity = parent.Tag as skEntity;
                if (parententity == null || entity == null)
                    return;
                if (destination != null)
                {
                    // The node is added and selected before the Create call so that DisplayNetwork
                    // below reads SelectedNode as the new node. The NEW state marks the entity as
                    // not yet checked in.
                    TreeNode node = new TreeNodeEx(nBaseImageIndex, nBaseImageSelectedIndex, cProperties);
                    node.Tag = entity;
                    entity.DBState = skEntity.eDBState.NEW;
                    destination.Nodes.Add(node);
                    this.treeView1.SelectedNode = node;
                }
                // Create receives the new entity's Guid and its owner's Guid. Anything other than
                // a string result ends the method at this point, without the Update call.
                string name = InvokeStoredProc("Create", type, entity.Guid, parententity.Guid) as string;
                if (name == null)
                    return;
                // A name already set, such as one entered in the policy dialog, is kept. Only an
                // empty name is replaced by the one returned from Create.
                entity.Name = string.IsNullOrEmpty(entity.Name) ? name : entity.Name;
                // Update runs after the name is settled, so the stored row gets the final name and
                // the values collected from the dialogs.
                InvokeStoredProc("Update", type, entity);
                this.Refresh();
                // DisplayNetwork is called only for entities derived from skServer, and it gets a
                // synthetic non-cancelled event for the selected node.
                if (entity is skServer)
                    DisplayNetwork(new TreeViewCancelEventArgs(this.treeView1.SelectedNode, false, TreeViewAction.Unknown));
                // Expands the destination and then each ancestor up to the root, so the new node
                // is visible in the tree.
                while (destination != null)
                {
                    destination.Expand();
                    destination = destination.Parent;
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Shared helper for the named factories. It returns null when the name or the tag is
        /// missing, so callers get no node without a tag.
        /// </summary>
        private static TreeNode NewNode(string name, int imageindex, int selectedimageindex, ContextMenu menu, object tag)
        {
            try
            {
                if (name == null || tag == null) return null;
                TreeNode node = new TreeNodeEx(name, imageindex, selectedimageindex, menu);
                if (node == null) return null;
                node.Tag = tag;
                return node;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Shifts both image indices by the integer value of the entity's DBState. The icon list
        /// therefore keeps each state's icon at a fixed offset from the base icon: base index 10
        /// with a state value of 2 gives 12. The shift adds again on every call, so it expects the
        /// node to still hold its base indices.
        /// </summary>
        private static void UpdateNodeState(TreeNode node)
        {
            try
            {
                if (node == null) return;
                skEntity entity = node.Tag as skEntity;
                if (entity == null) return;
                // Nodes tagged with collections or anything other than skEntity returned above, so
                // only entity nodes change their icon.
                node.ImageIndex += (int)entity.DBState;
                node.SelectedImageIndex += (int)entity.DBState;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Pool nodes get their name as text and are expanded straight away. A pool without a name
        /// produces no node.
        /// </summary>
        private TreeNode NewPoolNode(skPool pool)
        {
            try
            {
                if (pool == null || pool.Name == null) return null;
                TreeNode node = NewNode(pool.Name, (int)imageindex.pool, (int)imageindex.pool, this.contextMenuPool, pool);
                if (node == null) return null;
                node.Expand();
                return node;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Environment, policy, master, slave and network nodes are created without text or tag.
        /// The caller sets them afterwards, as NewEntity does with Tag.
        /// </summary>
        private TreeNode NewEnvironmentNode()
        {
            try
            {
                return new TreeNodeEx((int)imageindex.environment, (int)imageindex.environment, this.contextMenuEnvironment);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return null;
        }

        /// <summary>
        /// Fixed "Security policies" node tagged with the given PolicyCollection. It uses a
        /// separate literal selected-image index, and a null collection yields no node.
        /// </summary>
        private TreeNode NewPoliciesNode(DalsaVio.VelraBex._Types.PolicyCollection policies)
        {
            try
            {
                if (policies == null) return null;
                return NewNode(Messages.GetString("Security policies"), (int)imageindex.policies, 8, this.contextMenuPolicies, policies);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        private TreeNode NewPolicyNode()
        {
            try
            {
                return new TreeNodeEx((int)imageindex.policy, (int)imageindex.policy, this.contextMenuPolicy);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return null;
        }

        /// <summary>
        /// Static because it uses no panel menu. The configuration node has no context menu and is
        /// tagged with the collection it shows.
        /// </summary>
        private static TreeNode NewConfigNode(AgentConfigurationCollection collection)
        {
            try
            {
                if (collection == null) return null;
                return NewNode(Messages.GetString("Configurations"), (int)imageindex.config, (int)imageindex.config, null, collection);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Tagged with the panel's shared _AvCollection field, so every antivirus node built here
        /// refers to the same collection object.
        /// </summary>
        private TreeNode NewAvNode()
        {
            try
            {
                return NewNode(Messages.GetString("Antivirus policies"), 22, 22, null, this._AvCollection);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Tagged with the panel's shared _CipherCollection field.
        /// </summary>
        private TreeNode NewCipherNode()
        {
            try
            {
                return NewNode(Messages.GetString("Encryption policies"), (int)imageindex.cipher, (int)imageindex.cipher, null, this._CipherCollection);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Tagged with the panel's shared _BatchCollection field.
        /// </summary>
        private TreeNode NewBatchNode()
        {
            try
            {
                return NewNode(Messages.GetString("Scripts"), (int)imageindex.batchs, (int)imageindex.batchs, null, this._BatchCollection);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Tagged with the panel's shared _AgentCollection field.
        /// </summary>
        private TreeNode NewAgentGestionNode()
        {
            try
            {
                return NewNode(Messages.GetString("agents_management"), (int)imageindex.agentmanage, (int)imageindex.agentmanage, null, this._AgentCollection);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        private TreeNode NewMasterNode()
        {
            try
            {
                return new TreeNodeEx((int)imageindex.master, (int)imageindex.master,this.contextMenuMaster);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return null;
        }

        private TreeNode NewAgentCollectionNode()
        {
            try
            {
                // Unlike the other collection nodes, this one gets a new, empty AgentCollection on
                // every call, so no two such nodes share a tag.
                return NewNode(Messages.GetString("agents_collections"), (int)imageindex.agentcollection, (int)imageindex.agentcollection, null, new AgentCollection());
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Slave and network collection nodes carry their own context menus so that new items can
        /// be added from them.
        /// </summary>
        private TreeNode NewSlavesNode(SlaveCollection slaves)
        {
            try
            {
                if (slaves == null) return null;
                return NewNode(Messages.GetString("Slaves"), (int)imageindex.slaves, (int)imageindex.slaves, this.contextMenuSlaves, slaves);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        private TreeNode NewSlaveNode()
        {
            try
            {
                return new TreeNodeEx((int)imageindex.slave, (int)imageindex.slave, this.contextMenuSlave);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return null;
        }

        private TreeNode NewNetworksNode(NetworkCollection networks)
        {
            try
            {
                if (networks == null) return null;
                // The networks node text comes from the "__g_node_grp_agents__" resource key.
                return NewNode(Messages.GetString("__g_node_grp_agents__"), (int)imageindex.networks, (int)imageindex.networks, this.contextMenuNetworks, networks);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        private TreeNode NewNetworkNode()
        {
            try
            {
                return new TreeNodeEx((int)imageindex.network, (int)imageindex.network, this.contextMenuNetwork);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return null;
        }

        #endregion Commands and UI setup

        #region Commands and UI setup

        /// <summary>
        /// Returns the node's entity, or null for empty nodes, tags that are not entities (such as
        /// collections) and pools. Pools are excluded from check-out, check-in and undo.
        /// </summary>
        private static skEntity IsValidCheckOutInTarget(TreeNode selected)
        {
            try
            {
                if (selected == null || selected.Tag == null || !(selected.Tag is skEntity) || selected.Tag is skPool) return null;
                return selected.Tag as skEntity;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the CheckOut procedure returns the int 0. Every other outcome,
        /// including a refusal by CanCheckOut or an exception, returns false.
        /// </summary>
        public bool CheckOut(TreeNode node)
        {
            try
            {
                // The refresh before CanCheckOut lets the permission and state test run against
                // current data instead of what was last shown.
                this.Refresh();
                if (!CanCheckOut(node)) return false;
                skEntity entity = null;
                // The pool test repeats the one in IsValidCheckOutInTarget. Either way, pools are
                // never checked out.
                if ((entity = IsValidCheckOutInTarget(node)) == null || entity is skPool) return false;
                // The inner catch logs a failed procedure call and still reaches the refresh
                // below, so the display is updated even when the check-out fails.
                object ret; try
                {
                    ret = InvokeStoredProc("CheckOut", typeof(skEntity), entity);
                    if (ret != null && ret is int && (int)ret == 0)
                    {
                        this.Refresh();
                        return true;
                    }
                }
                catch (Exception e)
                {
                    DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.ALL);
                }
                this.Refresh();
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// Walks the children of a node: entity nodes are checked in one by one, and collection
        /// nodes are entered recursively. PolicyCollection nodes are skipped, so policies are not
        /// checked in through this walk. Children of entity nodes are not visited here.
        /// </summary>
        private void CheckInCollection(TreeNode parent, bool update)
        {
            try
            {
                if (parent == null || parent.Nodes == null) return;
                foreach (TreeNode node in parent.Nodes)
                {
                    if (node.Tag is skEntity)
                        CheckIn(node, update);
                    else if (node.Tag is DalsaVioCollectionBase && !(node.Tag is PolicyCollection))
                        CheckInCollection(node, update);
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Turns a stored-procedure result into success: only a boxed int equal to 0 counts. A
        /// null, another number or any other type gives false.
        /// </summary>
        private static bool MakeBool(object ret)
        {
            try
            {
                if (ret != null && ret is int && (int)ret == 0)
                    return true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
            return false;
        }

        /// <summary>
        /// Works on the current selection and refreshes afterwards. The static overload below does
        /// not refresh itself.
        /// </summary>
        private void CheckIn(bool update)
        {
            try
            {
                CheckIn(this.treeView1.SelectedNode, update);
                this.Refresh();
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// With update true, the entity is validated, saved with Update and then checked in. With
        /// update false, the Update step is skipped and only CheckIn runs, which is the
        /// undo-check-out path. The return value is false only when validation fails or an
        /// exception is thrown; a nonzero procedure result leaves DBState as it was but still
        /// returns true.
        /// </summary>
        public static bool CheckInskEntity(skEntity entity, skEnvironment environment, bool update)
        {
            try
            {
                if (update)
                {
                    // A non-empty result is a resource key. It is localized and shown as an error,
                    // and nothing is written to the database.
                    string errormessage = entity.CheckValidityBeforeCheckIn();
                    if (!string.IsNullOrEmpty(errormessage))
                    {
                        DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(errormessage), eMessageSeverity.ERROR);
                        return false;
                    }
                }
                if (!update || MakeBool(InvokeStoredProc("Update", entity.GetType(), entity)))
                    if (entity.DBState != skEntity.eDBState.DEFAULT)
                        if (MakeBool(InvokeStoredProc("CheckIn", typeof(skEntity), entity)))
                            entity.DBState = skEntity.eDBState.DEFAULT;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
                return false;
            }
            return true;
        }

        public static void CheckIn(TreeNode node, bool update)
        {
            try
            {
                // The permission test depends on the mode: CanCheckIn for a real check-in,
                // CanUndoCheckOut when update is false.
                if (update && !CanCheckIn(node)
                    || !update && !CanUndoCheckOut(node)
                    )
                    return;
                skEntity entity = null;
                if ((entity = IsValidCheckOutInTarget(node)) == null) return;
                // The environment ancestor is passed when there is one, and null otherwise, for
                // example for policies directly under a pool.
                TreeNode parent = GetParentNodeFromType(node, typeof(skEnvironment));
                if (parent == null)
                    CheckInskEntity(entity, null, update);
                else
                    CheckInskEntity(entity, parent.Tag as skEnvironment, update);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Removes nodes that no longer match the data. These are nodes with no tag, nodes whose
        /// tag is neither a collection nor an entity, and nodes whose entity has exactly the given
        /// type but whose Guid is absent from the collection. For example, networks with Guids g1
        /// and g2 against a collection holding only g1 lose the g2 node. Collection nodes and
        /// entities of other types, including subclasses, are kept.
        /// </summary>
        private void RemoveGhosts(TreeNodeCollection nodes, DalsaVioCollectionBase collection, Type type)
        {
            try
            {
                if (nodes == null || nodes.Count <= 0 || collection == null) return;
                // Nodes are only collected during the loop and removed in a second pass, because
                // removing from a TreeNodeCollection while enumerating it would break the foreach.
                ArrayList ghosts = new ArrayList();
                foreach (TreeNode node in nodes)
                {
                    if (node == null || node.Tag == null) { ghosts.Add(node); continue; }
                    if (node.Tag is DalsaVioCollectionBase) continue;
                    skEntity entity = node.Tag as skEntity;
                    if (entity == null) { ghosts.Add(node); continue; }
                    if (entity.GetType() != type) continue;
                    bool ghost = true;
                    // Linear search by Guid, so the cost grows with the number of nodes times the
                    // collection size.
                    foreach (skEntity en in collection)
                    {
                        if (en == null) continue;
                        if (en.Guid != entity.Guid) continue;
                        ghost = false;
                        break;
                    }
                    if (ghost) ghosts.Add(node);
                }
                foreach (TreeNode node in ghosts)
                {
                    // The selection is cleared before its node is removed, so SelectedNode never
                    // points at a detached node. The tag is cleared so the removed node no longer
                    // holds the entity.
                    if (this.treeView1.SelectedNode == node)
                        this.treeView1.SelectedNode = null;
                    node.Tag = null;
                    nodes.Remove(node);
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Calls only the Remove procedure for the node's entity type, and only when CanRemove
        /// allows it. The tree itself is not changed here; RemoveFromType refreshes afterwards.
        /// </summary>
        private void Remove(TreeNode node)
        {
            try
            {
                if (node == null || node.Parent == null || node.Parent.Nodes == null) return;
                if (node.Tag == null) return;
                skEntity entity = node.Tag as skEntity;
                if (entity == null) return;
                if (CanRemove(node))
                {
                    InvokeStoredProc("Remove", entity.GetType(), entity);
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// The selected node's tag must be exactly the requested type, so a command for one entity
        /// kind does nothing on another.
        /// </summary>
        private void RemoveFromType(Type type)
        {
            try
            {
                this.Refresh();
                if (type == null) return;
                TreeNode selected = this.treeView1.SelectedNode;
                // A node without a parent is not removed. That parent is also where the selection
                // moves after removal.
                if (selected == null || selected.Tag == null || selected.Parent == null || selected.Nodes == null
                    || selected.Tag.GetType() != type) return;
                TreeNode parent = selected.Parent;
                string message = Messages.GetString("Remove definitively selected item(s) ?");
                // Environments and masters get a stronger question because their removal also
                // covers the items attached to them.
                if (type == typeof(skEnvironment) || type == typeof(skMaster))
                    message = Messages.GetString("Remove definitively selected item and all attached items ?");
                // CanRemove is tested before the question is shown, so the user is never asked
                // about an item that cannot be removed. Cancel leaves everything unchanged.
                if (!CanRemove(selected) || MessageBoxes.ShowQuestionOKCancel(this, message) == DialogResult.Cancel)
                    return;
                Remove(selected);
                this.Refresh();
                this.treeView1.SelectedNode = parent;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }
        }

        /// <summary>
        /// Only checks that the node can take children, then asks for the EnvironmentUpdate
        /// permission.
        /// </summary>
        private static bool CanAdd(TreeNode selected)
        {
            try
            {
                if (selected == null || selected.Tag == null || selected.Nodes == null) return false;
                return Core.Instance.Permissions.IsPermitted(EPermission.EnvironmentUpdate);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// Policies follow their own rule through CanAddPolicy. Every other type needs
        /// EnvironmentUpdate.
        /// </summary>
        private static bool CanAdd(TreeNode selected, Type type)
        {
            try
            {
                if (selected == null || selected.Tag == null || selected.Nodes == null) return false;
                if (type == typeof(skPolicy))
                    return CanAddPolicy(selected);
                return Core.Instance.Permissions.IsPermitted(EPermission.EnvironmentUpdate);
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// A policy's owner is the nearest environment ancestor when there is one, and otherwise
        /// the pool. The result is null when neither exists or the found tag is not an entity.
        /// </summary>
        private static skEntity GetPolicyParentEntity(TreeNode node)
        {
            try
            {
                TreeNode parentnode = GetParentNodeFromType(node, typeof(skEnvironment));
                if (parentnode == null)
                    parentnode = GetParentNodeFromType(node, typeof(skPool));
                if (parentnode == null)
                    return null;
                if (parentnode.Tag == null || !(parentnode.Tag is skEntity))
                    return null;
                return parentnode.Tag as skEntity;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return null;
        }

        /// <summary>
        /// The pool and non-pool tests ask for the same CreatePolicy permission. The result is
        /// therefore true exactly when a parent entity is found and CreatePolicy is granted.
        /// </summary>
        private static bool CanAddPolicy(TreeNode node)
        {
            try
            {
                if (node == null || node.Tag == null) return false;
                skEntity entity = GetPolicyParentEntity(node);
                if (entity == null) return false;
                if (entity is skPool && Core.Instance.Permissions.IsPermitted(EPermission.CreatePolicy))
                    return true;
                if (!(entity is skPool) && Core.Instance.Permissions.IsPermitted(EPermission.CreatePolicy))
                    return true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// Policy, network and slave collections count as empty with no children. Environments and
        /// pools count as empty with at most one child. A null node throws, is logged and gives
        /// false.
        /// </summary>
        private static bool IsEmptyNode(TreeNode node)
        {
            try
            {
                if ((node.Tag is DalsaVio.VelraBex._Types.PolicyCollection) && node.Nodes.Count <= 0
                    || (node.Tag is NetworkCollection) && node.Nodes.Count <= 0
                    || (node.Tag is SlaveCollection) && node.Nodes.Count <= 0
                    )
                    return true;
                if (node.Tag is DalsaVio.VelraBex._Types.skEnvironment && node.Nodes.Count <= 1
                    || (node.Tag is skPool) && node.Nodes.Count <= 1
                    )
                    return true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// True as soon as one child other than a policy collection is removable. Otherwise the
        /// result is false.
        /// </summary>
        private bool CanRemoveAll(TreeNode node)
        {
            try
            {
                if (node == null || node.Tag == null || node.Nodes == null) return false;
                foreach (TreeNode child in node.Nodes)
                {
                    if (child == null || child.Tag == null || (child.Tag is PolicyCollection)) continue;
                    if (CanRemove(child)) return true;
                }
                if (IsEmptyNode(node)) return false;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// Only policy nodes can be moved, and only when a policy may be added under the node's
        /// owner and the node can be checked out.
        /// </summary>
        private static bool CanMove(TreeNode node)
        {
            try
            {
                if (node == null || node.Tag == null || node.Nodes == null) return false;
                if (!(node.Tag is skPolicy)) return false;
                if (!CanAddPolicy(node)) return false;
                if (CanCheckOut(node)) return true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }

        /// <summary>
        /// Recursive: a node is removable when its own permission and state tests pass and any
        /// child is removable, or when it is one of the listed leaf entity types or counts as
        /// empty.
        /// </summary>
        private bool CanRemove(TreeNode node)
        {
            try
            {
                if (node == null || node.Tag == null || node.Nodes == null) return false;
                // Pools skip the permission and state tests, so only their children or emptiness
                // decide the result.
                if (node.Tag is skEntity && !(node.Tag is skPool))
                {
                    // Policies need the policy-creation rule, and other entities need
                    // EnvironmentUpdate. An entity that can be neither checked in nor checked out
                    // is locked for removal.
                    if ((node.Tag is DalsaVio.VelraBex._Types.skPolicy) && !CanAddPolicy(node) || (!(node.Tag is DalsaVio.VelraBex._Types.skPolicy)) && !CanAdd(node)) return false;
                    if (!CanCheckIn(node) && !CanCheckOut(node)) return false;
                }
                // A single removable descendant is enough to return true, which lets container
                // nodes offer removal.
                foreach (TreeNode child in node.Nodes)
                {
                    if (child == null || child.Tag == null) continue;
                    if (CanRemove(child)) return true;
                }
                // The default agent group network is never removed, but this test only applies
                // once no child has been found removable.
                if ((node.Tag is skNetwork) && Services.AgentGroups.IsDefaultGroup((node.Tag as skNetwork).Name))
                    return false;
                if (node.Tag is skNetwork || node.Tag is skSlave || node.Tag is skPolicy || node.Tag is skMaster)
                    return true;
                // Environments, pools and collection nodes that are not otherwise covered are
                // removable only when IsEmptyNode accepts them.
                if (IsEmptyNode(node)) return true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, Logger.eLogMode.ALL);
            }

            return false;
        }
        #endregion Commands and UI setup

        #endregion CTX
    }
}
