using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Groups {
    partial class GroupsPanel {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DalsaVio._Controls.GroupBoxContainer AssignedGroupboxContainer;
        private DalsaVio._Controls.GroupBox ChildGroupGroupbox;

        private SplitterEx splitterEx1;
        private DalsaVio._Controls.GroupBoxContainer availableServerGroupBoxContainer;
        private DalsaVio._Controls.GroupBox ParentGroupsGroupBox;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx1;
        private ListView ParentsListView;
        private ColumnHeader columnHeader1;
        private ImageList ParentsImageList;
        private ListView ChildListView;
        private ColumnHeader columnHeader2;
        private Label _labelParentsUnavailable;
        private Label _labelChildUnavailable;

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
            this.components = new System.ComponentModel.Container();
            this.AssignedGroupboxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.ChildGroupGroupbox = new DalsaVio._Controls.GroupBox();
            this._labelChildUnavailable = new System.Windows.Forms.Label();
            this.ChildListView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ParentsImageList = new System.Windows.Forms.ImageList(this.components);
            this.splitterEx1 = new DalsaVio._Controls.SplitterEx();
            this.availableServerGroupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.ParentGroupsGroupBox = new DalsaVio._Controls.GroupBox();
            this._labelParentsUnavailable = new System.Windows.Forms.Label();
            this.ParentsListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            this.AssignedGroupboxContainer.SuspendLayout();
            this.ChildGroupGroupbox.SuspendLayout();
            this.availableServerGroupBoxContainer.SuspendLayout();
            this.ParentGroupsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // AssignedGroupboxContainer
            // 
            this.AssignedGroupboxContainer.Controls.Add(this.ChildGroupGroupbox);
            this.AssignedGroupboxContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AssignedGroupboxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.ChildGroupGroupbox});
            this.AssignedGroupboxContainer.Location = new System.Drawing.Point(0, 341);
            this.AssignedGroupboxContainer.Name = "AssignedGroupboxContainer";
            this.AssignedGroupboxContainer.Size = new System.Drawing.Size(657, 117);
            this.AssignedGroupboxContainer.TabIndex = 4;
            this.AssignedGroupboxContainer.Text = "groupBoxContainer1";
            // 
            // ChildGroupGroupbox
            // 
            this.ChildGroupGroupbox.Controls.Add(this._labelChildUnavailable);
            this.ChildGroupGroupbox.Controls.Add(this.ChildListView);
            this.ChildGroupGroupbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChildGroupGroupbox.Image = global::DalsaVio._Resources.Shared.generic_network_ad_container;
            this.ChildGroupGroupbox.Label = "__g_child_groups__";
            this.ChildGroupGroupbox.Location = new System.Drawing.Point(0, 0);
            this.ChildGroupGroupbox.Name = "ChildGroupGroupbox";
            this.ChildGroupGroupbox.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.ChildGroupGroupbox.Size = new System.Drawing.Size(657, 117);
            this.ChildGroupGroupbox.TabIndex = 1;
            // 
            // _labelChildUnavailable
            // 
            this._labelChildUnavailable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._labelChildUnavailable.AutoEllipsis = true;
            this._labelChildUnavailable.ForeColor = Colors.GrayText;
            this._labelChildUnavailable.Location = new System.Drawing.Point(6, 33);
            this._labelChildUnavailable.Margin = new System.Windows.Forms.Padding(3, 0, 3, 58);
            this._labelChildUnavailable.Name = "_labelChildUnavailable";
            this._labelChildUnavailable.Size = new System.Drawing.Size(529, 28);
            this._labelChildUnavailable.TabIndex = 1;
            this._labelChildUnavailable.Text = "label1";
            // 
            // ChildListView
            // 
            this.ChildListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.ChildListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChildListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ChildListView.Location = new System.Drawing.Point(0, 28);
            this.ChildListView.MultiSelect = false;
            this.ChildListView.Name = "ChildListView";
            this.ChildListView.Size = new System.Drawing.Size(657, 89);
            this.ChildListView.SmallImageList = this.ParentsImageList;
            this.ChildListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ChildListView.TabIndex = 0;
            this.ChildListView.UseCompatibleStateImageBehavior = false;
            this.ChildListView.View = System.Windows.Forms.View.Details;
            this.ChildListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ChildListView_MouseDoubleClick);
            // 
            // ParentsImageList
            // 
            this.ParentsImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ParentsImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ParentsImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitterEx1
            // 
            this.splitterEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterEx1.Location = new System.Drawing.Point(0, 329);
            this.splitterEx1.MinExtra = 0;
            this.splitterEx1.MinSize = 0;
            this.splitterEx1.Name = "splitterEx1";
            this.splitterEx1.Size = new System.Drawing.Size(657, 12);
            this.splitterEx1.TabIndex = 5;
            this.splitterEx1.TabStop = false;
            // 
            // availableServerGroupBoxContainer
            // 
            this.availableServerGroupBoxContainer.Controls.Add(this.ParentGroupsGroupBox);
            this.availableServerGroupBoxContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.availableServerGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.ParentGroupsGroupBox});
            this.availableServerGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.availableServerGroupBoxContainer.Name = "availableServerGroupBoxContainer";
            this.availableServerGroupBoxContainer.Size = new System.Drawing.Size(657, 329);
            this.availableServerGroupBoxContainer.TabIndex = 2;
            this.availableServerGroupBoxContainer.Text = "groupBoxContainer1";
            // 
            // ParentGroupsGroupBox
            // 
            this.ParentGroupsGroupBox.Controls.Add(this._labelParentsUnavailable);
            this.ParentGroupsGroupBox.Controls.Add(this.ParentsListView);
            this.ParentGroupsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParentGroupsGroupBox.Image = global::DalsaVio._Resources.Shared.generic_network_ad_container;
            this.ParentGroupsGroupBox.Label = "__g_parent_groups__";
            this.ParentGroupsGroupBox.Location = new System.Drawing.Point(0, 0);
            this.ParentGroupsGroupBox.Name = "ParentGroupsGroupBox";
            this.ParentGroupsGroupBox.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.ParentGroupsGroupBox.Size = new System.Drawing.Size(657, 329);
            this.ParentGroupsGroupBox.TabIndex = 1;
            // 
            // _labelParentsUnavailable
            // 
            this._labelParentsUnavailable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._labelParentsUnavailable.AutoEllipsis = true;
            this._labelParentsUnavailable.ForeColor = Colors.GrayText;
            this._labelParentsUnavailable.Location = new System.Drawing.Point(6, 33);
            this._labelParentsUnavailable.Name = "_labelParentsUnavailable";
            this._labelParentsUnavailable.Size = new System.Drawing.Size(530, 23);
            this._labelParentsUnavailable.TabIndex = 1;
            this._labelParentsUnavailable.Text = "label1";
            // 
            // ParentsListView
            // 
            this.ParentsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.ParentsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParentsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ParentsListView.Location = new System.Drawing.Point(0, 28);
            this.ParentsListView.MultiSelect = false;
            this.ParentsListView.Name = "ParentsListView";
            this.ParentsListView.Size = new System.Drawing.Size(657, 301);
            this.ParentsListView.SmallImageList = this.ParentsImageList;
            this.ParentsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ParentsListView.TabIndex = 0;
            this.ParentsListView.UseCompatibleStateImageBehavior = false;
            this.ParentsListView.View = System.Windows.Forms.View.Details;
            this.ParentsListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ParentsListView_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 559;
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Parent = null;
            this.listViewColumnEx1.VisibleIndex = 0;
            this.listViewColumnEx1.Width = 100;
            // 
            // GroupsPanel
            // 
            this.BackColor = Colors.Window;
            this.Controls.Add(this.AssignedGroupboxContainer);
            this.Controls.Add(this.splitterEx1);
            this.Controls.Add(this.availableServerGroupBoxContainer);
            this.Name = "GroupsPanel";
            this.Size = new System.Drawing.Size(657, 458);
            this.AssignedGroupboxContainer.ResumeLayout(false);
            this.ChildGroupGroupbox.ResumeLayout(false);
            this.availableServerGroupBoxContainer.ResumeLayout(false);
            this.ParentGroupsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
