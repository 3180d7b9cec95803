namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
	partial class SecurityPolicyMainPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region #### Accessors ####
		private System.Windows.Forms.TabPage _GpoRemovableDeviceTab;
		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.RemovableDeviceMainPanel _gpoDevicePanel;
		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.GpoLinksPanel _gpoLinksPanel;

		private System.Windows.Forms.TabPage _GpoSystemBehaviorTab;
		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel.SystemBehaviorMainPanel _systemBehaviorPanel;

		private System.Windows.Forms.TabPage _GpoNetworkSecurityTab;
		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel.NetworkSecurityMainPanel _NetworkActivityProtectionPanel;

		private System.Windows.Forms.TabPage _GpoApplicativeTab;
		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.ApplicationMainPanel _gpoApplicationRulesPanel;
		#endregion
		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._GpoSystemBehaviorTab = new System.Windows.Forms.TabPage();
			this._systemBehaviorPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel.SystemBehaviorMainPanel();
			this._GpoRemovableDeviceTab = new System.Windows.Forms.TabPage();
			this._gpoDevicePanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.RemovableDeviceMainPanel();
			this._GpoNetworkSecurityTab = new System.Windows.Forms.TabPage();
			this._NetworkActivityProtectionPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel.NetworkSecurityMainPanel();
			this._GpoApplicativeTab = new System.Windows.Forms.TabPage();
			this._gpoApplicationRulesPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.ApplicationMainPanel();
			this._gpoLinksPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.GpoLinksPanel();
			this.cmExport = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiExport = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiFullExport = new System.Windows.Forms.ToolStripMenuItem();
			this.TabControl.SuspendLayout();
			this._GpoSystemBehaviorTab.SuspendLayout();
			this._GpoRemovableDeviceTab.SuspendLayout();
			this._GpoNetworkSecurityTab.SuspendLayout();
			this._GpoApplicativeTab.SuspendLayout();
			this.cmExport.SuspendLayout();
			this.SuspendLayout();
			// 
			// TabControl
			// 
			this.TabControl.Controls.Add(this._GpoSystemBehaviorTab);
			this.TabControl.Controls.Add(this._GpoRemovableDeviceTab);
			this.TabControl.Controls.Add(this._GpoNetworkSecurityTab);
			this.TabControl.Controls.Add(this._GpoApplicativeTab);
			this.TabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.TabControl.Controls.SetChildIndex(this._GpoLinkTab, 0);
			this.TabControl.Controls.SetChildIndex(this._GpoApplicativeTab, 0);
			this.TabControl.Controls.SetChildIndex(this._GpoNetworkSecurityTab, 0);
			this.TabControl.Controls.SetChildIndex(this._GpoRemovableDeviceTab, 0);
			this.TabControl.Controls.SetChildIndex(this._GpoSystemBehaviorTab, 0);
			// 
			// ControllerComputerSecurityPolicyMainPanel
			// 
			this._exportToolbarButton.ContextMenuStrip = this.cmExport;
			this._importToolbarButton.Bounds = new System.Drawing.Rectangle(552, 0, 120, 19);
			// 
			// _systemBehaviorPanel
			// 
			this._systemBehaviorPanel.CanBrowseItem = null;
			this._systemBehaviorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._systemBehaviorPanel.Location = new System.Drawing.Point(3, 3);
			this._systemBehaviorPanel.Module = -1;
			this._systemBehaviorPanel.Name = "_systemBehaviorPanel";
			this._systemBehaviorPanel.Padding = new System.Windows.Forms.Padding(3);
			this._systemBehaviorPanel.Size = new System.Drawing.Size(692, 254);
			this._systemBehaviorPanel.TabIndex = 0;
			// 
			// _GpoSystemBehaviorTab
			// 
			this._GpoSystemBehaviorTab.Controls.Add(this._systemBehaviorPanel);
			this._GpoSystemBehaviorTab.Location = new System.Drawing.Point(4, 22);
			this._GpoSystemBehaviorTab.Name = "_GpoSystemBehaviorTab";
			this._GpoSystemBehaviorTab.Padding = new System.Windows.Forms.Padding(3);
			this._GpoSystemBehaviorTab.Size = new System.Drawing.Size(698, 260);
			this._GpoSystemBehaviorTab.TabIndex = 2;
			this._GpoSystemBehaviorTab.Text = "__g_gpo_systembehavior__";
			this._GpoSystemBehaviorTab.UseVisualStyleBackColor = true;
			// 
			// _GpoRemovableDeviceTab
			// 
			this._GpoRemovableDeviceTab.Controls.Add(this._gpoDevicePanel);
			this._GpoRemovableDeviceTab.Location = new System.Drawing.Point(4, 22);
			this._GpoRemovableDeviceTab.Name = "_GpoRemovableDeviceTab";
			this._GpoRemovableDeviceTab.Padding = new System.Windows.Forms.Padding(3);
			this._GpoRemovableDeviceTab.Size = new System.Drawing.Size(698, 260);
			this._GpoRemovableDeviceTab.TabIndex = 0;
			this._GpoRemovableDeviceTab.Text = "__g_column_device__";
			this._GpoRemovableDeviceTab.UseVisualStyleBackColor = true;
			// 
			// _gpoDevicePanel
			// 
			this._gpoDevicePanel.CanBrowseItem = null;
			this._gpoDevicePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gpoDevicePanel.Location = new System.Drawing.Point(3, 3);
			this._gpoDevicePanel.Module = -1;
			this._gpoDevicePanel.Name = "_gpoDevicePanel";
			this._gpoDevicePanel.Padding = new System.Windows.Forms.Padding(3);
			this._gpoDevicePanel.Size = new System.Drawing.Size(692, 254);
			this._gpoDevicePanel.TabIndex = 0;
			// 
			// _GpoNetworkSecurityTab
			// 
			this._GpoNetworkSecurityTab.Controls.Add(this._NetworkActivityProtectionPanel);
			this._GpoNetworkSecurityTab.Location = new System.Drawing.Point(4, 22);
			this._GpoNetworkSecurityTab.Name = "_GpoNetworkSecurityTab";
			this._GpoNetworkSecurityTab.Padding = new System.Windows.Forms.Padding(3);
			this._GpoNetworkSecurityTab.Size = new System.Drawing.Size(698, 260);
			this._GpoNetworkSecurityTab.TabIndex = 3;
			this._GpoNetworkSecurityTab.Text = "__g_column_network__security__";
			this._GpoNetworkSecurityTab.UseVisualStyleBackColor = true;
			// 
			// _NetworkActivityProtectionPanel
			// 
			this._NetworkActivityProtectionPanel.CanBrowseItem = null;
			this._NetworkActivityProtectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._NetworkActivityProtectionPanel.Location = new System.Drawing.Point(3, 3);
			this._NetworkActivityProtectionPanel.Module = -1;
			this._NetworkActivityProtectionPanel.Name = "_NetworkActivityProtectionPanel";
			this._NetworkActivityProtectionPanel.Padding = new System.Windows.Forms.Padding(3);
			this._NetworkActivityProtectionPanel.Size = new System.Drawing.Size(692, 254);
			this._NetworkActivityProtectionPanel.TabIndex = 1;
			// 
			// _GpoApplicativeTab
			// 
			this._GpoApplicativeTab.Controls.Add(this._gpoApplicationRulesPanel);
			this._GpoApplicativeTab.Location = new System.Drawing.Point(4, 22);
			this._GpoApplicativeTab.Name = "_GpoApplicativeTab";
			this._GpoApplicativeTab.Padding = new System.Windows.Forms.Padding(3);
			this._GpoApplicativeTab.Size = new System.Drawing.Size(698, 260);
			this._GpoApplicativeTab.TabIndex = 4;
			this._GpoApplicativeTab.Text = "__g_gpo_applicative_rules__";
			this._GpoApplicativeTab.UseVisualStyleBackColor = true;
			// 
			// _gpoApplicationRulesPanel
			// 
			this._gpoApplicationRulesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gpoApplicationRulesPanel.Location = new System.Drawing.Point(3, 3);
			this._gpoApplicationRulesPanel.Name = "_gpoApplicationRulesPanel";
			this._gpoApplicationRulesPanel.Padding = new System.Windows.Forms.Padding(3);
			this._gpoApplicationRulesPanel.Size = new System.Drawing.Size(692, 254);
			this._gpoApplicationRulesPanel.TabIndex = 0;
			this._gpoApplicationRulesPanel.RequestAvailableIdentifiersList += new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks.RequestAvailableIdentifiersListEventHandler(this._gpoApplicationRulesPanel_RequestAvailableIdentifiersList);
			// 
			// _gpoLinksPanel
			// 
			this._gpoLinksPanel.ComputersDisplayed = false;
			this._gpoLinksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gpoLinksPanel.Gpo = null;
			this._gpoLinksPanel.GpoController = null;
			this._gpoLinksPanel.Location = new System.Drawing.Point(3, 3);
			this._gpoLinksPanel.Name = "_gpoLinksPanel";
			this._gpoLinksPanel.Size = new System.Drawing.Size(692, 279);
			this._gpoLinksPanel.TabIndex = 0;
			// 
			// cmExport
			// 
			this.cmExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiExport,
            this.cmiFullExport});
			this.cmExport.Name = "cmExport";
			this.cmExport.Size = new System.Drawing.Size(153, 70);
			// 
			// cmiExport
			// 
			this.cmiExport.Name = "cmiExport";
			this.cmiExport.Size = new System.Drawing.Size(152, 22);
			this.cmiExport.Text = "cmiExport";
			this.cmiExport.Click += new System.EventHandler(this.cmiExport_Click);
			// 
			// cmiFullExport
			// 
			this.cmiFullExport.Name = "cmiFullExport";
			this.cmiFullExport.Size = new System.Drawing.Size(152, 22);
			this.cmiFullExport.Text = "cmiFullExport";
			this.cmiFullExport.Click += new System.EventHandler(this.cmiFullExport_Click);
			// 
			// SecurityPolicyMainPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Name = "SecurityPolicyMainPanel";
			this.Controls.SetChildIndex(this.TabControl, 0);
			this.TabControl.ResumeLayout(false);
			this._GpoSystemBehaviorTab.ResumeLayout(false);
			this._GpoRemovableDeviceTab.ResumeLayout(false);
			this._GpoNetworkSecurityTab.ResumeLayout(false);
			this._GpoApplicativeTab.ResumeLayout(false);
			this.cmExport.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ContextMenuStrip cmExport;
		private System.Windows.Forms.ToolStripMenuItem cmiExport;
		private System.Windows.Forms.ToolStripMenuItem cmiFullExport;
	}
}
