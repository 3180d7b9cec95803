using DalsaVio;
using DalsaVio._Controls;
using System.Drawing.Design;
using DalsaVio.ComponentModel;
using System;
using DalsaVio._Utils;
using System.Collections.Generic;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.VelraBexServersManager
{
    partial class VelraBexServersPanel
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.serversDataGridView = new DalsaVio._Controls.SKDataGridView();
            this.ColumnDbState = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIpConsoleSync = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIpAgentSync = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnGpo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnDirectory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_LastSyncDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Status = new System.Windows.Forms.DataGridViewImageColumn();
            this.buttonsLowerPanel = new System.Windows.Forms.Panel();
            this.gotoGpoButton = new DalsaVio._Controls.ButtonEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbMain = new DalsaVio._Controls.GroupBoxContainer();
            this.gbServerList = new DalsaVio._Controls.GroupBox();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.gbServerTargetsList = new DalsaVio._Controls.GroupBox();
            this.lbLoadingTargetList = new System.Windows.Forms.Label();
            this.lvTargetList = new DalsaVio._Controls.ListViewEx();
            this.lvcTarget = new DalsaVio._Controls.ListViewColumnEx();
            this.toolBarExLinks = new DalsaVio._Controls.ToolBarEx();
            this.toolbarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCheckout = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCheckin = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUndo = new DalsaVio._Controls.ToolBarExButton();
            this.DbStateImageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.serversDataGridView)).BeginInit();
            this.buttonsLowerPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbMain.SuspendLayout();
            this.gbServerList.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            this.gbServerTargetsList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvTargetList)).BeginInit();
            this.SuspendLayout();
            // 
            // serversDataGridView
            // 
            this.serversDataGridView.AllowDrop = true;
            this.serversDataGridView.AllowUserToAddRows = false;
            this.serversDataGridView.AllowUserToDeleteRows = false;
            this.serversDataGridView.AllowUserToResizeRows = false;
            this.serversDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.serversDataGridView.BackgroundColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.serversDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.serversDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = DalsaVio._Controls.Drawing.Colors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = DalsaVio._Controls.Drawing.Colors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = DalsaVio._Controls.Drawing.Colors.ListView_SelectionBack;
            dataGridViewCellStyle1.SelectionForeColor = DalsaVio._Controls.Drawing.Colors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.serversDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.serversDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.serversDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnDbState,
            this.ColumnName,
            this.ColumnIpConsoleSync,
            this.ColumnIpAgentSync,
            this.ColumnGpo,
            this.ColumnDirectory,
            this.Column_LastSyncDate,
            this.Column_Status});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle2.ForeColor = DalsaVio._Controls.Drawing.Colors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = DalsaVio._Controls.Drawing.Colors.ListView_SelectionBack;
            dataGridViewCellStyle2.SelectionForeColor = DalsaVio._Controls.Drawing.Colors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.serversDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.serversDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.serversDataGridView.Location = new System.Drawing.Point(1, 1);
            this.serversDataGridView.Name = "serversDataGridView";
            this.serversDataGridView.RowHeadersVisible = false;
            this.serversDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.serversDataGridView.Size = new System.Drawing.Size(643, 132);
            this.serversDataGridView.TabIndex = 0;
            this.serversDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.externalServersDataGridView_CellMouseDoubleClick);
            this.serversDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.externalServersDataGridView_CellValueChanged);
            this.serversDataGridView.SelectionChanged += new System.EventHandler(this.externalServersDataGridView_SelectionChanged);
            this.serversDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.externalServersDataGridView_KeyDown);
            // 
            // ColumnDbState
            // 
            this.ColumnDbState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = global::DalsaVio._Resources.Shared.generic_notification_status_off;
            dataGridViewCellStyle3.SelectionBackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.ColumnDbState.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColumnDbState.FillWeight = 52.79188F;
            this.ColumnDbState.HeaderText = "";
            this.ColumnDbState.Image = global::DalsaVio._Resources.Shared.generic_notification_edited;
            this.ColumnDbState.Name = "ColumnDbState";
            this.ColumnDbState.Width = 20;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.FillWeight = 175F;
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnIpConsoleSync
            // 
            this.ColumnIpConsoleSync.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnIpConsoleSync.FillWeight = 175F;
            this.ColumnIpConsoleSync.HeaderText = "Ip";
            this.ColumnIpConsoleSync.Name = "ColumnIpConsoleSync";
            this.ColumnIpConsoleSync.ReadOnly = true;
            // 
            // ColumnIpAgentSync
            // 
            this.ColumnIpAgentSync.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnIpAgentSync.FillWeight = 175F;
            this.ColumnIpAgentSync.HeaderText = "Ip Agents";
            this.ColumnIpAgentSync.Name = "ColumnIpAgentSync";
            // 
            // ColumnGpo
            // 
            this.ColumnGpo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnGpo.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.ColumnGpo.FillWeight = 125F;
            this.ColumnGpo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ColumnGpo.HeaderText = "Policy";
            this.ColumnGpo.Name = "ColumnGpo";
            this.ColumnGpo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ColumnDirectory
            // 
            this.ColumnDirectory.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnDirectory.FillWeight = 200F;
            this.ColumnDirectory.HeaderText = "Directory";
            this.ColumnDirectory.Name = "ColumnDirectory";
            this.ColumnDirectory.ReadOnly = true;
            // 
            // Column_LastSyncDate
            // 
            this.Column_LastSyncDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_LastSyncDate.FillWeight = 125F;
            this.Column_LastSyncDate.HeaderText = "LastSyncDate";
            this.Column_LastSyncDate.Name = "Column_LastSyncDate";
            this.Column_LastSyncDate.ReadOnly = true;
            // 
            // Column_Status
            // 
            this.Column_Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_Status.FillWeight = 60F;
            this.Column_Status.HeaderText = "Status";
            this.Column_Status.Name = "Column_Status";
            this.Column_Status.ReadOnly = true;
            // 
            // buttonsLowerPanel
            // 
            this.buttonsLowerPanel.Controls.Add(this.gotoGpoButton);
            this.buttonsLowerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsLowerPanel.Location = new System.Drawing.Point(0, 350);
            this.buttonsLowerPanel.Name = "buttonsLowerPanel";
            this.buttonsLowerPanel.Size = new System.Drawing.Size(645, 41);
            this.buttonsLowerPanel.TabIndex = 1;
            // 
            // gotoGpoButton
            // 
            this.gotoGpoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gotoGpoButton.AutoSize = true;
            this.gotoGpoButton.Location = new System.Drawing.Point(553, 8);
            this.gotoGpoButton.Name = "gotoGpoButton";
            this.gotoGpoButton.Size = new System.Drawing.Size(81, 25);
            this.gotoGpoButton.TabIndex = 1;
            this.gotoGpoButton.Text = "Go to Policy";
            this.gotoGpoButton.UseVisualStyleBackColor = true;
            this.gotoGpoButton.Click += new System.EventHandler(this.gotoGpoButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbMain);
            this.panel1.Controls.Add(this.buttonsLowerPanel);
            this.panel1.Controls.Add(this.toolBarExLinks);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(645, 391);
            this.panel1.TabIndex = 2;
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.gbServerList);
            this.gbMain.Controls.Add(this.gbServerTargetsList);
            this.gbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMain.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.gbServerList,
            this.gbServerTargetsList});
            this.gbMain.Location = new System.Drawing.Point(0, 25);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(645, 325);
            this.gbMain.TabIndex = 2;
            // 
            // gbServerList
            // 
            this.gbServerList.Controls.Add(this.skControlBorder1);
            this.gbServerList.Image = global::DalsaVio._Resources.Shared.environment_ses_servers;
            this.gbServerList.Label = "Server List";
            this.gbServerList.Location = new System.Drawing.Point(0, 0);
            this.gbServerList.Name = "gbServerList";
            this.gbServerList.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbServerList.Size = new System.Drawing.Size(645, 162);
            this.gbServerList.TabIndex = 1;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.serversDataGridView);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 28);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(645, 134);
            this.skControlBorder1.TabIndex = 1;
            // 
            // gbServerTargetsList
            // 
            this.gbServerTargetsList.Controls.Add(this.lbLoadingTargetList);
            this.gbServerTargetsList.Controls.Add(this.lvTargetList);
            this.gbServerTargetsList.Image = global::DalsaVio._Resources.Shared.environment_environment;
            this.gbServerTargetsList.Label = "Assignment List";
            this.gbServerTargetsList.Location = new System.Drawing.Point(0, 162);
            this.gbServerTargetsList.Name = "gbServerTargetsList";
            this.gbServerTargetsList.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbServerTargetsList.Size = new System.Drawing.Size(645, 163);
            this.gbServerTargetsList.TabIndex = 2;
            // 
            // lbLoadingTargetList
            // 
            this.lbLoadingTargetList.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.lbLoadingTargetList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbLoadingTargetList.Location = new System.Drawing.Point(0, 28);
            this.lbLoadingTargetList.Margin = new System.Windows.Forms.Padding(5);
            this.lbLoadingTargetList.Name = "lbLoadingTargetList";
            this.lbLoadingTargetList.Padding = new System.Windows.Forms.Padding(5);
            this.lbLoadingTargetList.Size = new System.Drawing.Size(645, 135);
            this.lbLoadingTargetList.TabIndex = 1;
            this.lbLoadingTargetList.Text = "__g_loading_server_target_list__";
            this.lbLoadingTargetList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbLoadingTargetList.Visible = false;
            // 
            // lvTargetList
            // 
            this.lvTargetList.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.lvTargetList.CanBrowseItem = null;
            this.lvTargetList.ColumnHeaderHeight = 0;
            this.lvTargetList.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.lvcTarget});
            this.lvTargetList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTargetList.Location = new System.Drawing.Point(0, 28);
            this.lvTargetList.Module = 0U;
            this.lvTargetList.Name = "lvTargetList";
            this.lvTargetList.Object = null;
            this.lvTargetList.Padding = new System.Windows.Forms.Padding(1);
            this.lvTargetList.ShowHeaderMenu = false;
            this.lvTargetList.Size = new System.Drawing.Size(645, 135);
            this.lvTargetList.TabIndex = 0;
            // 
            // lvcTarget
            // 
            this.lvcTarget.VisibleIndex = 0;
            this.lvcTarget.Width = 626;
            // 
            // toolBarExLinks
            // 
            this.toolBarExLinks.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolbarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonCheckout,
            this.toolBarExButtonCheckin,
            this.toolBarExButtonUndo});
            this.toolBarExLinks.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarExLinks.Location = new System.Drawing.Point(0, 0);
            this.toolBarExLinks.Name = "toolBarExLinks";
            this.toolBarExLinks.Size = new System.Drawing.Size(645, 25);
            this.toolBarExLinks.TabIndex = 1;
            // 
            // toolbarExButtonAdd
            // 
            this.toolbarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 53, 24);
            this.toolbarExButtonAdd.ImageName = "generic_action_add";
            this.toolbarExButtonAdd.Parent = this.toolBarExLinks;
            this.toolbarExButtonAdd.Text = "Add";
            this.toolbarExButtonAdd.Click += new System.EventHandler(this.toolbarExButtonAdd_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(55, 0, 118, 24);
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBarExLinks;
            this.toolBarExButtonRemove.Text = "RemoveSelected";
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // toolBarExButtonCheckout
            // 
            this.toolBarExButtonCheckout.Bounds = new System.Drawing.Rectangle(175, 0, 82, 24);
            this.toolBarExButtonCheckout.ImageName = "generic_action_edit";
            this.toolBarExButtonCheckout.Parent = this.toolBarExLinks;
            this.toolBarExButtonCheckout.Text = "Checkout";
            this.toolBarExButtonCheckout.Click += new System.EventHandler(this.toolBarExButtonCheckout_Click);
            // 
            // toolBarExButtonCheckin
            // 
            this.toolBarExButtonCheckin.Bounds = new System.Drawing.Rectangle(259, 0, 74, 24);
            this.toolBarExButtonCheckin.ImageName = "generic_action_edit_ok";
            this.toolBarExButtonCheckin.Parent = this.toolBarExLinks;
            this.toolBarExButtonCheckin.Text = "Checkin";
            this.toolBarExButtonCheckin.Click += new System.EventHandler(this.toolBarExButtonCheckin_Click);
            // 
            // toolBarExButtonUndo
            // 
            this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(335, 0, 29, 24);
            this.toolBarExButtonUndo.ImageName = "generic_action_undo";
            this.toolBarExButtonUndo.Parent = this.toolBarExLinks;
            this.toolBarExButtonUndo.Click += new System.EventHandler(this.toolBarExButtonUndo_Click);
            // 
            // DbStateImageList
            // 
            this.DbStateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.DbStateImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.DbStateImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // VelraBexServersPanel
            // 
            this.Controls.Add(this.panel1);
            this.Name = "VelraBexServersPanel";
            this.Size = new System.Drawing.Size(645, 391);
            this.VisibleChanged += new System.EventHandler(this.VelraBexServersPanel_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.serversDataGridView)).EndInit();
            this.buttonsLowerPanel.ResumeLayout(false);
            this.buttonsLowerPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.gbMain.ResumeLayout(false);
            this.gbServerList.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            this.gbServerTargetsList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvTargetList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DalsaVio._Controls.GroupBoxContainer gbMain;
        private DalsaVio._Controls.GroupBox gbServerList;
        private DalsaVio._Controls.GroupBox gbServerTargetsList;
        private DalsaVio._Controls.SKDataGridView serversDataGridView;
        private System.Windows.Forms.DataGridViewImageColumn ColumnDbState;
        private System.Windows.Forms.DataGridViewImageColumn Column_Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnIpConsoleSync;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnIpAgentSync;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnGpo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDirectory;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_LastSyncDate;
        private System.Windows.Forms.ImageList DbStateImageList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel buttonsLowerPanel;
        private DalsaVio._Controls.ButtonEx gotoGpoButton;
        private System.Windows.Forms.Label lbLoadingTargetList;
        private DalsaVio._Controls.ListViewEx lvTargetList;
        private DalsaVio._Controls.ListViewColumnEx lvcTarget;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;
        private DalsaVio._Controls.ToolBarEx toolBarExLinks;
        private DalsaVio._Controls.ToolBarExButton toolbarExButtonAdd;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckout;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckin;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonUndo;
    }
}
