/*
 * Hosts an AgentPanel2 that fills the control, and forwards lifecycle events to it: the panel's
 * thread follows this control's visibility, and Destroy is passed down to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DalsaVio._Controls;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    ///////////////////////////////////////////////
    //
    // Main panel
    //
	[System.ComponentModel.ToolboxItem(false)]
	public sealed class AgentMonitoringMainPanel : SkyUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		#region Windows Form Designer generated code

        private AgentPanel2 agentPanel1;

		public AgentMonitoringMainPanel()
		{
            // Starts hidden, so VisibleChanged fires once the host shows the panel.
            Visible = false;
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean left ressource
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.agentPanel1 = new DalsaVio.VelraBex.Plugins.AgentPanel2();
            this.SuspendLayout();
            // 
            // agentPanel1
            // 
            this.agentPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.agentPanel1.Location = new System.Drawing.Point(0, 0);
            this.agentPanel1.Name = "agentPanel1";
            this.agentPanel1.Size = new System.Drawing.Size(640, 480);
            this.agentPanel1.TabIndex = 0;
            // 
            // AgentMonitoringMainPanel
            // 
            this.Controls.Add(this.agentPanel1);
            this.Name = "AgentMonitoringMainPanel";
            this.Size = new System.Drawing.Size(640, 480);
            this.VisibleChanged += new System.EventHandler(this.AgentMonitoringMainPanel_VisibleChanged);
            this.ResumeLayout(false);

		}
		#endregion

		#region public

		// call to destroy in main panel
		public void Destroy()
		{
            // Called by AgentMonitoringCommandPanel.Destroy before plugin teardown.
            agentPanel1.Destroy();
		}
		#endregion

        private void AgentMonitoringMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Starts the panel's thread when shown and stops it when hidden, so it runs only while
            // the screen is visible.
            agentPanel1.ActivateDesactivateThread(this.Visible);
        }
	}
}
