/*
 * A small fixed dialog that asks for a role name. The constructor builds the controls, applies
 * localized button and label text, then sets the group caption to the role-creation text. RoleName
 * reads and writes the text box trimmed, and the OK handler closes the dialog with OK only when
 * the trimmed text is not empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class RoleNameEditForm : SkyForm
	{
		private System.Windows.Forms.Panel panelBackground;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBoxMain;
		private System.Windows.Forms.Panel _groupBoxPanel;
		private System.Windows.Forms.Panel _buttonPanel;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private DalsaVio._Controls.ButtonEx buttonExOK;
		private System.Windows.Forms.TextBox _nameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel _namePanel;
		private System.ComponentModel.Container components = null;

		public RoleNameEditForm()
		{
			InitializeComponent();

			DalsavioLoadComponent();

			// Runs after DalsavioLoadComponent, which copies the form Text into the caption, so
			// this line decides the final caption.
			groupBoxMain.Label = DalsaVio._Localization.Messages.GetString("__Role_creation__",true);
		}

		private void DalsavioLoadComponent()
		{
			this.buttonExOK.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__",true);
			buttonExCancel.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__",true);
			label1.Text = DalsaVio._Localization.Messages.GetString("__g_label_name__",true);
			groupBoxMain.Label = this.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
    
		/// <summary>
		/// Both getter and setter trim, so leading and trailing spaces never round-trip; the setter
		/// needs a non-null value because it calls Trim on it.
		/// </summary>
		public string RoleName
		{
			get 
			{
				return _nameTextBox.Text.Trim();
			}
			set 
			{
				_nameTextBox.Text = value.Trim();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBackground = new System.Windows.Forms.Panel();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBoxMain = new DalsaVio._Controls.GroupBox();
			this._groupBoxPanel = new System.Windows.Forms.Panel();
			this._namePanel = new System.Windows.Forms.Panel();
			this._nameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._buttonPanel = new System.Windows.Forms.Panel();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.buttonExOK = new DalsaVio._Controls.ButtonEx();
			this.panelBackground.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBoxMain.SuspendLayout();
			this._groupBoxPanel.SuspendLayout();
			this._namePanel.SuspendLayout();
			this._buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBackground
			// 
			this.panelBackground.Controls.Add(this.groupBoxContainer1);
			this.panelBackground.Controls.Add(this._buttonPanel);
			this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBackground.Location = new System.Drawing.Point(0, 0);
			this.panelBackground.Name = "panelBackground";
			this.panelBackground.Size = new System.Drawing.Size(306, 122);
			this.panelBackground.TabIndex = 2;
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBoxMain);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																							  this.groupBoxMain});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(306, 74);
			this.groupBoxContainer1.TabIndex = 0;
			// 
			// groupBoxMain
			// 
			this.groupBoxMain.Control = this._groupBoxPanel;
			this.groupBoxMain.Controls.Add(this._groupBoxPanel);
			this.groupBoxMain.Image = DalsaVio._Resources.Shared.rights_rights;
			this.groupBoxMain.Label = "VelraBex";
			this.groupBoxMain.Location = new System.Drawing.Point(0, 0);
			this.groupBoxMain.Name = "groupBoxMain";
			this.groupBoxMain.Size = new System.Drawing.Size(306, 74);
			this.groupBoxMain.TabIndex = 0;
			// 
			// _groupBoxPanel
			// 
			this._groupBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._groupBoxPanel.Controls.Add(this._namePanel);
			this._groupBoxPanel.Location = new System.Drawing.Point(4, 31);
			this._groupBoxPanel.Name = "_groupBoxPanel";
			this._groupBoxPanel.Size = new System.Drawing.Size(298, 37);
			this._groupBoxPanel.TabIndex = 0;
			// 
			// _namePanel
			// 
			this._namePanel.BackColor = System.Drawing.Color.Transparent;
			this._namePanel.Controls.Add(this._nameTextBox);
			this._namePanel.Controls.Add(this.label1);
			this._namePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._namePanel.Location = new System.Drawing.Point(0, 0);
			this._namePanel.Name = "_namePanel";
			this._namePanel.Size = new System.Drawing.Size(298, 37);
			this._namePanel.TabIndex = 0;
			// 
			// _nameTextBox
			// 
			this._nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._nameTextBox.Location = new System.Drawing.Point(109, 6);
			this._nameTextBox.Name = "_nameTextBox";
			this._nameTextBox.Size = new System.Drawing.Size(180, 23);
			this._nameTextBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(10, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(115, 19);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name :";
			// 
			// _buttonPanel
			// 
			this._buttonPanel.Controls.Add(this.buttonExCancel);
			this._buttonPanel.Controls.Add(this.buttonExOK);
			this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._buttonPanel.Location = new System.Drawing.Point(0, 74);
			this._buttonPanel.Name = "_buttonPanel";
			this._buttonPanel.Size = new System.Drawing.Size(306, 48);
			this._buttonPanel.TabIndex = 0;
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExCancel.Location = new System.Drawing.Point(206, 6);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(87, 30);
			this.buttonExCancel.TabIndex = 1;
			this.buttonExCancel.Text = "Cancel";
			// 
			// buttonExOK
			// 
			this.buttonExOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExOK.Location = new System.Drawing.Point(113, 6);
			this.buttonExOK.Name = "buttonExOK";
			this.buttonExOK.Size = new System.Drawing.Size(87, 30);
			this.buttonExOK.TabIndex = 0;
			this.buttonExOK.Text = "OK";
			this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
			// 
			// RoleNameEditForm
			// 
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(306, 122);
			this.Controls.Add(this.panelBackground);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RoleNameEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelBackground.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBoxMain.ResumeLayout(false);
			this._groupBoxPanel.ResumeLayout(false);
			this._namePanel.ResumeLayout(false);
			this._namePanel.PerformLayout();
			this._buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The OK button has no DialogResult of its own, so this handler decides: it first sets
		/// None to keep the form open, then sets OK only for non-blank input. For example, "  "
		/// keeps the dialog open, while " Ops " closes it and RoleName returns "Ops".
		/// </summary>
		private void buttonExOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.None;
			if(_nameTextBox.Text.Trim().Length != 0)
				DialogResult = DialogResult.OK;
		}
	}
}
