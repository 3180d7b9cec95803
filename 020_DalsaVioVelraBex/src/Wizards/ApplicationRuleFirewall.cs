/*
 * Shows application rules in a twelve-column list view whose designer captions are replaced with
 * localized text, and whose search menu items are tagged with the rule column each one searches.
 * The constructor runs in a set order: InitializeComponent builds the columns and menu items,
 * DalsavioLoadComponent relabels them, and only then is the column layout keyed, loaded from the
 * XML configuration and registered. The property overrides tell the inherited RulePanel which
 * policy collections, rule type, group column and module this panel works on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Wizards
{
    /// <summary>
    /// Represent the RuleControl for the ApplicationRuleForm
    /// </summary>
    public sealed class ApplicationRuleFirewall : RulePanel, IWizardAdvanced
    {
        /// <summary>
        /// InitializeComponent must run first, because every later step uses the column and menu
        /// fields it creates.
        /// </summary>
        public ApplicationRuleFirewall()
            : base()
        {
            InitializeComponent();
            DalsavioLoadComponent();
            
            // TempRules gets its own empty ApplicationRuleCollection per panel, matching the
            // ApplicationRule type that RType reports.
            TempRules = new ApplicationRuleCollection();
            toolBarExButtonAutoSort.Visible = true;
            _UserMode = eUserMode.COMMUNITY;

            _LoadingRank = 2;
            ranklistViewColumnEx.RightToLeft = true;

            // The columns' key is computed from this panel and its list view. It is assigned
            // before the saved configuration is loaded into those columns and before they are
            // added to the shared layout table.
            base.propertyListView1.Columns.Key = Core.Instance.GetKey(this, base.propertyListView1);
            XmlUtils.LoadSingleConfiguration(base.propertyListView1.Columns, Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(base.propertyListView1.Columns);

            // Each search item carries the ApplicationRule column it restricts the search to.
            // menuItemSearchAll is not declared in this class, but it is tagged here alongside the
            // others.
            menuItemSearchAll.Tag = ApplicationRule.eColumn.all;
            menuItemSearchApp.Tag = ApplicationRule.eColumn.application;
            menuItemSearchDesc.Tag = ApplicationRule.eColumn.description;
            menuItemSearchFiles.Tag = ApplicationRule.eColumn.files;
            menuItemSearchNet.Tag = ApplicationRule.eColumn.network;
            menuItemSearchReg.Tag = ApplicationRule.eColumn.registry;
        }

        /// <summary>
        /// Hands the inherited panel the "Group" column, the last of the twelve columns added in
        /// InitializeComponent.
        /// </summary>
        protected override ListViewColumnEx GroupColumn
        {
            get
            {
                return this.listViewColumnExGroup;
            }
        }
        private void DalsavioLoadComponent()
        {
            // These localized strings overwrite the designer captions. The copy-and-paste column
            // gets its caption only here, because InitializeComponent sets no Text for it.
            this.ranklistViewColumnEx.Text = Messages.GetString("__g_column_rank__");
            this.appListViewColumnEx.Text = Messages.GetString("__g_column_application__");
            this.stateListViewColumnEx.Text = Messages.GetString("__g_column_state__");
            this.execListViewColumnEx.Text = Messages.GetString("__g_column_execution__");
            this.protectListViewColumnEx.Text = Messages.GetString("__g_column_protection__");
            this.copyAndPasteListViewColumnEx.Text = Messages.GetString("__g_column_copyandpaste__");
            this.networkListViewColumnEx.Text = Messages.GetString("__g_column_network__");
            this.filesListViewColumnEx.Text = Messages.GetString("__g_column_files__");
            this.regListViewColumnEx.Text = Messages.GetString("__g_column_registry__");
            this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
            this.listViewColumnExLogs.Text = Messages.GetString("__g_column_log__");
            this.descListViewColumnEx.Text = Messages.GetString("__g_column_description__");
            this.Description = Messages.GetString("__g_desc_applirulefirewall__");

            
            
            menuItemSearchApp.Text = Messages.GetString("__g_column_application__");
            menuItemSearchFiles.Text = Messages.GetString("__g_column_files__");
            menuItemSearchNet.Text = Messages.GetString("__g_column_network__");
            menuItemSearchReg.Text = Messages.GetString("__g_column_registry__");
            menuItemSearchDesc.Text = Messages.GetString("__g_column_description__");
        }
        #region Members
        private ListViewColumnEx appListViewColumnEx;
        private ListViewColumnEx stateListViewColumnEx;
        private ListViewColumnEx execListViewColumnEx;
        private ListViewColumnEx protectListViewColumnEx;
        private ListViewColumnEx networkListViewColumnEx;
        private ListViewColumnEx filesListViewColumnEx;
        private ListViewColumnEx regListViewColumnEx;
        private ListViewColumnEx descListViewColumnEx;
        private ListViewColumnEx ranklistViewColumnEx;
        private ListViewColumnEx listViewColumnExGroup;
        private ListViewColumnEx listViewColumnExLogs;
        private ListViewColumnEx copyAndPasteListViewColumnEx;
        private MenuItem menuItemSearchApp;
        private MenuItem menuItemSearchFiles;
        private MenuItem menuItemSearchNet;
        private MenuItem menuItemSearchReg;
        private MenuItem menuItemSearchDesc;
        private MenuItem menuItem7;

        private System.ComponentModel.Container components;
        #endregion
        #region Myfunctions

        #endregion
        #region Initialisation
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Composants Windows Form
        /// <summary>
        /// The columns are added in the same order as their Bounds run left to right, from rank at
        /// x 0 (22 wide) through state at 22, application at 82 and so on, up to group at x 882.
        /// The files, network and registry columns are multi-line and split their values on ",". In
        /// the search menu, menuItem7 is the "-" separator at index 7, between the description item
        /// and menuItemSearchRegExp.
        /// </summary>
        private void InitializeComponent()
        {
            this.appListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.stateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.execListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.protectListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.networkListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.filesListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.regListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.descListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.ranklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExLogs = new DalsaVio._Controls.ListViewColumnEx();
            this.copyAndPasteListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.menuItemSearchApp = new System.Windows.Forms.MenuItem();
            this.menuItemSearchDesc = new System.Windows.Forms.MenuItem();
            this.menuItemSearchFiles = new System.Windows.Forms.MenuItem();
            this.menuItemSearchNet = new System.Windows.Forms.MenuItem();
            this.menuItemSearchReg = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.ranklistViewColumnEx,
            this.stateListViewColumnEx,
            this.appListViewColumnEx,
            this.execListViewColumnEx,
            this.protectListViewColumnEx,
            this.filesListViewColumnEx,
            this.networkListViewColumnEx,
            this.regListViewColumnEx,
            this.copyAndPasteListViewColumnEx,
            this.listViewColumnExLogs,
            this.descListViewColumnEx,
            this.listViewColumnExGroup});
            // 
            // searchMenu
            // 
            this.searchMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSearchAll,
            this.menuItem1,
            this.menuItemSearchApp,
            this.menuItemSearchFiles,
            this.menuItemSearchNet,
            this.menuItemSearchReg,
            this.menuItemSearchDesc,
            this.menuItem7,
            this.menuItemSearchRegExp});
            // 
            // appListViewColumnEx
            // 
            this.appListViewColumnEx.Bounds = new System.Drawing.Rectangle(82, 0, 120, 363);
            this.appListViewColumnEx.ImageIndex = 104;
            this.appListViewColumnEx.Text = "Application";
            // 
            // stateListViewColumnEx
            // 
            this.stateListViewColumnEx.Bounds = new System.Drawing.Rectangle(22, 0, 60, 363);
            this.stateListViewColumnEx.ImageIndex = 2;
            this.stateListViewColumnEx.Text = "State";
            // 
            // execListViewColumnEx
            // 
            this.execListViewColumnEx.Bounds = new System.Drawing.Rectangle(202, 0, 60, 363);
            this.execListViewColumnEx.ImageIndex = 134;
            this.execListViewColumnEx.Text = "Execution";
            // 
            // protectListViewColumnEx
            // 
            this.protectListViewColumnEx.Bounds = new System.Drawing.Rectangle(262, 0, 60, 363);
            this.protectListViewColumnEx.ImageIndex = 32;
            this.protectListViewColumnEx.Text = "Protection";
            // 
            // networkListViewColumnEx
            // 
            this.networkListViewColumnEx.Bounds = new System.Drawing.Rectangle(412, 0, 90, 363);
            this.networkListViewColumnEx.CanMultiline = true;
            this.networkListViewColumnEx.ImageIndex = 8;
            this.networkListViewColumnEx.Splitter = ",";
            this.networkListViewColumnEx.Text = "Network";
            // 
            // filesListViewColumnEx
            // 
            this.filesListViewColumnEx.Bounds = new System.Drawing.Rectangle(322, 0, 90, 363);
            this.filesListViewColumnEx.CanMultiline = true;
            this.filesListViewColumnEx.ImageIndex = 103;
            this.filesListViewColumnEx.Splitter = ",";
            this.filesListViewColumnEx.Text = "Files";
            // 
            // regListViewColumnEx
            // 
            this.regListViewColumnEx.Bounds = new System.Drawing.Rectangle(502, 0, 90, 363);
            this.regListViewColumnEx.CanMultiline = true;
            this.regListViewColumnEx.ImageIndex = 120;
            this.regListViewColumnEx.Splitter = ",";
            this.regListViewColumnEx.Text = "Registry";
            // 
            // descListViewColumnEx
            // 
            this.descListViewColumnEx.Bounds = new System.Drawing.Rectangle(792, 0, 90, 363);
            this.descListViewColumnEx.CanMultiline = true;
            this.descListViewColumnEx.ImageIndex = 87;
            this.descListViewColumnEx.Text = "Description";
            // 
            // ranklistViewColumnEx
            // 
            this.ranklistViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 22, 363);
            this.ranklistViewColumnEx.ImageIndex = 20;
            this.ranklistViewColumnEx.Text = "Rank";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(882, 0, 100, 363);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = "Group";
            // 
            // listViewColumnExLogs
            // 
            this.listViewColumnExLogs.Bounds = new System.Drawing.Rectangle(692, 0, 100, 363);
            this.listViewColumnExLogs.ImageIndex = 199;
            this.listViewColumnExLogs.Text = "Log";
            // 
            // copyAndPasteListViewColumnEx
            // 
            this.copyAndPasteListViewColumnEx.Bounds = new System.Drawing.Rectangle(592, 0, 100, 363);
            this.copyAndPasteListViewColumnEx.ImageIndex = 196;
            // 
            // menuItemSearchApp
            // 
            this.menuItemSearchApp.Index = 2;
            this.menuItemSearchApp.RadioCheck = true;
            this.menuItemSearchApp.Text = "Application";
            // 
            // menuItemSearchDesc
            // 
            this.menuItemSearchDesc.Index = 6;
            this.menuItemSearchDesc.RadioCheck = true;
            this.menuItemSearchDesc.Text = "Description";
            // 
            // menuItemSearchFiles
            // 
            this.menuItemSearchFiles.Index = 3;
            this.menuItemSearchFiles.RadioCheck = true;
            this.menuItemSearchFiles.Text = "Files";
            // 
            // menuItemSearchNet
            // 
            this.menuItemSearchNet.Index = 4;
            this.menuItemSearchNet.RadioCheck = true;
            this.menuItemSearchNet.Text = "Network";
            // 
            // menuItemSearchReg
            // 
            this.menuItemSearchReg.Index = 5;
            this.menuItemSearchReg.RadioCheck = true;
            this.menuItemSearchReg.Text = "Registry";
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 7;
            this.menuItem7.Text = "-";
            // 
            // ApplicationRuleFirewall
            // 
            this.Description = "Application Rules";
            this.ImageIndex = 152;
            this.Name = "ApplicationRuleFirewall";
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion
        /// <summary>
        /// Gets or sets the rule group
        /// </summary>
        public override RuleGroup RuleGroup
        {
            get
            {
                return base.RuleGroup;
            }
            set
            {
                base.RuleGroup = value;
                
            }
        }
        /// <summary>
        /// Gets or sets the rule group collection
        /// </summary>
        public override RuleGroupCollection Groups
        {
            get
            {
                // Reads the groups from the current Policy. The `as` cast yields null if
                // ApplicationGroups is not a RuleGroupCollection, and a null Policy would throw
                // here.
                return this.Policy.ApplicationGroups as RuleGroupCollection;
            }
        }

        /// <summary>
        /// Gets or sets the rule collection
        /// </summary>
        public override RuleCollection Rules
        {
            get
            {
                // As with Groups, this reads from the current Policy and yields null if
                // ApplicationRules is not a RuleCollection.
                return this.Policy.ApplicationRules as RuleCollection;
            }
        }

        /// <summary>
        /// Gets or sets the rule type
        /// </summary>
        public override Type RType
        {
            get
            {
                return typeof(ApplicationRule);
            }
        }

        /// <summary>
        /// Gets the version (INSTALLER, IIS, POP3, ...)
        /// </summary>
        public override eVersion FwModule
        {
             get
             {
                 return eVersion.PERSONAL_SHIELD;
             }
        }
    }
}
