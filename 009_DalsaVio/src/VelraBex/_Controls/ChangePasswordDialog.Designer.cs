namespace DalsaVio.VelraBex._Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using GroupBox = DalsaVio._Controls.GroupBox;

    public sealed class ChangePasswordDialog : SkyForm
    {
        private Panel panelBackground;
        private GroupBoxContainer groupBoxContainer1;
        private GroupBox groupBoxMain;
        private System.Windows.Forms.Panel _groupBoxPanel;
        private Panel _buttonPanel;
        private ButtonEx buttonExCancel;
        private ButtonEx buttonExOK;
        private System.Windows.Forms.Panel _passwordPanel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel _confirmPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _confirmTextBox;

        private System.ComponentModel.IContainer components = null;
        private Label labelError;

        public ChangePasswordDialog(Bitmap newImage, string label)
        {
            InitializeComponent();
            DalsavioLoadComponent();

            this.groupBoxMain.Image = newImage;
            this.groupBoxMain.Label = label;
            labelError.ForeColor = DalsaVio._Controls.Drawing.Colors.Failure;
        }

        private void DalsavioLoadComponent()
        {
            //
            // Buttons
            //
            this.buttonExOK.Text = Messages.GetString("__g_button_ok__");
            this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
            //
            // Labels
            //
            this.label2.Text = Messages.GetString("__g_label_password__");
            this.label3.Text = Messages.GetString("__g_label_confirmpassword__");
            this.groupBoxMain.Label = this.Text;
            ValidateForm();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public string Password
        {
            get { return this._passwordTextBox.Text; }
            set { _passwordTextBox.Text = value; }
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
            this.labelError = new System.Windows.Forms.Label();
            this._passwordPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._confirmPanel = new System.Windows.Forms.Panel();
            this._confirmTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.panelBackground.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this._groupBoxPanel.SuspendLayout();
            this._passwordPanel.SuspendLayout();
            this._confirmPanel.SuspendLayout();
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
            this.panelBackground.Size = new System.Drawing.Size(430, 170);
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
            this.groupBoxContainer1.Size = new System.Drawing.Size(430, 122);
            this.groupBoxContainer1.TabIndex = 0;
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Control = this._groupBoxPanel;
            this.groupBoxMain.Controls.Add(this._groupBoxPanel);
            this.groupBoxMain.Image = global::DalsaVio._Resources.Shared.generic_network_ad_group;
            this.groupBoxMain.Label = "VelraBex";
            this.groupBoxMain.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(430, 122);
            this.groupBoxMain.TabIndex = 0;
            // 
            // _groupBoxPanel
            // 
            this._groupBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxPanel.Controls.Add(this.labelError);
            this._groupBoxPanel.Controls.Add(this._passwordPanel);
            this._groupBoxPanel.Controls.Add(this._confirmPanel);
            this._groupBoxPanel.Location = new System.Drawing.Point(4, 31);
            this._groupBoxPanel.Name = "_groupBoxPanel";
            this._groupBoxPanel.Size = new System.Drawing.Size(422, 90);
            this._groupBoxPanel.TabIndex = 0;
            // 
            // labelError
            // 
            this.labelError.AutoSize = true;
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(10, 71);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(57, 15);
            this.labelError.TabIndex = 4;
            this.labelError.Text = "labelError";
            // 
            // _passwordPanel
            // 
            this._passwordPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._passwordPanel.BackColor = System.Drawing.Color.Transparent;
            this._passwordPanel.Controls.Add(this.label2);
            this._passwordPanel.Controls.Add(this._passwordTextBox);
            this._passwordPanel.Location = new System.Drawing.Point(0, 0);
            this._passwordPanel.Name = "_passwordPanel";
            this._passwordPanel.Size = new System.Drawing.Size(422, 37);
            this._passwordPanel.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(10, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 19);
            this.label2.TabIndex = 0;
            this.label2.Text = "Password :";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._passwordTextBox.Location = new System.Drawing.Point(154, 6);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(259, 23);
            this._passwordTextBox.TabIndex = 1;
            this._passwordTextBox.UseSystemPasswordChar = true;
            this._passwordTextBox.TextChanged += new System.EventHandler(this._passwordTextBox_TextChanged);
            // 
            // _confirmPanel
            // 
            this._confirmPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._confirmPanel.Controls.Add(this._confirmTextBox);
            this._confirmPanel.Controls.Add(this.label3);
            this._confirmPanel.Location = new System.Drawing.Point(0, 35);
            this._confirmPanel.Name = "_confirmPanel";
            this._confirmPanel.Size = new System.Drawing.Size(422, 33);
            this._confirmPanel.TabIndex = 3;
            // 
            // _confirmTextBox
            // 
            this._confirmTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._confirmTextBox.Location = new System.Drawing.Point(154, 6);
            this._confirmTextBox.Name = "_confirmTextBox";
            this._confirmTextBox.Size = new System.Drawing.Size(259, 23);
            this._confirmTextBox.TabIndex = 1;
            this._confirmTextBox.UseSystemPasswordChar = true;
            this._confirmTextBox.TextChanged += new System.EventHandler(this._confirmTextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(10, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 19);
            this.label3.TabIndex = 0;
            this.label3.Text = "Confirm :";
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this.buttonExCancel);
            this._buttonPanel.Controls.Add(this.buttonExOK);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttonPanel.Location = new System.Drawing.Point(0, 122);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(430, 48);
            this._buttonPanel.TabIndex = 0;
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(330, 6);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(87, 30);
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "Cancel";
            // 
            // buttonExOK
            // 
            this.buttonExOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOK.Location = new System.Drawing.Point(237, 6);
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.Size = new System.Drawing.Size(87, 30);
            this.buttonExOK.TabIndex = 0;
            this.buttonExOK.Text = "OK";
            this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
            // 
            // ChangePasswordDialog
            // 
            this.AcceptButton = this.buttonExOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(430, 170);
            this.Controls.Add(this.panelBackground);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panelBackground.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxMain.ResumeLayout(false);
            this._groupBoxPanel.ResumeLayout(false);
            this._groupBoxPanel.PerformLayout();
            this._passwordPanel.ResumeLayout(false);
            this._passwordPanel.PerformLayout();
            this._confirmPanel.ResumeLayout(false);
            this._confirmPanel.PerformLayout();
            this._buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonExOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void _passwordTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateForm();
        }

        private void _confirmTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateForm();
        }

        public int MaxPasswordLength { get; set; }

        private void ValidateForm()
        {
            string error = "";
            if (_passwordTextBox.Text.Length == 0)
            {
                error = Messages.GetString("__addUserForm_errorMessagePasswordEmpty");
            }
            else if ((MaxPasswordLength > 0) && (_passwordTextBox.Text.Length > MaxPasswordLength))
            {
                error = string.Format(Messages.GetString("__message_error_bad_password_length__"), MaxPasswordLength);
            }
            if (error == "" && _confirmTextBox.Text != _passwordTextBox.Text)
            {
                error = Messages.GetString("__dbinstall__g_label_badpassword__");
            }
            this.labelError.Text = error;
            this.buttonExOK.Enabled = (error == "");
        }
    }
}
