/*
 * Shows Wi-Fi access point rules as lines of a list view and exports them to a file. Assigning
 * Object picks what is shown: a group collection is merged into one collection of all its rules
 * with Add disabled, while a plain rule collection is shown directly with Add following Locked.
 * DisplayRule turns one rule into one line through AddLine. Both save handlers fill the shared
 * TempRules, name it after the owning group, write it as XML, then hand each rule back to the
 * shown collection and empty TempRules again. SearchByObject selects the line whose first item
 * matches a rule's rank.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.ScriptTypes;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using DalsaVio.Utils.FileDialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel
{
    public class WifiAccessPointRulePanel : GpoRulePanel, IBrowsableListView, IObjectBrowsable
    {
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because it creates the column objects that
        /// DalsavioLoadComponent then labels and registers. TempRules is created here so both save
        /// handlers can clear and fill it without a null check.
        /// </summary>
        public WifiAccessPointRulePanel()
        {
            InitializeComponent();

            DalsavioLoadComponent();
            _searchPanel.Visible = false;

            LoadingRank = 3;

            TempRules = new WifiAccessPointRuleCollection();

            // Since the Component has been loaded ...
            UserMode = EUserMode.Standard;
        }

        /// <summary>
        /// Replaces the designer's fixed captions with localized strings, then gives the column set
        /// a key from Core for this panel and list view, loads its stored layout from the core
        /// configuration and adds it to the layout table.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            listViewColumnExAction.Text = Messages.GetString("__g_column_action__");
            listViewColumnExMACAdress.Text = Messages.GetString("__g_column_macaddress__");
            listViewColumnExSSID.Text = Messages.GetString("__g_column_ssid__");
            listViewColumnExLid.Text = Messages.GetString("__g_column_log__");
            listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            Description = Messages.GetString("__g_desc_accespointfirewall__");

            // Rank sorting goes through RankColumnComparer instead of the column's default
            // comparison.
            listViewColumnExRank.compareColumns += RankColumnComparer;

            ToolBarExButtonChangeStateVisible = true;

            gpoPropertyListView.Columns.Key = Core.Instance.GetKey(this, gpoPropertyListView);
            XmlUtils.LoadSingleConfiguration(gpoPropertyListView.Columns, Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(gpoPropertyListView.Columns);
        }

        /// <summary>
        /// Reports WifiAccessPointRule as the concrete rule type this panel handles.
        /// </summary>
        public override Type RType { get { return typeof(WifiAccessPointRule); } }
        [Browsable(false)]
        public override object Object
        {
            get
            {
                return base.Object;
            }
            set
            {
                base.Object = value;

                // The group node case: every rule of every collection in the group is shown at
                // once, and adding stays disabled whatever Locked says.
                if (value is WifiAccessPointRuleGroupCollection)
                {
                    CurrentRuleCollection = ((RuleGroupCollection)value).GetAllRules<WifiAccessPointRuleCollection>();
                    globalNodeSelected = true;
                    toolBarExButtonAdd.Enabled = false;
                }
                else
                {
                    // A value that is not a RuleCollection leaves CurrentRuleCollection null here,
                    // so DisplayRules then has no collection to show.
                    CurrentRuleCollection = value as RuleCollection;
                    globalNodeSelected = false;
                    toolBarExButtonAdd.Enabled = !Locked;
                }
                DisplayRules();
            }
        }

        /// <summary>
        /// Rebuilds the merged view only while a group collection is shown; when a single
        /// collection is shown nothing is reloaded.
        /// </summary>
        protected override void ReloadRuleCollection()
        {
            WifiAccessPointRuleGroupCollection nodeSelected = Object as WifiAccessPointRuleGroupCollection;
            if (nodeSelected != null)
            {
                CurrentRuleCollection = nodeSelected.GetAllRules<WifiAccessPointRuleCollection>();
                DisplayRules();
            }
        }

        public override IGroup Group
        {
            get
            {
                // Needs CurrentRuleCollection to be set; it returns the group that owns the shown
                // collection.
                return CurrentRuleCollection.ParentRuleGroup;
            }
        }

        #endregion

        #region Component Events Handler

        protected override Rule CreateConcreteRuleInstance()
        {
            // No rule is created unless the shown collection exists and belongs to a group, so a
            // null return stops creation.
            if (_CurrentRuleCollection == null || _CurrentRuleCollection.ParentRuleGroup == null) return null;

            WifiAccessPointRule newRule = new WifiAccessPointRule();
            newRule.RuleName = String.Empty;

            return newRule;
        }

        /// <summary>
        /// Runs base.AddRule only when three checks pass: the shown collection is a Wi-Fi rule
        /// collection, its parent is a Wi-Fi group collection, and that group still lists it.
        /// IndexOf returning -1 means the collection is no longer in its group, so nothing is
        /// added.
        /// </summary>
        protected override void AddRule()
        {
            WifiAccessPointRuleCollection selectedRuleCollection = _CurrentRuleCollection as WifiAccessPointRuleCollection;
            if (selectedRuleCollection == null) return;

            WifiAccessPointRuleGroupCollection ruleGroupList = selectedRuleCollection.ParentCollection as WifiAccessPointRuleGroupCollection;
            if (ruleGroupList == null) return;

            if (ruleGroupList.IndexOf(selectedRuleCollection) == -1) return;
            base.AddRule();
        }
        #endregion

        #region Display

        private ListViewLineEx AddLine(WifiAccessPointRule rule)
        {
            if (rule == null)
                throw new System.ArgumentNullException("rule");

            // The items follow the designer's column order (Rank, State, Action, SSID, MAC, Log,
            // Description, Group), so item 0 holds the rank that SearchByObject compares against.
            // State is grayed when rule.StateOverridden is true, and the whole line is italic when
            // the effective state is Disabled.
            ListViewLineEx lineEx =
                new ListViewLineEx(7, gpoPropertyListView.Lines, rule)
                {
                    Items = {
                        new ListViewItemEx("Rank", eItemInfo.Grayed, false)
                        , new ListViewItemEx("EffectiveState", rule.StateOverridden ? eItemInfo.Grayed : eItemInfo.Typed, false)
                        , new ListViewItemEx("Action", eItemInfo.Typed, false)
                        , new ListViewItemEx("Ssid", eItemInfo.Typed, false)
                        , new ListViewItemEx("MacAddress", eItemInfo.Typed, false)
                        , new ListViewItemEx("Lid1", eItemInfo.Typed, false)
                        , new ListViewItemEx("Description", eItemInfo.Typed, false)
                        , new ListViewItemEx("GroupName", eItemInfo.Grayed, false)
                    },
                    Italic = rule.EffectiveState == EEnableState.Disabled
                };

            return lineEx;
        }

        #endregion

        #region Action Methods

        protected override void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selected line the handler returns before any dialog opens.
                if (gpoPropertyListView.SelectedLines.Count <= 0) return;

                using (SaveFileDialog saveFile = FileDialogFactory.CreateSaveFileDialog())
                {
                    // The localized filter text is formatted with the extension "scer".
                    saveFile.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "scer");  // All files |(*.*)

                    if (saveFile.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // TempRules is shared with the save-all handler, so it is emptied before
                        // it is filled with this export's rules.
                        TempRules.Clear();
                        foreach (ListViewLineEx lineEx in gpoPropertyListView.SelectedLines)
                        {
                            if (lineEx != null)
                                TempRules.AddNoParent(lineEx.Tag as Rule);
                        }

                        // The exported collection takes the name of the group that owns the
                        // current collection, or none when no group owns it.
                        if (TempRules is NetworkFirewallRuleCollection)
                            (TempRules as NetworkFirewallRuleCollection).Name = CurrentRuleCollection.ParentRuleGroup?.Name ?? string.Empty;
                        else
                        {
                            // The exported collection takes the owning group's name, or an empty
                            // name when there is no group.
                            var wifiAccessPointRuleCollection = TempRules as WifiAccessPointRuleCollection;
                            if (wifiAccessPointRuleCollection != null)
                                wifiAccessPointRuleCollection.Name = CurrentRuleCollection.ParentRuleGroup?.Name ?? string.Empty;
                        }
                        XmlUtils.SaveConfiguration(TempRules, saveFile.FileName);

                        // After the file is written, each exported rule gets the shown collection
                        // as its ParentCollection again, and TempRules is emptied so it holds no
                        // rules between exports.
                        foreach (var r in TempRules)
                            ((Rule)r).ParentCollection = _CurrentRuleCollection;
                        TempRules.Clear();
                    }
                }


            }
            catch (Exception ex)
            {
                // Any failure in the dialog, the collection handling or the save is shown in a
                // window and not rethrown, so the panel stays usable.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Windows);
            }
        }

        /// <summary>
        /// Works like the save-selected handler but exports every line in the list view, and it
        /// returns early only when the list is empty.
        /// </summary>
        protected override void toolBarExButtonSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (gpoPropertyListView.Lines.Count <= 0) return;

                using (SaveFileDialog saveFile = FileDialogFactory.CreateSaveFileDialog())
                {
                    saveFile.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "scer");  // All files |(*.*)

                    if (saveFile.ShowDialog(this) != DialogResult.Cancel)
                    {
                        TempRules.Clear();
                        foreach (ListViewLineEx lineEx in gpoPropertyListView.Lines)
                        {
                            if (lineEx != null)
                                TempRules.AddNoParent(lineEx.Tag as Rule);
                        }

                        // Same naming as the save-selected path: the owning group's name, or empty
                        // when no group owns the collection.
                        if (TempRules is NetworkFirewallRuleCollection)
                            (TempRules as NetworkFirewallRuleCollection).Name = CurrentRuleCollection.ParentRuleGroup?.Name ?? string.Empty;
                        else
                        {
                            var wifiAccessPointRuleCollection = TempRules as WifiAccessPointRuleCollection;
                            if (wifiAccessPointRuleCollection != null)
                                wifiAccessPointRuleCollection.Name = CurrentRuleCollection.ParentRuleGroup?.Name ?? string.Empty;
                        }
                        XmlUtils.SaveConfiguration(TempRules, saveFile.FileName);

                        // Gives the exported rules back to the shown collection, then empties the
                        // shared TempRules.
                        foreach (var r in TempRules)
                            ((Rule)r).ParentCollection = _CurrentRuleCollection;
                        TempRules.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Windows);
            }
        }

        /// <summary>
        /// Takes only WifiAccessPointRule instances: a rule of any other type throws
        /// ArgumentNullException, just as null does. Each accepted rule adds one line.
        /// </summary>
        public override void DisplayRule(Rule rule, TextBoxSearchArgs filter)
        {
            WifiAccessPointRule myRule = rule as WifiAccessPointRule;
            if (myRule == null)
                throw new System.ArgumentNullException("rule");

            AddLine(myRule);
        }
        #endregion

        /// <summary>
        /// A fresh Guid is assigned only after the base checks pass, so a rejected rule keeps its
        /// Guid and every accepted one gets a new identity.
        /// </summary>
        public override bool CheckAndPrepareRule(Rule rule)
        {
            if (!base.CheckAndPrepareRule(rule)) return false;

            rule.Guid = Guid.NewGuid();
            return true;
        }

        #region search object
        /// <summary>
        /// level is one-based: it is decremented before indexing, so level 2 reads objects[1]. That
        /// object is cast to WifiAccessPointRule, so any other type throws InvalidCastException.
        /// </summary>
        public void SearchByObject(Collection<Object> objects, Int32 level, long rid)
        {
            --level;
            var currentRule = objects[level];
            var accessPoint = (WifiAccessPointRule)currentRule;
            foreach (ListViewLineEx line in gpoPropertyListView.Lines)
            {
                // The rank is formatted with the invariant culture and compared to the text of
                // item 0. For example, rank 3 becomes "3" and matches the line whose rank item
                // reads "3". The first match is selected and the search stops; with no match the
                // selection stays as it was.
                if (accessPoint.Rank.ToString(CultureInfo.InvariantCulture) == line.Items[0].ToString())
                {
                    gpoPropertyListView.SetSelection(line.Index);
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Explicit IBrowsableListView implementation that forwards to the control's own Show.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, and only when it
            // exists; the base panel always gets its own Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;
        private ListViewColumnEx listViewColumnExRank;
        private ListViewColumnEx listViewColumnExState;
        private ListViewColumnEx listViewColumnExAction;
        private ListViewColumnEx listViewColumnExSSID;
        private ListViewColumnEx listViewColumnExMACAdress;
        private ListViewColumnEx listViewColumnExLid;
        private ListViewColumnEx listViewColumnExDescription;
        private ListViewColumnEx listViewColumnExGroup;


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExAction = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExSSID = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExMACAdress = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExLid = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
            this.gbcRulePanel.SuspendLayout();
            this.gbRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // fillPanel
            // 
            this.fillPanel.Size = new System.Drawing.Size(836, 397);
            // 
            // gpoPropertyListView
            // 
            this.gpoPropertyListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExAction,
            this.listViewColumnExSSID,
            this.listViewColumnExMACAdress,
            this.listViewColumnExLid,
            this.listViewColumnExDescription,
            this.listViewColumnExGroup});
            this.gpoPropertyListView.Size = new System.Drawing.Size(836, 397);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Enabled = false;
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Enabled = false;
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Enabled = false;
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Enabled = false;
            // 
            // menuItemSaveSelected
            // 
            this.menuItemSaveSelected.Enabled = false;
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Enabled = false;
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Enabled = false;
            // 
            // menuItemRemoveSelected
            // 
            this.menuItemRemoveSelected.Enabled = false;
            // 
            // ToolBarExButtonEnable
            // 
            this.ToolBarExButtonEnable.Enabled = false;
            // 
            // gbcRulePanel
            // 
            this.gbcRulePanel.Size = new System.Drawing.Size(836, 397);
            this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
            // 
            // gbRules
            // 
            this.gbRules.Size = new System.Drawing.Size(836, 397);
            // 
            // mainGroupBoxContainer
            // 
            this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 450);
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.ImageName = "policy_control_rank";
            this.listViewColumnExRank.Text = "Rank";
            this.listViewColumnExRank.VisibleIndex = 0;
            this.listViewColumnExRank.Width = 22;
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.ImageName = "generic_notification_enabled";
            this.listViewColumnExState.Text = "State";
            this.listViewColumnExState.VisibleIndex = 1;
            this.listViewColumnExState.Width = 100;
            // 
            // listViewColumnExAction
            // 
            this.listViewColumnExAction.ImageName = "generic_notification_denied";
            this.listViewColumnExAction.Text = "Action";
            this.listViewColumnExAction.VisibleIndex = 2;
            this.listViewColumnExAction.Width = 100;
            // 
            // listViewColumnExSSID
            // 
            this.listViewColumnExSSID.Text = "SSID";
            this.listViewColumnExSSID.VisibleIndex = 3;
            this.listViewColumnExSSID.Width = 100;
            // 
            // listViewColumnExMACAdress
            // 
            this.listViewColumnExMACAdress.CanMultiline = true;
            this.listViewColumnExMACAdress.ImageName = "generic_network_address_MAC";
            this.listViewColumnExMACAdress.Splitter = ";";
            this.listViewColumnExMACAdress.Text = "MAC Address";
            this.listViewColumnExMACAdress.VisibleIndex = 4;
            this.listViewColumnExMACAdress.Width = 100;
            // 
            // listViewColumnExLid
            // 
            this.listViewColumnExLid.ImageName = "generic_data_file_log";
            this.listViewColumnExLid.Text = "Log";
            this.listViewColumnExLid.VisibleIndex = 5;
            this.listViewColumnExLid.Width = 100;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.ImageName = "generic_notification_comment";
            this.listViewColumnExDescription.Text = "Description";
            this.listViewColumnExDescription.VisibleIndex = 6;
            this.listViewColumnExDescription.Width = 100;
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.ImageName = "generic_data_folder";
            this.listViewColumnExGroup.Text = "Group";
            this.listViewColumnExGroup.VisibleIndex = 7;
            this.listViewColumnExGroup.Width = 195;
            // 
            // WifiAccessPointRulePanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "WifiAccessPointRulePanel";
            this.Size = new System.Drawing.Size(836, 450);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
            this.gbcRulePanel.ResumeLayout(false);
            this.gbRules.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
