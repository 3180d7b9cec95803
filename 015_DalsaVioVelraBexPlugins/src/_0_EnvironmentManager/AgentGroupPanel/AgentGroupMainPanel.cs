/*
 * Shows one agent group in three tabs: its properties, its GPO links and its servers. The
 * constructor gives the property panel the controller it receives, and gives both directory panels
 * one InternalDirectoryController taken from ControllerFactory. Setting AgentGroup passes the
 * group to all three panels and hands the core's current permissions to the GPO and server panels.
 * Localized tab captions replace the designer's "##" placeholders.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel
{
  public class AgentGroupMainPanel : SkyUserControl
  {
    private SKAgentGroup _AgentGroup;

    private IContainer components;
    private DalsaVio._Controls.GroupBox agentTabsBox;
    private TabControl agentTabControl;
    private TabPage agentGroupTab;
    private TabPage agentGpoTab;
    private TabPage agentServersTab;
    private AgentGroupTabPanel agentGroupPropertyPanel;
    private ServersPanel _ServersPanel;
    private DirectoryGpoLinksMainPanel _GPOLinksPanel;

    public SKAgentGroup AgentGroup
    {
      get
      {
        return _AgentGroup;
      }
      set
      {
        // Assigning the group to the property panel makes that panel reload and redraw its
        // entries. Permissions are read again from the core on every assignment.
        _AgentGroup = value;
        agentGroupPropertyPanel.AgentGroup = _AgentGroup;

        DalsaVio.VelraBex.Types.UserManagement.Permissions.PermissionCollection permA = DalsaVio.VelraBex.Core.Instance.Permissions;
        _GPOLinksPanel.CurrentPermissions = permA;
        _GPOLinksPanel.LinksTarget = _AgentGroup;

        _ServersPanel.CurrentPermissions = permA;
        _ServersPanel.ServerTarget = _AgentGroup;
      }
    }

    public AgentGroupMainPanel(AgentGroupController controller)
    {
      // InitializeComponent must run first, because the caption and controller assignments below
      // touch controls created there; otherwise they would hit null fields.
      InitializeComponent();
      DalsavioLoadComponent();
      InternalDirectoryController GPOControler = ControllerFactory.GetInstance<InternalDirectoryController>();

      agentGroupPropertyPanel.Controller = controller;
      _GPOLinksPanel.Controller = GPOControler;
      _ServersPanel.Controller = GPOControler;
    }

    private void DalsavioLoadComponent()
    {
      agentGroupTab.Text = DalsaVio._Localization.Messages.GetString("__g_groups__", true);
      agentGpoTab.Text = DalsaVio._Localization.Messages.GetString("__g_gpo_links__", true);
      agentServersTab.Text = DalsaVio._Localization.Messages.GetString("__g_servers__", true);
    }

    protected override void Dispose( bool disposing )
    {
      // The designer code here never creates components, so it can still be null at this point.
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.agentTabsBox = new DalsaVio._Controls.GroupBox();
      this.agentTabControl = new System.Windows.Forms.TabControl();
      this.agentGroupTab = new System.Windows.Forms.TabPage();
      this.agentGroupPropertyPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel.AgentGroupTabPanel();
      this.agentGpoTab = new System.Windows.Forms.TabPage();
      this._GPOLinksPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks.DirectoryGpoLinksMainPanel();
      this.agentServersTab = new System.Windows.Forms.TabPage();
      this._ServersPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers.ServersPanel();
      this.agentTabsBox.SuspendLayout();
      this.agentTabControl.SuspendLayout();
      this.agentGroupTab.SuspendLayout();
      this.agentGpoTab.SuspendLayout();
      this.agentServersTab.SuspendLayout();
      this.SuspendLayout();
      // 
      // agentTabsBox
      // 
      this.agentTabsBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.agentTabsBox.Controls.Add(this.agentTabControl);
      this.agentTabsBox.Location = new System.Drawing.Point(0, 0);
      this.agentTabsBox.Name = "agentTabsBox";
      this.agentTabsBox.Size = new System.Drawing.Size(747, 518);
      this.agentTabsBox.TabIndex = 3;
      // 
      // agentTabControl
      // 
      this.agentTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.agentTabControl.Controls.Add(this.agentGroupTab);
      this.agentTabControl.Controls.Add(this.agentGpoTab);
      this.agentTabControl.Controls.Add(this.agentServersTab);
      this.agentTabControl.Location = new System.Drawing.Point(0, 0);
      this.agentTabControl.Name = "agentTabControl";
      this.agentTabControl.SelectedIndex = 0;
      this.agentTabControl.Size = new System.Drawing.Size(747, 518);
      this.agentTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.agentTabControl.TabIndex = 0;
      // 
      // agentGroupTab
      // 
      this.agentGroupTab.Controls.Add(this.agentGroupPropertyPanel);
      this.agentGroupTab.Location = new System.Drawing.Point(4, 24);
      this.agentGroupTab.Name = "agentGroupTab";
      this.agentGroupTab.Size = new System.Drawing.Size(739, 490);
      this.agentGroupTab.TabIndex = 0;
      this.agentGroupTab.Text = "##Group";
      this.agentGroupTab.UseVisualStyleBackColor = true;
      // 
      // agentGroupPropertyPanel
      // 
      this.agentGroupPropertyPanel.AgentGroup = null;
      this.agentGroupPropertyPanel.BackColor = System.Drawing.Color.Transparent;
      this.agentGroupPropertyPanel.Controller = null;
      this.agentGroupPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.agentGroupPropertyPanel.Location = new System.Drawing.Point(0, 0);
      this.agentGroupPropertyPanel.Name = "agentGroupPropertyPanel";
      this.agentGroupPropertyPanel.Padding = new System.Windows.Forms.Padding(3);
      this.agentGroupPropertyPanel.Size = new System.Drawing.Size(739, 490);
      this.agentGroupPropertyPanel.TabIndex = 0;
      // 
      // agentGpoTab
      // 
      this.agentGpoTab.Controls.Add(this._GPOLinksPanel);
      this.agentGpoTab.Location = new System.Drawing.Point(4, 24);
      this.agentGpoTab.Name = "agentGpoTab";
      this.agentGpoTab.Padding = new System.Windows.Forms.Padding(3);
      this.agentGpoTab.Size = new System.Drawing.Size(739, 489);
      this.agentGpoTab.TabIndex = 1;
      this.agentGpoTab.Text = "##GPO";
      this.agentGpoTab.UseVisualStyleBackColor = true;
      // 
      // _GPOLinksPanel
      // 
      this._GPOLinksPanel.BackColor = System.Drawing.Color.Transparent;
      this._GPOLinksPanel.Controller = null;
      this._GPOLinksPanel.CurrentPermissions = null;
      this._GPOLinksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._GPOLinksPanel.LinksTarget = null;
      this._GPOLinksPanel.Location = new System.Drawing.Point(3, 3);
      this._GPOLinksPanel.Name = "_GPOLinksPanel";
      this._GPOLinksPanel.Size = new System.Drawing.Size(733, 483);
      this._GPOLinksPanel.TabIndex = 0;
      // 
      // agentServersTab
      // 
      this.agentServersTab.Controls.Add(this._ServersPanel);
      this.agentServersTab.Location = new System.Drawing.Point(4, 24);
      this.agentServersTab.Name = "agentServersTab";
      this.agentServersTab.Size = new System.Drawing.Size(739, 489);
      this.agentServersTab.TabIndex = 2;
      this.agentServersTab.Text = "##Servers";
      this.agentServersTab.UseVisualStyleBackColor = true;
      // 
      // _ServersPanel
      // 
      this._ServersPanel.BackColor = System.Drawing.Color.Transparent;
      this._ServersPanel.CurrentPermissions = null;
      this._ServersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ServersPanel.Location = new System.Drawing.Point(0, 0);
      this._ServersPanel.Name = "_ServersPanel";
      this._ServersPanel.ServerTarget = null;
      this._ServersPanel.Size = new System.Drawing.Size(739, 489);
      this._ServersPanel.TabIndex = 0;
      // 
      // AgentGroupMainPanel
      // 
      this.Controls.Add(this.agentTabsBox);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "AgentGroupMainPanel";
      this.Size = new System.Drawing.Size(747, 517);
      this.agentTabsBox.ResumeLayout(false);
      this.agentTabControl.ResumeLayout(false);
      this.agentGroupTab.ResumeLayout(false);
      this.agentGpoTab.ResumeLayout(false);
      this.agentServersTab.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
