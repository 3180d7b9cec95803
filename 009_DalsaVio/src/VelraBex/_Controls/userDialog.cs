/*
 * Shows a modal prompt for a name, an old password, a new password and its confirmation, in
 * whatever combination the eUserDldg bit flags select. The constructor shows the selected rows,
 * shrinks the form by one row height for each hidden row, and keeps the flags. The OK handler then
 * checks only those rows and keeps the form open until all of them pass; callers read the entered
 * text through the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DalsaVio.VelraBex._Controls
{
	public sealed class userDialog : DalsaVio._Controls.SkyForm
	{
        #region enum
        private enum ePanel
        {
            login = 0x0001,
            old = 0x0002,
            Password = 0x0004,
            confirm = 0x0008
        }
        #endregion

		/// <summary>
		/// Runs the flag constructor first, so the image and label given here replace the heading
		/// that DalsavioLoadComponent copied from the form's caption.
		/// </summary>
		public userDialog(eUserDldg flag, DalsaVio._Controls.StaticImageList.eImages index, string label) : this( flag )
		{
            groupBoxMain.ImageId = index;
            groupBoxMain.Label = label;
		}

		public userDialog(eUserDldg flag, int index, string label) : this( flag, (DalsaVio._Controls.StaticImageList.eImages)index, label )
		{
		}



        /// <summary>
        /// Must run after InitializeComponent, which creates these controls; it replaces the
        /// designer's English captions with localized strings.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            buttonExOK.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__", true);
            buttonExCancel.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__", true);
            label1.Text = DalsaVio._Localization.Messages.GetString("__g_label_name__", true);
            label2.Text = DalsaVio._Localization.Messages.GetString("__g_label_password__", true);
            label3.Text = DalsaVio._Localization.Messages.GetString("__g_label_confirmpassword__", true);
            label4.Text = DalsaVio._Localization.Messages.GetString("__g_label_oldpassword__", true);
            groupBoxMain.Label = this.Text;
        }

        public userDialog(eUserDldg flag)
        {
            InitializeComponent();
            DalsavioLoadComponent();

            // Starts with all four rows counted as hidden, and each shown row takes one back.
            // Example: passwordConfirm (4 + 8 = 12) shows the password and confirm rows, leaving
            // nRow at 2, so the form loses 2 × 30 = 60 pixels.
            int  nRow = 4;
            _dlgPanels = flag;

            if( ( flag & eUserDldg.login ) == eUserDldg.login )
            {
                _loginPanel.Visible = true;
                nRow--;
            }

            // Bits 2 (old password) and 8 (confirm) have no eUserDldg member of their own, so the
            // ePanel values are cast to test them.
            if( ( flag & (eUserDldg)ePanel.old ) == (eUserDldg)ePanel.old )
            {
                _oldPasswordPanel.Visible = true;
                nRow--;
            }

            if( ( flag & eUserDldg.password ) == eUserDldg.password )
            {
                _passwordPanel.Visible = true;
                nRow--;
            }

            if( ( flag & (eUserDldg)ePanel.confirm ) == (eUserDldg)ePanel.confirm )
            {
                _confirmPanel.Visible = true;
                nRow--;
            }

            // Every row panel is 30 pixels tall and docked to the bottom, so the login panel's
            // height stands for any hidden row.
            Size = new Size( Size.Width, Height - _loginPanel.Height * nRow );
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        public string LoginName
        {
            get { return _loginTextBox.Text; }
            set { _loginTextBox.Text = value; }
        }

        public string Password
        {
            get { return _passwordTextBox.Text; }
            set { _passwordTextBox.Text = value; }
        }

        public string OldPassword
        {
            get { return _oldPasswordTextBox.Text; }
        }

        private void InitializeComponent()
        {
            this.BackgroundPanel = new System.Windows.Forms.Panel();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxMain = new DalsaVio._Controls.GroupBox();
            this._groupBoxPanel = new System.Windows.Forms.Panel();
            this._loginPanel = new System.Windows.Forms.Panel();
            this._loginTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._oldPasswordPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this._oldPasswordTextBox = new System.Windows.Forms.TextBox();
            this._passwordPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._confirmPanel = new System.Windows.Forms.Panel();
            this._confirmTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.BackgroundPanel.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this._groupBoxPanel.SuspendLayout();
            this._loginPanel.SuspendLayout();
            this._oldPasswordPanel.SuspendLayout();
            this._passwordPanel.SuspendLayout();
            this._confirmPanel.SuspendLayout();
            this._buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BackgroundPanel
            // 
            this.BackgroundPanel.Controls.Add(this.groupBoxContainer1);
            this.BackgroundPanel.Controls.Add(this._buttonPanel);
            this.BackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.BackgroundPanel.Name = "BackgroundPanel";
            this.BackgroundPanel.Size = new System.Drawing.Size(286, 177);
            this.BackgroundPanel.TabIndex = 2;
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
            this.groupBoxContainer1.Size = new System.Drawing.Size(286, 147);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.TabStop = false;
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Control = this._groupBoxPanel;
            this.groupBoxMain.Controls.Add(this._groupBoxPanel);
            this.groupBoxMain.ImageId = ( (DalsaVio._Controls.StaticImageList.eImages)( 59 ) );
            this.groupBoxMain.Label = "VelraBex";
            this.groupBoxMain.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(286, 147);
            this.groupBoxMain.TabIndex = 1;
            // 
            // _groupBoxPanel
            // 
            this._groupBoxPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._groupBoxPanel.Controls.Add(this._loginPanel);
            this._groupBoxPanel.Controls.Add(this._oldPasswordPanel);
            this._groupBoxPanel.Controls.Add(this._passwordPanel);
            this._groupBoxPanel.Controls.Add(this._confirmPanel);
            this._groupBoxPanel.Location = new System.Drawing.Point(3, 25);
            this._groupBoxPanel.Name = "_groupBoxPanel";
            this._groupBoxPanel.Size = new System.Drawing.Size(280, 120);
            this._groupBoxPanel.TabIndex = 0;
            // 
            // _loginPanel
            // 
            this._loginPanel.BackColor = System.Drawing.Color.Transparent;
            this._loginPanel.Controls.Add(this._loginTextBox);
            this._loginPanel.Controls.Add(this.label1);
            this._loginPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._loginPanel.Location = new System.Drawing.Point(0, 0);
            this._loginPanel.Name = "_loginPanel";
            this._loginPanel.Size = new System.Drawing.Size(280, 30);
            this._loginPanel.TabIndex = 0;
            this._loginPanel.Visible = false;
            // 
            // _loginTextBox
            // 
            this._loginTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._loginTextBox.Location = new System.Drawing.Point(128, 5);
            this._loginTextBox.Name = "_loginTextBox";
            this._loginTextBox.Size = new System.Drawing.Size(144, 20);
            this._loginTextBox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(8, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name :";
            // 
            // _oldPasswordPanel
            // 
            this._oldPasswordPanel.BackColor = System.Drawing.Color.Transparent;
            this._oldPasswordPanel.Controls.Add(this.label4);
            this._oldPasswordPanel.Controls.Add(this._oldPasswordTextBox);
            this._oldPasswordPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._oldPasswordPanel.Location = new System.Drawing.Point(0, 30);
            this._oldPasswordPanel.Name = "_oldPasswordPanel";
            this._oldPasswordPanel.Size = new System.Drawing.Size(280, 30);
            this._oldPasswordPanel.TabIndex = 4;
            this._oldPasswordPanel.Visible = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(8, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "Old Password :";
            // 
            // _oldPasswordTextBox
            // 
            this._oldPasswordTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._oldPasswordTextBox.Font = new System.Drawing.Font("Wingdings", 8.25F);
            this._oldPasswordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._oldPasswordTextBox.Location = new System.Drawing.Point(128, 5);
            this._oldPasswordTextBox.MaxLength = 20;
            this._oldPasswordTextBox.Name = "_oldPasswordTextBox";
            this._oldPasswordTextBox.PasswordChar = 'S';
            this._oldPasswordTextBox.Size = new System.Drawing.Size(144, 20);
            this._oldPasswordTextBox.TabIndex = 1;
            // 
            // _passwordPanel
            // 
            this._passwordPanel.BackColor = System.Drawing.Color.Transparent;
            this._passwordPanel.Controls.Add(this.label2);
            this._passwordPanel.Controls.Add(this._passwordTextBox);
            this._passwordPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._passwordPanel.Location = new System.Drawing.Point(0, 60);
            this._passwordPanel.Name = "_passwordPanel";
            this._passwordPanel.Size = new System.Drawing.Size(280, 30);
            this._passwordPanel.TabIndex = 1;
            this._passwordPanel.Visible = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(8, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Password :";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._passwordTextBox.Font = new System.Drawing.Font("Wingdings", 8.25F);
            this._passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._passwordTextBox.Location = new System.Drawing.Point(128, 5);
            this._passwordTextBox.MaxLength = 20;
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.PasswordChar = 'S';
            this._passwordTextBox.Size = new System.Drawing.Size(144, 20);
            this._passwordTextBox.TabIndex = 2;
            // 
            // _confirmPanel
            // 
            this._confirmPanel.Controls.Add(this._confirmTextBox);
            this._confirmPanel.Controls.Add(this.label3);
            this._confirmPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._confirmPanel.Location = new System.Drawing.Point(0, 90);
            this._confirmPanel.Name = "_confirmPanel";
            this._confirmPanel.Size = new System.Drawing.Size(280, 30);
            this._confirmPanel.TabIndex = 2;
            this._confirmPanel.Visible = false;
            // 
            // _confirmTextBox
            // 
            this._confirmTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._confirmTextBox.Font = new System.Drawing.Font("Wingdings", 8.25F);
            this._confirmTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._confirmTextBox.Location = new System.Drawing.Point(128, 5);
            this._confirmTextBox.MaxLength = 20;
            this._confirmTextBox.Name = "_confirmTextBox";
            this._confirmTextBox.PasswordChar = 'S';
            this._confirmTextBox.Size = new System.Drawing.Size(144, 20);
            this._confirmTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(8, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Confirm :";
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this.buttonExCancel);
            this._buttonPanel.Controls.Add(this.buttonExOK);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttonPanel.Location = new System.Drawing.Point(0, 147);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(286, 30);
            this._buttonPanel.TabIndex = 3;
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(207, 2);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(72, 24);
            this.buttonExCancel.TabIndex = 5;
            this.buttonExCancel.Text = "Cancel";
            // 
            // buttonExOK
            // 
            this.buttonExOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOK.Location = new System.Drawing.Point(127, 2);
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.Size = new System.Drawing.Size(72, 24);
            this.buttonExOK.TabIndex = 4;
            this.buttonExOK.Text = "OK";
            this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
            // 
            // userDialog
            // 
            this.AcceptButton = this.buttonExOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(286, 177);
            this.Controls.Add(this.BackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "userDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.BackgroundPanel.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxMain.ResumeLayout(false);
            this._groupBoxPanel.ResumeLayout(false);
            this._loginPanel.ResumeLayout(false);
            this._loginPanel.PerformLayout();
            this._oldPasswordPanel.ResumeLayout(false);
            this._oldPasswordPanel.PerformLayout();
            this._passwordPanel.ResumeLayout(false);
            this._passwordPanel.PerformLayout();
            this._confirmPanel.ResumeLayout(false);
            this._confirmPanel.PerformLayout();
            this._buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel				BackgroundPanel;
        private DalsaVio._Controls.GroupBoxContainer    groupBoxContainer1;
        private DalsaVio._Controls.GroupBox             groupBoxMain;
        private Panel           	_groupBoxPanel;
        private System.Windows.Forms.Panel _buttonPanel;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.ButtonEx buttonExOK;
        private System.Windows.Forms.TextBox _loginTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel _loginPanel;
        private System.Windows.Forms.Panel _passwordPanel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel _confirmPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _confirmTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox _oldPasswordTextBox;
        private System.Windows.Forms.Panel _oldPasswordPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;		
		/// <summary>
		/// Kept from the constructor so buttonExOK_Click validates exactly the rows that are
		/// visible.
		/// </summary>
		private eUserDldg _dlgPanels;
		
		private int checkLogin()
		{
			// Trims, so a name of spaces counts as empty; the password checks do not trim.
			if(_loginTextBox.Text.Trim().Length < 1)
			{
				return (int)ePanel.login;
			}
			
			return 0;
		}
		
		
		private int checkOld()
		{
			if(_oldPasswordTextBox.Text.Length < 1)
				return (int)ePanel.old;
			
			return 0;
		}
		
		private int checkPassword()
		{
			if(_passwordTextBox.Text.Length < 1)
				return (int)ePanel.Password;
			
			return 0;
		}
		
		private int checkConfirm()
		{
			// Exact, case-sensitive match. Two empty boxes pass here, and an empty password is
			// caught only by checkPassword.
			if(_confirmTextBox.Text.Equals(_passwordTextBox.Text))
				return 0;
			
			return (int)ePanel.confirm;		
		}
		
		private void buttonExOK_Click(object sender, System.EventArgs e)
		{
			int flag = 0;
			// None keeps the form open after this click. The OK button has no DialogResult of its
			// own, so the form closes only if flag stays 0.
			DialogResult = DialogResult.None;
			
			if((_dlgPanels & eUserDldg.login) == eUserDldg.login)
			{
				flag |= checkLogin();
			}
			
			if((_dlgPanels & (eUserDldg)ePanel.old) == (eUserDldg)ePanel.old)
			{
				flag |= checkOld();
			}
			
			if((_dlgPanels & eUserDldg.password) == eUserDldg.password)
			{
				flag |= checkPassword();
			}
			
			if((_dlgPanels & (eUserDldg)ePanel.confirm) == (eUserDldg)ePanel.confirm)
			{
				flag |= checkConfirm();
			}
			
			if(flag == 0)
				DialogResult = DialogResult.OK; 
	        
		}
        
	    /// <summary>
	    /// Overwrites the localized caption of the name row; Label2 does the same for the password
	    /// row.
	    /// </summary>
	    public string Label1
        {
            set
            {
                label1.Text = value;
            }
        }

        public string Label2
        {
            set
            {
                label2.Text = value;
            }
        }
	}
}
