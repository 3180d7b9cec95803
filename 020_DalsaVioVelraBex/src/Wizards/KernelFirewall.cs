/*
 * A rule panel that lists a policy's kernel rules, with a KernelSettingPanel docked at the bottom
 * showing the policy's Loki level. The constructor builds the designer controls, then localizes
 * captions, tags the search menu items with column enums, sets panel options, and loads and
 * registers the column layout through Core. DisplaySettings refreshes the base view before handing
 * Policy to the setting panel. AddRule lets the user pick entries from DbKernelInfoSelector, turns
 * each into a KernelRule, skips empty hashes and duplicates, and adds the rest to
 * Policy.KernelRules. Exceptions from DisplaySettings and AddRule are caught and shown through
 * Logger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;


namespace DalsaVio.VelraBex.Wizards
{
    public class KernelFirewall : RulePanel, IWizardAdvanced
    {
        #region code

        /// <summary>
        /// required designer variable.
        /// </summary>
        private Loki.KernelSettingPanel kernelSettingPanel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The seven columns appear in the order given to AddRange in InitializeComponent: rank,
        /// state, name, identifier, loading, log, description.
        /// </summary>
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExLoading;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExIdentifier;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExLid;

        #region MenuItem CallBack
        /// <summary>
        /// Each search menu item carries a KernelRule.eColumn value in Tag, set in the constructor.
        /// </summary>
        private MenuItem menuItemSearchDriverName;
        private MenuItem menuItemSearchDriverHash;
        private MenuItem menuItemSearchDescription;
        private MenuItem menuItemSeparator;

        #endregion

        #region Constructors

        public KernelFirewall()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, because it sets Text on columns and menu items that
            // method creates.
            DalsavioLoadComponent();
            menuItemSearchAll.Tag = KernelRule.eColumn.all;
            menuItemSearchDriverName.Tag = KernelRule.eColumn.drivername;
            menuItemSearchDriverHash.Tag = KernelRule.eColumn.driverhash;
            menuItemSearchDescription.Tag = KernelRule.eColumn.description;

            // Copy and paste and group adding are switched off, and TempRules starts as an empty
            // kernel rule collection.
            _EnabledCopyPaste = false;
            this.AddGroupVisible = false;
            this.TempRules = new KernelRuleCollection();
            this._UserMode = eUserMode.LmServiceMode;
            _LoadingRank = 3;

            //List view Setting
            this.listViewColumnExRank.RightToLeft = true;

            // Runs after InitializeComponent has added all seven columns, so the stored
            // configuration and the layout registration see the full set.
            this.propertyListView1.Columns.Key = Core.Instance.GetKey(this, this.propertyListView1 as Control);
            XmlUtils.LoadSingleConfiguration(this.propertyListView1.Columns, Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(this.propertyListView1.Columns);
        }

        /// <summary>
        /// The same name and checksum strings serve both as column headers and as search menu
        /// captions.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this.Description = Messages.GetString("__g_desc_kernelfirewall__");
            listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            listViewColumnExName.Text = Messages.GetString("__g_column_name__");
            listViewColumnExIdentifier.Text = Messages.GetString("__g_column_checksum__");
            listViewColumnExLoading.Text = Messages.GetString("__g_column_loading__");
            listViewColumnExLid.Text = Messages.GetString("__g_column_log__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            menuItemSearchDriverName.Text = Messages.GetString("__g_column_name__");
            menuItemSearchDriverHash.Text = Messages.GetString("__g_column_checksum__");
            menuItemSearchDescription.Text = Messages.GetString("__g_column_description__");
        }
        #endregion

        private void SelectedRuleChanged(KernelRule selected)
        {
        }

        #region Override

        /// <summary>
        /// Locking also disables the setting panel: Lock = true sets kernelSettingPanel.Enabled to
        /// false, and Lock = false enables it again.
        /// </summary>
        public override bool Lock
        {
            get
            {
                return base.Lock;
            }
            set
            {
                base.Lock = value;
                this.kernelSettingPanel.Enabled = !value;
            }
        }

        protected override void DisplaySettings()
        {
            try
            {
                // The base refresh runs first. Passing Policy to the panel can throw for a null
                // policy or a Loki value outside 0 to 3, and the catch below reports that.
                base.DisplaySettings();
                this.kernelSettingPanel.Object = this.Policy;
                // The as cast yields null when the selected line's Tag is not a KernelRule.
                if (this.propertyListView1.SelectedLine != null)
                    SelectedRuleChanged(this.propertyListView1.SelectedLine.Tag as KernelRule);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.AUTO);
            }
        }

        /// <summary>
        /// Add a rule from wizard
        /// </summary>
        protected override void AddRule()
        {
            try
            {
                using (Loki.DbKernelInfoSelector selector = new Loki.DbKernelInfoSelector())
                {
                    // Lets the user pick several drivers in one pass; the loop below handles each
                    // selection separately.
                    selector.MultiSelection = true;
                    if (selector.ShowDialog(this) == DialogResult.OK)
                    {
                        foreach (Loki.DbKernelInfo info in selector.Selected)
                        {
                            // The implicit operator copies the hash and keeps only the file name
                            // of the driver path.
                            KernelRule rule = info;
                            // Entries with a null or empty hash are skipped without a message.
                            if (string.IsNullOrEmpty(rule.HashCode))
                                continue;

                            // Duplicates are reported as a warning naming the hash and are not
                            // added; the loop then goes on with the next entry.
                            if (Rules.ItemExist(rule))
                            {
                                DalsaVio._Utils.Logger.Instance.LogUserMessage(
                                    string.Format(DalsaVio._Localization.Messages.GetString("Rule {0} already exists."),
                                    rule.HashCode),
                                    eMessageSeverity.WARNING);
                                continue;
                            }
                                
                            // The parent group is set before the rule enters the policy's
                            // collection.
                            rule.ParentRuleGroup = RuleGroup;
                            Rules.Add(rule);
                        }
                        // Runs after any OK result, even if every entry was skipped.
                        DisplayRules();
                    }
                }
            }

            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.AUTO);
            }
        }

        /// <summary>
        /// Returns null, so this panel works with no rule groups, matching AddGroupVisible being
        /// false.
        /// </summary>
        public override RuleGroupCollection Groups
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the policy's own collection, so AddRule writes straight into Policy.KernelRules.
        /// </summary>
        public override RuleCollection Rules
        {
            get
            {
                return Policy.KernelRules;
            }
        }

        public override Type RType
        {
            get
            {
                return typeof(KernelRule);
            }

        }

        /// <summary>
        /// The flags are combined with bitwise OR, so the panel applies to each of the five listed
        /// editions.
        /// </summary>
        public override eVersion FwModule
        {
            get { return eVersion.SURVEY | eVersion.ENTERPRISE | eVersion.EFW | eVersion.DFW | eVersion.SFW; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only for an explicit Dispose; the base class then releases
            // the panel.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region kernelFirewall
        /// <summary>
        /// Itialize the components
        /// </summary>
        private void InitializeComponent()
        {
            this.kernelSettingPanel = new DalsaVio.VelraBex.Wizards.Loki.KernelSettingPanel();
            this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExLoading = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExIdentifier = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExLid = new DalsaVio._Controls.ListViewColumnEx();
            this.menuItemSearchDriverName = new MenuItem();
            this.menuItemSearchDriverHash = new MenuItem();
            this.menuItemSearchDescription = new MenuItem();
            this.menuItemSeparator = new MenuItem();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // kernelSettingPanel
            // 
            this.kernelSettingPanel.BackColor = System.Drawing.Color.Transparent;
            this.kernelSettingPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kernelSettingPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.kernelSettingPanel.Location = new System.Drawing.Point(3, 3);
            this.kernelSettingPanel.Name = "kernelSettingPanel";
            this.kernelSettingPanel.Size = new System.Drawing.Size(762, 40);
            this.kernelSettingPanel.TabIndex = 3;
            // 
            // fillPanel
            // 
            this.fillPanel.Location = new System.Drawing.Point(3, 48);
            this.fillPanel.Size = new System.Drawing.Size(762, 341);
            // 
            // topPanel
            // 
            this.topPanel.Location = new System.Drawing.Point(3, 28);
            // 
            // propertyListView1
            // 
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExName,
            this.listViewColumnExIdentifier,
            this.listViewColumnExLoading,
            this.listViewColumnExLid,
            this.listViewColumnExDescription});
            this.propertyListView1.Size = new System.Drawing.Size(762, 338);
            this.searchMenu.MenuItems.AddRange(new MenuItem[] 
            {
                this.menuItemSearchAll,
                this.menuItem1,
                this.menuItemSearchDriverName,
                this.menuItemSearchDriverHash,
                this.menuItemSearchDescription,
                this.menuItemSeparator,
                this.menuItemSearchRegExp
            });
            // 
            // listViewColumnExName
            // 
            this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(44, 0, 150, 338);
            this.listViewColumnExName.ImageIndex = 241;
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(22, 0, 22, 338);
            this.listViewColumnExState.ImageIndex = 2;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(404, 0, 100, 338);
            this.listViewColumnExDescription.ImageIndex = 87;
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 338);
            this.listViewColumnExRank.ImageIndex = 20;
            // 
            // listViewColumnExLoading
            // 
            this.listViewColumnExLoading.Bounds = new System.Drawing.Rectangle(294, 0, 40, 338);
            this.listViewColumnExLoading.ImageIndex = 134;
            // 
            // listViewColumnExIdentifier
            // 
            this.listViewColumnExIdentifier.Bounds = new System.Drawing.Rectangle(194, 0, 100, 338);
            this.listViewColumnExIdentifier.ImageIndex = 195;
            // 
            // listViewColumnExLid
            // 
            this.listViewColumnExLid.Bounds = new System.Drawing.Rectangle(334, 0, 70, 338);
            this.listViewColumnExLid.ImageIndex = 199;
            // 
            // menuItemSearchDriverName
            // 
            this.menuItemSearchDriverName.Index = 2;
            this.menuItemSearchDriverName.RadioCheck = true;
            // 
            // menuItemSearchDriverHash
            // 
            this.menuItemSearchDriverHash.Index = 3;
            this.menuItemSearchDriverHash.RadioCheck = true;
            // 
            // menuItemSearchDescription
            // 
            this.menuItemSearchDescription.Index = 4;
            this.menuItemSearchDescription.RadioCheck = true;
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 5;
            this.menuItemSeparator.RadioCheck = true;
            this.menuItemSeparator.Text = "-";
            // 
            // KernelFirewall
            // 
            this.Controls.Add(this.kernelSettingPanel);
            this.ImageIndex = 241;
            this.LoadingRank = 3;
            this.Name = "KernelFirewall";
            this.Controls.SetChildIndex(this.kernelSettingPanel, 0);
            this.Controls.SetChildIndex(this.topPanel, 0);
            this.Controls.SetChildIndex(this.fillPanel, 0);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
