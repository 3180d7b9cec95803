namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel {
    partial class InternalDirectoryOrderPanel {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.toolBarExRanks = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCheckIn = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUndo = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCheckOut = new DalsaVio._Controls.ToolBarExButton();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.panelRanks = new System.Windows.Forms.Panel();
            this.agentGroupsRanksDataGridView = new DalsaVio._Controls.SKDataGridView();
            this.ColumnRank = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.mainPanel.SuspendLayout();
            this.panelRanks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.agentGroupsRanksDataGridView)).BeginInit();
            this.skControlBorder1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarExRanks
            // 
            this.toolBarExRanks.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonCheckIn,
            this.toolBarExButtonUndo,
            this.toolBarExButtonCheckOut,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUp,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown});
            this.toolBarExRanks.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarExRanks.Location = new System.Drawing.Point(0, 0);
            this.toolBarExRanks.Name = "toolBarExRanks";
            this.toolBarExRanks.OmitBottomBorder = true;
            this.toolBarExRanks.Size = new System.Drawing.Size(656, 25);
            this.toolBarExRanks.TabIndex = 2;
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(0, 0, 29, 24);
            this.toolBarExButtonFillUp.Enabled = false;
            this.toolBarExButtonFillUp.ImageName = "generic_navigation_arrow_beginning";
            this.toolBarExButtonFillUp.Parent = this.toolBarExRanks;
            this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(31, 0, 29, 24);
            this.toolBarExButtonUp.Enabled = false;
            this.toolBarExButtonUp.ImageName = "generic_navigation_arrow_up";
            this.toolBarExButtonUp.Parent = this.toolBarExRanks;
            this.toolBarExButtonUp.Click += new System.EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(62, 0, 29, 24);
            this.toolBarExButtonDown.Enabled = false;
            this.toolBarExButtonDown.ImageName = "generic_navigation_arrow_down";
            this.toolBarExButtonDown.Parent = this.toolBarExRanks;
            this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(93, 0, 29, 24);
            this.toolBarExButtonFillDown.Enabled = false;
            this.toolBarExButtonFillDown.ImageName = "generic_navigation_arrow_end";
            this.toolBarExButtonFillDown.Parent = this.toolBarExRanks;
            this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // toolBarExButtonCheckIn
            // 
            this.toolBarExButtonCheckIn.Bounds = new System.Drawing.Rectangle(124, 0, 149, 24);
            this.toolBarExButtonCheckIn.ImageName = "generic_action_edit_ok";
            this.toolBarExButtonCheckIn.Parent = this.toolBarExRanks;
            this.toolBarExButtonCheckIn.Text = "__g_tbutton_checkin__";
            this.toolBarExButtonCheckIn.Click += new System.EventHandler(this.toolBarExButtonCheckIn_Click);
            // 
            // toolBarExButtonUndo
            // 
            this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(275, 0, 136, 24);
            this.toolBarExButtonUndo.ImageName = "generic_action_undo";
            this.toolBarExButtonUndo.Parent = this.toolBarExRanks;
            this.toolBarExButtonUndo.Text = "__g_tbutton_undo__";
            this.toolBarExButtonUndo.Click += new System.EventHandler(this.toolBarExButtonUndo_Click);
            // 
            // toolBarExButtonCheckOut
            // 
            this.toolBarExButtonCheckOut.Bounds = new System.Drawing.Rectangle(413, 0, 157, 24);
            this.toolBarExButtonCheckOut.ImageName = "generic_action_edit";
            this.toolBarExButtonCheckOut.Parent = this.toolBarExRanks;
            this.toolBarExButtonCheckOut.Text = "__g_tbutton_checkout__";
            this.toolBarExButtonCheckOut.Click += new System.EventHandler(this.toolBarExButtonCheckOut_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.panelRanks);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(50);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(656, 404);
            this.mainPanel.TabIndex = 3;
            // 
            // panelRanks
            // 
            this.panelRanks.Controls.Add(this.skControlBorder1);
            this.panelRanks.Controls.Add(this.toolBarExRanks);
            this.panelRanks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRanks.Location = new System.Drawing.Point(0, 0);
            this.panelRanks.Name = "panelRanks";
            this.panelRanks.Size = new System.Drawing.Size(656, 404);
            this.panelRanks.TabIndex = 4;
            // 
            // agentGroupsRanksDataGridView
            // 
            this.agentGroupsRanksDataGridView.AllowUserToAddRows = false;
            this.agentGroupsRanksDataGridView.AllowUserToDeleteRows = false;
            this.agentGroupsRanksDataGridView.AllowUserToResizeColumns = false;
            this.agentGroupsRanksDataGridView.AllowUserToResizeRows = false;
            this.agentGroupsRanksDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.agentGroupsRanksDataGridView.BackgroundColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.agentGroupsRanksDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.agentGroupsRanksDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.agentGroupsRanksDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.agentGroupsRanksDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnRank,
            this.ColumnName});
            this.agentGroupsRanksDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.agentGroupsRanksDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.agentGroupsRanksDataGridView.Location = new System.Drawing.Point(1, 1);
            this.agentGroupsRanksDataGridView.MultiSelect = false;
            this.agentGroupsRanksDataGridView.Name = "agentGroupsRanksDataGridView";
            this.agentGroupsRanksDataGridView.ReadOnly = true;
            this.agentGroupsRanksDataGridView.RowHeadersVisible = false;
            this.agentGroupsRanksDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.agentGroupsRanksDataGridView.ShowEditingIcon = false;
            this.agentGroupsRanksDataGridView.Size = new System.Drawing.Size(654, 377);
            this.agentGroupsRanksDataGridView.TabIndex = 3;
            this.agentGroupsRanksDataGridView.TabStop = false;
            this.agentGroupsRanksDataGridView.SelectionChanged += new System.EventHandler(this.agentGroupsRanksDataGridView_SelectionChanged);
            // 
            // ColumnRank
            // 
            this.ColumnRank.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnRank.HeaderText = "__g_column_rank__";
            this.ColumnRank.Name = "ColumnRank";
            this.ColumnRank.ReadOnly = true;
            this.ColumnRank.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.FillWeight = 500F;
            this.ColumnName.HeaderText = "__g_column_name__";
            this.ColumnName.MaxInputLength = 5;
            this.ColumnName.MinimumWidth = 80;
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.agentGroupsRanksDataGridView);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 25);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(656, 379);
            this.skControlBorder1.TabIndex = 4;
            // 
            // InternalDirectoryOrderPanel
            // 
            this.Controls.Add(this.mainPanel);
            this.Name = "InternalDirectoryOrderPanel";
            this.Size = new System.Drawing.Size(656, 404);
            this.Load += new System.EventHandler(this.InternalDirectoryMainPanel_Load);
            this.mainPanel.ResumeLayout(false);
            this.panelRanks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.agentGroupsRanksDataGridView)).EndInit();
            this.skControlBorder1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DalsaVio._Controls.ToolBarEx toolBarExRanks;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillUp;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonUp;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonDown;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillDown;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel panelRanks;
        private DalsaVio._Controls.SKDataGridView agentGroupsRanksDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRank;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckIn;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckOut;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonUndo;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;
    }
}
