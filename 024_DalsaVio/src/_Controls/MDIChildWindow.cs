/*
 * Child form whose client area is filled by one docked group box container. It reports clicks on
 * its client area or its frame through WindowClicked, and its closing through WindowDestroyed; the
 * hosting form subscribes to both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Utils;


namespace DalsaVio._Controls
{
	/// <summary> Child window hosted in the MDI form.</summary>
	public sealed class MDIChildWindow : System.Windows.Forms.Form
	{
		#region Private members

		private GroupBoxContainer groupBoxContainer1;
		private GroupBox groupBox1;
		private System.ComponentModel.Container components = null;

		#endregion
		#region Internal members

		/// <summary>
		/// Raised for client-area clicks through Click and, through WndProc, for left or right
		/// presses on the title bar or border, so a host learns of every click.
		/// </summary>
		public EventHandler WindowClicked;
		public EventHandler WindowDestroyed;

		/// <summary>
		/// Becomes true only after WindowDestroyed handlers have run on close; MDIForm reads it to
		/// skip closed children.
		/// </summary>
		public bool _Disposed = false;
		public bool _Selected = false;

		#endregion
		public MDIChildWindow()
		{
			InitializeComponent();
			this.Click += new System.EventHandler(this.GraphForm_Click);
			this.Closed += new System.EventHandler(this.MDIChildWindow_Closed);
		}

		private void GraphForm_Click(object sender, System.EventArgs e)
		{
			if (WindowClicked != null) WindowClicked(this, e);
		}

		/// <summary>
		/// Presses on the frame do not raise Click, so they are caught here by message number;
		/// base.WndProc still runs afterwards so normal dragging and menus keep working.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case 0xA1: // WM_NCLBUTTONDOWN
				case 0xA4: // WM_NCRBUTTONDOWN
					if (WindowClicked != null) WindowClicked(this, System.EventArgs.Empty);
					break;
			}

			base.WndProc (ref m);
		}

		private void MDIChildWindow_Load(object sender, System.EventArgs e)
		{
		}

		private void MDIChildWindow_Closed(object sender, System.EventArgs e)
		{
			// Handlers run before the flag is set, so a handler that checks _Disposed on this
			// window still sees false.
			if (WindowDestroyed != null) WindowDestroyed(this, EventArgs.Empty);
			_Disposed = true;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MDIChildWindow));
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.groupBoxContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(292, 273);
            this.groupBoxContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Control = null;
            this.groupBox1.HeaderHeight = 22;
            this.groupBox1.ImageId = DalsaVio._Controls.StaticImageList.eImages.None;
            this.groupBox1.Label = "";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(292, 273);
            this.groupBox1.TabIndex = 0;
            // 
            // MDIChildWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "MDIChildWindow";
            this.Text = "MDIChildWindow";
            this.groupBoxContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
	}
}
