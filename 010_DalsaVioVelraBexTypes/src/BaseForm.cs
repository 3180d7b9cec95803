using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Base of the list editors (PortEditor, OverXXProtocolEditor): a group box holding a filter
	/// text box above the content of panelGroupBox, and a panel for the buttons below.
	/// </summary>
	public class BaseForm : SkyForm
	{
		private IContainer components = null;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		protected System.Windows.Forms.Panel panelButtons;
		protected DalsaVio._Controls.GroupBox groupBox1;
		protected System.Windows.Forms.Panel panelGroupBox;
		protected System.Windows.Forms.TextBox textBox1;

		public BaseForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container when there is one. The base class then disposes the
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.panelButtons = new System.Windows.Forms.Panel();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelGroupBox = new System.Windows.Forms.Panel();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panelButtons.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.panelGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(504, 30);
			this.panelButtons.TabIndex = 1;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBox1.Name = "textBox1";
			this.textBox1.TabIndex = 0;
			this.panelGroupBox.Controls.Add(this.textBox1);
			this.panelGroupBox.Name = "panelGroupBox";
			this.panelGroupBox.Size = new System.Drawing.Size(504, 285);
			this.groupBox1.Control = this.panelGroupBox;
			this.groupBox1.HeaderHeight = 20;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(504, 305);
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.groupBox1 });
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.TabIndex = 0;
			this.ClientSize = new System.Drawing.Size(504, 335);
			this.Controls.Add(this.groupBoxContainer1);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BaseForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelButtons.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.panelGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
