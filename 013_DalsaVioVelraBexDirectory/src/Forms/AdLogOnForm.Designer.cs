namespace DalsaVio.VelraBex.Directory.Forms
{
    partial class AdLogOnForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdLogOnForm));
            this.buttonOK = new DalsaVio._Controls.ButtonEx();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.labelLogin = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelAdServer = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbConnectionMode = new System.Windows.Forms.Label();
            this.comboDirectoryType = new System.Windows.Forms.ComboBox();
            this.rbUseSpecificAuth = new System.Windows.Forms.RadioButton();
            this.gbSpecificCredentials = new System.Windows.Forms.GroupBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.rbUseWindowsAuth = new System.Windows.Forms.RadioButton();
            this.rememberXmlCheckBox = new System.Windows.Forms.CheckBox();
            this.tbAdServer = new System.Windows.Forms.TextBox();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.FormMainGroupBox = new DalsaVio._Controls.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.gbSpecificCredentials.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.FormMainGroupBox.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelLogin
            // 
            resources.ApplyResources(this.labelLogin, "labelLogin");
            this.labelLogin.Name = "labelLogin";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelAdServer
            // 
            resources.ApplyResources(this.labelAdServer, "labelAdServer");
            this.labelAdServer.Name = "labelAdServer";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Name = "panel1";
            // 
            // lbConnectionMode
            // 
            resources.ApplyResources(this.lbConnectionMode, "lbConnectionMode");
            this.lbConnectionMode.Name = "lbConnectionMode";
            // 
            // comboDirectoryType
            // 
            this.comboDirectoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDirectoryType.FormattingEnabled = true;
            resources.ApplyResources(this.comboDirectoryType, "comboDirectoryType");
            this.comboDirectoryType.Name = "comboDirectoryType";
            // 
            // rbUseSpecificAuth
            // 
            resources.ApplyResources(this.rbUseSpecificAuth, "rbUseSpecificAuth");
            this.rbUseSpecificAuth.Name = "rbUseSpecificAuth";
            this.rbUseSpecificAuth.UseVisualStyleBackColor = true;
            this.rbUseSpecificAuth.CheckedChanged += new System.EventHandler(this.rbUseSpecificAuth_CheckedChanged);
            // 
            // gbSpecificCredentials
            // 
            this.gbSpecificCredentials.Controls.Add(this.tbPassword);
            this.gbSpecificCredentials.Controls.Add(this.labelPassword);
            this.gbSpecificCredentials.Controls.Add(this.tbLogin);
            this.gbSpecificCredentials.Controls.Add(this.labelLogin);
            resources.ApplyResources(this.gbSpecificCredentials, "gbSpecificCredentials");
            this.gbSpecificCredentials.Name = "gbSpecificCredentials";
            this.gbSpecificCredentials.TabStop = false;
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // tbLogin
            // 
            resources.ApplyResources(this.tbLogin, "tbLogin");
            this.tbLogin.Name = "tbLogin";
            // 
            // rbUseWindowsAuth
            // 
            resources.ApplyResources(this.rbUseWindowsAuth, "rbUseWindowsAuth");
            this.rbUseWindowsAuth.Checked = true;
            this.rbUseWindowsAuth.Name = "rbUseWindowsAuth";
            this.rbUseWindowsAuth.TabStop = true;
            this.rbUseWindowsAuth.UseVisualStyleBackColor = true;
            // 
            // rememberXmlCheckBox
            // 
            resources.ApplyResources(this.rememberXmlCheckBox, "rememberXmlCheckBox");
            this.rememberXmlCheckBox.Name = "rememberXmlCheckBox";
            this.rememberXmlCheckBox.UseVisualStyleBackColor = true;
            // 
            // tbAdServer
            // 
            resources.ApplyResources(this.tbAdServer, "tbAdServer");
            this.tbAdServer.Name = "tbAdServer";
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.FormMainGroupBox);
            resources.ApplyResources(this.groupBoxContainer1, "groupBoxContainer1");
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.FormMainGroupBox});
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            // 
            // FormMainGroupBox
            // 
            this.FormMainGroupBox.Controls.Add(this.panel2);
            this.FormMainGroupBox.Image = DalsaVio._Resources.Shared.generic_data_database;
            resources.ApplyResources(this.FormMainGroupBox, "FormMainGroupBox");
            this.FormMainGroupBox.Name = "FormMainGroupBox";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelDescription);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.labelAdServer);
            this.panel2.Controls.Add(this.rememberXmlCheckBox);
            this.panel2.Controls.Add(this.tbAdServer);
            this.panel2.Controls.Add(this.rbUseSpecificAuth);
            this.panel2.Controls.Add(this.lbConnectionMode);
            this.panel2.Controls.Add(this.gbSpecificCredentials);
            this.panel2.Controls.Add(this.comboDirectoryType);
            this.panel2.Controls.Add(this.rbUseWindowsAuth);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // AdLogOnForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdLogOnForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.AdLoginForm_Activated);
            this.Load += new System.EventHandler(this.AdLogOnForm_Load);
            this.panel1.ResumeLayout(false);
            this.gbSpecificCredentials.ResumeLayout(false);
            this.gbSpecificCredentials.PerformLayout();
            this.groupBoxContainer1.ResumeLayout(false);
            this.FormMainGroupBox.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DalsaVio._Controls.ButtonEx buttonOK;
        private DalsaVio._Controls.ButtonEx buttonCancel;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelAdServer;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.TextBox tbAdServer;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox FormMainGroupBox;
        private System.Windows.Forms.CheckBox rememberXmlCheckBox;
        private System.Windows.Forms.GroupBox gbSpecificCredentials;
        private System.Windows.Forms.RadioButton rbUseSpecificAuth;
        private System.Windows.Forms.RadioButton rbUseWindowsAuth;
        private System.Windows.Forms.ComboBox comboDirectoryType;
        private System.Windows.Forms.Label lbConnectionMode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
