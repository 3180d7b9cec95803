/*
 * Shows trusted-application rules in a list view with two column layouts, an advanced set of 17
 * columns and a simple set of 13, and SwitchMode swaps between them. The current mode is recorded
 * only in the switch button's ImageIndex: 191 means advanced and 190 means simple. Each time
 * RuleGroup is set, a licence check is run. When its result differs from the previous one, nine
 * control columns are hidden or restored, and their widths are kept in static fields shared by all
 * instances. The constructor follows the same order as the application-rule panel: build the
 * controls, localize them, then key, load and register the column layout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio.VelraBex._Types;
using System.Windows.Forms;
using DalsaVio.VelraBex._Controls;
using DalsaVio._Controls;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Wizards
{
	/// <summary>
	/// Represent the PageRuleControl Firewall 
	/// </summary>
	public sealed class TrustedRuleFirewall : RulePanel, IWizardAdvanced
	{

		public TrustedRuleFirewall()
		{
			// InitializeComponent installs the 17-column advanced layout, so the panel starts in
			// advanced mode.
			InitializeComponent();
            DalsavioLoadComponent();
            
            TempRules = new TrustedRuleCollection();
			toolBarExButtonAutoSort.Visible = true;
			_UserMode = eUserMode.COMMUNITY;
            // The rank column is drawn right-to-left.
            _LoadingRank = 4;
			ranklistViewColumnEx.RightToLeft = true;

            base.propertyListView1.Columns.Key = Core.Instance.GetKey(this, base.propertyListView1);
            XmlUtils.LoadSingleConfiguration(base.propertyListView1.Columns, Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(base.propertyListView1.Columns);
            
            // ImageIndex 191 marks advanced mode, which matches the columns InitializeComponent
            // just installed. This must stay in step, because the click handler reads this index
            // to decide which layout to switch to. The button is then hidden.
            toolBarExButtonSwitch.ImageIndex = 191;
            toolBarExButtonSwitch.Visible = false;
		}

        private void DalsavioLoadComponent()
        {
            // The privilege and su columns both take their caption from the same localized key.
            // The privilege and system columns get no caption in InitializeComponent, so this is
            // their only text.
            this.privilegeListViewColumnEx.Text = Messages.GetString("__g_column_privilegescontrol__");
            this.systemListViewColumnEx.Text = Messages.GetString("__g_column_systemcontrol__");
            this.ranklistViewColumnEx.Text = Messages.GetString("__g_column_rank__");
            this.appListViewColumnEx.Text = Messages.GetString("__g_column_application__");
            this.stateListViewColumnEx.Text = Messages.GetString("__g_column_state__");
            this.attSrcListViewColumnEx.Text = Messages.GetString("__g_column_attchsrccontrol__");
            this.attDstListViewColumnEx.Text = Messages.GetString("__g_column_attchdstcontrol__");
            this.dllListViewColumnEx.Text = Messages.GetString("__g_column_dllcontrol__");
            this.regListViewColumnEx.Text = Messages.GetString("__g_column_registry__");
            this.networkListViewColumnEx.Text = Messages.GetString("__g_column_network__");
            this.suListViewColumnEx.Text = Messages.GetString("__g_column_privilegescontrol__");
            this.filesListViewColumnEx.Text = Messages.GetString("__g_column_files__");
            this.keylogListViewColumnEx.Text = Messages.GetString("__g_column_keyloggingcontrol__");
            this.overFlowListViewColumnEx.Text = Messages.GetString("__g_column_overflowcontrol__");
            this.rebootListViewColumnEx.Text = Messages.GetString("__g_column_rebootcontrol__");
            this.cpuListViewColumnEx.Text = Messages.GetString("__g_column_cpucontrol__");
            this.exeOnRemovableListViewColumnEx.Text = Messages.GetString("__g_column_exeonremovable__");
            this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
            this.descListViewColumnEx.Text = Messages.GetString("__g_column_description__");
            this.Description = Messages.GetString("__g_desc_trustrulefirewall__");
        }

        /// <summary>
        /// This toggles by reading the icon. If the index is 190 (simple), SwitchMode(true)
        /// installs the advanced columns and sets 191. Any other index, such as 191, gives
        /// SwitchMode(false), which installs the simple columns and sets 190.
        /// </summary>
        private void toolBarExButtonSwitch_Click(object sender, EventArgs e)
        {
             
             SwitchMode(this.toolBarExButtonSwitch.ImageIndex == 190);
        }
        /// <summary>
        ///  Gets or sets a boolean which indicates if the tree or the button must be lock (disabled)
        /// </summary>
        public override bool Lock
        {
            // After the base lock is applied, the switch button is re-enabled whatever the value,
            // so the layout can still be toggled while the panel is locked.
            set
            {
                base.Lock = value;
                this.toolBarExButtonSwitch.Enabled = true;
            }
            get
            {

                return base.Lock;
            }
        }
        /// <summary>
        /// Hands the inherited panel the "Group" column, which is the last column in both layouts.
        /// </summary>
        protected override ListViewColumnEx GroupColumn
        {
            get
            {
                return this.listViewColumnExGroup;
            }
        }
        #region Members
        private ListViewColumnEx privilegeListViewColumnEx;
        private ToolBarExButton toolBarExButtonSwitch;
        private ListViewColumnEx systemListViewColumnEx;
       
        private ListViewColumnEx appListViewColumnEx;
        private ListViewColumnEx stateListViewColumnEx;
        private ListViewColumnEx attSrcListViewColumnEx;
        private ListViewColumnEx attDstListViewColumnEx;
        private ListViewColumnEx dllListViewColumnEx;
        private ListViewColumnEx regListViewColumnEx;
        private ListViewColumnEx networkListViewColumnEx;
        private ListViewColumnEx suListViewColumnEx;
        private ListViewColumnEx filesListViewColumnEx;
        private ListViewColumnEx keylogListViewColumnEx;
        private ListViewColumnEx descListViewColumnEx;

        private ListViewColumnEx overFlowListViewColumnEx;
        private ListViewColumnEx rebootListViewColumnEx;
        private ListViewColumnEx cpuListViewColumnEx;
        private ListViewColumnEx exeOnRemovableListViewColumnEx;
        private ListViewColumnEx ranklistViewColumnEx;
        private ListViewColumnEx listViewColumnExGroup;

        private System.ComponentModel.Container components;
        #endregion
    
        /// <summary>
        /// Starts as true, matching the nine licence-dependent columns being visible after
        /// construction. If the first licence check returns false, that counts as a change and
        /// those columns are hidden.
        /// </summary>
        private bool _lastState = true;
        /// <summary>
        /// Gets or sets the rule group
        /// </summary>
		public override RuleGroup RuleGroup
		{
			get
			{	
				return base.RuleGroup;
			}
			// The columns are only touched when the licence result changes. The new result is
			// stored before the base group is assigned.
			set
			{
                // The check is repeated on every assignment, so the visible columns follow the
                // licence state each time a group is chosen.
                bool state = TypeCore.Instance.isPermitLicenceAccess(eVersion.PERSONAL_SHIELD);
                if (state != _lastState)
                {
                    // Each call passes the matching static width slot by ref, so UpdateColumn can
                    // store the width when hiding and reuse it when showing.
                    UpdateColumn(attSrcListViewColumnEx, state, ref ColumnExSize.attSrcListViewColumnEx);
                    UpdateColumn(attDstListViewColumnEx, state, ref ColumnExSize.attDstListViewColumnEx);
                    UpdateColumn(dllListViewColumnEx, state, ref ColumnExSize.dllListViewColumnEx);
                    UpdateColumn(suListViewColumnEx, state, ref ColumnExSize.suListViewColumnEx);
                    UpdateColumn(keylogListViewColumnEx, state, ref ColumnExSize.keylogListViewColumnEx);
                    UpdateColumn(overFlowListViewColumnEx, state, ref ColumnExSize.overFlowListViewColumnEx);
                    UpdateColumn(rebootListViewColumnEx, state, ref ColumnExSize.rebootListViewColumnEx);
                    UpdateColumn(cpuListViewColumnEx, state, ref ColumnExSize.cpuListViewColumnEx);
                    UpdateColumn(exeOnRemovableListViewColumnEx, state, ref ColumnExSize.exeOnRemovableListViewColumnEx);
                }
                _lastState = state;
				base.RuleGroup = value;
			}
		}
		#region Myfunctions
		/// <summary>
		/// Static fields inside a private struct act as one set of saved widths shared by every
		/// TrustedRuleFirewall instance. Each starts at 16 and is used when a column is shown
		/// before any width has been saved.
		/// </summary>
		private struct ColumnExSize
		{
			public static int attSrcListViewColumnEx = 16;
			public static int attDstListViewColumnEx = 16;
			public static int dllListViewColumnEx = 16;		
			public static int suListViewColumnEx = 16;
			public static int keylogListViewColumnEx = 16;
			public static int overFlowListViewColumnEx = 16;
			public static int rebootListViewColumnEx = 16;
			public static int cpuListViewColumnEx = 16;	
			public static int exeOnRemovableListViewColumnEx = 16;
		}

	    /// <summary>
	    /// The columns are cleared first so that each call rebuilds the layout from scratch rather
	    /// than appending. The advanced set adds the DLL, registry, files, su, reboot and CPU
	    /// columns. The simple set instead uses the privilege and system columns, which appear in
	    /// no other layout.
	    /// </summary>
	    private void SwitchMode(bool advanced)
        {
            propertyListView1.Columns.Clear();
		    if (advanced == true) 
            {
                //set the icon to the advanced mode
                this.toolBarExButtonSwitch.ImageIndex = 191;
				// We get here the list of column of the config view
                this.propertyListView1.Columns.AddRange(new ListViewColumnEx[] {
                                     this.ranklistViewColumnEx, 
                                    this.stateListViewColumnEx, 
                                    this.appListViewColumnEx, 
                                    this.attSrcListViewColumnEx, 
                                    this.attDstListViewColumnEx,
                                    this.dllListViewColumnEx,
                                    this.regListViewColumnEx,
                                    this.networkListViewColumnEx,
                                    this.suListViewColumnEx, 
                                    this.filesListViewColumnEx,
                                    this.keylogListViewColumnEx,
                                    this.overFlowListViewColumnEx,
                                    this.rebootListViewColumnEx,
                                    this.cpuListViewColumnEx,
                                    this.exeOnRemovableListViewColumnEx,
                                    this.descListViewColumnEx,
                                    this.listViewColumnExGroup});
            
			}
            // Remove column for simplify the mode
			else if (advanced == false) 
			{
                //set the icon to the simple mode
                this.toolBarExButtonSwitch.ImageIndex = 190;
                // This is the 13-column simple layout. Network appears after system here, instead
                // of after registry as it does in the advanced set.
                this.propertyListView1.Columns.AddRange(new ListViewColumnEx[] {
                                     this.ranklistViewColumnEx, 
                                    this.stateListViewColumnEx, 
                                    this.appListViewColumnEx, 
                                    this.attSrcListViewColumnEx, 
                                    this.attDstListViewColumnEx,
                                    this.privilegeListViewColumnEx,
                                    this.keylogListViewColumnEx,
                                    this.overFlowListViewColumnEx,
                                    this.systemListViewColumnEx,
                                    this.networkListViewColumnEx,
                                    this.exeOnRemovableListViewColumnEx,
                                    this.descListViewColumnEx,
                                    this.listViewColumnExGroup});
			}
            //reload all applications, this work is for user create all the group again 
            //and he needs to see the applications after the group creation
            if (Policy != null) DisplayRules();
		}

		/// <summary>
		/// Hiding a column saves its current width, unless that width is 0, in which case the
		/// previous saved value is kept. Showing a column restores the saved width as its
		/// DefaultWidth. For example, a 60-pixel column being hidden stores 60; when it is shown
		/// again, DefaultWidth becomes 60. If it was never hidden, it gets the initial 16 instead.
		/// </summary>
		private void UpdateColumn(ListViewColumnEx column, bool state, ref int width)
		{
            if (state == true)
                column.DefaultWidth = width;
            else width = column.Bounds.Width > 0?column.Bounds.Width:width; 
			// Updates layout
			column.Invisible = !state;
			// Invisible and Visible are both set, to opposite values, so the two flags stay
			// consistent.
			column.Visible = state;
		}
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
        /// The initial column list is the same 17-column advanced set that SwitchMode(true)
        /// installs, laid out from rank at x 0 to group at x 1002. The privilege and system columns
        /// are created but not added here, and they get no Bounds.
        /// </summary>
        private void InitializeComponent()
        {
            this.privilegeListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.systemListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.appListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.stateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attSrcListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attDstListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.dllListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.regListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.networkListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.suListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.filesListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.keylogListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.descListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.overFlowListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.rebootListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.cpuListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.exeOnRemovableListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.ranklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.toolBarExButtonSwitch = new DalsaVio._Controls.ToolBarExButton();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            this.fillPanel.Size = new System.Drawing.Size(1034, 422);
            this.topPanel.Size = new System.Drawing.Size(1034, 20);
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.ranklistViewColumnEx,
            this.stateListViewColumnEx,
            this.appListViewColumnEx,
            this.attSrcListViewColumnEx,
            this.attDstListViewColumnEx,
            this.dllListViewColumnEx,
            this.regListViewColumnEx,
            this.networkListViewColumnEx,
            this.suListViewColumnEx,
            this.filesListViewColumnEx,
            this.keylogListViewColumnEx,
            this.overFlowListViewColumnEx,
            this.rebootListViewColumnEx,
            this.cpuListViewColumnEx,
            this.exeOnRemovableListViewColumnEx,
            this.descListViewColumnEx,
            this.listViewColumnExGroup});
            this.propertyListView1.Size = new System.Drawing.Size(1034, 419);
            this.toolBarEx1.Size = new System.Drawing.Size(1034, 20);
            this.toolBarEx1.TabIndex = 0;
            // 
            // appListViewColumnEx
            // 
            this.appListViewColumnEx.Bounds = new System.Drawing.Rectangle(82, 0, 100, 419);
            this.appListViewColumnEx.ImageIndex = 155;
            this.appListViewColumnEx.Text = "Application";
            // 
            // stateListViewColumnEx
            // 
            this.stateListViewColumnEx.Bounds = new System.Drawing.Rectangle(22, 0, 60, 419);
            this.stateListViewColumnEx.ImageIndex = 2;
            this.stateListViewColumnEx.Text = "State";
            // 
            // attSrcListViewColumnEx
            // 
            this.attSrcListViewColumnEx.Bounds = new System.Drawing.Rectangle(182, 0, 60, 419);
            this.attSrcListViewColumnEx.Text = "Attach. Src";
            // 
            // attDstListViewColumnEx
            // 
            this.attDstListViewColumnEx.Bounds = new System.Drawing.Rectangle(242, 0, 60, 419);
            this.attDstListViewColumnEx.Text = "Attch. Dst";
            // 
            // dllListViewColumnEx
            // 
            this.dllListViewColumnEx.Bounds = new System.Drawing.Rectangle(302, 0, 60, 419);
            this.dllListViewColumnEx.Text = "DLL";
            // 
            // regListViewColumnEx
            // 
            this.regListViewColumnEx.Bounds = new System.Drawing.Rectangle(362, 0, 60, 419);
            this.regListViewColumnEx.Text = "Registry";
            // 
            // networkListViewColumnEx
            // 
            this.networkListViewColumnEx.Bounds = new System.Drawing.Rectangle(422, 0, 60, 419);
            this.networkListViewColumnEx.Text = "Network";
            // 
            // suListViewColumnEx
            // 
            this.suListViewColumnEx.Bounds = new System.Drawing.Rectangle(482, 0, 60, 419);
            this.suListViewColumnEx.Text = "Privileges";
            // 
            // filesListViewColumnEx
            // 
            this.filesListViewColumnEx.Bounds = new System.Drawing.Rectangle(542, 0, 60, 419);
            this.filesListViewColumnEx.Text = "Files";
            // 
            // keylogListViewColumnEx
            // 
            this.keylogListViewColumnEx.Bounds = new System.Drawing.Rectangle(602, 0, 60, 419);
            this.keylogListViewColumnEx.Text = "Keylogging";
            // 
            // descListViewColumnEx
            // 
            this.descListViewColumnEx.Bounds = new System.Drawing.Rectangle(902, 0, 100, 419);
            this.descListViewColumnEx.CanMultiline = true;
            this.descListViewColumnEx.ImageIndex = 87;
            this.descListViewColumnEx.Text = "Description";
            // 
            // overFlowListViewColumnEx
            // 
            this.overFlowListViewColumnEx.Bounds = new System.Drawing.Rectangle(662, 0, 60, 419);
            this.overFlowListViewColumnEx.Text = "Overflow";
            // 
            // rebootListViewColumnEx
            // 
            this.rebootListViewColumnEx.Bounds = new System.Drawing.Rectangle(722, 0, 60, 419);
            this.rebootListViewColumnEx.Text = "Reboot";
            // 
            // cpuListViewColumnEx
            // 
            this.cpuListViewColumnEx.Bounds = new System.Drawing.Rectangle(782, 0, 60, 419);
            this.cpuListViewColumnEx.Text = "CPU control";
            // 
            // exeOnRemovableListViewColumnEx
            // 
            this.exeOnRemovableListViewColumnEx.Bounds = new System.Drawing.Rectangle(842, 0, 60, 419);
            this.exeOnRemovableListViewColumnEx.Text = "Exe on removable";
            // 
            // ranklistViewColumnEx
            // 
            this.ranklistViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 22, 419);
            this.ranklistViewColumnEx.ImageIndex = 20;
            this.ranklistViewColumnEx.Text = "Rank";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(1002, 0, 100, 419);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = "Group";
            // 
            // TrustedRuleFirewall
            // 
            this.Description = "Trusted Rules";
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ImageIndex = 155;
            this.Name = "TrustedRuleFirewall";
            this.Size = new System.Drawing.Size(1040, 448);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion
        /// <summary>
        /// Gets the rule group collection
        /// </summary>
        public override RuleGroupCollection Groups
        {
            get
            {
                // Reads from the current Policy. The `as` cast yields null if TrustedGroups is not
                // a RuleGroupCollection.
                return this.Policy.TrustedGroups as RuleGroupCollection;
            }
        }

        /// <summary>
        /// Gets the rule collection
        /// </summary>
        public override RuleCollection Rules
        {
            get
            {
                return this.Policy.TrustedRules as RuleCollection;
            }
        }

        /// <summary>
        /// Gets the rule type
        /// </summary>
        public override Type RType
        {
            get
            {
                // The rule type reported is TrustedApplication, even though TempRules is a
                // TrustedRuleCollection.
                return typeof(TrustedApplication);
            }
        }

        /// <summary>
        /// Gets the version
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
