namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
    partial class DirectoryGpoLinksMainPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbcLinks = new DalsaVio._Controls.GroupBoxContainer();
            this.gbDynamicAgent = new DalsaVio._Controls.GroupBox();
            this.panDynamicAgent = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.GpoLinkListPanel();
            this.gbStaticAgent = new DalsaVio._Controls.GroupBox();
            this.panStaticAgent = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.GpoLinkListPanel();
            this.gbSecurity = new DalsaVio._Controls.GroupBox();
            this.panSecurity = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.GpoLinkListPanel();
            this.gbEncryption = new DalsaVio._Controls.GroupBox();
            this.panEncryption = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.GpoLinkListPanel();
            this.gbScript = new DalsaVio._Controls.GroupBox();
            this.panScript = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.GpoLinkListPanel();
            this.gbcLinks.SuspendLayout();
            this.gbDynamicAgent.SuspendLayout();
            this.gbStaticAgent.SuspendLayout();
            this.gbSecurity.SuspendLayout();
            this.gbEncryption.SuspendLayout();
            this.gbScript.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbcLinks
            // 
            this.gbcLinks.Controls.Add(this.gbDynamicAgent);
            this.gbcLinks.Controls.Add(this.gbStaticAgent);
            this.gbcLinks.Controls.Add(this.gbSecurity);
            this.gbcLinks.Controls.Add(this.gbEncryption);
            this.gbcLinks.Controls.Add(this.gbScript);
            this.gbcLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbcLinks.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.gbDynamicAgent,
            this.gbStaticAgent,
            this.gbSecurity,
            this.gbEncryption,
            this.gbScript});
            this.gbcLinks.Location = new System.Drawing.Point(0, 0);
            this.gbcLinks.Name = "gbcLinks";
            this.gbcLinks.Size = new System.Drawing.Size(773, 662);
            this.gbcLinks.TabIndex = 0;
            // 
            // gbDynamicAgent
            // 
            this.gbDynamicAgent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDynamicAgent.Control = this.panDynamicAgent;
            this.gbDynamicAgent.Controls.Add(this.panDynamicAgent);
            this.gbDynamicAgent.Image = global::DalsaVio._Resources.Shared.policy_settings_dynamic_policy;
            this.gbDynamicAgent.Label = "Dynamic Agent";
            this.gbDynamicAgent.Location = new System.Drawing.Point(0, 0);
            this.gbDynamicAgent.Name = "gbDynamicAgent";
            this.gbDynamicAgent.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbDynamicAgent.Size = new System.Drawing.Size(773, 132);
            this.gbDynamicAgent.TabIndex = 1;
            // 
            // panDynamicAgent
            // 
            this.panDynamicAgent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panDynamicAgent.CurrentPermissions = null;
            this.panDynamicAgent.GpoType = DalsaVio.VelraBex.Types.GpoType.AgentConfiguration;
            this.panDynamicAgent.LinkTarget = null;
            this.panDynamicAgent.Location = new System.Drawing.Point(0, 28);
            this.panDynamicAgent.Name = "panDynamicAgent";
            this.panDynamicAgent.Refreshing = false;
            this.panDynamicAgent.Size = new System.Drawing.Size(772, 101);
            this.panDynamicAgent.TabIndex = 0;
            this.panDynamicAgent.OnLinkCountChanged += new System.EventHandler(this.panLink_OnLinkCountChanged);
            this.panDynamicAgent.OnLinkSelectionChanged += new System.EventHandler(this.panLink_OnLinkSelectionChanged);
            // 
            // gbStaticAgent
            // 
            this.gbStaticAgent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbStaticAgent.Control = this.panStaticAgent;
            this.gbStaticAgent.Controls.Add(this.panStaticAgent);
            this.gbStaticAgent.Image = global::DalsaVio._Resources.Shared.policy_settings_static_policy;
            this.gbStaticAgent.Label = "Static Agent";
            this.gbStaticAgent.Location = new System.Drawing.Point(0, 132);
            this.gbStaticAgent.Name = "gbStaticAgent";
            this.gbStaticAgent.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbStaticAgent.Size = new System.Drawing.Size(773, 132);
            this.gbStaticAgent.TabIndex = 2;
            // 
            // panStaticAgent
            // 
            this.panStaticAgent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panStaticAgent.CurrentPermissions = null;
            this.panStaticAgent.GpoType = DalsaVio.VelraBex.Types.GpoType.TemporaryActions;
            this.panStaticAgent.LinkTarget = null;
            this.panStaticAgent.Location = new System.Drawing.Point(0, 28);
            this.panStaticAgent.Name = "panStaticAgent";
            this.panStaticAgent.Refreshing = false;
            this.panStaticAgent.Size = new System.Drawing.Size(772, 101);
            this.panStaticAgent.TabIndex = 0;
            this.panStaticAgent.OnLinkCountChanged += new System.EventHandler(this.panLink_OnLinkCountChanged);
            this.panStaticAgent.OnLinkSelectionChanged += new System.EventHandler(this.panLink_OnLinkSelectionChanged);
            // 
            // gbSecurity
            // 
            this.gbSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSecurity.Control = this.panSecurity;
            this.gbSecurity.Controls.Add(this.panSecurity);
            this.gbSecurity.Image = global::DalsaVio._Resources.Shared.policy_settings_security_policy;
            this.gbSecurity.Label = "Security Policy";
            this.gbSecurity.Location = new System.Drawing.Point(0, 264);
            this.gbSecurity.Name = "gbSecurity";
            this.gbSecurity.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbSecurity.Size = new System.Drawing.Size(773, 132);
            this.gbSecurity.TabIndex = 4;
            // 
            // panSecurity
            // 
            this.panSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panSecurity.CurrentPermissions = null;
            this.panSecurity.GpoType = DalsaVio.VelraBex.Types.GpoType.SecurityPolicy;
            this.panSecurity.LinkTarget = null;
            this.panSecurity.Location = new System.Drawing.Point(0, 28);
            this.panSecurity.Name = "panSecurity";
            this.panSecurity.Refreshing = false;
            this.panSecurity.Size = new System.Drawing.Size(772, 101);
            this.panSecurity.TabIndex = 0;
            this.panSecurity.OnLinkCountChanged += new System.EventHandler(this.panLink_OnLinkCountChanged);
            this.panSecurity.OnLinkSelectionChanged += new System.EventHandler(this.panLink_OnLinkSelectionChanged);
            // 
            // gbEncryption
            // 
            this.gbEncryption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbEncryption.Control = this.panEncryption;
            this.gbEncryption.Controls.Add(this.panEncryption);
            this.gbEncryption.Image = global::DalsaVio._Resources.Shared.policy_settings_encryption_policy;
            this.gbEncryption.Label = "Encryption";
            this.gbEncryption.Location = new System.Drawing.Point(0, 396);
            this.gbEncryption.Name = "gbEncryption";
            this.gbEncryption.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbEncryption.Size = new System.Drawing.Size(773, 132);
            this.gbEncryption.TabIndex = 3;
            // 
            // panEncryption
            // 
            this.panEncryption.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panEncryption.CurrentPermissions = null;
            this.panEncryption.GpoType = DalsaVio.VelraBex.Types.GpoType.Cipher;
            this.panEncryption.LinkTarget = null;
            this.panEncryption.Location = new System.Drawing.Point(0, 28);
            this.panEncryption.Name = "panEncryption";
            this.panEncryption.Refreshing = false;
            this.panEncryption.Size = new System.Drawing.Size(772, 101);
            this.panEncryption.TabIndex = 0;
            this.panEncryption.OnLinkCountChanged += new System.EventHandler(this.panLink_OnLinkCountChanged);
            this.panEncryption.OnLinkSelectionChanged += new System.EventHandler(this.panLink_OnLinkSelectionChanged);
            // 
            // gbScript
            // 
            this.gbScript.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbScript.Control = this.panScript;
            this.gbScript.Controls.Add(this.panScript);
            this.gbScript.Image = global::DalsaVio._Resources.Shared.policy_script_script;
            this.gbScript.Label = "Script";
            this.gbScript.Location = new System.Drawing.Point(0, 528);
            this.gbScript.Name = "gbScript";
            this.gbScript.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.gbScript.Size = new System.Drawing.Size(773, 134);
            this.gbScript.TabIndex = 6;
            // 
            // panScript
            // 
            this.panScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panScript.CurrentPermissions = null;
            this.panScript.GpoType = DalsaVio.VelraBex.Types.GpoType.Script;
            this.panScript.LinkTarget = null;
            this.panScript.Location = new System.Drawing.Point(0, 28);
            this.panScript.Name = "panScript";
            this.panScript.Refreshing = false;
            this.panScript.Size = new System.Drawing.Size(772, 103);
            this.panScript.TabIndex = 0;
            this.panScript.OnLinkCountChanged += new System.EventHandler(this.panLink_OnLinkCountChanged);
            this.panScript.OnLinkSelectionChanged += new System.EventHandler(this.panLink_OnLinkSelectionChanged);
            // 
            // DirectoryGpoLinksMainPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbcLinks);
            this.Name = "DirectoryGpoLinksMainPanel";
            this.Size = new System.Drawing.Size(773, 662);
            this.SizeChanged += new System.EventHandler(this.DirectoryGpoLinksMainPanel_SizeChanged);
            this.gbcLinks.ResumeLayout(false);
            this.gbDynamicAgent.ResumeLayout(false);
            this.gbStaticAgent.ResumeLayout(false);
            this.gbSecurity.ResumeLayout(false);
            this.gbEncryption.ResumeLayout(false);
            this.gbScript.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DalsaVio._Controls.GroupBoxContainer gbcLinks;
        private DalsaVio._Controls.GroupBox gbDynamicAgent;
        private DalsaVio._Controls.GroupBox gbStaticAgent;
        private DalsaVio._Controls.GroupBox gbSecurity;
        private DalsaVio._Controls.GroupBox gbEncryption;
        private DalsaVio._Controls.GroupBox gbScript;
        private GpoLinkListPanel panDynamicAgent;
        private GpoLinkListPanel panStaticAgent;
        private GpoLinkListPanel panSecurity;
        private GpoLinkListPanel panEncryption;
        private GpoLinkListPanel panScript;
    }
}
