namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    partial class InternalDirectoryMainPanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Policies = new System.Windows.Forms.TabPage();
            this.directoryGpoLinksMainPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.DirectoryGpoLinksMainPanel();
            this.tabPage_Servers = new System.Windows.Forms.TabPage();
            this.internalDirectoryServersPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers.ServersPanel();
            this.tabPage_GroupOrder = new System.Windows.Forms.TabPage();
            this.internalDirectoryOrderPanel1 = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel.InternalDirectoryOrderPanel();
            this.tabPage_GroupMatching = new System.Windows.Forms.TabPage();
            this.internalDirectoryGroupMatching1 = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel.InternalDirectoryGroupMatching();
            this.tabControl1.SuspendLayout();
            this.tabPage_Policies.SuspendLayout();
            this.tabPage_Servers.SuspendLayout();
            this.tabPage_GroupOrder.SuspendLayout();
            this.tabPage_GroupMatching.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage_Policies);
            this.tabControl1.Controls.Add(this.tabPage_Servers);
            this.tabControl1.Controls.Add(this.tabPage_GroupOrder);
            this.tabControl1.Controls.Add(this.tabPage_GroupMatching);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(880, 551);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage_Policies
            // 
            this.tabPage_Policies.Controls.Add(this.directoryGpoLinksMainPanel);
            this.tabPage_Policies.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Policies.Name = "tabPage_Policies";
            this.tabPage_Policies.Size = new System.Drawing.Size(872, 523);
            this.tabPage_Policies.TabIndex = 2;
            this.tabPage_Policies.Text = "##Directory policies";
            this.tabPage_Policies.UseVisualStyleBackColor = true;
            // 
            // directoryGpoLinksMainPanel
            // 
            this.directoryGpoLinksMainPanel.BackColor = System.Drawing.Color.Transparent;
            this.directoryGpoLinksMainPanel.Controller = null;
            this.directoryGpoLinksMainPanel.CurrentPermissions = null;
            this.directoryGpoLinksMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.directoryGpoLinksMainPanel.LinksTarget = null;
            this.directoryGpoLinksMainPanel.Location = new System.Drawing.Point(0, 0);
            this.directoryGpoLinksMainPanel.Name = "directoryGpoLinksMainPanel";
            this.directoryGpoLinksMainPanel.Size = new System.Drawing.Size(872, 523);
            this.directoryGpoLinksMainPanel.TabIndex = 0;
            // 
            // tabPage_Servers
            // 
            this.tabPage_Servers.Controls.Add(this.internalDirectoryServersPanel);
            this.tabPage_Servers.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Servers.Name = "tabPage_Servers";
            this.tabPage_Servers.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Servers.Size = new System.Drawing.Size(872, 522);
            this.tabPage_Servers.TabIndex = 3;
            this.tabPage_Servers.Text = "##Directory Servers";
            this.tabPage_Servers.UseVisualStyleBackColor = true;
            // 
            // internalDirectoryServersPanel
            // 
            this.internalDirectoryServersPanel.BackColor = System.Drawing.Color.Transparent;
            this.internalDirectoryServersPanel.CurrentPermissions = null;
            this.internalDirectoryServersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.internalDirectoryServersPanel.Location = new System.Drawing.Point(3, 3);
            this.internalDirectoryServersPanel.Name = "internalDirectoryServersPanel";
            this.internalDirectoryServersPanel.ServerTarget = null;
            this.internalDirectoryServersPanel.Size = new System.Drawing.Size(866, 516);
            this.internalDirectoryServersPanel.TabIndex = 0;
            // 
            // tabPage_GroupOrder
            // 
            this.tabPage_GroupOrder.Controls.Add(this.internalDirectoryOrderPanel1);
            this.tabPage_GroupOrder.Location = new System.Drawing.Point(4, 24);
            this.tabPage_GroupOrder.Name = "tabPage_GroupOrder";
            this.tabPage_GroupOrder.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_GroupOrder.Size = new System.Drawing.Size(872, 522);
            this.tabPage_GroupOrder.TabIndex = 0;
            this.tabPage_GroupOrder.Text = "##Agent groups order";
            this.tabPage_GroupOrder.UseVisualStyleBackColor = true;
            // 
            // internalDirectoryOrderPanel1
            // 
            this.internalDirectoryOrderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.internalDirectoryOrderPanel1.Location = new System.Drawing.Point(3, 3);
            this.internalDirectoryOrderPanel1.Name = "internalDirectoryOrderPanel1";
            this.internalDirectoryOrderPanel1.Size = new System.Drawing.Size(866, 516);
            this.internalDirectoryOrderPanel1.TabIndex = 0;
            // 
            // tabPage_GroupMatching
            // 
            this.tabPage_GroupMatching.Controls.Add(this.internalDirectoryGroupMatching1);
            this.tabPage_GroupMatching.Location = new System.Drawing.Point(4, 24);
            this.tabPage_GroupMatching.Name = "tabPage_GroupMatching";
            this.tabPage_GroupMatching.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_GroupMatching.Size = new System.Drawing.Size(872, 522);
            this.tabPage_GroupMatching.TabIndex = 1;
            this.tabPage_GroupMatching.Text = "##Group matching";
            this.tabPage_GroupMatching.UseVisualStyleBackColor = true;
            // 
            // internalDirectoryGroupMatching1
            // 
            this.internalDirectoryGroupMatching1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.internalDirectoryGroupMatching1.Location = new System.Drawing.Point(3, 3);
            this.internalDirectoryGroupMatching1.Name = "internalDirectoryGroupMatching1";
            this.internalDirectoryGroupMatching1.Size = new System.Drawing.Size(866, 516);
            this.internalDirectoryGroupMatching1.TabIndex = 0;
            // 
            // InternalDirectoryMainPanel
            // 
            this.Controls.Add(this.tabControl1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "InternalDirectoryMainPanel";
            this.Size = new System.Drawing.Size(880, 550);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_Policies.ResumeLayout(false);
            this.tabPage_Servers.ResumeLayout(false);
            this.tabPage_GroupOrder.ResumeLayout(false);
            this.tabPage_GroupMatching.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_GroupOrder;
        private System.Windows.Forms.TabPage tabPage_GroupMatching;
        private InternalDirectoryOrderPanel internalDirectoryOrderPanel1;
        private InternalDirectoryGroupMatching internalDirectoryGroupMatching1;
        private DirectoryManager.Servers.ServersPanel internalDirectoryServersPanel;
        private DirectoryManager.GPOLinks.DirectoryGpoLinksMainPanel directoryGpoLinksMainPanel;
        private System.Windows.Forms.TabPage tabPage_Policies;
        private System.Windows.Forms.TabPage tabPage_Servers;
    }
}
