namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel
{
   partial class RemovableDeviceMainPanel
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.RemovableDeviceGroupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
         this.RemovableDeviceGroupBox = new DalsaVio._Controls.GroupBox();
         this._GpoGroupsTreeview = new DalsaVio._Controls.TreeViewEx();
         this._CategoriesImageList = new System.Windows.Forms.ImageList(this.components);
         this.TreeviewDetailsSplittter = new DalsaVio._Controls.SplitterEx();
         this.RemovableDeviceConfigurationPanel = new System.Windows.Forms.Panel();
         this.generalSettingPanel = new GeneralSettingPanel();
         this.groupEditPanel = new RemovableMediaGroupEditPanel();
         this.contextMenuGroup = new System.Windows.Forms.ContextMenu();
         this.menuItemAddGroup = new System.Windows.Forms.MenuItem();
         this.menuItemPasteAllGroups = new System.Windows.Forms.MenuItem();
         this.menuItem1 = new System.Windows.Forms.MenuItem();
         this.menuItemRemoveAllGroups = new System.Windows.Forms.MenuItem();
         this.contextMenuSingleGroup = new System.Windows.Forms.ContextMenu();
         this.menuItemCopy = new System.Windows.Forms.MenuItem();
         this.menuItemEnable = new System.Windows.Forms.MenuItem();
         this.menuItemDisable = new System.Windows.Forms.MenuItem();
         this.menuItemRenameGroup = new System.Windows.Forms.MenuItem();
         this.menuItem2 = new System.Windows.Forms.MenuItem();
         this.menuItemDeleteGroup = new System.Windows.Forms.MenuItem();
         this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
         this.RemovableDeviceGroupBoxContainer.SuspendLayout();
         this.RemovableDeviceGroupBox.SuspendLayout();
         this.RemovableDeviceConfigurationPanel.SuspendLayout();
         this.skControlBorder1.SuspendLayout();
         this.SuspendLayout();
         // 
         // RemovableDeviceGroupBoxContainer
         // 
         this.RemovableDeviceGroupBoxContainer.Controls.Add(this.RemovableDeviceGroupBox);
         this.RemovableDeviceGroupBoxContainer.Dock = System.Windows.Forms.DockStyle.Left;
         this.RemovableDeviceGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.RemovableDeviceGroupBox});
         this.RemovableDeviceGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
         this.RemovableDeviceGroupBoxContainer.Name = "RemovableDeviceGroupBoxContainer";
         this.RemovableDeviceGroupBoxContainer.Size = new System.Drawing.Size(222, 579);
         this.RemovableDeviceGroupBoxContainer.TabIndex = 0;
         // 
         // RemovableDeviceGroupBox
         // 
         this.RemovableDeviceGroupBox.Controls.Add(this.skControlBorder1);
         this.RemovableDeviceGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
         this.RemovableDeviceGroupBox.Image = DalsaVio._Resources.Shared.device_control;
         this.RemovableDeviceGroupBox.Label = "RemovableDevice";
         this.RemovableDeviceGroupBox.Location = new System.Drawing.Point(0, 0);
         this.RemovableDeviceGroupBox.Name = "RemovableDeviceGroupBox";
         this.RemovableDeviceGroupBox.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
         this.RemovableDeviceGroupBox.Size = new System.Drawing.Size(222, 579);
         this.RemovableDeviceGroupBox.TabIndex = 1;
         // 
         // _GpoGroupsTreeview
         // 
         this._GpoGroupsTreeview.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this._GpoGroupsTreeview.CustomNodeEditLabelEnabled = false;
         this._GpoGroupsTreeview.Dock = System.Windows.Forms.DockStyle.Fill;
         this._GpoGroupsTreeview.HideSelection = false;
         this._GpoGroupsTreeview.ImageIndex = 0;
         this._GpoGroupsTreeview.ImageList = this._CategoriesImageList;
         this._GpoGroupsTreeview.ItemHeight = 18;
         this._GpoGroupsTreeview.LabelEdit = true;
         this._GpoGroupsTreeview.Location = new System.Drawing.Point(1, 1);
         this._GpoGroupsTreeview.Name = "_GpoGroupsTreeview";
         this._GpoGroupsTreeview.PathSeparator = " / ";
         this._GpoGroupsTreeview.SelectedImageIndex = 0;
         this._GpoGroupsTreeview.ShowLines = false;
         this._GpoGroupsTreeview.ShowNodeToolTips = true;
         this._GpoGroupsTreeview.Size = new System.Drawing.Size(220, 549);
         this._GpoGroupsTreeview.TabIndex = 0;
         this._GpoGroupsTreeview.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.GpoGroupsTreeview_BeforeLabelEdit);
         this._GpoGroupsTreeview.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.DeviceSettingCategoriesTreeview_AfterLabelEdit);
         this._GpoGroupsTreeview.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.DeviceSettingCategoriesTreeview_BeforeSelect);
         this._GpoGroupsTreeview.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.DeviceSettingCategoriesTreeview_AfterSelect);
         this._GpoGroupsTreeview.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.DeviceSettingCategoriesTreeview_NodeMouseClick);
         this._GpoGroupsTreeview.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GpoGroupsTreeview_KeyDown);
         // 
         // _CategoriesImageList
         // 
         this._CategoriesImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
         this._CategoriesImageList.ImageSize = new System.Drawing.Size(16, 16);
         this._CategoriesImageList.TransparentColor = System.Drawing.Color.Transparent;
         // 
         // TreeviewDetailsSplittter
         // 
         this.TreeviewDetailsSplittter.Location = new System.Drawing.Point(222, 0);
         this.TreeviewDetailsSplittter.MinExtra = 0;
         this.TreeviewDetailsSplittter.MinSize = 0;
         this.TreeviewDetailsSplittter.Name = "TreeviewDetailsSplittter";
         this.TreeviewDetailsSplittter.Size = new System.Drawing.Size(5, 579);
         this.TreeviewDetailsSplittter.TabIndex = 1;
         this.TreeviewDetailsSplittter.TabStop = false;
         // 
         // RemovableDeviceConfigurationPanel
         // 
         this.RemovableDeviceConfigurationPanel.Controls.Add(this.generalSettingPanel);
         this.RemovableDeviceConfigurationPanel.Controls.Add(this.groupEditPanel);
         this.RemovableDeviceConfigurationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.RemovableDeviceConfigurationPanel.Location = new System.Drawing.Point(227, 0);
         this.RemovableDeviceConfigurationPanel.Name = "RemovableDeviceConfigurationPanel";
         this.RemovableDeviceConfigurationPanel.Size = new System.Drawing.Size(649, 579);
         this.RemovableDeviceConfigurationPanel.TabIndex = 2;
         // 
         // generalSettingPanel
         // 
         this.generalSettingPanel.BackColor = System.Drawing.Color.Transparent;
         this.generalSettingPanel.CanBrowseItem = null;
         this.generalSettingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.generalSettingPanel.Location = new System.Drawing.Point(0, 0);
         this.generalSettingPanel.Module = -1L;
         this.generalSettingPanel.Name = "generalSettingPanel";
         this.generalSettingPanel.Size = new System.Drawing.Size(649, 579);
         this.generalSettingPanel.TabIndex = 1;
         // 
         // groupEditPanel
         // 
         this.groupEditPanel.BackColor = System.Drawing.Color.Transparent;
         this.groupEditPanel.CanBrowseItem = null;
         this.groupEditPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.groupEditPanel.Location = new System.Drawing.Point(0, 0);
         this.groupEditPanel.Module = 0L;
         this.groupEditPanel.Name = "groupEditPanel";
         this.groupEditPanel.Size = new System.Drawing.Size(649, 579);
         this.groupEditPanel.TabIndex = 0;
         // 
         // contextMenuGroup
         // 
         this.contextMenuGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddGroup,
            this.menuItemPasteAllGroups,
            this.menuItem1,
            this.menuItemRemoveAllGroups});
         this.contextMenuGroup.Popup += new System.EventHandler(this.ContextMenuGroup_Popup);
         // 
         // menuItemAddGroup
         // 
         this.menuItemAddGroup.Index = 0;
         this.menuItemAddGroup.Text = "Add Group";
         this.menuItemAddGroup.Click += new System.EventHandler(this.MenuItemAddGroup_Click);
         // 
         // menuItemPasteAllGroups
         // 
         this.menuItemPasteAllGroups.Index = 1;
         this.menuItemPasteAllGroups.Text = "Paste Group";
         this.menuItemPasteAllGroups.Click += new System.EventHandler(this.MenuItemPasteAllGroups_Click);
         // 
         // menuItem1
         // 
         this.menuItem1.Index = 2;
         this.menuItem1.Text = "-";
         // 
         // menuItemRemoveAllGroups
         // 
         this.menuItemRemoveAllGroups.Index = 3;
         this.menuItemRemoveAllGroups.Text = "Delete Group";
         this.menuItemRemoveAllGroups.Click += new System.EventHandler(this.MenuItemRemoveAllGroups_Click);
         // 
         // contextMenuSingleGroup
         // 
         this.contextMenuSingleGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy,
            this.menuItemEnable,
            this.menuItemDisable,
            this.menuItemRenameGroup,
            this.menuItem2,
            this.menuItemDeleteGroup});
         this.contextMenuSingleGroup.Popup += new System.EventHandler(this.ContextMenuSingleGroup_Popup);
         // 
         // menuItemCopy
         // 
         this.menuItemCopy.Index = 0;
         this.menuItemCopy.Text = "Copy Group";
         this.menuItemCopy.Click += new System.EventHandler(this.MenuItemCopy_Click);
         // 
         // menuItemEnable
         // 
         this.menuItemEnable.Index = 1;
         this.menuItemEnable.Text = "Enable";
         this.menuItemEnable.Click += new System.EventHandler(this.MenuItemEnable_Click);
         // 
         // menuItemDisable
         // 
         this.menuItemDisable.Index = 2;
         this.menuItemDisable.Text = "Disable";
         this.menuItemDisable.Visible = false;
         this.menuItemDisable.Click += new System.EventHandler(this.MenuItemDisable_Click);
         // 
         // menuItemRenameGroup
         // 
         this.menuItemRenameGroup.Index = 3;
         this.menuItemRenameGroup.Text = "Rename Group";
         this.menuItemRenameGroup.Click += new System.EventHandler(this.MenuItemRenameGroup_Click);
         // 
         // menuItem2
         // 
         this.menuItem2.Index = 4;
         this.menuItem2.Text = "-";
         // 
         // menuItemDeleteGroup
         // 
         this.menuItemDeleteGroup.Index = 5;
         this.menuItemDeleteGroup.Text = "Delete Group";
         this.menuItemDeleteGroup.Click += new System.EventHandler(this.MenuItemDeleteGroup_Click);
         // 
         // skControlBorder1
         // 
         this.skControlBorder1.Controls.Add(this._GpoGroupsTreeview);
         this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.skControlBorder1.Location = new System.Drawing.Point(0, 28);
         this.skControlBorder1.Name = "skControlBorder1";
         this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
         this.skControlBorder1.Size = new System.Drawing.Size(222, 551);
         this.skControlBorder1.TabIndex = 1;
         // 
         // RemovableDeviceMainPanel
         // 
         this.Controls.Add(this.RemovableDeviceConfigurationPanel);
         this.Controls.Add(this.TreeviewDetailsSplittter);
         this.Controls.Add(this.RemovableDeviceGroupBoxContainer);
         this.Name = "RemovableDeviceMainPanel";
         this.Size = new System.Drawing.Size(876, 579);
         this.RemovableDeviceGroupBoxContainer.ResumeLayout(false);
         this.RemovableDeviceGroupBox.ResumeLayout(false);
         this.RemovableDeviceConfigurationPanel.ResumeLayout(false);
         this.skControlBorder1.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion

      private DalsaVio._Controls.GroupBoxContainer RemovableDeviceGroupBoxContainer;
      private DalsaVio._Controls.GroupBox RemovableDeviceGroupBox;
      private DalsaVio._Controls.SplitterEx TreeviewDetailsSplittter;
      private System.Windows.Forms.Panel RemovableDeviceConfigurationPanel;
      private DalsaVio._Controls.TreeViewEx _GpoGroupsTreeview;
      private RemovableMediaGroupEditPanel groupEditPanel;
      private GeneralSettingPanel generalSettingPanel;
      private System.Windows.Forms.ImageList _CategoriesImageList;
      private System.Windows.Forms.ContextMenu contextMenuGroup;
      private System.Windows.Forms.MenuItem menuItemAddGroup;
      private System.Windows.Forms.MenuItem menuItemPasteAllGroups;
      private System.Windows.Forms.MenuItem menuItem1;
      private System.Windows.Forms.MenuItem menuItemRemoveAllGroups;
      private System.Windows.Forms.ContextMenu contextMenuSingleGroup;
      private System.Windows.Forms.MenuItem menuItemRenameGroup;
      private System.Windows.Forms.MenuItem menuItem2;
      private System.Windows.Forms.MenuItem menuItemDeleteGroup;
      private System.Windows.Forms.MenuItem menuItemEnable;
      private System.Windows.Forms.MenuItem menuItemDisable;
      private System.Windows.Forms.MenuItem menuItemCopy;
      private DalsaVio._Controls.SKControlBorder skControlBorder1;
   }
}
