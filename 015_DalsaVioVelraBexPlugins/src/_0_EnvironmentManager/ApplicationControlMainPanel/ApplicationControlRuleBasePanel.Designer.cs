using System;
using System.Windows.Forms;
using System.Drawing;

using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
	public partial class ApplicationControlRuleBasePanel
	{
		private System.ComponentModel.IContainer components;
		private DalsaVio._Controls.GroupBox gbIdentifiers;
		protected IdentifierLinksPanel identifierApplicationPanel;

		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gbIdentifiers = new DalsaVio._Controls.GroupBox();
			this.identifierApplicationPanel = new IdentifierLinksPanel();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
			this.gbcRulePanel.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.gbIdentifiers.SuspendLayout();
			this.SuspendLayout();
			// 
			// fillPanel
			// 
			this.fillPanel.Size = new System.Drawing.Size(836, 459);
			// 
			// gpoPropertyListView
			// 
			this.gpoPropertyListView.Size = new System.Drawing.Size(836, 226);
			this.gpoPropertyListView.SelectedIndexChanged += new System.EventHandler(this.gpoPropertyListView_SelectedIndexChanged);
			// 
			// gbcRulePanel
			// 
			this.gbcRulePanel.Controls.Add(this.gbIdentifiers);
			this.gbcRulePanel.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
				this.gbIdentifiers});
			this.gbcRulePanel.Size = new System.Drawing.Size(836, 459);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbIdentifiers, 0);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
			// 
			// gbRules
			// 
			this.gbRules.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.gbRules.Size = new System.Drawing.Size(836, 229);
			// 
			// mainGroupBoxContainer
			// 
			this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 512);
			// 
			// gbIdentifiers
			// 
			this.gbIdentifiers.Controls.Add(this.identifierApplicationPanel);
			this.gbIdentifiers.Image = DalsaVio._Resources.Shared.policy_application_app_id;
			this.gbIdentifiers.Label = "Identifiers";
			this.gbIdentifiers.Location = new System.Drawing.Point(0, 229);
			this.gbIdentifiers.Margin = new System.Windows.Forms.Padding(0);
			this.gbIdentifiers.Name = "gbIdentifiers";
			this.gbIdentifiers.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
			this.gbIdentifiers.Size = new System.Drawing.Size(836, 230);
			this.gbIdentifiers.TabIndex = 2;
			// 
			// identifierApplicationPanel
			// 
			this.identifierApplicationPanel.CanBrowseItem = null;
			this.identifierApplicationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.identifierApplicationPanel.Location = new System.Drawing.Point(0, 28);
			this.identifierApplicationPanel.Margin = new System.Windows.Forms.Padding(0);
			this.identifierApplicationPanel.Module = 0L;
			this.identifierApplicationPanel.Name = "identifierApplicationPanel";
			this.identifierApplicationPanel.Size = new System.Drawing.Size(836, 202);
			this.identifierApplicationPanel.TabIndex = 0;
			this.identifierApplicationPanel.RequestAvailableIdentifiersList += new RequestAvailableIdentifiersListEventHandler(this.identifierApplicationPanel_RequestAvailableIdentifiersList);
			this.identifierApplicationPanel.ValueChanged += new System.EventHandler(this.identifierApplicationPanel_ValueChanged);
			// 
			// ApplicationControlRuleBasePanel
			// 
			this.Name = "ApplicationControlRuleBasePanel";
			this.Size = new System.Drawing.Size(836, 512);
			this.fillPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
			this.gbcRulePanel.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.gbIdentifiers.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
