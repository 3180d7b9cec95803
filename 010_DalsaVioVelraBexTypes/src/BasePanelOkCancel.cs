/*
 * Builds a fixed-size modal dialog with one group box for content and localized OK and Cancel
 * buttons along the bottom. Derived forms put their own control into the group box through
 * GroupBoxControl and set its heading through GroupBoxLabel. The image and button properties pass
 * straight through to the group box and buttons. OK runs the virtual buttonExOk_Click, which sets
 * DialogResult.OK. Cancel closes the dialog through the button's own DialogResult, with Enter and
 * Escape mapped to the two buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for BasePanelOkCancel.
	/// </summary>
	public class BasePanelOkCancel : SkyForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private System.Windows.Forms.Panel panelButtons;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.ButtonEx buttonExOk;
		private DalsaVio._Controls.ButtonEx buttonExCancel;

		public BasePanelOkCancel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must come after InitializeComponent, because the buttons it labels are created
			// there.
			DalsavioLoadComponent();
		}

		private void DalsavioLoadComponent()
		{
			this.buttonExOk.Text = Messages.GetString("__g_button_ok__");
			this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
		}

		[DefaultValue(null)]
		[Category("_dalsavio")]
		public Control GroupBoxControl
		{
			get
			{
				return this.groupBox1.Control;
			}
			set
			{
				this.groupBox1.Control = value;
			}
		}

		[Category("_dalsavio")]
		[DefaultValue("")]
		protected String GroupBoxLabel
		{
			get
			{
				return this.groupBox1.Label;
			}
			set
			{
				this.groupBox1.Label = value;
			}
		}

		[Category("_DalsaVio"), DefaultValue(-1), Editor(typeof(ImageListExTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int ImageIndex
		{
			get
			{
				return this.groupBox1.ImageIndex;
			}
			set
			{
				this.groupBox1.ImageIndex = value;
			}
		}

		[Browsable(false)]
		public System.Drawing.Bitmap Image
		{
			get { return this.groupBox1.Image; }
			set { this.groupBox1.Image = value; }
		}

		[Browsable(false)]
		public StaticImageList.eImages ImageId
		{
			get { return this.groupBox1.ImageId; }
			set { this.groupBox1.ImageId = value; }
		}

		[Browsable(false)]
		protected String ButtonOKText
		{
			get
			{
				return this.buttonExOk.Text;
			}
			set
			{
				this.buttonExOk.Text = value;
			}
		}

		[Browsable(false)]
		protected String ButtonCancelText
		{
			get
			{
				return this.buttonExCancel.Text;
			}
			set
			{
				this.buttonExCancel.Text = value;
			}
		}

		[Browsable(false)]
		protected Boolean ButtonOKEnabled
		{
			get
			{
				return this.buttonExOk.Enabled;
			}
			set
			{
				this.buttonExOk.Enabled = value;
			}
		}

		/// <summary>
		/// The designer code binds this to the OK button's Click. Overrides should finish their
		/// work before calling it, since setting DialogResult on a modal form closes it.
		/// </summary>
		protected virtual void buttonExOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// This is an empty hook. The Cancel button already carries DialogResult.Cancel, so a click
		/// closes the dialog without any code here.
		/// </summary>
		protected virtual void buttonExCancel_Click(object sender, EventArgs e)
		{}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonExOk = new DalsaVio._Controls.ButtonEx();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelButtons.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonExOk);
			this.panelButtons.Controls.Add(this.buttonExCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 130);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(317, 25);
			this.panelButtons.TabIndex = 1;
			// 
			// buttonExOk
			// 
			this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.buttonExOk.Location = new System.Drawing.Point(158, 1);
			this.buttonExOk.Name = "buttonExOk";
			this.buttonExOk.Size = new System.Drawing.Size(75, 23);
			this.buttonExOk.TabIndex = 0;
			this.buttonExOk.UseVisualStyleBackColor = true;
			this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.buttonExCancel.Location = new System.Drawing.Point(239, 1);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonExCancel.TabIndex = 1;
			this.buttonExCancel.UseVisualStyleBackColor = true;
			this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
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
			this.groupBoxContainer1.Size = new System.Drawing.Size(317, 130);
			this.groupBoxContainer1.TabIndex = 0;
			this.groupBoxContainer1.Text = "groupBoxContainer1";
			// 
			// groupBox1
			// 
			this.groupBox1.HeaderHeight = 20;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(317, 130);
			this.groupBox1.TabIndex = 0;
			// 
			// BasePanelOkCancel
			// 
			this.AcceptButton = this.buttonExOk;
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(317, 155);
			this.Controls.Add(this.groupBoxContainer1);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BasePanelOkCancel";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelButtons.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
