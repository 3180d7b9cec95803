namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    partial class SearchUser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupResults = new DalsaVio._Controls.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.searchInfoLabel = new System.Windows.Forms.Label();
            this.listResults = new DalsaVio._Controls.PropertyListView();
            this.columnDN = new DalsaVio._Controls.ListViewColumnEx();
            this.columnDisplayName = new DalsaVio._Controls.ListViewColumnEx();
            this.columnMail = new DalsaVio._Controls.ListViewColumnEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupFilter = new DalsaVio._Controls.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelDepartment = new System.Windows.Forms.Label();
            this.textDepartment = new System.Windows.Forms.TextBox();
            this.buttonSearch = new DalsaVio._Controls.ButtonEx();
            this.panel3.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupResults.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).BeginInit();
            this.groupBoxContainer1.SuspendLayout();
            this.groupFilter.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBoxContainer2);
            this.panel3.Controls.Add(this.groupBoxContainer1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(752, 487);
            this.panel3.TabIndex = 2;
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Controls.Add(this.groupResults);
            this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupResults});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 105);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(752, 382);
            this.groupBoxContainer2.TabIndex = 1;
            this.groupBoxContainer2.Text = "groupBoxContainer2";
            // 
            // groupResults
            // 
            this.groupResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupResults.Controls.Add(this.panel1);
            this.groupResults.Label = "Users";
            this.groupResults.Location = new System.Drawing.Point(5, 0);
            this.groupResults.Name = "groupResults";
            this.groupResults.Size = new System.Drawing.Size(742, 377);
            this.groupResults.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.searchInfoLabel);
            this.panel1.Controls.Add(this.listResults);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(2, 30, 2, 2);
            this.panel1.Size = new System.Drawing.Size(742, 377);
            this.panel1.TabIndex = 14;
            // 
            // searchInfoLabel
            // 
            this.searchInfoLabel.AutoSize = true;
            this.searchInfoLabel.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.searchInfoLabel.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
            this.searchInfoLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.searchInfoLabel.Location = new System.Drawing.Point(6, 58);
            this.searchInfoLabel.Name = "searchInfoLabel";
            this.searchInfoLabel.Size = new System.Drawing.Size(38, 15);
            this.searchInfoLabel.TabIndex = 2;
            this.searchInfoLabel.Text = "label1";
            // 
            // listResults
            // 
            this.listResults.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listResults.CanBrowseItem = null;
            this.listResults.ClickableHeader = true;
            this.listResults.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.columnDN,
            this.columnDisplayName,
            this.columnMail});
            this.listResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listResults.Location = new System.Drawing.Point(2, 30);
            this.listResults.Module = ((long)(0));
            this.listResults.MultipleSelection = false;
            this.listResults.Name = "listResults";
            this.listResults.Object = null;
            this.listResults.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.listResults.Size = new System.Drawing.Size(738, 345);
            this.listResults.TabIndex = 0;
            this.listResults.TextBoxLimit = 1024;
            this.listResults.ItemClick += new DalsaVio._Controls.ListClickEventHandler(this.listResults_ItemClick);
            // 
            // columnDN
            // 
            this.columnDN.Text = "Identifier";
            this.columnDN.VisibleIndex = 0;
            this.columnDN.Width = 300;
            // 
            // columnDisplayName
            // 
            this.columnDisplayName.Text = "Name";
            this.columnDisplayName.VisibleIndex = 1;
            this.columnDisplayName.Width = 150;
            // 
            // columnMail
            // 
            this.columnMail.Text = "Mail";
            this.columnMail.VisibleIndex = 2;
            this.columnMail.Width = 279;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupFilter);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupFilter});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(752, 105);
            this.groupBoxContainer1.TabIndex = 1;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupFilter
            // 
            this.groupFilter.Controls.Add(this.panel2);
            this.groupFilter.Label = "Filter";
            this.groupFilter.Location = new System.Drawing.Point(0, 0);
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new System.Drawing.Size(752, 105);
            this.groupFilter.TabIndex = 0;
            this.groupFilter.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textName);
            this.panel2.Controls.Add(this.labelName);
            this.panel2.Controls.Add(this.labelDepartment);
            this.panel2.Controls.Add(this.textDepartment);
            this.panel2.Controls.Add(this.buttonSearch);
            this.panel2.Location = new System.Drawing.Point(5, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(686, 69);
            this.panel2.TabIndex = 0;
            // 
            // textName
            // 
            this.textName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textName.Location = new System.Drawing.Point(117, 9);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(216, 23);
            this.textName.TabIndex = 0;
            this.textName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Enter_KeyDown);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(26, 13);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(39, 15);
            this.labelName.TabIndex = 5;
            this.labelName.Text = "Name";
            // 
            // labelDepartment
            // 
            this.labelDepartment.AutoSize = true;
            this.labelDepartment.Location = new System.Drawing.Point(362, 13);
            this.labelDepartment.Name = "labelDepartment";
            this.labelDepartment.Size = new System.Drawing.Size(70, 15);
            this.labelDepartment.TabIndex = 6;
            this.labelDepartment.Text = "Department";
            // 
            // textDepartment
            // 
            this.textDepartment.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textDepartment.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textDepartment.Location = new System.Drawing.Point(462, 9);
            this.textDepartment.Name = "textDepartment";
            this.textDepartment.Size = new System.Drawing.Size(216, 23);
            this.textDepartment.TabIndex = 1;
            this.textDepartment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Enter_KeyDown);
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new System.Drawing.Point(117, 39);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(87, 27);
            this.buttonSearch.TabIndex = 2;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // SearchUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(752, 487);
            this.Controls.Add(this.panel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchUser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchUser_FormClosing);
            this.Shown += new System.EventHandler(this.SearchUser_Shown);
            this.panel3.ResumeLayout(false);
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupResults.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).EndInit();
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupFilter.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel3;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupResults;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.PropertyListView listResults;
        private DalsaVio._Controls.ListViewColumnEx columnDN;
        private DalsaVio._Controls.ListViewColumnEx columnMail;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupFilter;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Label labelDepartment;
        private System.Windows.Forms.TextBox textDepartment;
        private DalsaVio._Controls.ButtonEx buttonSearch;
        private DalsaVio._Controls.ListViewColumnEx columnDisplayName;
        private System.Windows.Forms.Label searchInfoLabel;
    }
}
