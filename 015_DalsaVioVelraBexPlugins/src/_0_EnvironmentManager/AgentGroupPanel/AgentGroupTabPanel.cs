using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel
{
  /// <summary>
  /// The members of an agent group: its IP entries and its NetBIOS names, each in a group box.
  /// They can be edited only while the group is checked out.
  /// </summary>
  public class AgentGroupTabPanel : SkyUserControl
  {
    private GroupBoxContainer groupBoxContainer;
    private DalsaVio._Controls.GroupBox ipGroupBox;
    private DalsaVio._Controls.GroupBox netbiosGroupBox;
    private AgentGroupIpPropertiesPanel ipPanel;
    private AgentGroupNetbiosProperties netbiosPanel;
    private SKAgentGroup _AgentGroup;

    [Browsable(false)]
    public AgentGroupController Controller { get; set; }

    [Browsable(false)]
    public SKAgentGroup AgentGroup
    {
      get
      {
        return _AgentGroup;
      }
      set
      {
        _AgentGroup = value;
        // Editing is allowed only while the group is checked out. A null group locks both panels.
        bool locked = _AgentGroup == null || _AgentGroup.DBState != EDBState.CheckedOut;

        ipPanel.AgentGroup = _AgentGroup;
        ipPanel.Locked = locked;
        netbiosPanel.AgentGroup = _AgentGroup;
        netbiosPanel.Locked = locked;
        // Redrawn after both panels receive the group, so the boxes fit the new content.
        groupBoxContainer.RedrawBounds();
      }
    }

    public AgentGroupTabPanel()
    {
      InitializeComponent();

      // Labels are set after InitializeComponent, because the group boxes exist only from then on.
      ipGroupBox.Label = Messages.GetString("__g_column_ip__", true);
      netbiosGroupBox.Label = Messages.GetString("__g_netbios_label_text__", true);
    }

    private void InitializeComponent()
    {
      this.groupBoxContainer = new GroupBoxContainer();
      this.ipGroupBox = new DalsaVio._Controls.GroupBox();
      this.netbiosGroupBox = new DalsaVio._Controls.GroupBox();
      this.ipPanel = new AgentGroupIpPropertiesPanel();
      this.netbiosPanel = new AgentGroupNetbiosProperties();
      this.groupBoxContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxContainer
      // 
      this.groupBoxContainer.Controls.Add(this.ipGroupBox);
      this.groupBoxContainer.Controls.Add(this.netbiosGroupBox);
      this.groupBoxContainer.Dock = DockStyle.Fill;
      this.groupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.ipGroupBox, this.netbiosGroupBox });
      this.groupBoxContainer.Name = "groupBoxContainer";
      // 
      // ipGroupBox
      // 
      this.ipGroupBox.Control = this.ipPanel;
      this.ipGroupBox.Name = "ipGroupBox";
      // 
      // netbiosGroupBox
      // 
      this.netbiosGroupBox.Control = this.netbiosPanel;
      this.netbiosGroupBox.Name = "netbiosGroupBox";
      // 
      // AgentGroupTabPanel
      // 
      this.Controls.Add(this.groupBoxContainer);
      this.Name = "AgentGroupTabPanel";
      this.groupBoxContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
