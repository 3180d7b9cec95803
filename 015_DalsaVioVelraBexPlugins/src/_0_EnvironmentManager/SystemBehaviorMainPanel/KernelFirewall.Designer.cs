namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
	partial class KernelFirewall
	{
		private System.ComponentModel.IContainer components;
		private KernelSettingPanel kernelSettingPanel;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLoading;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExIdentifier;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLid;
		private System.Windows.Forms.MenuItem menuItemSearchDriverName;
		private System.Windows.Forms.MenuItem menuItemSearchDriverHash;
		private System.Windows.Forms.MenuItem menuItemSearchDescription;
		private System.Windows.Forms.MenuItem menuItemSeparator;

		/// <summary>
		/// Releases the resources used by the panel.
		/// </summary>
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
			this.kernelSettingPanel = new KernelSettingPanel();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLoading = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExIdentifier = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLid = new DalsaVio._Controls.ListViewColumnEx();
			this.menuItemSearchDriverName = new System.Windows.Forms.MenuItem();
			this.menuItemSearchDriverHash = new System.Windows.Forms.MenuItem();
			this.menuItemSearchDescription = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator = new System.Windows.Forms.MenuItem();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
			this.gbcRulePanel.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.SuspendLayout();
			//
			// searchMenu
			//
			this.searchMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemSearchDriverName,
				this.menuItemSearchDriverHash,
				this.menuItemSearchDescription,
				this.menuItemSeparator});
			//
			// menuItemSearchRegExp
			//
			this.menuItemSearchRegExp.Index = 6;
			//
			// fillPanel
			//
			this.fillPanel.Size = new System.Drawing.Size(836, 315);
			//
			// gpoPropertyListView
			//
			this.gpoPropertyListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
				this.listViewColumnExRank,
				this.listViewColumnExState,
				this.listViewColumnExName,
				this.listViewColumnExIdentifier,
				this.listViewColumnExLoading,
				this.listViewColumnExLid,
				this.listViewColumnExDescription});
			this.gpoPropertyListView.Size = new System.Drawing.Size(836, 315);
			//
			// toolBarEx1
			//
			this.toolBarEx1.OmitBottomBorder = true;
			//
			// gbcRulePanel
			//
			this.gbcRulePanel.Size = new System.Drawing.Size(836, 315);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
			//
			// gbRules
			//
			this.gbRules.Size = new System.Drawing.Size(836, 315);
			//
			// mainGroupBoxContainer
			//
			this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 368);
			//
			// kernelSettingPanel
			//
			this.kernelSettingPanel.BackColor = System.Drawing.Color.Transparent;
			this.kernelSettingPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.kernelSettingPanel.Location = new System.Drawing.Point(0, 368);
			this.kernelSettingPanel.Name = "kernelSettingPanel";
			this.kernelSettingPanel.Size = new System.Drawing.Size(836, 50);
			this.kernelSettingPanel.TabIndex = 3;
			//
			// listViewColumnExName
			//
			this.listViewColumnExName.VisibleIndex = 2;
			this.listViewColumnExName.Width = 150;
			this.listViewColumnExName.ImageName = "policy_settings_kernel";
			//
			// listViewColumnExState
			//
			this.listViewColumnExState.VisibleIndex = 1;
			this.listViewColumnExState.Width = 22;
			this.listViewColumnExState.ImageName = "generic_notification_enabled";
			//
			// listViewColumnExDescription
			//
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.VisibleIndex = 6;
			this.listViewColumnExDescription.Width = 413;
			//
			// listViewColumnExRank
			//
			this.listViewColumnExRank.VisibleIndex = 0;
			this.listViewColumnExRank.Width = 22;
			this.listViewColumnExRank.ImageName = "policy_control_rank";
			//
			// listViewColumnExLoading
			//
			this.listViewColumnExLoading.VisibleIndex = 4;
			this.listViewColumnExLoading.Width = 40;
			this.listViewColumnExLoading.ImageName = "generic_action_settings";
			//
			// listViewColumnExIdentifier
			//
			this.listViewColumnExIdentifier.VisibleIndex = 3;
			this.listViewColumnExIdentifier.Width = 100;
			this.listViewColumnExIdentifier.ImageName = "policy_application_app_id";
			//
			// listViewColumnExLid
			//
			this.listViewColumnExLid.VisibleIndex = 5;
			this.listViewColumnExLid.Width = 70;
			this.listViewColumnExLid.ImageName = "generic_data_folder";
			//
			// menuItemSearchDriverName
			//
			this.menuItemSearchDriverName.Index = 2;
			this.menuItemSearchDriverName.RadioCheck = true;
			this.menuItemSearchDriverName.Text = "";
			//
			// menuItemSearchDriverHash
			//
			this.menuItemSearchDriverHash.Index = 3;
			this.menuItemSearchDriverHash.RadioCheck = true;
			this.menuItemSearchDriverHash.Text = "";
			//
			// menuItemSearchDescription
			//
			this.menuItemSearchDescription.Index = 4;
			this.menuItemSearchDescription.RadioCheck = true;
			this.menuItemSearchDescription.Text = "";
			//
			// menuItemSeparator
			//
			this.menuItemSeparator.Index = 5;
			this.menuItemSeparator.RadioCheck = true;
			this.menuItemSeparator.Text = "-";
			//
			// KernelFirewall
			//
			this.Controls.Add(this.kernelSettingPanel);
			this.ImageName = "policy_settings_kernel";
			this.LoadingRank = 3;
			this.Name = "KernelFirewall";
			this.Controls.SetChildIndex(this.kernelSettingPanel, 0);
			this.Controls.SetChildIndex(this.mainGroupBoxContainer, 0);
			this.fillPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
			this.gbcRulePanel.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
