namespace DalsaVio.VelraBex.Types.CipherConfiguration.Editors
{
    #pragma warning disable 1591


	partial class CipherRuleEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components = null;
        private global::DalsaVio._Controls.GroupBoxContainer groupBoxContainer_Global;
        private global::System.Windows.Forms.Panel panel_list;
        private global::DalsaVio._Controls.GroupBox groupBox_Global;
        private global::DalsaVio._Controls.PropertyListView propertyListView_rules;
        private global::System.Windows.Forms.Panel panel_toolBar;
        private global::DalsaVio._Controls.TextBoxSearch textBoxSearch;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonFillUp;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonUp;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonDown;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonFillDown;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
        private global::DalsaVio._Controls.ToolBarEx toolBar;
        private global::System.Windows.Forms.Panel panel_buttons;
        private global::DalsaVio._Controls.ButtonEx button_ok;
        private global::DalsaVio._Controls.ButtonEx button_cancel;
        private global::DalsaVio._Controls.ListViewColumnEx listViewColumnExValue;
        private global::DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private global::DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private global::DalsaVio._Controls.ListViewColumnEx listViewColumnExMod;
        private global::System.Windows.Forms.ContextMenu contextMenuRemove;
        private global::System.Windows.Forms.MenuItem menuItemRemoveSelected;
        private global::System.Windows.Forms.MenuItem menuItemRemoveAll;
        private global::DalsaVio._Controls.ToolBarExButton toolBarExButtonSave;
        private global::System.Windows.Forms.ContextMenu contextMenuSave;
        private global::System.Windows.Forms.MenuItem menuItemSaveSelected;
        private global::System.Windows.Forms.MenuItem menuItemSaveAll;
        private global::System.Windows.Forms.ContextMenu contextMenuAdd;
        private global::System.Windows.Forms.MenuItem menuItemAdd;
        private global::System.Windows.Forms.MenuItem menuItemAddFile;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.ListViewColumnEx.set_Text(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MenuItem.set_Text(System.String)")]
        private void InitializeComponent()
		{
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.contextMenuRemove = new System.Windows.Forms.ContextMenu();
            this.menuItemRemoveSelected = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
            this.contextMenuSave = new System.Windows.Forms.ContextMenu();
            this.menuItemSaveSelected = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
            this.panel_buttons = new System.Windows.Forms.Panel();
            this.button_cancel = new DalsaVio._Controls.ButtonEx();
            this.button_ok = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer_Global = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox_Global = new DalsaVio._Controls.GroupBox();
            this.panel_list = new System.Windows.Forms.Panel();
            this.propertyListView_rules = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExValue = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExMod = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.panel_toolBar = new System.Windows.Forms.Panel();
            this.textBoxSearch = new DalsaVio._Controls.TextBoxSearch();
            this.toolBar = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.panel_buttons.SuspendLayout();
            this.groupBoxContainer_Global.SuspendLayout();
            this.groupBox_Global.SuspendLayout();
            this.panel_list.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView_rules)).BeginInit();
            this.panel_toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemAddFile});
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            this.menuItemAdd.Text = "#Add";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Index = 1;
            this.menuItemAddFile.Text = "#Import";
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // contextMenuRemove
            // 
            this.contextMenuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRemoveSelected,
            this.menuItemRemoveAll});
            // 
            // menuItemRemoveSelected
            // 
            this.menuItemRemoveSelected.Enabled = false;
            this.menuItemRemoveSelected.Index = 0;
            this.menuItemRemoveSelected.Text = "#Remove selected";
            this.menuItemRemoveSelected.Click += new System.EventHandler(this.menuItemRemoveSelected_Click);
            // 
            // menuItemRemoveAll
            // 
            this.menuItemRemoveAll.Index = 1;
            this.menuItemRemoveAll.Text = "#Remove all";
            this.menuItemRemoveAll.Click += new System.EventHandler(this.menuItemRemoveAll_Click);
            // 
            // contextMenuSave
            // 
            this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSaveSelected,
            this.menuItemSaveAll});
            // 
            // menuItemSaveSelected
            // 
            this.menuItemSaveSelected.Enabled = false;
            this.menuItemSaveSelected.Index = 0;
            this.menuItemSaveSelected.Text = "#Save selected";
            this.menuItemSaveSelected.Click += new System.EventHandler(this.menuItemSaveSelected_Click);
            // 
            // menuItemSaveAll
            // 
            this.menuItemSaveAll.Index = 1;
            this.menuItemSaveAll.Text = "#Save all";
            this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
            // 
            // panel_buttons
            // 
            this.panel_buttons.Controls.Add(this.button_cancel);
            this.panel_buttons.Controls.Add(this.button_ok);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.Location = new System.Drawing.Point(0, 383);
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Size = new System.Drawing.Size(651, 45);
            this.panel_buttons.TabIndex = 2;
            // 
            // button_cancel
            // 
            this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(557, 6);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(87, 27);
            this.button_cancel.TabIndex = 1;
            this.button_cancel.Text = "#Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // button_ok
            // 
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(462, 6);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(87, 27);
            this.button_ok.TabIndex = 0;
            this.button_ok.Text = "#OK";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // groupBoxContainer_Global
            // 
            this.groupBoxContainer_Global.Controls.Add(this.groupBox_Global);
            this.groupBoxContainer_Global.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer_Global.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer_Global.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox_Global});
            this.groupBoxContainer_Global.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer_Global.Name = "groupBoxContainer_Global";
            this.groupBoxContainer_Global.Size = new System.Drawing.Size(651, 383);
            this.groupBoxContainer_Global.TabIndex = 0;
            // 
            // groupBox_Global
            // 
            this.groupBox_Global.Control = this.panel_list;
            this.groupBox_Global.Controls.Add(this.panel_list);
            this.groupBox_Global.Label = "#Cipher rules";
            this.groupBox_Global.Location = new System.Drawing.Point(0, 0);
            this.groupBox_Global.Name = "groupBox_Global";
            this.groupBox_Global.Size = new System.Drawing.Size(651, 383);
            this.groupBox_Global.TabIndex = 2;
            // 
            // panel_list
            // 
            this.panel_list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_list.Controls.Add(this.propertyListView_rules);
            this.panel_list.Controls.Add(this.panel_toolBar);
            this.panel_list.Location = new System.Drawing.Point(3, 29);
            this.panel_list.Name = "panel_list";
            this.panel_list.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel_list.Size = new System.Drawing.Size(644, 352);
            this.panel_list.TabIndex = 0;
            // 
            // propertyListView_rules
            // 
            this.propertyListView_rules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyListView_rules.BackColor = global::DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyListView_rules.CanBrowseItem = null;
            this.propertyListView_rules.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExState,
            this.listViewColumnExValue,
            this.listViewColumnExMod,
            this.listViewColumnExDescription});
            this.propertyListView_rules.Location = new System.Drawing.Point(3, 28);
            this.propertyListView_rules.Module = ((long)(0));
            this.propertyListView_rules.Name = "propertyListView_rules";
            this.propertyListView_rules.Object = null;
            this.propertyListView_rules.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.propertyListView_rules.Size = new System.Drawing.Size(638, 322);
            this.propertyListView_rules.TabIndex = 0;
            this.propertyListView_rules.TextBoxLimit = 1024;
            this.propertyListView_rules.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListView_rules_ValueChanging);
            this.propertyListView_rules.SelectedIndexChanged += new System.EventHandler(this.propertyListView_rules_SelectedIndexChanged);
            this.propertyListView_rules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView_rules_KeyDown);
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.ImageName = "generic_notification_enabled";
            this.listViewColumnExState.Text = "#State";
            this.listViewColumnExState.VisibleIndex = 0;
            this.listViewColumnExState.Width = 22;
            // 
            // listViewColumnExValue
            // 
            this.listViewColumnExValue.ImageName = "policy_settings_encryption_settings";
            this.listViewColumnExValue.Text = "#Value";
            this.listViewColumnExValue.VisibleIndex = 1;
            this.listViewColumnExValue.Width = 150;
            // 
            // listViewColumnExMod
            // 
            this.listViewColumnExMod.ImageName = "policy_settings_encryption_policy";
            this.listViewColumnExMod.Text = "#Key Type";
            this.listViewColumnExMod.VisibleIndex = 2;
            this.listViewColumnExMod.Width = 100;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.ImageName = "generic_notification_comment";
            this.listViewColumnExDescription.Text = "#Description";
            this.listViewColumnExDescription.VisibleIndex = 3;
            this.listViewColumnExDescription.Width = 347;
            // 
            // panel_toolBar
            // 
            this.panel_toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_toolBar.Controls.Add(this.textBoxSearch);
            this.panel_toolBar.Controls.Add(this.toolBar);
            this.panel_toolBar.Location = new System.Drawing.Point(3, 0);
            this.panel_toolBar.Name = "panel_toolBar";
            this.panel_toolBar.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panel_toolBar.Size = new System.Drawing.Size(638, 31);
            this.panel_toolBar.TabIndex = 1;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.Location = new System.Drawing.Point(430, 5);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.textBoxSearch.Size = new System.Drawing.Size(206, 22);
            this.textBoxSearch.TabIndex = 3;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // toolBar
            // 
            this.toolBar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonSave,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUp,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.Location = new System.Drawing.Point(0, 3);
            this.toolBar.Name = "toolBar";
            this.toolBar.OmitBottomBorder = true;
            this.toolBar.Size = new System.Drawing.Size(638, 25);
            this.toolBar.TabIndex = 1;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
            this.toolBarExButtonAdd.ImageName = "generic_action_add";
            this.toolBarExButtonAdd.Parent = this.toolBar;
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(41, 1, 27, 24);
            this.toolBarExButtonRemove.ContextMenu = this.contextMenuRemove;
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBar;
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(82, 1, 27, 24);
            this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
            this.toolBarExButtonSave.ImageName = "generic_action_export";
            this.toolBarExButtonSave.Parent = this.toolBar;
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(123, 1, 27, 24);
            this.toolBarExButtonFillUp.ImageName = "generic_navigation_arrow_beginning";
            this.toolBarExButtonFillUp.Parent = this.toolBar;
            this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(152, 1, 27, 24);
            this.toolBarExButtonUp.ImageName = "generic_navigation_arrow_up";
            this.toolBarExButtonUp.Parent = this.toolBar;
            this.toolBarExButtonUp.Click += new System.EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(181, 1, 27, 24);
            this.toolBarExButtonDown.ImageName = "generic_navigation_arrow_down";
            this.toolBarExButtonDown.Parent = this.toolBar;
            this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(210, 1, 27, 24);
            this.toolBarExButtonFillDown.ImageName = "generic_navigation_arrow_end";
            this.toolBarExButtonFillDown.Parent = this.toolBar;
            this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // CipherRuleEditor
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(651, 428);
            this.Controls.Add(this.groupBoxContainer_Global);
            this.Controls.Add(this.panel_buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(581, 340);
            this.Name = "CipherRuleEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panel_buttons.ResumeLayout(false);
            this.groupBoxContainer_Global.ResumeLayout(false);
            this.groupBox_Global.ResumeLayout(false);
            this.panel_list.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView_rules)).EndInit();
            this.panel_toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

		}
    }
	#pragma warning restore 1591
}
