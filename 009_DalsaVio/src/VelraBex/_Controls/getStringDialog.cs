/*
 * Modal prompt for one line of text: both constructors run init, which builds the layout, shows
 * the prompt label and focuses the text box. Callers read the answer from the public _userText
 * after closing. The overload with a true flag masks input with asterisks, and the load hook
 * localizes the button captions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DalsaVio._Controls;
using DalsaVio._Localization;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex._Controls
{
	public sealed class getStringDialog : SkyForm
	{
		private GroupBoxContainer groupBoxContainer1;
		private GroupBox groupBox1;
		private ButtonEx buttonExOk;
		private ButtonEx buttonExCancel;
		public Label _InfoLabel;
		public TextBox _userText;

		private System.ComponentModel.Container components = null;

		private void init(string infoLabel)
		{
			InitializeComponent();
			// The header copies Text only once, here, so a title set after construction never
			// reaches it.
			groupBox1.Label = this.Text;

			_InfoLabel.Text = infoLabel;

			_userText.Select();
		}

		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent (sender, e);
			buttonExOk.Text = Messages.GetString("__g_button_ok__");
			buttonExCancel.Text = Messages.GetString( "__g_button_cancel__");
		}

		public getStringDialog(string infoLabel)
		{
			init(infoLabel);
		}

		// password char enabled
		public getStringDialog(string infoLabel, bool isPasswordString)
		{
			init(infoLabel);

			if(isPasswordString)
			{
				_userText.PasswordChar = '*';
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.buttonExOk = new DalsaVio._Controls.ButtonEx();
			this._userText = new System.Windows.Forms.TextBox();
			this._InfoLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.groupBoxContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.buttonExCancel);
			this.groupBoxContainer1.Controls.Add(this.buttonExOk);
			this.groupBoxContainer1.Controls.Add(this._userText);
			this.groupBoxContainer1.Controls.Add(this._InfoLabel);
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
				this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(282, 113);
			this.groupBoxContainer1.TabIndex = 0;
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonExCancel.Location = new System.Drawing.Point(200, 84);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.TabIndex = 2;
			this.buttonExCancel.Text = "Cancel";
			// 
			// buttonExOk
			// 
			this.buttonExOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonExOk.Location = new System.Drawing.Point(120, 84);
			this.buttonExOk.Name = "buttonExOk";
			this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonExOk.TabIndex = 1;
			this.buttonExOk.Text = "OK";
			// 
			// _userText
			// 
			this._userText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._userText.Location = new System.Drawing.Point(8, 56);
			this._userText.Name = "_userText";
			this._userText.Size = new System.Drawing.Size(267, 20);
			this._userText.TabIndex = 0;
			this._userText.Text = "";
			// 
			// _InfoLabel
			// 
			this._InfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._InfoLabel.Location = new System.Drawing.Point(16, 32);
			this._InfoLabel.Name = "_InfoLabel";
			this._InfoLabel.Size = new System.Drawing.Size(242, 16);
			this._InfoLabel.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = null;
			this.groupBox1.HeaderHeight = 20;
			this.groupBox1.ImageIndex = 12;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(282, 113);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// getStringDialog
			// 
			this.AcceptButton = this.buttonExOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(282, 113);
			this.Controls.Add(this.groupBoxContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "getStringDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.groupBoxContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

	}
}
