/*
 * A fixed-size modal dialog for entering or editing one name, shown under a caller-supplied image
 * and heading. The constructor builds the controls, then applies localized button and label text,
 * then sets the heading, so the caller's values replace the designer defaults. GpoName reads and
 * writes the text box trimmed of surrounding whitespace. OK closes the dialog only when the
 * trimmed name is non-empty; Cancel closes it through the DialogResult set on its button.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;

#endregion

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
    /// <summary>
    /// This form is used to display a group policy object name editor.
    /// </summary>
    public sealed class GpoNameEditForm : SkyForm
    {
        #region Fields

        private Panel panelBackground;

        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBoxMain;

        private Panel _groupBoxPanel;
        private Panel _buttonPanel;

        private ButtonEx buttonExCancel;
        private ButtonEx buttonExOK;

        private TextBox _nameTextBox;
        private Label label1;
        private Panel _namePanel;

        private Container components;

		#endregion

		#region Constructor

		/// <summary>
		/// newImage and label replace the designer's group box image and heading.
		/// </summary>
		public GpoNameEditForm(Bitmap newImage, String label)
		{
			this.InitializeComponent();

            // Call the method to load the resources used in this control
            this.DalsavioLoadComponent();

			// Set the image and label of the group box
			this.groupBoxMain.Image = newImage;
			// This runs after DalsavioLoadComponent, which copies the form title into the group box
			// label, so the caller's label is the one that stays.
			this.groupBoxMain.Label = label;
		}

		/// <summary>
		/// Loads the resources used in this control, and placed at the designated locations.
		/// This is required to allow localization
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// Buttons
            this.buttonExOK.Text = Messages.GetString("__g_button_ok__", true);
            this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);

            // Labels
            this.label1.Text = Messages.GetString("__g_label_name__", true);

            // Form title and group box title
            this.groupBoxMain.Label = this.Text;
		}

		#endregion

		#region Clean up
		//
		// Clean up any resources being used.
		//
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Gets or sets the GPO name.
		/// </summary>
		public String GpoName
		{
			get
			{
				// Surrounding spaces are dropped, so a typed "  Sales  " is read back as "Sales".
				return _nameTextBox.Text.Trim();
			}

			set
			{
				// Trimming here means a value such as " Sales " is shown as "Sales".
				_nameTextBox.Text = value.Trim();
			}
		}

		#region Generated code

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
            this.groupBoxMain.Control = this._groupBoxPanel;
            this.groupBoxMain.Controls.Add(this._groupBoxPanel);
			this.groupBoxMain.Image = DalsaVio._Resources.Shared.generic_network_ad_group;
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
			// GpoNameEditForm
			// 
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(306, 122);
			this.Controls.Add(this.panelBackground);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GpoNameEditForm";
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

		#region Others Events

		private void buttonExOK_Click(object sender, System.EventArgs e)
		{
			// The OK button has no DialogResult of its own, so None keeps the dialog open unless
			// the check below passes.
			DialogResult = DialogResult.None;

			// Vérifie si le nom est renseigné
			bool bNameNotEmpty = (_nameTextBox.Text.Trim().Length != 0);

			// A name of only spaces, such as "   ", trims to length 0 and leaves the dialog open.
			if (bNameNotEmpty)
			{
				// Setting OK on a modal form closes it, and the caller can then read GpoName.
				DialogResult = DialogResult.OK;
			}
		}

		#endregion
	}
}
