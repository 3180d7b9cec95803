/*
 * Sets up the environment-manager command panel and finds which policy owns a rule identifier
 * (RID), then shows that rule in the policy editor. The constructor builds the panels, sets
 * localized texts, loads the tree and hooks configuration, editor and database events. PopRID
 * calls FindPolicyNode, which works through the IsRIDIn* helpers and records the match in shared
 * fields: the rule, its rule group, its collection and a general-setting flag. PopRID then reads
 * those fields to select a node in the advanced policy manager's tree and a line in its grid or
 * list. Reflection helpers build a method name from a prefix plus a type name and call it on this
 * panel, or on StoredProcedures with the database connection added first. The tree helpers find
 * nodes by the exact runtime type of their Tag, which Reload uses to refresh a collection.
 */
#region

using System;
using System.CodeDom;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins.AgentManager;
using StoredProcedures=DalsaVio.VelraBex._Utils.StoredProcedures;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        #region Objects

        /// <summary>
        /// These collections and editor panels are created with the command panel and are readonly,
        /// so each lives as long as the panel; the constructor gives the batch editor a reference
        /// back to this panel.
        /// </summary>
        private readonly skBatchCollection _BatchCollection = new skBatchCollection();

        private readonly AgentCollection _AgentCollection = new AgentCollection();

        private readonly skAgentMngt _AgentGestion = new skAgentMngt();

        private readonly CipherPolicyCollection _CipherCollection = new CipherPolicyCollection();

        private readonly AntiVirusConfCollection _AvCollection = new AntiVirusConfCollection();

        private readonly EnvironmentManagerListPanel _EnvironmentListPanel = new EnvironmentManagerListPanel();

        private readonly BatchEditorMainPanel _BatchEditorMainPanel = new BatchEditorMainPanel();
        private readonly ConfigurationEditorMainPanel _ConfigEditorMainPanel = new ConfigurationEditorMainPanel();
  
        private readonly CipherEditorMainPanel _CipherEditorMainPanel = new CipherEditorMainPanel();
        private readonly AgentAssignerPanel _NetworkEditorMainPanel = new AgentAssignerPanel();
        private readonly AvEditorMainPanel _AvEditorMainPanel = new AvEditorMainPanel();
        private readonly AgentCollectionPanel _AgentCollectionPanel = new AgentCollectionPanel();

        #endregion

        #region Rid manager

        private string _clipstringDebug = String.Empty;
        /// <summary>
        /// Holds the property labels in display order, filled by InitializePropertyPanel; label6 is
        /// added before label5.
        /// </summary>
        private ArrayList _labels = new ArrayList();
        /// <summary>
        /// Maps each property label to the text box that shows its value; InitializePropertyPanel
        /// fills it by key, so calling that method again overwrites entries rather than adding new
        /// ones.
        /// </summary>
        private Hashtable _boxes = new Hashtable();
        /// <summary>
        /// Starts at zero ticks, the earliest value DateTime can hold.
        /// </summary>
        private DateTime _LastTime = new DateTime(0);
        #endregion

        #region Constructor

        /// <summary>
        /// The two main panels take this instance, so they are created before anything else; menu
        /// and label texts must be set after InitializeComponent, because that call creates the
        /// controls they belong to.
        /// </summary>
        public EnvironmentManagerCommandPanel()
        {
            _PolicyAdvancedManager = new PolicyAdvancedManagerMainPanel(this);
            _EnvironmentMainPanel = new EnvironmentManagerMainPanel(this);

            InitializeComponent();
            DalsavioLoadComponent();

            // Registers this panel on the Core singleton; CommandPanelInstance reads it back from
            // there.
            Core.Instance.CommandPanel = this;

            treeView1.LostFocus += treeView1_LostFocus;
            // The tree is loaded before the property panel mapping is built; the menu items hidden
            // below stay hidden no matter what the tree holds.
            LoadPool(treeView1.Nodes);
            InitializePropertyPanel();
            menuItemRemoveAllNetworksInMaster.Visible = false;
            menuItemRemoveAllSlavesInMaster.Visible = false;
            menuItemNewSlaveInMaster.Visible = false;
            menuItem2.Visible = false;
            // Any RID raised through Core's _PopRID is cast to uint and passed to PopRID, which
            // selects the policy and the rule that own it.
            Core.Instance._PopRID += rid => PopRID((uint)rid);

            Core.Instance.Configuration.PropertyChanged += Configuration_PropertyChanged;
            _BatchEditorMainPanel.CommandPanel = this;

            // Batch editor updates and the database pre-update hook both reach this panel through
            // static events.
            ListEditorPanel.UpdatePanelEventHandler += UpdateOnBatchEditorEvent;
            StoredProcedures.BeforeDatabaseUpdate += StoredProcedures_BeforeDatabaseUpdate;
        }

       
        #endregion

        /// <summary>
        /// Configurations the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only this one configuration property causes a repaint; changes to any other property
            // are ignored.
            if (e.PropertyName.Equals("__g_label_expand_global__"))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Stores the procedures_ before database update.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void StoredProcedures_BeforeDatabaseUpdate(skEntity sender, EventArgs e)
        {
            // Builds an empty entity of the sender's runtime type with the same Guid, so the
            // stored-procedure call can fill it with the database copy. This needs a public
            // parameterless constructor on that type.
            skEntity dbData = Activator.CreateInstance(sender.GetType()) as skEntity;
            dbData.Guid = sender.Guid;
            // The type argument is skEntity itself, so the method called is always
            // StoredProcedures.GetDataskEntity, with the connection, the blank copy and the sender
            // as arguments.
            InvokeStoredProc("GetData", typeof(skEntity), dbData, sender);
            // dbData now holds the database state and sender holds the in-memory state; the
            // comparison runs before the database is written.
            SkyDiff.LaunchDifferentialComparison(dbData, sender);
        }

        /// <summary>
        /// The initdone flag lives in the shared settings, so this body runs once per settings
        /// object; the flag is set before the work starts.
        /// </summary>
        private void MyInitComponent()
        {
            if (Core.Instance.Settings.AreaManager.initdone)
                return;

            Core.Instance.Settings.AreaManager.initdone = true;

            splitterPanel1.SplitterPosition = Core.Instance.Settings.AreaManager.PropertySplitPosition;
            splitterPanel1.LastPosition = Core.Instance.Settings.AreaManager.PropertyLastPosition;
            // Saves the splitter positions back on console exit, the reverse of the two
            // assignments above.
            Core.Instance.Settings.OnExitConsole += ConsoleSettings;

            Core.Instance._BuildPolicyMenuCallBack = BuildChechOutedEntity;
        }

        /// <summary>
        /// Gives each menu item and label its localized text from a message key; several items
        /// share a key, such as every rename, check-in or remove entry.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            menuItemSendConf.Text = Messages.GetString("__g_m_sendconfig__");
            menuItemSendAllConfs.Text = Messages.GetString("__g_m_sendconfig__");
            menuItemSendFiles.Text = Messages.GetString("__g_m_manageuploadfile__");
            menuItemPublic.Text = Messages.GetString("__g_m_draft__");
            menuItemUpdateLicense.Text = Messages.GetString("__g_m_updatelic__");
            menuItemRenameEnvironment.Text = Messages.GetString("__g_m_rename__");
            menuItemRenameMaster.Text = Messages.GetString("__g_m_rename__");
            menuItemRenameNetwork.Text = Messages.GetString("__g_m_rename__");
            menuItemRenameSlave.Text = Messages.GetString("__g_m_rename__");
            menuItemRenamePolicy.Text = Messages.GetString("__g_m_rename__");

            menuItemMasterCheckOut.Text = Messages.GetString("__g_m_checkout__");
            menuItemMasterCheckIn.Text = Messages.GetString("__g_m_checkin__");
            menuItemMasterSave.Text = Messages.GetString("__g_m_export__");
            menuItemNewNetworkInEnvironment.Text = Messages.GetString("__g_m_new_agent_grp__");
            menuItemNewSlaveInMaster.Text = Messages.GetString("__g_m_newslave__");
            menuItemRemoveMaster.Text = Messages.GetString("__g_m_remove__");
            menuItemMasterUndoCheckout.Text = Messages.GetString("__g_m_undo__");

            menuItemNewPolicy.Text = Messages.GetString("__g_m_newpolicy__");
            menuItemPaste.Text = Messages.GetString("__g_m_paste__");
            menuItemRemoveAllPolicies.Text = Messages.GetString("__g_m_removeall__");
            menuItemPolicyCheckOut.Text = Messages.GetString("__g_m_checkout__");
            menuItemPolicyCheckIn.Text = Messages.GetString("__g_m_checkin__");
            menuItemCopy.Text = Messages.GetString("__g_m_copy__");
            menuItemRemovePolicy.Text = Messages.GetString("__g_m_remove__");
            menuItemPolicyUndoCheckout.Text = Messages.GetString("__g_m_undo__");

            menuItemNewNetwork.Text = Messages.GetString("__g_m_new_agent_grp__");
            menuItemRemoveAllNetwork.Text = Messages.GetString("__g_m_removeall__");

            menuItemNewSlave.Text = Messages.GetString("__g_m_newslave__");
            menuItemRemoveAllSlaves.Text = Messages.GetString("__g_m_removeall__");
            menuItemNetworkCheckOut.Text = Messages.GetString("__g_m_checkout__");
            menuItemNetworkCheckIn.Text = Messages.GetString("__g_m_checkin__");
            menuItemRemoveNetwork.Text = Messages.GetString("__g_m_remove__");
            menuItemNetworkUndoCheckout.Text = Messages.GetString("__g_m_undo__");

            menuItemSlaveCheckOut.Text = Messages.GetString("__g_m_checkout__");
            menuItemSlaveCheckIn.Text = Messages.GetString("__g_m_checkin__");
            menuItemSlaveSave.Text = Messages.GetString("__g_m_export__");
            menuItemRemoveSlave.Text = Messages.GetString("__g_m_remove__");
            menuItemSlaveUndoCheckout.Text = Messages.GetString("__g_m_undo__");

            menuItemEnvironmentCheckOut.Text = Messages.GetString("__g_m_checkout__");
            menuItemEnvironmentCheckIn.Text = Messages.GetString("__g_m_checkin__");
            menuItemNewPolicyInEnvironment.Text = Messages.GetString("__g_m_newpolicy__");
            menuItemNewMaster.Text = Messages.GetString("__g_m_newmaster__");
            menuItemRemoveEnvironment.Text = Messages.GetString("__g_m_remove__");
            menuItemEnvironmentUndoCheckout.Text = Messages.GetString("__g_m_undo__");

            menuItemNewPolicyInPool.Text = Messages.GetString("__g_m_newpolicy__");
            menuItemNewEnvironment.Text = Messages.GetString("__g_m_newenvironment__");
            menuItemRemoveAllPoliciesInEnvironment.Text = Messages.GetString("__g_m_removeallpolicy__");
            menuItemRemoveAllPoliciesInPool.Text = Messages.GetString("__g_m_removeallpolicy__");
            menuItemRemoveAllEnvironments.Text = Messages.GetString("__g_m_removeallenvironment__");
            menuItemRemoveAllMasters.Text = Messages.GetString("__g_m_removeallmaster__");
            menuItemRemoveAllNetworksInMaster.Text = Messages.GetString("__g_m_removeallgrp_agent__");
            menuItemRemoveAllSlavesInMaster.Text = Messages.GetString("__g_m_removeallslave__");

            menuItemAdvancedAgentsMode.Text = Messages.GetString("__g_m_advancedagentmode__");

            label4.Text = Messages.GetString("__g_label_owner__");
            label3.Text = Messages.GetString("__g_label_version__");
            label2.Text = Messages.GetString("__g_label_updatedon__");
            label1.Text = Messages.GetString("__g_label_createdon__");
            label5.Text = Messages.GetString("__g_label_nbsent__");
            label6.Text = Messages.GetString("__g_label_senton__");
            Description = Messages.GetString("__g_desc_environmentmanager__");
        }

        /// <summary>
        /// Writes the current splitter position and last position back into the shared settings,
        /// the values MyInitComponent reads on startup.
        /// </summary>
        private void ConsoleSettings()
        {
            Core.Instance.Settings.AreaManager.PropertySplitPosition = splitterPanel1.SplitterPosition;
            Core.Instance.Settings.AreaManager.PropertyLastPosition = splitterPanel1.LastPosition;
        }

        /// <summary>
        /// Determines whether [is RID in policy node] [the specified node].
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="rid">RID</param>
        /// <returns>
        /// 	<c>true</c> if [is RID in policy node] [the specified node]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRIDInPolicyNode(TreeNode node, uint rid)
        {
            // Only nodes whose Tag is an skPolicy are tested; any exception is logged and treated
            // as no match.
            try
            {
                if (node == null || !(node.Tag is skPolicy))
                  return false;
                var policy = node.Tag as skPolicy;
                if (policy == null)
                    return false;
                return IsRIDInPolicy(policy, rid);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return false;
        }

        /// <summary>
        /// Determines whether [is RID in policy] [the specified policy].
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="rid">RID</param>
        /// <returns>
        /// 	<c>true</c> if [is RID in policy] [the specified policy]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRIDInPolicy(skPolicy policy, uint rid)
        {
            // Checks the policy's general-setting range first, then each rule collection in a
            // fixed order; the first hit wins and is recorded in the shared search fields that
            // PopRID reads.
            try
            {
                if (policy == null)
                    return false;
                // The general-setting range covers 60 RIDs starting at firstRID; with firstRID
                // 1000, RIDs 1000 through 1059 match and 1060 does not.
                if (policy.firstRID <= rid && (policy.firstRID + 60u) > rid)
                {
                    _RidInGeneralSetting = true;
                    return true;
                }
                // Rule collections are checked in the order application, extension, network, Ap,
                // device, kernel. A RID present in two collections is reported for the first one
                // only.
                if (policy.ApplicationRules != null && IsRIDInRuleCollection(policy.ApplicationRules, rid))
                {
                    _RIDInCollection = policy.ApplicationRules;
                    return true;
                }
                if (policy.ExtensionRules != null && IsRIDInRuleCollection(policy.ExtensionRules, rid))
                {
                    _RIDInCollection = policy.ExtensionRules;
                    return true;
                }
                if (policy.NetworkRules != null && IsRIDInRuleCollection(policy.NetworkRules, rid))
                {
                    _RIDInCollection = policy.NetworkRules;
                    return true;
                }
                if (policy.ApRules != null && IsRIDInRuleCollection(policy.ApRules, rid))
                {
                    _RIDInCollection = policy.ApRules;
                    return true;
                }
                if (policy.DeviceRules != null && IsRIDInRuleCollection(policy.DeviceRules, rid))
                {
                    _RIDInCollection = policy.DeviceRules;
                    return true;
                }
                if (policy.KernelRules != null && IsRIDInRuleCollection(policy.KernelRules, rid))
                {
                    _RIDInCollection = policy.KernelRules;
                    return true;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            // Reached on a miss or after an exception; only the matched collection is cleared
            // here, because the rule-level fields are written only when a match is found.
            _RIDInCollection = null;
            return false;
        }

        /// <summary>
        /// Determines whether [is RID in rule collection] [the specified rules].
        /// </summary>
        /// <param name="rules">The rules.</param>
        /// <param name="rid">RID</param>
        /// <returns>
        /// 	<c>true</c> if [is RID in rule collection] [the specified rules]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRIDInRuleCollection(RuleCollection rules, uint rid)
        {
            // A linear scan that stops at the first rule whose Rid is equal; when two rules share
            // a RID, enumeration order decides which one is recorded.
            try
            {
                if (rules == null)
                    return false;
                foreach (Rule rule in rules)
                {
                    if (rule != null && rule.Rid == rid)
                    {
                        // Records the group, the rule and the collection together, so PopRID can
                        // find the editor node through the group and the list line through the
                        // rule.
                        _RIDInRuleGroup = rule.ParentRuleGroup;
                        _RIDInRule = rule;
                        _RidCollection = rules;
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return false;
        }

        /// <summary>
        /// Finds the policy node.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="rid">The RID.</param>
        /// <returns>
        /// <see cref="TreeNode" />
        /// </returns>
        private TreeNode FindPolicyNode(TreeNodeCollection nodes, uint rid)
        {
            // Searches depth-first in pre-order: each node is tested before its subtree, and its
            // subtree before its next sibling. It returns the first policy node that holds the
            // RID.
            try
            {
                if (nodes == null)
                    return null;
                // The search fields are reset on every call, recursive calls included. Results
                // from an earlier search cannot carry over, because a match returns at once
                // without another reset.
                _RIDInCollection = null;
                _RIDInRuleGroup = null;
                _RIDInRule = null;
                _RidCollection = null;
                _RidInGeneralSetting = false;
                foreach (TreeNode node in nodes)
                {
                    // Each node has its own try block, so an exception on one node is logged and
                    // the search moves on to the next sibling.
                    try
                    {
                        if (node == null)
                            continue;
                        if (IsRIDInPolicyNode(node, rid))
                            return node;
                        var n = FindPolicyNode(node.Nodes, rid);
                        if (n != null)
                            return n;
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Finds the node from rule group.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="rulegroup">The rulegroup.</param>
        /// <returns>
        /// <see cref="TreeNode" />
        /// </returns>
        private TreeNode FindNodeFromRuleGroup(TreeNodeCollection nodes, RuleGroup rulegroup)
        {
            // Finds an editor node in one of two ways: a node whose Tag is the same RuleGroup
            // object, or a leaf whose RulePanel holds rules of the same runtime type as
            // _RidCollection. Depth-first order decides which comes first. It needs _RidCollection
            // to be set, either by an earlier FindPolicyNode match or by PopRID's kernel branch.
            try
            {
                if (nodes == null || _RidCollection == null)
                    return null;
                foreach (TreeNode node in nodes)
                {
                    if (node != null)
                    {
                        if (node.Tag is RuleGroup)
                        {
                            RuleGroup rg = node.Tag as RuleGroup;
                            if (rg != null && rg == rulegroup)
                                return node;
                        }
                        else if (node.Nodes.Count == 0)
                        {
                            var rp = node.Tag as Wizards.RulePanel;
                            if (rp != null && (rp.Rules.GetType().Equals(_RidCollection.GetType())))
                                return node;
                        }
                        // Subtrees of every node are searched, including RuleGroup nodes that did
                        // not match.
                        var n = FindNodeFromRuleGroup(node.Nodes, rulegroup);
                        if (n != null)
                            return n;
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Pops the RID.
        /// </summary>
        /// <param name="rid">The RID.</param>
        public void PopRID(uint rid)
        {
            // Keyboard focus goes to the panel, then the tree, and the root is selected before the
            // search starts.
            try
            {
                Focus();
                if (treeView1 == null)
                    return;
                treeView1.Focus();
                if (treeView1.Nodes.Count > 0)
                    treeView1.SelectedNode = treeView1.Nodes[0];
                var node = FindPolicyNode(treeView1.Nodes, rid);
                if (node == null || !(node.Tag is skPolicy))
                    return;
                // Clearing the selection first makes the assignment count as a change even when
                // the node was already selected.
                treeView1.SelectedNode = null;
                treeView1.SelectedNode = node;

                var policy = node.Tag as skPolicy;
                if (policy == null)
                    return;
                if (_PolicyAdvancedManager == null || _PolicyAdvancedManager.TreeView == null || _PolicyAdvancedManager.TreeView.Nodes == null)
                    return;

                // A general-setting hit opens the settings grid, except at the kernel offset,
                // which is handled as a rule list. For example, with firstRID 1000 and the RID
                // equal to 1000 plus the eKernel value, the else branch runs.
                if (_RidInGeneralSetting && (rid - policy.firstRID) != (uint)skPolicy.eRidFlag.eKernel)
                {
                    // The first root node of the advanced manager's tree is expected to carry the
                    // SettingPanel; if its Tag is not one, nothing is selected.
                    TreeNode n = _PolicyAdvancedManager.TreeView.Nodes[0];
                    _PolicyAdvancedManager.TreeView.SelectedNode = n;
                    var sp = n.Tag as Wizards.SettingPanel;
                    if (sp == null || sp.GridView == null || sp.GridView.Lines == null)
                        return;
                    // The offset from firstRID is cast to the flag enum. The name loses its first
                    // character and is uppercased, so a member named eXyz becomes XYZ, which is
                    // then compared with each line's uppercased property name.
                    var rflag = (skPolicy.eRidFlag) (rid - policy.firstRID);
                    string rflagstring = rflag.ToString().Substring(1).ToUpper();
                    int i = 0;
                    foreach (ListViewLineEx line in sp.GridView.Lines)
                    {
                        // The loop does not stop at a match, so SetSelection runs for every
                        // matching line, with i as the line's position.
                        if (line.Items[1].PropertyName.ToString().ToUpper().Equals(rflagstring))
                        {
                            sp.GridView.SetSelection(i);
                        }
                        i++;
                    }
                }
                else  
                {
                    if ((rid - policy.firstRID) == (uint)skPolicy.eRidFlag.eKernel)
                    {
                        // When the search stopped at the kernel offset in the general range, no
                        // rule collection was recorded. An empty KernelRuleCollection supplies the
                        // runtime type that FindNodeFromRuleGroup compares against.
                        _RidCollection = new KernelRuleCollection();
                    }
                    // In the kernel case _RIDInRuleGroup is still null from the reset, so the node
                    // can only be found through the collection-type match.
                    var n = FindNodeFromRuleGroup(_PolicyAdvancedManager.TreeView.Nodes, _RIDInRuleGroup);
                    if (n == null)
                        return;
                    _PolicyAdvancedManager.TreeView.SelectedNode = null;
                    _PolicyAdvancedManager.TreeView.SelectedNode = n;
                    Wizards.RulePanel rp = null;
                    // The node found may be a rule group under a RulePanel node, so the panel is
                    // read from its parent in that case.
                    if (n.Tag is Wizards.RulePanel)
                        rp = n.Tag as Wizards.RulePanel;
                    else if (n.Parent != null && n.Parent.Tag is Wizards.RulePanel)
                        rp = n.Parent.Tag as Wizards.RulePanel;
                    // In the kernel case no rule was recorded, so the method stops here with the
                    // panel node selected and no list line selected.
                    if (rp == null || rp.ListView == null || rp.ListView.Lines == null || _RIDInRule==null)
                        return;

                    int i = 0;
                    foreach (ListViewLineEx line in rp.ListView.Lines)
                    {
                        try
                        {
                            if(line.Tag!=null && line.Tag is Rule)
                            {
                                Rule rule = line.Tag as Rule;
                                if (rule == null)
                                    return;
                                // Matches the exact rule object recorded by the search, then stops
                                // at the first match.
                                if (rule == _RIDInRule &&
                                    rule.Rid == _RIDInRule.Rid)
                                {
                                    rp.ListView.SetSelection(i);
                                    break;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
                        }
                        // The index counts every line, including lines without a Rule tag, so it
                        // stays equal to the line's position in Lines.
                        i++;
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
        }
        #region panel

        /// <summary>
        /// Pairs each property label with its value box; the two tables must stay in step, because
        /// the label list is the key set for the box map.
        /// </summary>
        public void InitializePropertyPanel()
        {
            try
            {
                _labels.Clear();
                _labels.Add(label1);
                _labels.Add(label2);
                _labels.Add(label3);
                _labels.Add(label4);
                _labels.Add(label6);
                _labels.Add(label5);
                _boxes[label1] = textBoxCreated;
                _boxes[label2] = textBoxUpdated;
                _boxes[label3] = textBoxVersion;
                _boxes[label4] = textBoxOwner;
                _boxes[label5] = textBoxNbSent;
                _boxes[label6] = textBoxSent;
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
        }
        #endregion
        /// <summary>
        /// _MainPanel is assigned before base.Create() runs, so the base class works with the
        /// environment main panel.
        /// </summary>
        override public void Create()
        {
            try
            {
                _MainPanel = _EnvironmentMainPanel;
                base.Create();
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
        }

        /// <summary>
        /// Gets the command panel instance.
        /// </summary>
        /// <value>The command panel instance.</value>
        public static EnvironmentManagerCommandPanel CommandPanelInstance
        {
            // Returns null when Core holds no command panel or holds one of another type.
            get { return Core.Instance.CommandPanel as EnvironmentManagerCommandPanel; }
        }
        /// <summary>
        /// Determines whether this instance can close.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can close; otherwise, <c>false</c>.
        /// </returns>
        override public bool CanClose()
        {
            // Asks CheckInNodeCheck about the root node with the flag set to true; only a Cancel
            // answer stops closing, and an empty tree always allows it.
            if (treeView1.Nodes.Count > 0 && treeView1.Nodes[0] != null)
            {
                DialogResult res = CheckInNodeCheck(treeView1.Nodes[0], true);
                if (res == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Selects the short cut.
        /// </summary>
        /// <param name="index">The index.</param>
        public void SelectShortCut(int index)
        {
            try
            {
                // Delegates to the quick-launch panel's static method with this tree; any
                // exception is logged and the call does nothing else.
                QuickLaunchCommandPanel.SelectShortCut(treeView1, index);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
        }

        #region main

        /// <summary>
        /// Invokes the proc.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="type">The type.</param>
        /// <param name="parameters">The parameters.</param>
        private object InvokeProc(string prefix, Type type, params object[] parameters)
        {
            // The method name is the prefix followed by the type's short name, so "Load" and
            // skPolicy give "LoadskPolicy". GetMethod(string) finds public methods only, and
            // overloads with that name throw, which is logged. A null return can mean failure or a
            // method with no return value.
            try
            {
                if ((prefix == null) || prefix.Length <= 0 || (type == null) || (parameters == null))
                    return null;
                string methodName = prefix + type.Name;
                System.Reflection.MethodInfo method = GetType().GetMethod(methodName);
                if (method == null)
                    return null;
                return method.Invoke(this, parameters);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Invokes the stored proc.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="type">The type.</param>
        /// <param name="ids">The ids.</param>
        private static object InvokeStoredProc(string prefix, Type type, params object[] ids)
        {
            // Same naming rule as InvokeProc, but the method must be a public static on
            // StoredProcedures. The database connection is put in front of the arguments, so ids
            // (a, b) are passed as (connection, a, b).
            try
            {
                if ((prefix == null) || prefix.Length <= 0 || (type == null) || (ids == null))
                    return null;
                string methodName = prefix + type.Name;
                MethodInfo method = typeof(StoredProcedures).GetMethod(methodName);
                if (method == null)
                    return null;
                object[] parameters = new object[ids.Length + 1];
                parameters[0] = Core.Instance.databaseConnection;
                for (int i = 0; i < ids.Length; i++)
                    parameters[i + 1] = ids[i];
                return method.Invoke(null, parameters);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Gets the type of the parent node from.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="types">The types.</param>
        private static TreeNode GetParentNodeFromType(TreeNode node, params Type[] types)
        {
            // Walks up from the node itself and returns the first node whose Tag has exactly one
            // of the given types; subclasses do not match. The walk ends at the root or at a node
            // with a null Tag.
            try
            {
                if (types == null || types.Length <= 0)
                    return null;
                while (node != null && node.Tag != null)
                {
                    foreach (Type type in types)
                    {
                        if (type != null && node.Tag.GetType() == type)
                        {
                            return node;
                        }
                    }
                    node = node.Parent;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Gets the type of the child node from.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="type">The type.</param>
        private static TreeNode GetChildNodeFromType(TreeNode node, Type type)
        {
            // Checks the node itself and then its direct children only; deeper descendants are
            // never searched, and types must match exactly.
            try
            {
                if (node == null || node.Nodes == null || node.Tag == null || type == null)
                    return null;
                if (node.Tag.GetType() == type)
                    return node;
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (childNode != null && childNode.Tag != null && childNode.Tag.GetType() == type)
                    {
                        return childNode;
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }

        /// <summary>
        /// Updates the licence manager.
        /// </summary>
        private static void UpdateLicenceManager()
        {
            // The MaxValue start is replaced at once by the database time. The licence manager is
            // cleared with that time before the collection is reloaded into it; this method does
            // not catch exceptions, so they reach the caller.
            DateTime curTime = DateTime.MaxValue;
            curTime = StoredProcedures.GetDatabaseTime(Core.Instance.databaseConnection);
            TypeCore.Instance.LicManager.Clear(curTime);
            LicStoredProcedure.GetLicenceCollection(Core.Instance.databaseConnection, TypeCore.Instance.LicManager);
          
        }

        /// <summary>
        /// Reloads the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="type">The type.</param>
        private void Reload(TreeNode node, Type type)
        {
            // Finds the ancestor that owns the entity type, then reloads the sibling collection
            // that holds node. For example, a network node under a master gives
            // LoadCollection(node.Parent.Nodes, master, typeof(skNetwork)). A policy may belong to
            // a pool or an environment, whichever is nearer.
            try
            {
                if (node == null || node.Parent == null || type == null)
                    return;
                TreeNode tn = null;
                if (typeof(skEnvironment) == type)
                    tn = GetParentNodeFromType(node, typeof(skPool));
                else if (typeof(skPolicy) == type)
                    tn = GetParentNodeFromType(node, typeof(skPool), typeof(skEnvironment));
                else if (typeof(skMaster) == type)
                    tn = GetParentNodeFromType(node, typeof(skEnvironment));
                else if (typeof(skNetwork) == type)
                    tn = GetParentNodeFromType(node, typeof(skMaster));
                else if (typeof(skSlave) == type)
                    tn = GetParentNodeFromType(node, typeof(skMaster));
                // Types not listed above leave tn null, and nothing is reloaded.
                if (tn == null || tn.Tag == null)
                    return;
                var parentEntity = tn.Tag as skEntity;
                if (parentEntity == null)
                    return;
                LoadCollection(node.Parent.Nodes, parentEntity, type);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
        }

        /// <summary>
        /// Entities the exist.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="entity">The entity.</param>
        private static TreeNode EntityExist(TreeNodeCollection nodes, skEntity entity)
        {
            // Matches by Guid among the direct nodes only and returns the first match; a null
            // entity or an empty collection gives null.
            try
            {
                if (entity == null || nodes == null || nodes.Count <= 0)
                    return null;
                foreach (TreeNode node in nodes)
                {
                    if (node != null && node.Nodes != null && node.Tag != null && node.Tag is skEntity &&
                        ((skEntity) node.Tag).Guid == entity.Guid)
                    {
                        return node;
                    }    
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.FULL_LOG);
            }
            return null;
        }
        #endregion
    }
}
