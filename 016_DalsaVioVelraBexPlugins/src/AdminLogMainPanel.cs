/*
 * Hosts an AdminLogPanel that fills the whole control and links its thread to visibility: the
 * control starts hidden, and each VisibleChanged passes the new Visible value to
 * ActivateDesactivateThread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins
{
  [ToolboxItem(false)]
  public class AdminLogMainPanel : SkyUserControl
  {
    private IContainer components;
    private Panel panelFill;
    private AdminLogPanel adminLogPanel1;

    public AdminLogMainPanel()
    {
      InitializeComponent();
      this.Visible = false;
    }

    /// <summary>
    /// Called from the plugin's Destroy so the inner panel can shut down.
    /// </summary>
    public void Destroy()
    {
      adminLogPanel1.Destroy();
    }

    private void AdminLogMainPanel_VisibleChanged(object sender, EventArgs e)
    {
      adminLogPanel1.ActivateDesactivateThread(this.Visible);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.panelFill = new Panel();
      this.adminLogPanel1 = new AdminLogPanel();
      this.panelFill.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelFill
      // 
      this.panelFill.Controls.Add(this.adminLogPanel1);
      this.panelFill.Dock = DockStyle.Fill;
      this.panelFill.Location = new Point(0, 0);
      this.panelFill.Name = "panelFill";
      this.panelFill.Size = new Size(950, 510);
      this.panelFill.TabIndex = 1;
      // 
      // adminLogPanel1
      // 
      this.adminLogPanel1.Dock = DockStyle.Fill;
      this.adminLogPanel1.Location = new Point(0, 0);
      this.adminLogPanel1.Name = "adminLogPanel1";
      this.adminLogPanel1.Size = new Size(950, 510);
      this.adminLogPanel1.TabIndex = 0;
      // 
      // AdminLogMainPanel
      // 
      this.Controls.Add(this.panelFill);
      this.Name = "AdminLogMainPanel";
      this.Size = new Size(950, 510);
      this.VisibleChanged += new EventHandler(this.AdminLogMainPanel_VisibleChanged);
      this.panelFill.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
