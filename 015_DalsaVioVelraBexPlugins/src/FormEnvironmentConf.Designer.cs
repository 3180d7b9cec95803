namespace DalsaVio.VelraBex.Plugins
{
    partial class FormEnvironmentConf : DalsaVio._Controls.WizardControl
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Composant Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelEnvName = new System.Windows.Forms.Label();
            this.labelLicFile = new System.Windows.Forms.Label();
            this.textBoxEnvName = new System.Windows.Forms.TextBox();
            this.textBoxLicFile = new System.Windows.Forms.TextBox();
            this.groupBoxMasterServerConf = new System.Windows.Forms.GroupBox();
            this.buttonSetServer = new DalsaVio._Controls.ButtonEx();
            this.textBoxIpAddrServer = new System.Windows.Forms.TextBox();
            this.textBoxPolicyName = new System.Windows.Forms.TextBox();
            this.labelIpAddress = new System.Windows.Forms.Label();
            this.labelServerConfPolicyName = new System.Windows.Forms.Label();
            this.groupBoxCertifs = new System.Windows.Forms.GroupBox();
            this.buttonExSelectCertif = new DalsaVio._Controls.ButtonEx();
            this.textBoxPassPhrase = new System.Windows.Forms.TextBox();
            this.textBoxOutputDir = new System.Windows.Forms.TextBox();
            this.labelPassPhrase = new System.Windows.Forms.Label();
            this.labelOuputDir = new System.Windows.Forms.Label();
            this.buttonBrowseLicFile = new DalsaVio._Controls.ButtonEx();
            this.labelTitle = new System.Windows.Forms.Label();
            this.certifErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxMasterServerConf.SuspendLayout();
            this.groupBoxCertifs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certifErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelEnvName
            // 
            this.labelEnvName.AutoSize = true;
            this.labelEnvName.Location = new System.Drawing.Point(24, 47);
            this.labelEnvName.Name = "labelEnvName";
            this.labelEnvName.Size = new System.Drawing.Size(93, 15);
            this.labelEnvName.TabIndex = 0;
            this.labelEnvName.Text = "__wiz_env_name";
            // 
            // labelLicFile
            // 
            this.labelLicFile.AutoSize = true;
            this.labelLicFile.Location = new System.Drawing.Point(24, 80);
            this.labelLicFile.Name = "labelLicFile";
            this.labelLicFile.Size = new System.Drawing.Size(72, 15);
            this.labelLicFile.TabIndex = 1;
            this.labelLicFile.Text = "__wiz_lic_file";
            // 
            // textBoxEnvName
            // 
            this.textBoxEnvName.Location = new System.Drawing.Point(238, 44);
            this.textBoxEnvName.MaxLength = 259;
            this.textBoxEnvName.Name = "textBoxEnvName";
            this.textBoxEnvName.Size = new System.Drawing.Size(240, 23);
            this.textBoxEnvName.TabIndex = 0;
            this.textBoxEnvName.TextChanged += new System.EventHandler(this.textBoxEnvName_TextChanged);
            this.textBoxEnvName.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxLicFile
            // 
            this.textBoxLicFile.Location = new System.Drawing.Point(238, 77);
            this.textBoxLicFile.Name = "textBoxLicFile";
            this.textBoxLicFile.ReadOnly = true;
            this.textBoxLicFile.Size = new System.Drawing.Size(240, 23);
            this.textBoxLicFile.TabIndex = 3;
            this.textBoxLicFile.TabStop = false;
            this.textBoxLicFile.TextChanged += new System.EventHandler(this.textBoxLicFile_TextChanged);
            // 
            // groupBoxMasterServerConf
            // 
            this.groupBoxMasterServerConf.Controls.Add(this.buttonSetServer);
            this.groupBoxMasterServerConf.Controls.Add(this.textBoxIpAddrServer);
            this.groupBoxMasterServerConf.Controls.Add(this.textBoxPolicyName);
            this.groupBoxMasterServerConf.Controls.Add(this.labelIpAddress);
            this.groupBoxMasterServerConf.Controls.Add(this.labelServerConfPolicyName);
            this.groupBoxMasterServerConf.Location = new System.Drawing.Point(17, 112);
            this.groupBoxMasterServerConf.Name = "groupBoxMasterServerConf";
            this.groupBoxMasterServerConf.Size = new System.Drawing.Size(509, 100);
            this.groupBoxMasterServerConf.TabIndex = 5;
            this.groupBoxMasterServerConf.TabStop = false;
            this.groupBoxMasterServerConf.Text = "__wiz_server_conf_policy";
            // 
            // buttonSetServer
            // 
            this.buttonSetServer.Location = new System.Drawing.Point(467, 62);
            this.buttonSetServer.Name = "buttonSetServer";
            this.buttonSetServer.Size = new System.Drawing.Size(30, 23);
            this.buttonSetServer.TabIndex = 8;
            this.buttonSetServer.Text = "...";
            this.buttonSetServer.UseVisualStyleBackColor = true;
            this.buttonSetServer.Click += new System.EventHandler(this.buttonSetServer_Click);
            // 
            // textBoxIpAddrServer
            // 
            this.textBoxIpAddrServer.Location = new System.Drawing.Point(220, 62);
            this.textBoxIpAddrServer.MaxLength = 15;
            this.textBoxIpAddrServer.Name = "textBoxIpAddrServer";
            this.textBoxIpAddrServer.ReadOnly = true;
            this.textBoxIpAddrServer.Size = new System.Drawing.Size(241, 23);
            this.textBoxIpAddrServer.TabIndex = 4;
            this.textBoxIpAddrServer.TextChanged += new System.EventHandler(this.textBoxIpAddrServer_TextChanged);
            this.textBoxIpAddrServer.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxPolicyName
            // 
            this.textBoxPolicyName.Location = new System.Drawing.Point(220, 29);
            this.textBoxPolicyName.MaxLength = 127;
            this.textBoxPolicyName.Name = "textBoxPolicyName";
            this.textBoxPolicyName.Size = new System.Drawing.Size(241, 23);
            this.textBoxPolicyName.TabIndex = 3;
            // 
            // labelIpAddress
            // 
            this.labelIpAddress.Location = new System.Drawing.Point(15, 65);
            this.labelIpAddress.Name = "labelIpAddress";
            this.labelIpAddress.Size = new System.Drawing.Size(195, 15);
            this.labelIpAddress.TabIndex = 1;
            this.labelIpAddress.Text = "__wiz_ip_addr";
            // 
            // labelServerConfPolicyName
            // 
            this.labelServerConfPolicyName.Location = new System.Drawing.Point(15, 32);
            this.labelServerConfPolicyName.Name = "labelServerConfPolicyName";
            this.labelServerConfPolicyName.Size = new System.Drawing.Size(195, 15);
            this.labelServerConfPolicyName.TabIndex = 0;
            this.labelServerConfPolicyName.Text = "__wiz_server_conf_policy_name";
            // 
            // groupBoxCertifs
            // 
            this.groupBoxCertifs.Controls.Add(this.buttonExSelectCertif);
            this.groupBoxCertifs.Controls.Add(this.textBoxPassPhrase);
            this.groupBoxCertifs.Controls.Add(this.textBoxOutputDir);
            this.groupBoxCertifs.Controls.Add(this.labelPassPhrase);
            this.groupBoxCertifs.Controls.Add(this.labelOuputDir);
            this.groupBoxCertifs.Location = new System.Drawing.Point(17, 220);
            this.groupBoxCertifs.Name = "groupBoxCertifs";
            this.groupBoxCertifs.Size = new System.Drawing.Size(509, 97);
            this.groupBoxCertifs.TabIndex = 7;
            this.groupBoxCertifs.TabStop = false;
            this.groupBoxCertifs.Text = "__wiz_certifs_settings";
            // 
            // buttonExSelectCertif
            // 
            this.buttonExSelectCertif.Location = new System.Drawing.Point(467, 28);
            this.buttonExSelectCertif.Name = "buttonExSelectCertif";
            this.buttonExSelectCertif.Size = new System.Drawing.Size(30, 23);
            this.buttonExSelectCertif.TabIndex = 7;
            this.buttonExSelectCertif.Text = "...";
            this.buttonExSelectCertif.UseVisualStyleBackColor = true;
            this.buttonExSelectCertif.Click += new System.EventHandler(this.buttonExSelectCertif_Click);
            // 
            // textBoxPassPhrase
            // 
            this.textBoxPassPhrase.Location = new System.Drawing.Point(220, 61);
            this.textBoxPassPhrase.MaxLength = 1024;
            this.textBoxPassPhrase.Name = "textBoxPassPhrase";
            this.textBoxPassPhrase.Size = new System.Drawing.Size(241, 23);
            this.textBoxPassPhrase.TabIndex = 8;
            this.textBoxPassPhrase.UseSystemPasswordChar = true;
            this.textBoxPassPhrase.TextChanged += new System.EventHandler(this.textBoxPassPhrase_TextChanged);
            this.textBoxPassPhrase.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxOutputDir
            // 
            this.textBoxOutputDir.Location = new System.Drawing.Point(220, 28);
            this.textBoxOutputDir.Name = "textBoxOutputDir";
            this.textBoxOutputDir.ReadOnly = true;
            this.textBoxOutputDir.Size = new System.Drawing.Size(241, 23);
            this.textBoxOutputDir.TabIndex = 9;
            this.textBoxOutputDir.TabStop = false;
            this.textBoxOutputDir.TextChanged += new System.EventHandler(this.textBoxOutputDir_TextChanged);
            // 
            // labelPassPhrase
            // 
            this.labelPassPhrase.Location = new System.Drawing.Point(15, 64);
            this.labelPassPhrase.Name = "labelPassPhrase";
            this.labelPassPhrase.Size = new System.Drawing.Size(206, 15);
            this.labelPassPhrase.TabIndex = 8;
            this.labelPassPhrase.Text = "__wiz_passphrase";
            // 
            // labelOuputDir
            // 
            this.labelOuputDir.Location = new System.Drawing.Point(15, 32);
            this.labelOuputDir.Name = "labelOuputDir";
            this.labelOuputDir.Size = new System.Drawing.Size(200, 15);
            this.labelOuputDir.TabIndex = 7;
            this.labelOuputDir.Text = "__wiz_console_output_dir";
            // 
            // buttonBrowseLicFile
            // 
            this.buttonBrowseLicFile.Location = new System.Drawing.Point(484, 77);
            this.buttonBrowseLicFile.Name = "buttonBrowseLicFile";
            this.buttonBrowseLicFile.Size = new System.Drawing.Size(30, 23);
            this.buttonBrowseLicFile.TabIndex = 2;
            this.buttonBrowseLicFile.Text = "...";
            this.buttonBrowseLicFile.UseVisualStyleBackColor = true;
            this.buttonBrowseLicFile.Click += new System.EventHandler(this.buttonBrowseLicFile_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(14, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(98, 15);
            this.labelTitle.TabIndex = 10;
            this.labelTitle.Text = "__wiz_wizard_title";
            // 
            // certifErrorProvider
            // 
            this.certifErrorProvider.ContainerControl = this;
            // 
            // FormEnvironmentConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonBrowseLicFile);
            this.Controls.Add(this.groupBoxCertifs);
            this.Controls.Add(this.groupBoxMasterServerConf);
            this.Controls.Add(this.textBoxLicFile);
            this.Controls.Add(this.textBoxEnvName);
            this.Controls.Add(this.labelLicFile);
            this.Controls.Add(this.labelEnvName);
            this.Name = "FormEnvironmentConf";
            this.Size = new System.Drawing.Size(541, 338);
            this.groupBoxMasterServerConf.ResumeLayout(false);
            this.groupBoxMasterServerConf.PerformLayout();
            this.groupBoxCertifs.ResumeLayout(false);
            this.groupBoxCertifs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certifErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelEnvName;
        private System.Windows.Forms.Label labelLicFile;
        private System.Windows.Forms.TextBox textBoxEnvName;
        private System.Windows.Forms.TextBox textBoxLicFile;
        private System.Windows.Forms.GroupBox groupBoxMasterServerConf;
        private System.Windows.Forms.Label labelServerConfPolicyName;
        private System.Windows.Forms.TextBox textBoxPolicyName;
        private System.Windows.Forms.Label labelIpAddress;
        private System.Windows.Forms.TextBox textBoxIpAddrServer;
        private System.Windows.Forms.GroupBox groupBoxCertifs;
        private System.Windows.Forms.TextBox textBoxPassPhrase;
        private System.Windows.Forms.TextBox textBoxOutputDir;
        private System.Windows.Forms.Label labelPassPhrase;
        private System.Windows.Forms.Label labelOuputDir;
        private DalsaVio._Controls.ButtonEx buttonExSelectCertif;
        private DalsaVio._Controls.ButtonEx buttonBrowseLicFile;
        private System.Windows.Forms.Label labelTitle;
        private DalsaVio._Controls.ButtonEx buttonSetServer;
        private System.Windows.Forms.ErrorProvider certifErrorProvider;
    }
}
