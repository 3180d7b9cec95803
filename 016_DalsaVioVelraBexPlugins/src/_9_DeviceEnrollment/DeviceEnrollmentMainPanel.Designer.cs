namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    partial class DeviceEnrollmentMainPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupResults = new DalsaVio._Controls.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelWorkerStatus = new System.Windows.Forms.Label();
            this.listResults = new DalsaVio._Controls.PropertyListView();
            this.columnDeviceId = new DalsaVio._Controls.ListViewColumnEx();
            this.columnOwnerDisplayName = new DalsaVio._Controls.ListViewColumnEx();
            this.columnState = new DalsaVio._Controls.ListViewColumnEx();
            this.columnDate = new DalsaVio._Controls.ListViewColumnEx();
            this.columnAdministratorDisplayName = new DalsaVio._Controls.ListViewColumnEx();
            this.columnComment = new DalsaVio._Controls.ListViewColumnEx();
            this.resultContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resultCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.toolBar = new DalsaVio._Controls.ToolBarEx();
            this.buttonNew = new DalsaVio._Controls.ToolBarExButton();
            this.buttonRevoke = new DalsaVio._Controls.ToolBarExButton();
            this.buttonMassPreEnroll = new DalsaVio._Controls.ToolBarExButton();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupFilter = new DalsaVio._Controls.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonSelectAdministrator = new DalsaVio._Controls.ButtonEx();
            this.buttonSelectOwner = new DalsaVio._Controls.ButtonEx();
            this.buttonDetectDevice = new DalsaVio._Controls.ButtonEx();
            this.flowLayoutPanelCheckboxes = new System.Windows.Forms.FlowLayoutPanel();
            this.checkEnrolled = new System.Windows.Forms.CheckBox();
            this.checkPreEnrolled = new System.Windows.Forms.CheckBox();
            this.checkRevoked = new System.Windows.Forms.CheckBox();
            this.checkHistory = new System.Windows.Forms.CheckBox();
            this.comboDeviceId = new System.Windows.Forms.ComboBox();
            this.textOwnerDisplayName = new System.Windows.Forms.TextBox();
            this.buttonSearch = new DalsaVio._Controls.ButtonEx();
            this.textAdministratorDisplayName = new System.Windows.Forms.TextBox();
            this.labelAdministrator = new System.Windows.Forms.Label();
            this.labelOwner = new System.Windows.Forms.Label();
            this.labelDevice = new System.Windows.Forms.Label();
            this.listViewEx1 = new DalsaVio._Controls.ListViewEx();
            this.panel3.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupResults.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).BeginInit();
            this.resultContextMenu.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupFilter.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanelCheckboxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBoxContainer2);
            this.panel3.Controls.Add(this.groupBoxContainer1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(841, 598);
            this.panel3.TabIndex = 1;
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Controls.Add(this.groupResults);
            this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupResults});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 194);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(841, 404);
            this.groupBoxContainer2.TabIndex = 1;
            // 
            // groupResults
            // 
            this.groupResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupResults.Controls.Add(this.panel1);
            this.groupResults.Label = "Devices";
            this.groupResults.Location = new System.Drawing.Point(0, 0);
            this.groupResults.Name = "groupResults";
            this.groupResults.Size = new System.Drawing.Size(841, 404);
            this.groupResults.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.labelWorkerStatus);
            this.panel1.Controls.Add(this.listResults);
            this.panel1.Controls.Add(this.panelToolbar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.panel1.Size = new System.Drawing.Size(841, 404);
            this.panel1.TabIndex = 14;
            // 
            // labelWorkerStatus
            // 
            this.labelWorkerStatus.AutoSize = true;
            this.labelWorkerStatus.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.labelWorkerStatus.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
            this.labelWorkerStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelWorkerStatus.Location = new System.Drawing.Point(1, 79);
            this.labelWorkerStatus.Name = "labelWorkerStatus";
            this.labelWorkerStatus.Size = new System.Drawing.Size(39, 15);
            this.labelWorkerStatus.TabIndex = 15;
            this.labelWorkerStatus.Text = "Status";
            this.labelWorkerStatus.Visible = false;
            // 
            // listResults
            // 
            this.listResults.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listResults.CanBrowseItem = null;
            this.listResults.ClickableHeader = true;
            this.listResults.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.columnDeviceId,
            this.columnOwnerDisplayName,
            this.columnState,
            this.columnDate,
            this.columnAdministratorDisplayName,
            this.columnComment});
            this.listResults.ContextMenuStrip = this.resultContextMenu;
            this.listResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listResults.Location = new System.Drawing.Point(0, 53);
            this.listResults.Module = ((long)(0));
            this.listResults.Name = "listResults";
            this.listResults.Object = null;
            this.listResults.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.listResults.Size = new System.Drawing.Size(841, 351);
            this.listResults.TabIndex = 0;
            this.listResults.TextBoxLimit = 1024;
            this.listResults.SelectedIndexChanged += new System.EventHandler(this.listResults_SelectedIndexChanged);
            this.listResults.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listResults_KeyUp);
            // 
            // columnDeviceId
            // 
            this.columnDeviceId.Text = "Key";
            this.columnDeviceId.VisibleIndex = 0;
            this.columnDeviceId.Width = 200;
            // 
            // columnOwnerDisplayName
            // 
            this.columnOwnerDisplayName.Text = "Owner";
            this.columnOwnerDisplayName.VisibleIndex = 1;
            this.columnOwnerDisplayName.Width = 280;
            // 
            // columnState
            // 
            this.columnState.Text = "State";
            this.columnState.VisibleIndex = 2;
            this.columnState.Width = 80;
            // 
            // columnDate
            // 
            this.columnDate.Text = "Date";
            this.columnDate.VisibleIndex = 3;
            this.columnDate.Width = 120;
            this.columnDate.compareColumns += new DalsaVio._Controls.ListViewColumnCompareEventHandler(this.columnDate_compareColumns);
            // 
            // columnAdministratorDisplayName
            // 
            this.columnAdministratorDisplayName.Text = "Administrator";
            this.columnAdministratorDisplayName.VisibleIndex = 4;
            this.columnAdministratorDisplayName.Width = 300;
            // 
            // columnComment
            // 
            this.columnComment.Text = "Comment";
            this.columnComment.VisibleIndex = 5;
            this.columnComment.Width = 10;
            // 
            // resultContextMenu
            // 
            this.resultContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resultCopy});
            this.resultContextMenu.Name = "resultContextMenu";
            this.resultContextMenu.Size = new System.Drawing.Size(103, 26);
            // 
            // resultCopy
            // 
            this.resultCopy.Name = "resultCopy";
            this.resultCopy.Size = new System.Drawing.Size(102, 22);
            this.resultCopy.Text = "Copy";
            this.resultCopy.Click += new System.EventHandler(this.resultCopy_Click);
            // 
            // panelToolbar
            // 
            this.panelToolbar.Controls.Add(this.toolBar);
            this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolbar.Location = new System.Drawing.Point(0, 28);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(841, 25);
            this.panelToolbar.TabIndex = 14;
            // 
            // toolBar
            // 
            this.toolBar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.buttonNew,
            this.buttonRevoke,
            this.buttonMassPreEnroll});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.OmitBottomBorder = true;
            this.toolBar.Size = new System.Drawing.Size(841, 25);
            this.toolBar.TabIndex = 0;
            // 
            // buttonNew
            // 
            this.buttonNew.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.buttonNew.ImageName = "generic_action_add";
            this.buttonNew.Parent = this.toolBar;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRevoke
            // 
            this.buttonRevoke.Bounds = new System.Drawing.Rectangle(29, 1, 27, 24);
            this.buttonRevoke.ImageName = "generic_action_delete";
            this.buttonRevoke.Parent = this.toolBar;
            this.buttonRevoke.Click += new System.EventHandler(this.buttonRevoke_Click);
            // 
            // buttonMassPreEnroll
            // 
            this.buttonMassPreEnroll.Bounds = new System.Drawing.Rectangle(58, 1, 27, 24);
            this.buttonMassPreEnroll.ImageName = "generic_action_import";
            this.buttonMassPreEnroll.Parent = this.toolBar;
            this.buttonMassPreEnroll.Click += new System.EventHandler(this.buttonMassPreEnroll_Click);
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupFilter);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupFilter});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(841, 194);
            this.groupBoxContainer1.TabIndex = 1;
            // 
            // groupFilter
            // 
            this.groupFilter.Controls.Add(this.panel2);
            this.groupFilter.Label = "Filter";
            this.groupFilter.Location = new System.Drawing.Point(0, 0);
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new System.Drawing.Size(841, 194);
            this.groupFilter.TabIndex = 0;
            this.groupFilter.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Location = new System.Drawing.Point(5, 30);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(23, 6, 0, 0);
            this.panel2.Size = new System.Drawing.Size(727, 157);
            this.panel2.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 467F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 118F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonSelectAdministrator, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonSelectOwner, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonDetectDevice, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanelCheckboxes, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboDeviceId, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textOwnerDisplayName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonSearch, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.textAdministratorDisplayName, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelAdministrator, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelOwner, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDevice, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(23, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(704, 151);
            this.tableLayoutPanel1.TabIndex = 16;
            // 
            // buttonSelectAdministrator
            // 
            this.buttonSelectAdministrator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSelectAdministrator.Location = new System.Drawing.Point(556, 62);
            this.buttonSelectAdministrator.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.buttonSelectAdministrator.Name = "buttonSelectAdministrator";
            this.buttonSelectAdministrator.Size = new System.Drawing.Size(112, 25);
            this.buttonSelectAdministrator.TabIndex = 11;
            this.buttonSelectAdministrator.Text = "Select";
            this.buttonSelectAdministrator.UseVisualStyleBackColor = true;
            this.buttonSelectAdministrator.Click += new System.EventHandler(this.buttonSelectAdministrator_Click);
            // 
            // buttonSelectOwner
            // 
            this.buttonSelectOwner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSelectOwner.Location = new System.Drawing.Point(556, 32);
            this.buttonSelectOwner.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.buttonSelectOwner.Name = "buttonSelectOwner";
            this.buttonSelectOwner.Size = new System.Drawing.Size(112, 25);
            this.buttonSelectOwner.TabIndex = 3;
            this.buttonSelectOwner.Text = "Select";
            this.buttonSelectOwner.UseVisualStyleBackColor = true;
            this.buttonSelectOwner.Click += new System.EventHandler(this.buttonSelectOwner_Click);
            // 
            // buttonDetectDevice
            // 
            this.buttonDetectDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonDetectDevice.Location = new System.Drawing.Point(556, 2);
            this.buttonDetectDevice.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.buttonDetectDevice.Name = "buttonDetectDevice";
            this.buttonDetectDevice.Size = new System.Drawing.Size(112, 25);
            this.buttonDetectDevice.TabIndex = 1;
            this.buttonDetectDevice.Text = "Detect";
            this.buttonDetectDevice.UseVisualStyleBackColor = true;
            this.buttonDetectDevice.Click += new System.EventHandler(this.buttonDetectKey_Click);
            // 
            // flowLayoutPanelCheckboxes
            // 
            this.flowLayoutPanelCheckboxes.Controls.Add(this.checkEnrolled);
            this.flowLayoutPanelCheckboxes.Controls.Add(this.checkPreEnrolled);
            this.flowLayoutPanelCheckboxes.Controls.Add(this.checkRevoked);
            this.flowLayoutPanelCheckboxes.Controls.Add(this.checkHistory);
            this.flowLayoutPanelCheckboxes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelCheckboxes.Location = new System.Drawing.Point(86, 93);
            this.flowLayoutPanelCheckboxes.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.flowLayoutPanelCheckboxes.Name = "flowLayoutPanelCheckboxes";
            this.flowLayoutPanelCheckboxes.Size = new System.Drawing.Size(464, 24);
            this.flowLayoutPanelCheckboxes.TabIndex = 13;
            // 
            // checkEnrolled
            // 
            this.checkEnrolled.AutoSize = true;
            this.checkEnrolled.Location = new System.Drawing.Point(3, 3);
            this.checkEnrolled.Name = "checkEnrolled";
            this.checkEnrolled.Size = new System.Drawing.Size(69, 19);
            this.checkEnrolled.TabIndex = 7;
            this.checkEnrolled.Text = "Enrolled";
            this.checkEnrolled.UseVisualStyleBackColor = true;
            // 
            // checkPreEnrolled
            // 
            this.checkPreEnrolled.AutoSize = true;
            this.checkPreEnrolled.Location = new System.Drawing.Point(78, 3);
            this.checkPreEnrolled.Name = "checkPreEnrolled";
            this.checkPreEnrolled.Size = new System.Drawing.Size(86, 19);
            this.checkPreEnrolled.TabIndex = 7;
            this.checkPreEnrolled.Text = "PreEnrolled";
            this.checkPreEnrolled.UseVisualStyleBackColor = true;
            // 
            // checkRevoked
            // 
            this.checkRevoked.AutoSize = true;
            this.checkRevoked.Location = new System.Drawing.Point(170, 3);
            this.checkRevoked.Name = "checkRevoked";
            this.checkRevoked.Size = new System.Drawing.Size(71, 19);
            this.checkRevoked.TabIndex = 8;
            this.checkRevoked.Text = "Revoked";
            this.checkRevoked.UseVisualStyleBackColor = true;
            // 
            // checkHistory
            // 
            this.checkHistory.AutoSize = true;
            this.checkHistory.Location = new System.Drawing.Point(247, 3);
            this.checkHistory.Name = "checkHistory";
            this.checkHistory.Size = new System.Drawing.Size(64, 19);
            this.checkHistory.TabIndex = 9;
            this.checkHistory.Text = "History";
            this.checkHistory.UseVisualStyleBackColor = true;
            // 
            // comboDeviceId
            // 
            this.comboDeviceId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboDeviceId.FormattingEnabled = true;
            this.comboDeviceId.Location = new System.Drawing.Point(89, 3);
            this.comboDeviceId.Name = "comboDeviceId";
            this.comboDeviceId.Size = new System.Drawing.Size(461, 23);
            this.comboDeviceId.TabIndex = 0;
            // 
            // textOwnerDisplayName
            // 
            this.textOwnerDisplayName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textOwnerDisplayName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textOwnerDisplayName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textOwnerDisplayName.Location = new System.Drawing.Point(89, 33);
            this.textOwnerDisplayName.Name = "textOwnerDisplayName";
            this.textOwnerDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textOwnerDisplayName.TabIndex = 1;
            // 
            // buttonSearch
            // 
            this.buttonSearch.AutoSize = true;
            this.buttonSearch.Location = new System.Drawing.Point(88, 123);
            this.buttonSearch.Margin = new System.Windows.Forms.Padding(2, 3, 3, 3);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(129, 25);
            this.buttonSearch.TabIndex = 4;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // textAdministratorDisplayName
            // 
            this.textAdministratorDisplayName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textAdministratorDisplayName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textAdministratorDisplayName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textAdministratorDisplayName.Location = new System.Drawing.Point(89, 63);
            this.textAdministratorDisplayName.Name = "textAdministratorDisplayName";
            this.textAdministratorDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textAdministratorDisplayName.TabIndex = 10;
            // 
            // labelAdministrator
            // 
            this.labelAdministrator.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAdministrator.AutoSize = true;
            this.labelAdministrator.Location = new System.Drawing.Point(3, 67);
            this.labelAdministrator.Name = "labelAdministrator";
            this.labelAdministrator.Size = new System.Drawing.Size(80, 15);
            this.labelAdministrator.TabIndex = 12;
            this.labelAdministrator.Text = "Administrator";
            // 
            // labelOwner
            // 
            this.labelOwner.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelOwner.AutoSize = true;
            this.labelOwner.Location = new System.Drawing.Point(3, 37);
            this.labelOwner.Name = "labelOwner";
            this.labelOwner.Size = new System.Drawing.Size(42, 15);
            this.labelOwner.TabIndex = 6;
            this.labelOwner.Text = "Owner";
            // 
            // labelDevice
            // 
            this.labelDevice.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDevice.AutoSize = true;
            this.labelDevice.Location = new System.Drawing.Point(3, 7);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(42, 15);
            this.labelDevice.TabIndex = 5;
            this.labelDevice.Text = "Device";
            // 
            // listViewEx1
            // 
            this.listViewEx1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listViewEx1.CanBrowseItem = null;
            this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listViewEx1.Location = new System.Drawing.Point(56, 242);
            this.listViewEx1.Module = ((long)(0));
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Object = null;
            this.listViewEx1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.listViewEx1.Size = new System.Drawing.Size(474, 330);
            this.listViewEx1.TabIndex = 9;
            // 
            // DeviceEnrollmentMainPanel
            // 
            this.Controls.Add(this.panel3);
            this.Name = "DeviceEnrollmentMainPanel";
            this.Size = new System.Drawing.Size(841, 598);
            this.Load += new System.EventHandler(this.DeviceEnrollmentMainPanel_Load);
            this.panel3.ResumeLayout(false);
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupResults.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).EndInit();
            this.resultContextMenu.ResumeLayout(false);
            this.panelToolbar.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupFilter.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanelCheckboxes.ResumeLayout(false);
            this.flowLayoutPanelCheckboxes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DalsaVio._Controls.ButtonEx buttonSelectOwner;
        private System.Windows.Forms.Label labelOwner;
        private DalsaVio._Controls.ButtonEx buttonDetectDevice;
        private System.Windows.Forms.Label labelDevice;
        private DalsaVio._Controls.ButtonEx buttonSearch;
        private DalsaVio._Controls.ListViewEx listViewEx1;
        private System.Windows.Forms.ComboBox comboDeviceId;
        private System.Windows.Forms.Panel panel2;
        private DalsaVio._Controls.PropertyListView listResults;
        private DalsaVio._Controls.ListViewColumnEx columnOwnerDisplayName;
        private DalsaVio._Controls.ListViewColumnEx columnDeviceId;
        private DalsaVio._Controls.ListViewColumnEx columnDate;
        private DalsaVio._Controls.ListViewColumnEx columnAdministratorDisplayName;
        private System.Windows.Forms.Panel panel3;
        private DalsaVio._Controls.ToolBarExButton buttonNew;
        private DalsaVio._Controls.ToolBarExButton buttonRevoke;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupResults;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupFilter;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelToolbar;
        private System.Windows.Forms.TextBox textOwnerDisplayName;
        private System.Windows.Forms.CheckBox checkHistory;
        private System.Windows.Forms.CheckBox checkRevoked;
        private System.Windows.Forms.CheckBox checkEnrolled;
        private System.Windows.Forms.CheckBox checkPreEnrolled;
        private DalsaVio._Controls.ListViewColumnEx columnComment;
        private DalsaVio._Controls.ListViewColumnEx columnState;
        private System.Windows.Forms.Label labelAdministrator;
        private System.Windows.Forms.TextBox textAdministratorDisplayName;
        private DalsaVio._Controls.ButtonEx buttonSelectAdministrator;
        private System.Windows.Forms.Label labelWorkerStatus;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCheckboxes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DalsaVio._Controls.ToolBarExButton buttonMassPreEnroll;
        private System.Windows.Forms.ContextMenuStrip resultContextMenu;
        private System.Windows.Forms.ToolStripMenuItem resultCopy;
        private DalsaVio._Controls.ToolBarEx toolBar;
    }
}
