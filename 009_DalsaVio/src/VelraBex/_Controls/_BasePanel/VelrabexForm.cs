/*
 * A fixed-size dialog shell: a gradient group box container fills the client area above a
 * bottom-docked strip holding OK and Cancel, which set the DialogResult and are bound as the
 * accept and cancel buttons. Callers place their content inside the single group box through
 * controlsPanel. When the load hook runs, the button captions are replaced with localized text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DalsaVio._Controls;
using DalsaVio._Localization;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex._Controls._BasePanel 
{
  public class VelrabexForm : SkyForm 
	{
    private GroupBoxContainer groupBoxContainer1;
    private Panel panel1;
    private GroupBox groupBox1;
    private ButtonEx buttonExCancel;
    private ButtonEx buttonExOk;
  
    private System.ComponentModel.Container components = null;
		public VelrabexForm() 
		{
			InitializeComponent();
    }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
      this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
      this.groupBox1 = new DalsaVio._Controls.GroupBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
      this.buttonExOk = new DalsaVio._Controls.ButtonEx();
      this.groupBoxContainer1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxContainer1
      // 
      this.groupBoxContainer1.Controls.Add(this.groupBox1);
      this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
                                                                                     this.groupBox1});
      this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
      this.groupBoxContainer1.Name = "groupBoxContainer1";
      this.groupBoxContainer1.Size = new System.Drawing.Size(458, 207);
      this.groupBoxContainer1.TabIndex = 0;
      this.groupBoxContainer1.Text = "groupBoxContainer1";
      // 
      // groupBox1
      // 
      this.groupBox1.Control = null;
      this.groupBox1.HeaderHeight = 22;
      this.groupBox1.ImageIndex = -1;
      this.groupBox1.Label = "";
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(458, 207);
      this.groupBox1.TabIndex = 1;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.buttonExCancel);
      this.panel1.Controls.Add(this.buttonExOk);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 175);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(458, 32);
      this.panel1.TabIndex = 1;
      // 
      // buttonExCancel
      // 
      this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonExCancel.Location = new System.Drawing.Point(378, 5);
      this.buttonExCancel.Name = "buttonExCancel";
      this.buttonExCancel.TabIndex = 0;
      this.buttonExCancel.Text = "Cancel";
      // 
      // buttonExOk
      // 
      this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonExOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.buttonExOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonExOk.Location = new System.Drawing.Point(298, 5);
      this.buttonExOk.Name = "buttonExOk";
      this.buttonExOk.TabIndex = 0;
      this.buttonExOk.Text = "OK";
      // 
      // VelrabexForm
      // 
      this.AcceptButton = this.buttonExOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.buttonExCancel;
      this.ClientSize = new System.Drawing.Size(458, 207);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.groupBoxContainer1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VelrabexForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.groupBoxContainer1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
    protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
    {
      base.DalsavioLoadComponent (sender, e);
			buttonExOk.Text = Messages.GetString("__g_button_ok__");
      buttonExCancel.Text = Messages.GetString( "__g_button_cancel__");
    }

    /// <summary>
    /// Content is handed straight to groupBox1; the form keeps no copy of its own.
    /// </summary>
    public System.Windows.Forms.Control controlsPanel
    {
      get
      {
        return groupBox1.Control;
      }
      set
      {
        groupBox1.Control = value;
      }
    }
  }
}
