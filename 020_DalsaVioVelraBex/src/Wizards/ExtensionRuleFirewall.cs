/*
 * Lists the policy's extension rules and groups in a RulePanel column view, with search menu items
 * tied to single columns. The constructor builds the columns and menu items in InitializeComponent
 * and localizes their texts. It tags each search item with an ExtensionRule.eColumn value and
 * shows the auto sort button. Then it keys the column set for the XML configuration load and the
 * core layout table. The overrides bind the base panel to Policy.ExtensionGroups and
 * Policy.ExtensionRules, with ExtensionRule as the element type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Wizards
{
	/// <summary>
	/// Description résumée de ExtensionRuleFirewall.
	/// </summary>

	public sealed class ExtensionRuleFirewall : RulePanel, IWizardAdvanced
    {
		private DalsaVio._Controls.ListViewColumnEx extListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx stateListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx descListViewColumnEx;
        private DalsaVio._Controls.ListViewColumnEx appListViewColumnEx;
        private DalsaVio._Controls.ListViewColumnEx ranklistViewColumnEx;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExGroup;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExlogs;
        private System.Windows.Forms.MenuItem menuItemSearchExtension;
        private System.Windows.Forms.MenuItem menuItemSearchApplication;
        private System.Windows.Forms.MenuItem menuItemSearchDescription;
        private System.Windows.Forms.MenuItem menuItemSeparator;

        private System.ComponentModel.Container components = null;

		public ExtensionRuleFirewall()
        {      
            InitializeComponent();

            // Message localisation
            this.DalsavioLoadComponent();

            // Each tag pairs a search menu item with the ExtensionRule.eColumn it searches;
            // menuItemSearchAll maps to all, and menuItemSearchRegExp gets no tag here.
            this.menuItemSearchAll.Tag = ExtensionRule.eColumn.all;
            this.menuItemSearchExtension.Tag = ExtensionRule.eColumn.extension;
            this.menuItemSearchApplication.Tag = ExtensionRule.eColumn.application;
            this.menuItemSearchDescription.Tag = ExtensionRule.eColumn.description;

            this.TempRules = new ExtensionRuleCollection();
            this.toolBarExButtonAutoSort.Visible = true;

            this._UserMode = eUserMode.Simple;
            this._LoadingRank = 3;

            this.ranklistViewColumnEx.RightToLeft = true;

		    // The key is set before the XML load and the LayoutTable registration, so both see the
		    // keyed column set.
		    propertyListView1.Columns.Key = Core.Instance.GetKey(this,propertyListView1);
		    XmlUtils.LoadSingleConfiguration(propertyListView1.Columns,Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(propertyListView1.Columns);                             
        }
		protected override ListViewColumnEx GroupColumn
		{
			get
			{
				return this.listViewColumnExGroup;
			}
		}
		/// <summary> 
		/// Nettoyage des ressources utilisées.

		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Overwrites the literal texts set in InitializeComponent, so it must run after it; the
		/// three search items reuse the column header keys, keeping menu and header wording
		/// identical.
		/// </summary>
		private void DalsavioLoadComponent()
		{
            this.ranklistViewColumnEx.Text = Messages.GetString("__g_column_rank__");
			this.extListViewColumnEx.Text = Messages.GetString("__g_column_extension__");
			this.stateListViewColumnEx.Text = Messages.GetString("__g_column_state__");
			this.appListViewColumnEx.Text = Messages.GetString("__g_column_application__");
			this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
			this.listViewColumnExlogs.Text = Messages.GetString("__g_column_log__");
			this.descListViewColumnEx.Text = Messages.GetString("__g_column_description__");

            this.Description = Messages.GetString("__g_desc_extensionrulefirewall__");
			this.menuItemSearchExtension.Text = Messages.GetString("__g_column_extension__");
			this.menuItemSearchApplication.Text = Messages.GetString("__g_column_application__");
			this.menuItemSearchDescription.Text = Messages.GetString("__g_column_description__");
		}

		/// <summary>
		/// Search menu order is All, menuItem1, Extension, Application, Description, separator,
		/// RegExp, and the Index values 2 to 5 below match those positions. Columns tile as Rank 0
		/// to 22, State 22 to 92, Extension 92 to 242, Applications 242 to 392, Log 392 to 492,
		/// Description 492 to 642, Group 642 to 742.
		/// </summary>
		private void InitializeComponent()
		{
			this.extListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.stateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.appListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.descListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.ranklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExlogs = new DalsaVio._Controls.ListViewColumnEx();
            this.menuItemSearchApplication = new System.Windows.Forms.MenuItem();
            this.menuItemSearchDescription = new System.Windows.Forms.MenuItem();
            this.menuItemSearchExtension = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator = new System.Windows.Forms.MenuItem();
            
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // fillPanel
            // 
            this.fillPanel.DockPadding.Top = 3;
            this.fillPanel.Name = "fillPanel";
            // 
            // topPanel
            // 
            this.topPanel.Name = "topPanel";
            // 
            // propertyListView1
            // 
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.ranklistViewColumnEx,
            this.stateListViewColumnEx,
            this.extListViewColumnEx,
            this.appListViewColumnEx,
            this.listViewColumnExlogs,
            this.descListViewColumnEx,
            this.listViewColumnExGroup});
            this.propertyListView1.Name = "propertyListView1";
            // 
            // searchMenu
            // 
            this.searchMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSearchAll,
            this.menuItem1,
            this.menuItemSearchExtension,
            this.menuItemSearchApplication,
            this.menuItemSearchDescription,
            this.menuItemSeparator,
            this.menuItemSearchRegExp});
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Name = "toolBarEx1";
            // 
            // extListViewColumnEx
            // 
            this.extListViewColumnEx.Bounds = new System.Drawing.Rectangle(92, 0, 150, 363);
            this.extListViewColumnEx.ImageIndex = 179;
            this.extListViewColumnEx.Text = @"Extension";
            // 
            // stateListViewColumnEx
            // 
            this.stateListViewColumnEx.Bounds = new System.Drawing.Rectangle(22, 0, 70, 363);
            this.stateListViewColumnEx.ImageIndex = 2;
            this.stateListViewColumnEx.Text = @"State";
            // 
            // appListViewColumnEx
            // 
            this.appListViewColumnEx.Bounds = new System.Drawing.Rectangle(242, 0, 150, 363);
            this.appListViewColumnEx.ImageIndex = 104;
            this.appListViewColumnEx.Text = @"Applications";
            // 
            // descListViewColumnEx
            // 
            this.descListViewColumnEx.Bounds = new System.Drawing.Rectangle(492, 0, 150, 363);
            this.descListViewColumnEx.ImageIndex = 87;
            this.descListViewColumnEx.Text = @"Description";
            // 
            // ranklistViewColumnEx
            // 
            this.ranklistViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 22, 363);
            this.ranklistViewColumnEx.ImageIndex = 20;
            this.ranklistViewColumnEx.Text = @"Rank";
            //
            // listViewColumnExGroup
            //
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(642, 0, 100, 363);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = @"Group";
            // 
            // listViewColumnExlogs
            // 
            this.listViewColumnExlogs.Bounds = new System.Drawing.Rectangle(392, 0, 100, 363);
            this.listViewColumnExlogs.ImageIndex = 199;
            this.listViewColumnExlogs.Text = @"Log";
            // 
            // menuItemSearchExtension
            // 
            this.menuItemSearchExtension.Index = 2;
            this.menuItemSearchExtension.RadioCheck = true;
            // 
            // menuItemSearchApplication
            // 
            this.menuItemSearchApplication.Index = 3;
            this.menuItemSearchApplication.RadioCheck = true;
            // 
            // menuItemSearchDescription
            // 
            this.menuItemSearchDescription.Index = 4;
            this.menuItemSearchDescription.RadioCheck = true;
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 5;
            this.menuItemSeparator.Text = "-";
            // 
            // ExtensionRuleFirewall
            // 
            this.ImageIndex = 179;
            this.Description = @"Extension Rules";
            this.DockPadding.All = 3;
            this.Name = "ExtensionRuleFirewall";
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);
        }

		// ***************************************************************
		// OVERRIDES

		public override RuleGroupCollection Groups
		{
			get
			{
				return this.Policy.ExtensionGroups;
			}
		}
		public override RuleCollection Rules
		{
			get
			{
                return this.Policy.ExtensionRules;
			}
		}

        public override Type RType
        {
            get
            {
                return typeof(ExtensionRule);
            }
        }

        public override eVersion FwModule
        {
            get
            {
                return eVersion.VelraBex;
            }
        }
    }
}
