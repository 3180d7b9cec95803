using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Groups;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using System.Linq;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.WPF;
using DalsaVio.VelraBex.Types.Directory;
using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager
{
    public class ActiveDirectoryMainPanel : SkyUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Properties

        public SKActiveDirectoryEntry DirectoryEntry
        {
            get { return _GPOLinksPanel.LinksTarget as SKActiveDirectoryEntry; }
            set
            {
                PermissionCollection permissions = Core.Instance.Permissions;
                _GPOLinksPanel.CurrentPermissions = permissions;
                _GPOLinksPanel.LinksTarget = value;
                SetTabs(value, permissions);
            }
        }

        #endregion Properties

        #region Methods

        private void SetTabs(SKActiveDirectoryEntry value, PermissionCollection currentPermissions)
        {
            ELinkTargetKind kind = DirectoryEntry.Kind;
            TabPage selectedTab = tabControl1.SelectedTab;

            if (kind == ELinkTargetKind.AD_Computer)
            {
                tabControl1.TabPages.Remove(tab_Servers);
            }
            else if (!tabControl1.TabPages.Contains(tab_Servers))
            {
                tabControl1.TabPages.Add(tab_Servers);
            }

            if (kind != ELinkTargetKind.AD_Computer && kind != ELinkTargetKind.AD_Group)
            {
                tabControl1.TabPages.Remove(tab_Groups);
            }
            else
            {
                if (!tabControl1.TabPages.Contains(tab_Groups))
                {
                    tabControl1.TabPages.Add(tab_Groups);
                }
                _groupsPanel.DirectoryEntry = value;
            }

            if (tabControl1.TabPages.Contains(selectedTab))
            {
                tabControl1.SelectedTab = selectedTab;
            }

            _serverPanel.CurrentPermissions = currentPermissions;
            _serverPanel.ServerTarget = value;
        }

        #endregion Methods

        public ActiveDirectoryMainPanel(ActiveDirectoryController directoryController)
        {
            InitializeComponent();
            DalsavioLoadComponent();
            _GPOLinksPanel.Controller = directoryController;
            _serverPanel.Controller = directoryController;
            _groupsPanel.DirectoryController = directoryController;
        }

        private void DalsavioLoadComponent()
        {
            tabPage_Policies.Text = Messages.GetString("__g_gpo_links__", true);
            tab_Servers.Text = Messages.GetString("__g_servers__", true);
            tab_Groups.Text = Messages.GetString("__g_groups__", true);
        }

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
            this.tab_Servers = new System.Windows.Forms.TabPage();
            this._serverPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers.ServersPanel();
            this.tabPage_Policies = new System.Windows.Forms.TabPage();
            this._GPOLinksPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.DirectoryGpoLinksMainPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tab_Groups = new System.Windows.Forms.TabPage();
            this._groupsPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Groups.GroupsPanel();
            this.tab_Servers.SuspendLayout();
            this.tabPage_Policies.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tab_Groups.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab_Servers
            // 
            this.tab_Servers.Controls.Add(this._serverPanel);
            this.tab_Servers.Location = new System.Drawing.Point(4, 24);
            this.tab_Servers.Name = "tab_Servers";
            this.tab_Servers.Padding = new System.Windows.Forms.Padding(3);
            this.tab_Servers.Size = new System.Drawing.Size(823, 520);
            this.tab_Servers.TabIndex = 3;
            this.tab_Servers.Text = "Servers";
            this.tab_Servers.UseVisualStyleBackColor = true;
            // 
            // _serverPanel
            // 
            this._serverPanel.BackColor = System.Drawing.Color.Transparent;
            this._serverPanel.CurrentPermissions = null;
            this._serverPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverPanel.Location = new System.Drawing.Point(3, 3);
            this._serverPanel.Name = "_serverPanel";
            this._serverPanel.ServerTarget = null;
            this._serverPanel.Size = new System.Drawing.Size(817, 514);
            this._serverPanel.TabIndex = 0;
            // 
            // tabPage_Policies
            // 
            this.tabPage_Policies.Controls.Add(this._GPOLinksPanel);
            this.tabPage_Policies.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Policies.Name = "tabPage_Policies";
            this.tabPage_Policies.Size = new System.Drawing.Size(823, 521);
            this.tabPage_Policies.TabIndex = 1;
            this.tabPage_Policies.Text = "GPO Links";
            this.tabPage_Policies.UseVisualStyleBackColor = true;
            // 
            // _GPOLinksPanel
            // 
            this._GPOLinksPanel.BackColor = System.Drawing.Color.Transparent;
            this._GPOLinksPanel.Controller = null;
            this._GPOLinksPanel.CurrentPermissions = null;
            this._GPOLinksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GPOLinksPanel.LinksTarget = null;
            this._GPOLinksPanel.Location = new System.Drawing.Point(0, 0);
            this._GPOLinksPanel.Name = "_GPOLinksPanel";
            this._GPOLinksPanel.Size = new System.Drawing.Size(823, 521);
            this._GPOLinksPanel.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage_Policies);
            this.tabControl1.Controls.Add(this.tab_Servers);
            this.tabControl1.Controls.Add(this.tab_Groups);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(831, 549);
            this.tabControl1.TabIndex = 1;
            // 
            // tab_Groups
            // 
            this.tab_Groups.Controls.Add(this._groupsPanel);
            this.tab_Groups.Location = new System.Drawing.Point(4, 24);
            this.tab_Groups.Name = "tab_Groups";
            this.tab_Groups.Padding = new System.Windows.Forms.Padding(3);
            this.tab_Groups.Size = new System.Drawing.Size(823, 520);
            this.tab_Groups.TabIndex = 4;
            this.tab_Groups.Text = "tabPage1";
            this.tab_Groups.UseVisualStyleBackColor = true;
            // 
            // _groupsPanel
            // 
            this._groupsPanel.BackColor = System.Drawing.SystemColors.Window;
            this._groupsPanel.DirectoryEntry = null;
            this._groupsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupsPanel.Location = new System.Drawing.Point(3, 3);
            this._groupsPanel.Name = "_groupsPanel";
            this._groupsPanel.Size = new System.Drawing.Size(817, 514);
            this._groupsPanel.TabIndex = 0;
            // 
            // ActiveDirectoryMainPanel
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "ActiveDirectoryMainPanel";
            this.Size = new System.Drawing.Size(831, 548);
            this.tab_Servers.ResumeLayout(false);
            this.tabPage_Policies.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tab_Groups.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void ServersPanel_VisibleChanged(object sender, EventArgs e)
        {
            _serverPanel.ServerTarget = DirectoryEntry;
        }

        #endregion

        private System.Windows.Forms.TabPage tab_Servers;
        private System.Windows.Forms.TabPage tabPage_Policies;
        private System.Windows.Forms.TabControl tabControl1;
        private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers.ServersPanel _serverPanel;
        private System.Windows.Forms.TabPage tab_Groups;
        private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Groups.GroupsPanel _groupsPanel;
        private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.DirectoryGpoLinksMainPanel _GPOLinksPanel;
    }
}
