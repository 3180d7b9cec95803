/*
 * A tabbed panel that shows one network object through five sub-panels: identifier, policies,
 * configuration, scripts and options. Assigning Object passes the same value to every sub-panel.
 * The constructor builds the designer layout and then replaces each tab's placeholder caption with
 * a localized string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins.AgentPanels;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class NetworkMainPanel : skEntityPanel
	{
		#region Properties
		/// <summary>
		/// The setter stores the value and then passes that same reference to all five sub-panels.
		/// The getter returns only the stored field and never reads back from a sub-panel.
		/// </summary>
		public override object Object
		{
			set
			{
				_Object = value;
				identifierPanel.Object = value;
				configurationPanel.Object = value;
                policiesPanel.Object = value;
                batchPanel.Object = value;
                optionPanel.Object = value;
			}

			get
			{
				return _Object;
			}
		}
		#endregion

		/// <summary>Network constructor</summary>
		public NetworkMainPanel()
		{
			// The controls must exist before the font and localized captions below are applied to
			// them.
			InitializeComponent();
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			DalsavioLoadComponent();
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit dispose, not during
			// finalization.
			if( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage identifierTabPage;
		private System.Windows.Forms.TabPage policiesTabPage;
        private System.Windows.Forms.TabPage configurationTabPage;
        private System.Windows.Forms.TabPage batchTabPage;
        private System.Windows.Forms.TabPage optionTabPage;
        private DalsaVio.VelraBex.Plugins.AgentPanels.IdentifierPanel identifierPanel;
        private DalsaVio.VelraBex.Plugins.AgentPanels.PolicyLinkPanel policiesPanel;
        private DalsaVio.VelraBex.Plugins.AgentPanels.ConfigurationLinkPanel configurationPanel;
        private DalsaVio.VelraBex.Plugins.AgentPanels.BatchLinkPanel batchPanel;
        private DalsaVio.VelraBex.Plugins.AgentPanels.OptionsPanel optionPanel;
        
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.identifierTabPage = new System.Windows.Forms.TabPage();
            this.identifierPanel = new DalsaVio.VelraBex.Plugins.AgentPanels.IdentifierPanel();
            this.policiesTabPage = new System.Windows.Forms.TabPage();
            this.policiesPanel = new DalsaVio.VelraBex.Plugins.AgentPanels.PolicyLinkPanel();
            this.configurationTabPage = new System.Windows.Forms.TabPage();
            this.configurationPanel = new DalsaVio.VelraBex.Plugins.AgentPanels.ConfigurationLinkPanel();
            this.batchTabPage = new System.Windows.Forms.TabPage();
            this.batchPanel = new DalsaVio.VelraBex.Plugins.AgentPanels.BatchLinkPanel();
            this.optionTabPage = new System.Windows.Forms.TabPage();
            this.optionPanel = new DalsaVio.VelraBex.Plugins.AgentPanels.OptionsPanel();
            this.tabControl1.SuspendLayout();
            this.identifierTabPage.SuspendLayout();
            this.policiesTabPage.SuspendLayout();
            this.configurationTabPage.SuspendLayout();
            this.batchTabPage.SuspendLayout();
            this.optionTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.identifierTabPage);
            this.tabControl1.Controls.Add(this.policiesTabPage);
            this.tabControl1.Controls.Add(this.configurationTabPage);
            this.tabControl1.Controls.Add(this.batchTabPage);
            this.tabControl1.Controls.Add(this.optionTabPage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(773, 585);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 0;
            // 
            // identifierTabPage
            // 
            this.identifierTabPage.Controls.Add(this.identifierPanel);
            this.identifierTabPage.Location = new System.Drawing.Point(4, 22);
            this.identifierTabPage.Name = "identifierTabPage";
            this.identifierTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.identifierTabPage.Size = new System.Drawing.Size(765, 559);
            this.identifierTabPage.TabIndex = 0;
            this.identifierTabPage.Text = "tabPage1";
            this.identifierTabPage.UseVisualStyleBackColor = true;
            // 
            // identifierPanel
            // 
            this.identifierPanel.BackColor = System.Drawing.SystemColors.Control;
            this.identifierPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.identifierPanel.Location = new System.Drawing.Point(3, 3);
            this.identifierPanel.Name = "identifierPanel";
            this.identifierPanel.Object = null;
            this.identifierPanel.Size = new System.Drawing.Size(759, 553);
            this.identifierPanel.TabIndex = 0;
            // 
            // policiesTabPage
            // 
            this.policiesTabPage.Controls.Add(this.policiesPanel);
            this.policiesTabPage.Location = new System.Drawing.Point(4, 22);
            this.policiesTabPage.Name = "policiesTabPage";
            this.policiesTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.policiesTabPage.Size = new System.Drawing.Size(765, 559);
            this.policiesTabPage.TabIndex = 2;
            this.policiesTabPage.Text = "tabPage3";
            this.policiesTabPage.UseVisualStyleBackColor = true;
            // 
            // policiesPanel
            // 
            this.policiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.policiesPanel.Location = new System.Drawing.Point(3, 3);
            this.policiesPanel.Name = "policiesPanel";
            this.policiesPanel.Object = null;
            this.policiesPanel.Size = new System.Drawing.Size(759, 553);
            this.policiesPanel.TabIndex = 0;
            // 
            // configurationTabPage
            // 
            this.configurationTabPage.Controls.Add(this.configurationPanel);
            this.configurationTabPage.Location = new System.Drawing.Point(4, 22);
            this.configurationTabPage.Name = "configurationTabPage";
            this.configurationTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.configurationTabPage.Size = new System.Drawing.Size(765, 559);
            this.configurationTabPage.TabIndex = 1;
            this.configurationTabPage.Text = "tabPage2";
            this.configurationTabPage.UseVisualStyleBackColor = true;
            // 
            // configurationPanel
            // 
            this.configurationPanel.BackColor = System.Drawing.SystemColors.Control;
            this.configurationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configurationPanel.Location = new System.Drawing.Point(3, 3);
            this.configurationPanel.Name = "configurationPanel";
            this.configurationPanel.Object = null;
            this.configurationPanel.Size = new System.Drawing.Size(759, 553);
            this.configurationPanel.TabIndex = 0;
            // 
            // batchTabPage
            // 
            this.batchTabPage.Controls.Add(this.batchPanel);
            this.batchTabPage.Location = new System.Drawing.Point(4, 22);
            this.batchTabPage.Name = "batchTabPage";
            this.batchTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.batchTabPage.Size = new System.Drawing.Size(765, 559);
            this.batchTabPage.TabIndex = 3;
            this.batchTabPage.Text = "tabPage4";
            this.batchTabPage.UseVisualStyleBackColor = true;
            // 
            // batchPanel
            // 
            this.batchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.batchPanel.Location = new System.Drawing.Point(3, 3);
            this.batchPanel.Name = "batchPanel";
            this.batchPanel.Object = null;
            this.batchPanel.Size = new System.Drawing.Size(759, 553);
            this.batchPanel.TabIndex = 0;
            // 
            // optionTabPage
            // 
            this.optionTabPage.Controls.Add(this.optionPanel);
            this.optionTabPage.Location = new System.Drawing.Point(4, 22);
            this.optionTabPage.Name = "optionTabPage";
            this.optionTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.optionTabPage.Size = new System.Drawing.Size(765, 559);
            this.optionTabPage.TabIndex = 4;
            this.optionTabPage.Text = "tabPage5";
            this.optionTabPage.UseVisualStyleBackColor = true;
            // 
            // optionPanel
            // 
            this.optionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionPanel.Location = new System.Drawing.Point(3, 3);
            this.optionPanel.Name = "optionPanel";
            this.optionPanel.Object = null;
            this.optionPanel.Size = new System.Drawing.Size(759, 553);
            this.optionPanel.TabIndex = 0;
            // 
            // NetworkMainPanel
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl1);
            this.Name = "NetworkMainPanel";
            this.Size = new System.Drawing.Size(773, 585);
            this.tabControl1.ResumeLayout(false);
            this.identifierTabPage.ResumeLayout(false);
            this.policiesTabPage.ResumeLayout(false);
            this.configurationTabPage.ResumeLayout(false);
            this.batchTabPage.ResumeLayout(false);
            this.optionTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Replaces the designer placeholders "tabPage1" to "tabPage5" with localized tab captions.
        /// Tab order in the control stays as added: identifier, policies, configuration, scripts,
        /// options.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this.identifierTabPage.Text = Messages.GetString("__g_tab_identifier__");
            this.policiesTabPage.Text = Messages.GetString("__g_tab_policies__");
            this.configurationTabPage.Text = Messages.GetString("__g_tab_configuration__");
            this.batchTabPage.Text = Messages.GetString("__g_tab_scripts__");
            this.optionTabPage.Text = Messages.GetString("__g_tab_options__");
        }
    }  
}
