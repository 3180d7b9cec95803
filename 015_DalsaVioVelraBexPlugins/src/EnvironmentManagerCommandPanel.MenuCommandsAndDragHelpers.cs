/*
 * Handles the context-menu commands and drag-and-drop helpers of the environment tree panel.
 * Almost every command reads treeView1.SelectedNode to decide what it acts on, and the shared
 * field _ClipboardNode carries a node from Copy to Paste. Add commands pass an entity type to
 * NewEntity. Remove-all commands map that type to a collection child node, ask for confirmation,
 * and then delete the matching children. Send Config first runs CheckingBeforeSendConfig inside a
 * wait dialog with a shared CancelEventArgs, which copies slaves and networks from the tree into
 * the master objects; it then sends each master in its own wait dialog and records the send date.
 * Handlers catch exceptions and report them through Logger as a message box.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Wizards;
using ELegacyDBState = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ELegacyDBState;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        #region Utils
        /// <summary>
        /// Removes the direct children of node whose Tag's runtime type is exactly type, or every
        /// child with a non-null Tag when type is null. Because GetType() == type compares exact
        /// types, a child tagged with a subclass of type is not removed. Nothing happens when node,
        /// its Tag or its child list is missing or empty. The view is refreshed before and after
        /// the removal.
        /// </summary>
        private void RemoveAll(TreeNode node, Type type)
        {
            try
            {
                Refresh();

                if (node == null || node.Nodes == null || node.Nodes.Count <= 0 || node.Tag == null)
                    return;

                // Matches are collected first and removed in a second loop, because Remove changes
                // node.Nodes, and changing a collection while foreach walks it would break the
                // enumeration.
                ArrayList list = new ArrayList();
                foreach (TreeNode subNode in node.Nodes)
                {
                    if (subNode == null || subNode.Tag == null)
                        continue;

                    if (type == null || subNode.Tag.GetType() == type)
                        list.Add(subNode);
                }

                foreach (TreeNode build in list)
                    Remove(build);

                Refresh();
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        /// <summary>
        /// Finds the node whose children hold entities of type and removes them all after
        /// CanRemoveAll and a confirmation both allow it. Example: with an environment node
        /// selected and type skPolicy, its PolicyCollection child is chosen and every skPolicy
        /// under it is removed.
        /// </summary>
        private void RemoveAllFromType(Type type)
        {
            try
            {
                if (type == null)
                    return;

                TreeNode selectedNode = treeView1.SelectedNode;

                if (selectedNode == null || selectedNode.Tag == null || selectedNode.Nodes == null)
                    return;

                TreeNode nodeCollection = null;
                // Policies, networks and slaves live under a typed collection child of the
                // selected node. Any other type, such as skEnvironment or skMaster, uses the
                // selected node itself as the collection.
                if (typeof(skPolicy) == type)
                    nodeCollection = GetChildNodeFromType(selectedNode, typeof(PolicyCollection));
                else if (typeof(skNetwork) == type)
                    nodeCollection = GetChildNodeFromType(selectedNode, typeof(NetworkCollection));
                else if (typeof(skSlave) == type)
                    nodeCollection = GetChildNodeFromType(selectedNode, typeof(SlaveCollection));
                else
                    nodeCollection = selectedNode;

                if (nodeCollection == null || nodeCollection.Nodes == null || nodeCollection.Tag == null)
                    return;

                // With ||, the question box is shown only when CanRemoveAll allows the removal.
                // Choosing Cancel leaves the tree untouched.
                if (!CanRemoveAll(nodeCollection) || MessageBoxes.ShowQuestionOKCancel(this, "Remove selected item(s) ?") == DialogResult.Cancel)
                    return;

                RemoveAll(nodeCollection, type);
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

         #region Policies In Pool
        /// <summary>
        /// Two other handlers make the same NewEntity(typeof(skPolicy)) call, so these menu items
        /// differ only in where the menu shows them, not in this code.
        /// </summary>
        private void menuItemNewPolicyInPool_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Environments
        private void menuItemEnvironment_Click(object sender, System.EventArgs e) 
        {
            try
            {
                NewEntity(typeof(skEnvironment));
                // updateLicense reads treeView1.SelectedNode after NewEntity returns, so the
                // licence dialog opens only if that node's Tag is an skEnvironment at that point.
                updateLicense();
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        
        /// <summary>
        /// Same call as the remove-all-policies handlers for environments. RemoveAllFromType finds
        /// the PolicyCollection child under whichever node is selected.
        /// </summary>
        private void menuItemRemoveAllPoliciesInPool_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllEnvironments_Click(object sender, System.EventArgs e)
        {
            try
            {
                // skEnvironment falls into the last branch of RemoveAllFromType, so the selected
                // node itself is the collection and its skEnvironment children are removed.
                RemoveAllFromType(typeof(skEnvironment));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Policies In Environment 
        private void menuItemNewPolicy_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllPolicies_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion
        
        #region Policies
        /// <summary>
        /// Two separate try blocks are used, so a failure while dropping the policy's link entry is
        /// reported but still lets RemoveFromType remove the tree node.
        /// </summary>
        private void menuItemRemovePolicy_Click(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode node = treeView1.SelectedNode;

                if (node != null && node.Tag is skPolicy)
                {
                    skPolicy pol = node.Tag as skPolicy;

                    if (pol != null)
                    {
                        // The link entry is keyed by the policy's Guid, read through its skEntity
                        // base type.
                        _PolicyAdvancedManager.hLink.Remove(((skEntity)pol).Guid);
                    }
                }
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }   

            try
            {
                RemoveFromType(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Copy Paste
        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The target is the current selection, and the source is whatever node the last
                // Copy stored. The node is kept by reference, so a paste sees that node as it is
                // now.
                CopyNode(_ClipboardNode, treeView1.SelectedNode);
                Refresh();
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
    
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Stores the selected node itself, not a snapshot. A later Paste uses it as it
                // stands at paste time, and a null selection is stored as null.
                _ClipboardNode = treeView1.SelectedNode;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Master
        private void menuItemNewPolicyInEnvironment_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemNewMaster_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skMaster));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveEnvironment_Click(object sender, System.EventArgs e)
        {
            try
            {
                // RemoveFromType acts on the selected node; the type passed names the kind of
                // entity this menu item targets.
                RemoveFromType(typeof(skEnvironment));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllPoliciesInEnvironment_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skPolicy));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllMasters_Click(object sender, System.EventArgs e)
        {
            try
            {
                // skMaster is not one of the mapped types, so the masters directly under the
                // selected node are the ones removed.
                RemoveAllFromType(typeof(skMaster));
             }
             catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
       }
        #endregion

        #region License
        private void menuItemUpdateLicense_Click(object sender, System.EventArgs e)
        {
            // There is no try here because updateLicense catches and reports its own exceptions.
            updateLicense();
        }

        /// <summary>
        /// Opens the licence dialog for the environment on the selected node, built from that
        /// environment's Guid. It returns silently when nothing is selected or the Tag is not an
        /// skEnvironment. The dialog is modal and is disposed by the using block. The view is
        /// refreshed after the dialog closes, so changes made in it become visible.
        /// </summary>
        private void updateLicense()
        {
            try
            {
                TreeNode node = treeView1.SelectedNode;
                if (node == null) return;
                skEnvironment env = node.Tag as skEnvironment;

                if (env == null) return;
                using (LicenseInfoBox lib = new LicenseInfoBox(env.Guid))
                {
                    lib.ShowDialog(this);
                    Refresh();
                }
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Networks In Environment
        private void menuItemNewNetworkInEnvironment_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skNetwork));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Slaves In Master
        private void menuItemNewSlaveInMaster_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skSlave));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveMaster_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveFromType(typeof(skMaster));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllNetworksInMaster_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Networks map to the NetworkCollection child of the selected node, so this clears
                // the networks shown under the selected master.
                RemoveAllFromType(typeof(skNetwork));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllSlavesInMaster_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skSlave));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Send Config

        /// <summary>
        /// Rebuilds collection so it mirrors the child nodes of node: it clears the collection,
        /// then adds each child's Tag in display order. A child whose Tag is not an skEntity is
        /// passed to Add as null. When any argument is missing, the method returns before clearing,
        /// so the collection keeps its old contents. Example: a slave collection node with three
        /// slave children leaves exactly those three slaves in collection.
        /// </summary>
        private static void AddEntities(DalsaVioCollectionBase collection, TreeNode node)
        {
            if (collection == null || node == null || node.Nodes == null)
                return;

            collection.Clear();
            foreach (TreeNode snode in node.Nodes)
            {
                skEntity entity = snode.Tag as skEntity;
                collection.Add(entity);
            }
        }

        /// <summary>
        /// Runs the check-in check on node and cancels the send for any result other than OK. ev is
        /// the same object the wait dialog holds, so the cancel is seen by the caller.
        /// </summary>
        private void chekintest(TreeNode node, Boolean YesNoCancel,System.ComponentModel.CancelEventArgs ev)
        {
            if (this.CheckInNodeCheck(node, false) != DialogResult.OK)
                ev.Cancel = true;
        }

        /// <summary>
        /// Runs the pre-send steps in order, and each step can stop the rest by setting ev.Cancel:
        /// core send checks, then a check-in of the whole tree, then a required selection, then a
        /// reload of log categories, and finally copying slaves and networks from the tree into the
        /// master objects. When it is called off the UI thread, it calls itself again through
        /// Invoke, because it reads and changes tree nodes.
        /// </summary>
        private void CheckingBeforeSendConfig(System.Windows.Forms.IWin32Window sender, System.ComponentModel.CancelEventArgs ev)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new WaitDialogCallback<System.ComponentModel.CancelEventArgs>(this.CheckingBeforeSendConfig), new object[] {sender, ev});
                return;
            }

            try
            {
                Core.Instance.SendConfig(ev);
                if (ev.Cancel) return;
                // treeView1.Nodes[0] is the root, so the check-in covers the whole tree. At this
                // point the code already runs on the UI thread, so Invoke runs chekintest
                // synchronously and ev.Cancel is already set when the next line reads it.
                this.Invoke(new OnSendDelegate(this.chekintest), new object[] {treeView1.Nodes[0],false,ev});
                if (ev.Cancel) return;
                
                if (treeView1.SelectedNode == null)
                {
                    ev.Cancel = true;
                    return;
                }

                ArrayList logCategories;
                ELegacyDBState dbState;
                string lockOwner = string.Empty;

                // The log categories are reloaded from the database only when they are not checked
                // out; when they are checked out, the loaded values stay as they are. The ref
                // arguments return the category list, the database lock state and the lock owner,
                // and the last two are stored back on CategoriesLog.
                if (!Core.Instance.CategoriesLog.IsCheckedOut)
                {
                    logCategories = Core.Instance.CategoriesLog.LogType;
                    dbState = ELegacyDBState.None;
                    CtxStoredProcedures.GetLogsCategories(Core.Instance.databaseConnection, ref logCategories, ref dbState, ref lockOwner);
                    Core.Instance.CategoriesLog.DBState = dbState;
                    Core.Instance.CategoriesLog.LockOwner = lockOwner;
                }

                if (treeView1.SelectedNode.Tag is skMaster)
                {
                    skMaster selectedMaster = treeView1.SelectedNode.Tag as skMaster;
                    // The master node's direct parent gives the environment whose
                    // AgentMngt.Networks are the candidates for this master.
                    skEnvironment parentenv = treeView1.SelectedNode.Parent.Tag as skEnvironment;

                    AddEntities(selectedMaster.Slaves, GetChildNodeFromType(treeView1.SelectedNode, typeof(SlaveCollection)));

                    // Clone appropriate agent networks in current master

                    skAgents orighe = (skAgents)TypeCore.Instance.AgentCollections[selectedMaster.WanServerNetworkConfiguration.AgentsCollection];
                    // The list is cleared before the null check, so a master whose agent
                    // collection is not found in AgentCollections ends up with no networks.
                    selectedMaster.Networks.Clear();
                    if(orighe != null)
                    {
                        NetworkCollection netorigl;
                        // A network is added when its Guid matches a network loaded for the
                        // master's agent collection. The environment's own instance is added, not
                        // the one read from the database. Example: the database returns A and B
                        // and the environment holds B and C, so the master gets the environment's
                        // B.
                        NetworkStoredProcedures.GetNetworks(Core.Instance.databaseConnection, orighe, true, out netorigl);
                        foreach (skNetwork supernet in netorigl)
                        {
                            foreach (skNetwork net in parentenv.AgentMngt.Networks)
                            {
                                if (supernet.Guid == net.Guid)
                                    selectedMaster.Networks.Add(net);
                            }
                        }
                    }
                }
                else
                {
                    if (treeView1.SelectedNode.Tag is skEnvironment)
                    {
                        // Clone appropriate agent networks in all environment masters

                        skEnvironment currentenv = treeView1.SelectedNode.Tag as skEnvironment;
                        foreach (skMaster mymaster in currentenv.Masters)
                        {
                            // The slave collection node is looked up under each master's own
                            // node, found among the selected environment node's children.
                            TreeNode masterNode = null;
                            // The master's node is found by reference equality of the Tag. If
                            // several children match, the last one wins.
                            foreach (TreeNode childNode in treeView1.SelectedNode.Nodes)
                            {
                                if (childNode.Tag == mymaster)
                                    masterNode = childNode;
                            }
                            AddEntities(mymaster.Slaves, GetChildNodeFromType(masterNode, typeof(SlaveCollection)));
                            skAgents orighe = (skAgents)TypeCore.Instance.AgentCollections[mymaster.WanServerNetworkConfiguration.AgentsCollection];
                            NetworkCollection netorigl;
                            NetworkStoredProcedures.GetNetworks(Core.Instance.databaseConnection, orighe, true, out netorigl);
                            mymaster.Networks.Clear();
                            foreach (skNetwork supernet in netorigl)
                            {
                                foreach (skNetwork net in currentenv.AgentMngt.Networks)
                                {
                                    if (supernet.Guid == net.Guid)
                                        mymaster.Networks.Add(net);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBoxes.ShowErrorOK(this, error.Message);
                ev.Cancel = true;
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        /// <summary>
        /// Checks the antivirus licence only when the product version has the AntiVirusProtection
        /// flag set. The expiry date is parsed with DateTime.Parse in the current culture and
        /// counts as expired only when it is strictly before today, so an expiry of today passes. A
        /// licence that has not expired but has no base64 body gets the no-licence warning. Both
        /// results are only logged as warnings and do not stop the send.
        /// </summary>
        private void CheckAviraLicForEnv(Product2 product)
        {
            if ((product.ProductVersion & eVersion.AntiVirusProtection) == eVersion.AntiVirusProtection)
            {
                // The run-mode values of the antivirus key library are not in the tree: the licence's
                // own expiry date tells an expired one.
                if (product.AviraLic.expDate.Length > 0 && DateTime.Parse(product.AviraLic.expDate) < DateTime.Today)
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__av_lic_expired_explicit__"), eMessageSeverity.Warning);
                }
                else if (string.IsNullOrEmpty(product.AviraLic.licB64))
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__av_no_lic_explicit__"), eMessageSeverity.Warning);
                }
            }
        }

        /// <summary>
        /// The pre-send checks run inside a wait dialog. A cancel in the dialog shows a message
        /// and stops the send; the send also stops if the checks set ev.Cancel.
        /// </summary>
        private void menuItemSendConf_Click(object sender, System.EventArgs e)
        {
            // A Cancel in the wait dialog is reported to the user. An ev.Cancel set by the checks
            // returns silently, because those checks already showed their own messages.
            try
            {
                System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs(false);

                DialogResult result = DialogResult.None;
                using (WaitDialogV2<System.ComponentModel.CancelEventArgs> wait = new WaitDialogV2<System.ComponentModel.CancelEventArgs>("Checking updates ...", this.CheckingBeforeSendConfig, ev, StaticImageList.eAnimations.John_Travolta))
                {
                    result = wait.ShowWaitDialog(this);
                }

                if (result == DialogResult.Cancel)
                {
                    MessageBoxes.ShowInformationOK(this, Messages.GetString("User Cancelled"));
                    return;
                }

                if (ev.Cancel)
                    return;

                #region Master

                // Decides which masters to send: the selected master alone, or every master of the
                // selected environment. Any other selection leaves the list empty, so nothing is
                // sent.
                MasterCollection masters = new MasterCollection();
                
                skMaster master = treeView1.SelectedNode.Tag as skMaster;
                if (master != null)
                {
                    // Refresh lic aviramode
                    TreeNode envNode = GetParentNodeFromType(treeView1.SelectedNode, new Type[] {typeof(skEnvironment)});
                    skEnvironment env = envNode.Tag as skEnvironment;
                    if (env != null && master.AntivirusConfiguration.IsAvServer == eOnOffOnly.On)
                    {
                        CheckAviraLicForEnv(TypeCore.Instance.LicManager.GetProduct(env.Guid));
                    }

                    masters.Add(master);
                }
                else
                {
                    skEnvironment environment = treeView1.SelectedNode.Tag as skEnvironment;
                    if (environment != null)
                    {
                        // The licence check runs once per environment: it stops at the first
                        // master that is an antivirus server.
                        foreach (skMaster mst in environment.Masters)
                        {
                            if (mst.AntivirusConfiguration.IsAvServer == eOnOffOnly.On)
                            {
                                CheckAviraLicForEnv(TypeCore.Instance.LicManager.GetProduct(environment.Guid));
                                break;
                            }
                        }
                        // The environment's own collection is used from here on, not a copy.
                        masters = environment.Masters;
                    }
                }

                // Masters are sent one after another. Only a send version of 0 lets a master be
                // sent; any other value throws, which skips the remaining masters and reaches the
                // outer catch. Example: with M1 and M2, if M1 is sent and its date updated and M2
                // then returns a non-zero version, M1 stays sent and M2 is not sent.
                foreach (skMaster mst in masters)
                {
                    if (StoredProcedures.GetMasterSendVersion(Core.Instance.databaseConnection, mst) == 0)
                    {
                        result = DialogResult.None;

                        using (WaitDialogV2<skMaster> wait = new WaitDialogV2<skMaster>("Sending Action", SendConfiguration, mst, StaticImageList.eAnimations.John_Travolta))
                        {
                            result = wait.ShowWaitDialog(this);
                        }

                        // Cancelling a master's send returns before UpdateDateSend, so that
                        // master's send date is not written and later masters are not sent.
                        if (result == DialogResult.Cancel)
                        {
                            MessageBoxes.ShowInformationOK(this, Messages.GetString("User Cancelled"));
                            return;
                        }
                    }
                    else
                    {
                        throw new Exception(Messages.GetString("Unable to get info from the database"));
                    }

                    StoredProcedures.UpdateDateSend(Core.Instance.databaseConnection, mst);
                }

                #endregion
            }
            catch (Exception error)
            {
                MessageBoxes.ShowErrorOK(this, error.Message);
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Network
        private void menuItemNewNetwork_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skNetwork));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllNetwork_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skNetwork));
             }
             catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveNetwork_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveFromType(typeof(skNetwork));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region Slaves

        private void menuItemSlave_Click(object sender, System.EventArgs e)
        {
            try
            {
                NewEntity(typeof(skSlave));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveAllSlaves_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveAllFromType(typeof(skSlave));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }

        private void menuItemRemoveSlave_Click(object sender, System.EventArgs e)
        {
            try
            {
                RemoveFromType(typeof(skSlave));
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion

        #region DragNDrop
        /// <summary>
        /// A bit test, so a combined Move|Copy effect made by UpdateDragEffect counts as both a
        /// copy and a move.
        /// </summary>
        private static bool IsCopy(DragDropEffects effect)
        {
            try
            {
                return (effect & DragDropEffects.Copy) == DragDropEffects.Copy;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
            
            return false;
        }

        private static bool IsMove(DragDropEffects effect)
        {
            try
            {
                return (effect & DragDropEffects.Move) == DragDropEffects.Move;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
            
            return false;
        }

        /// <summary>
        /// Reads the dragged node from data stored under the TreeNodeEx type. When there is no such
        /// data or it is not a TreeNode, it sets Effect to None to refuse the drop and returns
        /// null.
        /// </summary>
        private static TreeNode GetNode(DragEventArgs e)
        {
            try
            {
                if (e == null || e.Data == null)
                {
                    e.Effect = DragDropEffects.None;
                    return null;
                }

                Object obj = null;
                if ((obj = e.Data.GetData(typeof(TreeNodeEx))) == null)
                {
                    e.Effect = DragDropEffects.None;
                    return null;
                }

                TreeNode node = obj as TreeNode;
                if (node == null)
                {
                    e.Effect = DragDropEffects.None;
                    return null;
                }

                return node;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
            
            return null;
        }

        private TreeNode GetNodeAt(DragEventArgs e)
        {
            try
            {
                if (e == null)
                    return null;

                // Drag events give screen coordinates, so they are converted to tree client
                // coordinates before the hit test. An empty area gives null.
                Point point = treeView1.PointToClient(new Point(e.X, e.Y));
                return treeView1.GetNodeAt(point);
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }

            return null;
        }

        /// <summary>
        /// Turns the node under the cursor into a policy drop target: GetParentNodeFromType
        /// resolves it with the environment and pool types, then that result's PolicyCollection
        /// child is taken. A drop that reaches no such collection sets Effect to None and returns
        /// null.
        /// </summary>
        private TreeNode GetDragonNode(DragEventArgs e)
        {
            try
            {
                if (e == null || e.Data == null)
                {
                    e.Effect = DragDropEffects.None;
                    return null;
                }

                Point point = treeView1.PointToClient(new Point(e.X, e.Y));
                TreeNode node = treeView1.GetNodeAt(point);
                node = GetParentNodeFromType(node, new Type[] {typeof(skEnvironment), typeof(skPool)});
                node = GetChildNodeFromType(node, typeof(PolicyCollection));
                
                if (node == null || node.Tag == null)
                {
                    e.Effect = DragDropEffects.None;
                    return null;
                }

                return node;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }

            return null;
        }

        /// <summary>
        /// The effect is always Move. Holding Ctrl, read from Control.ModifierKeys when this runs,
        /// adds Copy, which gives Move|Copy rather than Copy alone.
        /// </summary>
        private static void UpdateDragEffect(DragEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                e.Effect = DragDropEffects.Move;

                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    e.Effect |= DragDropEffects.Copy;
            }
            catch (Exception error)
            {
                Logger.Instance.ShowException(error, Logger.eLogMode.MsgBox);
            }
        }
        #endregion
    }
}
