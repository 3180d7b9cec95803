/*
 * Drives the environment tree's check-out and check-in workflow and the panels beside it.
 * Selecting a node fills the properties panel from the database and shows the advanced policy
 * editor for advanced-mode policies. Label edits rename an entity only after a second selection of
 * the same node, and they check the entity out first. The Can* predicates combine entity state
 * with the user's permissions, and both the context menus and the edit handlers use them. Check-in
 * walks a node, its statement collections and its children, asks the user at most once and then
 * checks in or undoes every checked-out item it finds.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Types;
using System.Text.RegularExpressions;
using System.IO.Compression;

using Ionic.Zip;
using EPermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        /// <summary>
        /// Shows the policy held by the node in the advanced editor and sets the container caption
        /// to the editor title followed by the node text. Only advanced-mode policies get a panel;
        /// for other modes the container control is left as it was, but the icon and caption are
        /// still updated. Passing force reloads the editor even when it already shows the same
        /// policy in the same state.
        /// </summary>
        private void DisplayPolicy(TreeNode node, bool force)
        {
            skPolicy policy = (node.Tag as skPolicy);
            // A node without a policy, or a policy with no name, leaves the container untouched.
            if (policy == null || policy.Name == null)
            {
                return;
            }
            // Policy Advanced Panel
            PolicyManagerMainPanel ctrl = null;
            if (policy.UserMode == eUserMode.Advanced)
            {
                ctrl = _PolicyAdvancedManager;
            }

            // Displaying the ctrl
            if (ctrl != null)
            {
                // The control is replaced only when it differs, so reselecting a policy does not
                // rebuild the hosted panel.
                if (_ParentContainer.Control != ctrl)
                    _ParentContainer.Control = ctrl;

                // Reassigning Policy reloads the editor, so it happens only on force, on first
                // use, for a different policy, or when the database state changed (for example
                // after a check-out).
                if (force || ctrl.Policy == null || !ctrl.Policy.Equals(policy) || ctrl.Policy.DBState != policy.DBState)
                    ctrl.Policy = policy;
            }
            _ParentContainer.ImageIndex = 188;
            _ParentContainer.Label = Messages.GetString("__g_desc_securitypolicyeditor__") + " >> " + node.Text;
        }

        #region Properties Panel

        /// <summary>
        /// Write-only switch that enables or disables every caption label together with the value
        /// label that _boxes maps it to.
        /// </summary>
        private bool EnablePropertyPanel
        {
            set
            {
                foreach (Label l in _labels)
                {
                    Label txtbox = _boxes[l] as Label;
                    txtbox.Enabled = value;
                    l.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Blanks every value label. It also restores label6 to its "sent on" caption, because
        /// DisplayProperties relabels it as an expiry date for environments.
        /// </summary>
        private void ClearPropertyPanel()
        {
            foreach (Label l in _labels)
            {
                Label txtbox = _boxes[l] as Label;
                txtbox.Text = string.Empty;
            }
            label6.Text = Messages.GetString("__g_label_senton__");
        }

        /// <summary>
        /// Loads creation, update, version and owner data for the node's entity from the database
        /// and shows it. The panel is cleared and disabled first, so every early return leaves an
        /// empty, disabled panel. Pools, entities that hide their properties and entities with no
        /// stored properties show nothing.
        /// </summary>
        private void DisplayProperties(TreeNode node)
        {
            try
            {
                ClearPropertyPanel();
                EnablePropertyPanel = false;
                if (node == null || !(node.Tag is skEntity))
                {
                    return;
                }
                skEntity entity = node.Tag as skEntity;
                if (entity == null || entity is skPool)
                {
                    return;
                }

                if (!entity.ShowProperties)
                {
                    return;
                }

                EntityProperties properties = StoredProcedures.GetEntityProperties(Core.Instance.databaseConnection, entity);
                if (properties == null)
                {
                    return;
                }
                // The dates read from the database are copied back onto the entity, so other code
                // sees the stored values.
                entity.CreateDate = properties.Created;
                entity.UpdateDate = properties.Updated;
                EnablePropertyPanel = true;
                textBoxCreated.Text = properties.Created;
                // Only the update date is formatted with the console's time format; the creation
                // value is shown as it comes back.
                textBoxUpdated.Text = properties.Updated.ToString(ConsoleConfiguration.sTimeFormat);
                textBoxVersion.Text = properties.Version;
                textBoxOwner.Text = properties.Owner;
                // Send information applies only to masters. For other entities those fields stay
                // disabled and show nothing, except environments, whose "sent" box is reused for a
                // licence expiry date.
                if (!(entity is skMaster))
                {
                    textBoxSent.Enabled = false;
                    textBoxNbSent.Enabled = false;
                    label5.Enabled = false;
                    label6.Enabled = false;
                    if (entity is skEnvironment)
                    {
                        label6.Text = Messages.GetString("__g_label_expireon__");

                        DateTime expireDate = LicenceManager.Instance.GetExpired(entity.Guid);
                        // MaxValue and MinValue from the licence manager are not real dates, so
                        // the box stays blank for them.
                        if (expireDate != DateTime.MaxValue && expireDate != DateTime.MinValue)
                        {
                            textBoxSent.Text = expireDate.ToShortDateString();
                        }
                    }
                }
                else
                {
                    textBoxSent.Text = properties.Sent;
                    textBoxNbSent.Text = properties.NbSent;
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion
        #region ActionsOnTree

        #region CheckingOut
        
        /// <summary>
        /// Expands a collapsed node on selection and counts repeated selections of the same node.
        /// _Count goes up when the newly selected node equals the last one and drops to 0
        /// otherwise. BeforeLabelEdit uses this to allow inline renaming only on a second
        /// selection. Example: select A (count 0), select A again (count 1), and an edit is
        /// allowed; select B instead and the count is 0 and editing is refused.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    if (e.Node != null)
                    {
                        // _IsExpanding records whether this selection opened the node.
                        _IsExpanding = !e.Node.IsExpanded;
                        if (_IsExpanding)
                        {
                            e.Node.Expand();
                        }
                    }

                    if (_LastEditedNode == e.Node)
                    {
                        ++_Count;
                    }
                    else
                    {
                        _Count = 0;
                    }

                    _LastEditedNode = e.Node;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);

                // After a failure the tracking is reset, so a later edit cannot rely on a
                // half-updated count.
                _Count = 0;
                _LastEditedNode = null;
            }
        }

        /// <summary>
        /// Decides whether inline label editing may start. The repeated-selection check runs first
        /// because it is the only step that can set CancelEdit to false. Every later guard can only
        /// cancel, so each of them must also pass.
        /// </summary>
        private void treeView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                TreeNode target = e.Node;
                if (target == null)
                {
                    e.CancelEdit = true;
                }

                if (target == _LastEditedNode && _Count >= 1)
                {
                    e.CancelEdit = false;
                }
                else
                {
                    e.CancelEdit = true;
                }

                // Only entities other than pools can be renamed. The count is cleared even when
                // the edit is refused, so the next attempt needs a new repeated selection.
                if (target.Tag == null || !(target.Tag is skEntity) || target.Tag is skPool || target.Nodes == null)
                {
                    if (_Count >= 1)
                    {
                        _Count = 0;
                    }
                    e.CancelEdit = true;
                    return;
                }

                skNetwork n = target.Tag as skNetwork;
                // Default agent groups keep their reserved names.
                if (n != null && AgentGroups.IsDefaultGroup(n.Name))
                {
                    e.CancelEdit = true;
                    return;
                }


                // The count is consumed here, so each allowed edit needs another repeated
                // selection.
                if (_Count >= 1)
                {
                    _Count = 0;
                }

                // Renaming needs the entity to be either checked in (it can be checked out) or
                // already checked out by this user's rights.
                if (!CanCheckOut(target) && !CanCheckIn(target))
                {
                    e.CancelEdit = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }


        /// <summary>
        /// Applies a finished inline rename. An empty or missing label, which the tree view also
        /// reports when the user leaves the text unchanged, cancels the edit. The new name is kept
        /// only if the entity can be checked out, or is already checked out. The trimmed label
        /// becomes the entity name, and the policy editor is then forced to reload.
        /// </summary>
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                if (e.Node == null)
                {
                    e.CancelEdit = true;
                }

                if (string.IsNullOrEmpty(e.Label))
                {
                    e.CancelEdit = true;
                    return;
                }


                TreeNode target = e.Node;

                if (target == null || target.Tag == null || !(target.Tag is skEntity) || target.Tag is skPool || target.Nodes == null)
                {
                    e.CancelEdit = true;
                    return;
                }

                skEntity entity = target.Tag as skEntity;

                if (entity == null)
                {
                    e.CancelEdit = true;
                    return;
                }

                // A network may not take the name of a default agent group; the user gets a
                // warning naming the rejected label.
                if (entity is skNetwork && AgentGroups.IsDefaultGroup(e.Label))
                {
                    e.CancelEdit = true;
                    Logger.Instance.LogUserMessage(Messages.FormatString("__rename_reserved_name_forbidden__", e.Label), eMessageSeverity.Warning);
                    return;
                }

                if (!CanCheckOut(target) && !CanCheckIn(target))
                {
                    e.CancelEdit = true;
                }

                if (!e.CancelEdit)
                {
                    // CheckOut is attempted first because of the short-circuit order. The rename
                    // still succeeds when that attempt fails but the entity is already in the
                    // CheckedOut state.
                    if (this.CheckOut(target) || entity.DBState == skEntity.eDBState.CheckedOut)
                    {
                        entity.Name = e.Label.Trim();
                        DisplayPolicy(target, true);
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }


        /// <summary>
        /// Clears the selection tracking when the tree loses focus, so clicking back into the tree
        /// does not count as a repeated selection that starts an edit.
        /// </summary>
        private void treeView1_LostFocus(object sender, EventArgs e)
        {
            try
            {
                _Count = 0;
                _LastEditedNode = null;
                _LastSelectedNode = null;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Checks out the selected node when its state and the user's permissions allow it, then
        /// forces the editor to reload so it reflects the new state.
        /// </summary>
        private void menuItemCheckOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeView1.SelectedNode;
                if (node != null)
                {
                    if (CanCheckOut(node))
                    {
                        this.CheckOut(node);
                        DisplayPolicy(node, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);

            }
        }

        /// <summary>
        /// Shows the node's policy in the advanced editor without a force option: the editor
        /// reloads only when the policy or its database state differs. Unlike DisplayPolicy, it
        /// swaps the container control after updating the policy, and it skips nameless-policy
        /// checks.
        /// </summary>
        public void ReloadPolicy(TreeNode node)
        {
            try
            {
                if (node == null || !(node.Tag is skPolicy))
                {
                    return;
                }
                skPolicy policy = node.Tag as skPolicy;

                if (policy == null)
                {
                    return;
                }

                PolicyManagerMainPanel ctrl = null;
                if (policy.UserMode == eUserMode.Advanced)
                {
                    ctrl = _PolicyAdvancedManager;
                }

                if (ctrl != null)
                {
                    if (ctrl.Policy == null || !ctrl.Policy.Equals(policy) || ctrl.Policy.DBState !=policy.DBState)
                        ctrl.Policy = policy;

                    if (_ParentContainer.Control != ctrl)
                        _ParentContainer.Control = ctrl;

                }
                _ParentContainer.ImageIndex = 188;
                _ParentContainer.Label = Messages.GetString("__g_desc_securitypolicyeditor__") + " >> " + node.Text;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Check-in from the menu uses the CheckIn overload that takes only a flag, not the
        /// selected node, and then forces the editor to reload.
        /// </summary>
        public void menuItemCheckIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeView1.SelectedNode;

                if (node != null)
                {
                    if (CanCheckIn(node))
                    {
                        CheckIn(true);
                        DisplayPolicy(node, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Node-based check-in used by the recursive walk. The true flag is the only difference
        /// from UndoCheckOutAction's call to the same CheckIn overload.
        /// </summary>
        private void CheckInAction(TreeNode node)
        {
            try
            {
                if (node != null)
                {
                    if (CanCheckIn(node))
                    {
                        CheckIn(node, true);
                        DisplayPolicy(node, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);

            }
        }

        /// <summary>
        /// Undoes a check-out by calling CheckIn with false. The tree is refreshed and the selected
        /// node redisplayed even when the undo was not allowed.
        /// </summary>
        private void UndoCheckOutAction(TreeNode node)
        {
            try
            {
                if (CanUndoCheckOut(node))
                {
                    CheckIn(node, false);
                }
                Refresh();
                DisplayPolicy(treeView1.SelectedNode, true);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Exports the node's entity through a save dialog, using the entity name as the default
        /// file name. Any failure, including a tag that is not an exportable entity, is reported
        /// through the logger.
        /// </summary>
        private void SaveServerAction(TreeNode node)
        {
            if (node == null || node.Tag == null)
            {
                return;
            }

            skEntity entity = node.Tag as skEntity;

            try
            {
                using (SaveFileDialog f = new SaveFileDialog())
                {
                    // Removes colons, forward slashes, semicolons and angle brackets from the
                    // suggested name; for example "Net:A/B" becomes "NetAB". Because of the
                    // escaping, the pattern does not include the backslash.
                    Regex r = new Regex("[:/\\;<>]");

                    string filename = entity.Name;
                    filename = r.Replace(filename, "");
                    f.FileName = string.Format("{0}", filename);
                    f.Filter = string.Format(Messages.GetString("__all_files_extended|(*.*)__"), "scep", "srxml");
                    // Cancelling the dialog skips the save, but the tree is still refreshed
                    // afterwards.
                    if (f.ShowDialog(this) != DialogResult.Cancel)
                    {
                        XmlUtils.SaveConfiguration((IXmlGenerable)entity, f.FileName);
                    }
                }
                Refresh();
                DisplayPolicy(treeView1.SelectedNode, true);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }


        /// <summary>
        /// Checks in everything under the node, then the hidden node tree when pools are displayed.
        /// The shared flag b records that the user has already answered, so the question is asked
        /// at most once across both passes. The second pass runs only when the first returned OK; a
        /// No answer in Yes/No mode or a Cancel stops the whole operation.
        /// </summary>
        private DialogResult CheckInNodeCheck(TreeNode node, bool YesNoCancel)
        {

            bool b = false;
            DialogResult result = CheckInNodeCheckRec(node, ref b, YesNoCancel, false);

            if (result == DialogResult.OK && Core.Instance.Configuration.DisplayPool == eOnOff.On)
            {
                result = CheckInNodeCheckRec(_hiddenNodes, ref b, YesNoCancel, false);
            }
            Refresh();
            return result;
        }

        /// <summary>
        /// Statement-level undo: it only calls the database check-in for the batch, with no prior
        /// update and no change of state.
        /// </summary>
        private static void UndoCheckOutAction(skStatement st, eBatchType type)
        {
            CtxStoredProcedures.CheckInBatchs(Core.Instance.databaseConnection, st, type);
        }
        /// <summary>
        /// Statement-level check-in: it writes the batch, checks it in, and then reloads its data
        /// from the database. The statement is marked CheckedIn only when the check-in call returns
        /// 0.
        /// </summary>
        private static void CheckInAction(skStatement st, eBatchType type)
        {
            CtxStoredProcedures.UpdateBatchs(Core.Instance.databaseConnection, st, type);
            if (CtxStoredProcedures.CheckInBatchs(Core.Instance.databaseConnection, st, type) == 0)
            {
                st.DBState = skEntity.eDBState.CheckedIn;
            }
            CtxStoredProcedures.GetDataBatchs(Core.Instance.databaseConnection, st, type);
        }

        /// <summary>
        /// Checks in or undoes every checked-out statement in the collection, in order. The checkin
        /// flag is passed by reference and shared with the caller, so only the first checked-out
        /// item across the whole walk triggers the question. In Yes/No/Cancel mode, Cancel stops
        /// the walk and No switches this call to undo for the remaining items. In Yes/No mode, No
        /// stops the walk. A null collection counts as OK.
        /// </summary>
        private DialogResult CheckInStatementCheckRec(DalsaVioCollectionBase collectionToCheck, ref bool checkin, bool YesNoCancel, bool undoCheckOut, eBatchType type)
        {
            if (collectionToCheck == null)
            {
                return DialogResult.OK;
            }
            foreach (skStatement statement in collectionToCheck)
            {
                if (statement.DBState == skEntity.eDBState.CheckedOut)
                {
                    if (!checkin)
                    {
                        DialogResult result = DialogResult.None;
                        if (YesNoCancel)
                        {
                            result = MessageBoxes.ShowQuestionYesNoCancel(this,
                                                        "Some elements are still in checked out. Do you want to check them in and proceed ?",
                                                        "Environment Manager Notice");
                            if (result == DialogResult.Cancel)
                            {
                                return result;
                            }
                            else if (result == DialogResult.No)
                            {
                                // undoCheckOut is a value parameter, so the switch to undo applies
                                // only within this call.
                                undoCheckOut = true;
                            }
                        }
                        else
                        {
                            result = MessageBoxes.ShowQuestionYesNo(this,
                                                   "Some elements are still in checked out. Do you want to check them in and proceed ?",
                                                   "Environment Manager Notice");
                            if (result == DialogResult.No)
                            {
                                return result;
                            }
                        }
                        checkin = true;
                    }
                    if (!undoCheckOut)
                    {
                        CheckInAction(statement, type);
                    }
                    else
                    {
                        UndoCheckOutAction(statement, type);
                    }
                }
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Configuration collections go through the same statement walk with the Configuration
        /// batch type. An exception is logged and reported as OK, so the surrounding walk
        /// continues.
        /// </summary>
        private DialogResult CheckInConfigurationCheckRec(AgentConfigurationCollection collectionToCheck, ref bool checkin, bool YesNoCancel, bool undoCheckOut)
        {

            try
            {
                if (collectionToCheck == null)
                {
                    return DialogResult.OK;
                }
                return CheckInStatementCheckRec(collectionToCheck, ref checkin, YesNoCancel, undoCheckOut, eBatchType.Configuration);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
                
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Walks a domain's user-defined tests, actions, batches, ciphers and antivirus entries in
        /// that order. The first walk that does not return OK stops the rest, and its result is
        /// reported as Cancel. An exception is logged and treated as OK.
        /// </summary>
        private DialogResult CheckInskDomainCheckRec(skDomain domain, ref bool checkin, bool YesNoCancel, bool undoCheckOut)
        {
            try
            {
                if (domain != null && domain.UserDefinedTests != null && CheckInStatementCheckRec(domain.UserDefinedTests, ref checkin, YesNoCancel, undoCheckOut, eBatchType.Test) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                if (domain != null && domain.UserDefinedActions != null && CheckInStatementCheckRec(domain.UserDefinedActions, ref checkin, YesNoCancel, undoCheckOut, eBatchType.Action) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                if (domain != null && domain.UserDefinedBatchs != null && CheckInStatementCheckRec(domain.UserDefinedBatchs, ref checkin, YesNoCancel, undoCheckOut, eBatchType.Batch) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                if (domain != null && domain.CipherCollection != null && CheckInStatementCheckRec(domain.CipherCollection, ref checkin, YesNoCancel, undoCheckOut, eBatchType.Cipher) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                if (domain != null && domain.AvCollection != null && CheckInStatementCheckRec(domain.AvCollection, ref checkin, YesNoCancel, undoCheckOut, eBatchType.AntiVirus) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return DialogResult.OK;
        }


        /// <summary>
        /// Depth-first walk that handles the node's own entity, then its domain statements or
        /// configuration collection, then each child node. The node must not be null. The first
        /// time anything checked out is found, the user is asked once whether to check it in or
        /// undo it; the answer travels through the shared checkin flag and the undoCheckOut
        /// argument. A No in Yes/No mode or a Cancel at any depth unwinds the whole walk with that
        /// result.
        /// </summary>
        private DialogResult CheckInNodeCheckRec(TreeNode node, ref bool checkin, bool YesNoCancel, bool undoCheckOut)
        {
            skEntity entity = node.Tag as skEntity;

            if (entity != null && entity.DBState == skEntity.eDBState.CheckedOut)
            {
                if (!checkin)
                {

                    DialogResult result = DialogResult.None;
                    if (YesNoCancel)
                    {
                        result = MessageBoxes.ShowQuestionYesNoCancel(this,
                                                   "Some elements are still in checked out. Do you want to check them in and proceed ?",
                                                   "Environment Manager Notice");
                        if (result == DialogResult.Cancel)
                        {
                            return result;
                        }
                        else if (result == DialogResult.No)
                        {
                            // Choosing No means this node and everything visited below it are
                            // undone instead of checked in.
                            undoCheckOut = true;
                        }
                    }
                    else
                    {
                        result = MessageBoxes.ShowQuestionYesNo(this,
                                               "Some elements are still in checked out. Do you want to check them in and proceed ?",
                                               "Environment Manager Notice");
                        if (result == DialogResult.No)
                        {
                            return result;
                        }
                    }
                    checkin = true;
                }
                if (!undoCheckOut)
                {
                    CheckInAction(node);
                }
                else
                {
                    UndoCheckOutAction(node);
                }
            }
            // Domains also carry statement collections that are not child tree nodes, so they are
            // walked explicitly before the children.
            if (node != null && node.Tag != null && node.Tag is skDomain)
            {
                DialogResult result = CheckInskDomainCheckRec(node.Tag as skDomain, ref checkin, YesNoCancel, undoCheckOut);
                if (result == DialogResult.No || result == DialogResult.Cancel)
                {
                    return result;
                }
            }
            if (node != null && node.Tag != null && node.Tag is AgentConfigurationCollection)
            {
                DialogResult result = CheckInConfigurationCheckRec(node.Tag as AgentConfigurationCollection, ref checkin, YesNoCancel, undoCheckOut);
                if (result == DialogResult.No || result == DialogResult.Cancel)
                {
                    return result;
                }
            }

            // Children receive the current undo choice, so an answer given at this level also
            // applies to the nodes below it.
            foreach (TreeNode n in node.Nodes)
            {
                DialogResult result = CheckInNodeCheckRec(n, ref checkin, YesNoCancel, undoCheckOut);
                if (result == DialogResult.No || result == DialogResult.Cancel)
                {
                    return result;
                }
            }
            return DialogResult.OK;
        }

        #endregion
        #region UiCheckOutControl

        /// <summary>
        /// Returns checkable (can be checked in or out) entity from the given tree node
        /// </summary>
        public static skEntity CanCheck(TreeNode node)
        {
            try
            {
                skEntity target = null;

                // IsValidCheckOutInTarget supplies the entity; a null result means the node cannot
                // be checked in or out at all.
                if ((target = IsValidCheckOutInTarget(node)) == null)
                {
                    return null;
                }
                // permissions
                if (!(target is skPolicy))
                {
                    // For anything other than a policy, either the policy update or the policy
                    // link update permission is enough.
                    if (!(Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate) || Core.Instance.Permissions.IsPermitted(EPermission.PolicyLinkUpdate)))
                        return null;
                }
                else
                {
                    // A policy's permission depends on the entity it sits under: below a pool or
                    // an environment it needs PolicyUpdate. Because && binds tighter than ||, each
                    // parent type is tested with its own permission check, and any other parent
                    // type is not restricted here.
                    skEntity parent = GetPolicyParentEntity(node);
                    if (parent == null)
                        return null;
                    if (parent is skPool && !Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate) ||
                        parent is skEnvironment && !(Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate)))
                        return null;
                }
                return target;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return null;
        }

        /// <summary>
        /// True only for an entity that passes CanCheck and is currently checked in.
        /// </summary>
        public static bool CanCheckOut(TreeNode node)
        {
            try
            {
                skEntity entity = CanCheck(node);
                if (entity == null)
                    return false;
                if (entity.DBState == skEntity.eDBState.CheckedIn)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

            return false;
        }

        /// <summary>
        /// Advanced mode follows exactly the same rule as drafting.
        /// </summary>
        public static bool CanAdvanced(TreeNode node)
        {
            try
            {
                return CanDraft(node);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// True only for a policy whose parent is a pool or an environment when the user holds
        /// PolicyUpdate. Policies under other parents, and nodes that are not policies, return
        /// false.
        /// </summary>
        public static bool CanDraft(TreeNode node)
        {
            try
            {
                if (node == null || !(node.Tag is skEntity))
                {
                    return false;
                }

                skPolicy policy = node.Tag as skPolicy;
                if (policy == null)
                    return false;

                // permissions
                {
                    skEntity parent = GetPolicyParentEntity(node);
                    if (parent == null)
                        return false;
                    if (parent is skPool && Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate) ||
                        parent is skEnvironment && (Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate)))
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return true;
        }

        /// <summary>
        /// Applies the same parent-and-permission rule as CanDraft to any node, not only to
        /// policies.
        /// </summary>
        public static bool CanPaste(TreeNode node)
        {
            try
            {
                if (node == null)
                {
                    return false;
                }

                skEntity parent = GetPolicyParentEntity(node);
                if (parent == null)
                    return false;
                if (parent is skPool && Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate) ||
                    parent is skEnvironment && (Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate)))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// True only for an entity that passes CanCheck and is currently checked out.
        /// </summary>
        public static bool CanCheckIn(TreeNode node)
        {
            try
            {
                skEntity entity = CanCheck(node);
                if (entity == null)
                    return false;
                if (entity.DBState == skEntity.eDBState.CheckedOut)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// Undo is allowed whenever check-in is allowed. It is also allowed for a valid target that
        /// is Removed or CheckedOut when the user holds PolicyUpdate, even if CanCheck's parent
        /// rules reject it. Example: a removed entity can never pass CanCheckIn because it is not
        /// CheckedOut, but it can still be undone with PolicyUpdate.
        /// </summary>
        private static bool CanUndoCheckOut(TreeNode node)
        {
            try
            {
                skEntity entity = null;
                if ((entity = IsValidCheckOutInTarget(node)) == null)
                    return false;
                return (CanCheckIn(node) || ((entity.DBState == skEntity.eDBState.Removed || entity.DBState == skEntity.eDBState.CheckedOut) && Core.Instance.Permissions.IsPermitted(EPermission.PolicyUpdate)));

            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// Refuses only default agent groups; the node must not be null.
        /// </summary>
        private static bool CanRename(TreeNode node)
        {
            skNetwork n = node.Tag as skNetwork;
            if (n != null && AgentGroups.IsDefaultGroup(n.Name))
            {
                return false;
            }
            return true;

        }
        #endregion
        #endregion
        /// <summary>
        /// Builds the network context menu. Every item is disabled first, so a missing licence
        /// leaves them all off. Rename is enabled only together with check-out or check-in, and
        /// never for a default group.
        /// </summary>
        private void contextMenuNetwork_Popup(object sender, EventArgs e)
        {
            try
            {
                menuItemNetworkCheckOut.Enabled = false;
                menuItemNetworkCheckIn.Enabled = false;
                menuItemNetworkUndoCheckout.Enabled = false;
                menuItemRemoveNetwork.Enabled = false;
                menuItemRenameNetwork.Enabled = false;

                #region LICENCE
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.ENT_CLASSIC | eVersion.ENT_PRO))
                    return;
                #endregion
                if (CanCheckOut(treeView1.SelectedNode))
                {
                    menuItemNetworkCheckOut.Enabled = true;
                    menuItemRenameNetwork.Enabled = CanRename(treeView1.SelectedNode);
                }
                if (CanCheckIn(treeView1.SelectedNode))
                {
                    menuItemNetworkCheckIn.Enabled = true;
                    menuItemRenameNetwork.Enabled = CanRename(treeView1.SelectedNode);
                }
                if (CanUndoCheckOut(treeView1.SelectedNode))
                {
                    menuItemNetworkUndoCheckout.Enabled = true;
                }
                if (CanRemove(treeView1.SelectedNode))
                {
                    menuItemRemoveNetwork.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the agent context menu in the same way. Here Save depends only on the selected
        /// node having a tag, and Rename follows check-out or check-in without the default-group
        /// check.
        /// </summary>
        private void contextMenuSlave_Popup(object sender, EventArgs e)
        {
            try
            {
                menuItemSlaveCheckOut.Enabled = false;
                menuItemSlaveCheckIn.Enabled = false;
                menuItemSlaveUndoCheckout.Enabled = false;
                menuItemRemoveSlave.Enabled = false;
                menuItemRenameSlave.Enabled = false;
                menuItemSlaveSave.Enabled = false;
                #region LICENCE
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.ENT_CLASSIC | eVersion.ENT_PRO))
                    return;
                #endregion
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Tag != null)
                {
                    menuItemSlaveSave.Enabled = true;
                }
                if (CanCheckOut(treeView1.SelectedNode))
                {
                    menuItemSlaveCheckOut.Enabled = true;
                    menuItemRenameSlave.Enabled = true;
                }
                if (CanCheckIn(treeView1.SelectedNode))
                {
                    menuItemSlaveCheckIn.Enabled = true;
                    menuItemRenameSlave.Enabled = true;
                }
                if (CanUndoCheckOut(treeView1.SelectedNode))
                {
                    menuItemSlaveUndoCheckout.Enabled = true;
                }
                if (CanRemove(treeView1.SelectedNode))
                {
                    menuItemRemoveSlave.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
    }
}
