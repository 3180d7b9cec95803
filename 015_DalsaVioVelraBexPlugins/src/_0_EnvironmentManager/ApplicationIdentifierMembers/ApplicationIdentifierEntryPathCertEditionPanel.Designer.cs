namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    using DalsaVio._Controls;
    using DalsaVio._Resources;

    partial class ApplicationIdentifierEntryPathCertEditionPanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelDescription;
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

        #region Component Designer generated code
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {            
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbcMain = new DalsaVio._Controls.GroupBoxContainer();
            this.gbParameters = new DalsaVio._Controls.GroupBox();
            this.plTextBoxes = new System.Windows.Forms.Panel();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.lbPath = new System.Windows.Forms.Label();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.lbCertificate = new System.Windows.Forms.Label();
            this.panCertEdit = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbCertificate = new System.Windows.Forms.TextBox();
            this.btRemoveCertificate = new System.Windows.Forms.Button();
            this.btPickCertificate = new System.Windows.Forms.Button();
            this.gbcHelp = new DalsaVio._Controls.GroupBoxContainer();
            this.gbHelp2 = new DalsaVio._Controls.GroupBox();
            this.lbHelp = new System.Windows.Forms.Label();
            this.ttCertButtons = new System.Windows.Forms.ToolTip(this.components);
            this.panPadding = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbcMain.SuspendLayout();
            this.gbParameters.SuspendLayout();
            this.plTextBoxes.SuspendLayout();
            this.panCertEdit.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbcHelp.SuspendLayout();
            this.gbHelp2.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // gbcMain
            // 
            this.gbcMain.Controls.Add(this.gbParameters);
            this.gbcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbcMain.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.gbParameters});
            this.gbcMain.Location = new System.Drawing.Point(0, 0);
            this.gbcMain.Name = "gbcMain";
            this.gbcMain.Size = new System.Drawing.Size(723, 166);
            this.gbcMain.TabIndex = 27;
            // 
            // gbParameters
            // 
            this.gbParameters.Controls.Add(this.plTextBoxes);
            this.gbParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbParameters.HeaderHeight = 25;
            this.gbParameters.Image = DalsaVio._Resources.Shared.generic_action_settings;
            this.gbParameters.Label = "Paramètres";
            this.gbParameters.Location = new System.Drawing.Point(0, 0);
            this.gbParameters.Name = "gbParameters";
            this.gbParameters.Padding = new System.Windows.Forms.Padding(6, 33, 6, 6);
            this.gbParameters.Size = new System.Drawing.Size(723, 166);
            this.gbParameters.TabIndex = 0;
            // 
            // plTextBoxes
            // 
            this.plTextBoxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plTextBoxes.Controls.Add(this.tbDescription);
            this.plTextBoxes.Controls.Add(this.labelDescription);
            this.plTextBoxes.Controls.Add(this.lbPath);
            this.plTextBoxes.Controls.Add(this.tbPath);
            this.plTextBoxes.Controls.Add(this.lbCertificate);
            this.plTextBoxes.Controls.Add(this.panCertEdit);
            this.plTextBoxes.Location = new System.Drawing.Point(11, 33);
            this.plTextBoxes.Margin = new System.Windows.Forms.Padding(0);
            this.plTextBoxes.Name = "plTextBoxes";
            this.plTextBoxes.Size = new System.Drawing.Size(701, 127);
            this.plTextBoxes.TabIndex = 0;
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsTab = true;
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbDescription.Location = new System.Drawing.Point(96, 16);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(572, 23);
            this.tbDescription.TabIndex = 0;
            this.tbDescription.TextChanged += new System.EventHandler(this.tb_TextChanged);
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(8, 18);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(67, 15);
            this.labelDescription.TabIndex = 24;
            this.labelDescription.Text = "Description";
            // 
            // lbPath
            // 
            this.lbPath.AutoSize = true;
            this.lbPath.Location = new System.Drawing.Point(8, 50);
            this.lbPath.Name = "lbPath";
            this.lbPath.Size = new System.Drawing.Size(51, 15);
            this.lbPath.TabIndex = 1;
            this.lbPath.Text = "##Path :";
            // 
            // tbPath
            // 
            this.tbPath.AcceptsTab = true;
            this.tbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbPath.Location = new System.Drawing.Point(96, 48);
            this.tbPath.Name = "tbPath";
            this.tbPath.Size = new System.Drawing.Size(572, 23);
            this.tbPath.TabIndex = 0;
            this.tbPath.TextChanged += new System.EventHandler(this.tb_TextChanged);
            this.tbPath.Leave += new System.EventHandler(this.tbPath_Leave);
            // 
            // lbCertificate
            // 
            this.lbCertificate.AutoSize = true;
            this.lbCertificate.Location = new System.Drawing.Point(8, 85);
            this.lbCertificate.Name = "lbCertificate";
            this.lbCertificate.Size = new System.Drawing.Size(81, 15);
            this.lbCertificate.TabIndex = 3;
            this.lbCertificate.Text = "##Certificate :";
            // 
            // panCertEdit
            // 
            this.panCertEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panCertEdit.Controls.Add(this.panel1);
            this.panCertEdit.Controls.Add(this.btRemoveCertificate);
            this.panCertEdit.Controls.Add(this.btPickCertificate);
            this.panCertEdit.Location = new System.Drawing.Point(96, 80);
            this.panCertEdit.Name = "panCertEdit";
            this.panCertEdit.Size = new System.Drawing.Size(572, 31);
            this.panCertEdit.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbCertificate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 1, 1, 0);
            this.panel1.Size = new System.Drawing.Size(522, 31);
            this.panel1.TabIndex = 2;
            // 
            // tbCertificate
            // 
            this.tbCertificate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCertificate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCertificate.Location = new System.Drawing.Point(0, 1);
            this.tbCertificate.Name = "tbCertificate";
            this.tbCertificate.ReadOnly = true;
            this.tbCertificate.Size = new System.Drawing.Size(521, 23);
            this.tbCertificate.TabIndex = 1;
            this.tbCertificate.TabStop = false;
            // 
            // btRemoveCertificate
            // 
            this.btRemoveCertificate.Dock = System.Windows.Forms.DockStyle.Right;
            this.btRemoveCertificate.Image = global::DalsaVio._Resources.Shared.generic_action_delete;
            this.btRemoveCertificate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btRemoveCertificate.Location = new System.Drawing.Point(522, 0);
            this.btRemoveCertificate.MaximumSize = new System.Drawing.Size(25, 25);
            this.btRemoveCertificate.MinimumSize = new System.Drawing.Size(25, 25);
            this.btRemoveCertificate.Name = "btRemoveCertificate";
            this.btRemoveCertificate.Size = new System.Drawing.Size(25, 25);
            this.btRemoveCertificate.TabIndex = 1;
            this.btRemoveCertificate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ttCertButtons.SetToolTip(this.btRemoveCertificate, "__bt_remove_certificate__");
            this.btRemoveCertificate.UseVisualStyleBackColor = true;
            this.btRemoveCertificate.Visible = false;
            this.btRemoveCertificate.Click += new System.EventHandler(this.removeCertButton_Click);
            // 
            // btPickCertificate
            // 
            this.btPickCertificate.Dock = System.Windows.Forms.DockStyle.Right;
            this.btPickCertificate.Image = global::DalsaVio._Resources.Shared.policy_application_certificate;
            this.btPickCertificate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btPickCertificate.Location = new System.Drawing.Point(547, 0);
            this.btPickCertificate.MaximumSize = new System.Drawing.Size(25, 25);
            this.btPickCertificate.MinimumSize = new System.Drawing.Size(25, 25);
            this.btPickCertificate.Name = "btPickCertificate";
            this.btPickCertificate.Size = new System.Drawing.Size(25, 25);
            this.btPickCertificate.TabIndex = 0;
            this.btPickCertificate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ttCertButtons.SetToolTip(this.btPickCertificate, "__bt_choose_certificate__");
            this.btPickCertificate.UseVisualStyleBackColor = true;
            this.btPickCertificate.Click += new System.EventHandler(this.pickCertificate_Click);
            // 
            // gbcHelp
            // 
            this.gbcHelp.Controls.Add(this.gbHelp2);
            this.gbcHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbcHelp.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.gbHelp2});
            this.gbcHelp.Location = new System.Drawing.Point(0, 166);
            this.gbcHelp.Name = "gbcHelp";
            this.gbcHelp.Size = new System.Drawing.Size(723, 127);
            this.gbcHelp.TabIndex = 28;
            // 
            // gbHelp2
            // 
            this.gbHelp2.Controls.Add(this.lbHelp);
            this.gbHelp2.HeaderHeight = 25;
            this.gbHelp2.Image = global::DalsaVio._Resources.Shared.generic_notification_circled_information;
            this.gbHelp2.Label = "lbHelp";
            this.gbHelp2.Location = new System.Drawing.Point(0, 0);
            this.gbHelp2.Name = "gbHelp2";
            this.gbHelp2.Padding = new System.Windows.Forms.Padding(14, 40, 14, 14);
            this.gbHelp2.Size = new System.Drawing.Size(723, 127);
            this.gbHelp2.TabIndex = 1;
            // 
            // lbHelp
            // 
            this.lbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbHelp.Location = new System.Drawing.Point(14, 40);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.Size = new System.Drawing.Size(695, 73);
            this.lbHelp.TabIndex = 0;
            // 
            // panPadding
            // 
            this.panPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPadding.Location = new System.Drawing.Point(421, 3);
            this.panPadding.MaximumSize = new System.Drawing.Size(30, 31);
            this.panPadding.MinimumSize = new System.Drawing.Size(30, 31);
            this.panPadding.Name = "panPadding";
            this.panPadding.Size = new System.Drawing.Size(30, 31);
            this.panPadding.TabIndex = 5;
            // 
            // ApplicationIdentifierEntryPathCertEditionPanel
            // 
            this.Controls.Add(this.gbcMain);
            this.Controls.Add(this.gbcHelp);
            this.Name = "ApplicationIdentifierEntryPathCertEditionPanel";
            this.Size = new System.Drawing.Size(723, 293);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbcMain.ResumeLayout(false);
            this.gbParameters.ResumeLayout(false);
            this.plTextBoxes.ResumeLayout(false);
            this.plTextBoxes.PerformLayout();
            this.panCertEdit.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbcHelp.ResumeLayout(false);
            this.gbHelp2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        protected internal System.Windows.Forms.TextBox tbDescription;
        protected GroupBoxContainer gbcMain;
        protected GroupBox gbParameters;
        protected GroupBoxContainer gbcHelp;
        protected GroupBox gbHelp2;
        protected System.Windows.Forms.ErrorProvider errorProvider;
        protected System.Windows.Forms.Label lbHelp;
        private System.Windows.Forms.TextBox tbCertificate;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button btRemoveCertificate;
        private System.Windows.Forms.Label lbPath;
        private System.Windows.Forms.Label lbCertificate;
        private System.Windows.Forms.Panel plTextBoxes;
        private System.Windows.Forms.Button btPickCertificate;
        private System.Windows.Forms.Panel panCertEdit;
        private System.Windows.Forms.ToolTip ttCertButtons;
        private System.Windows.Forms.Panel panPadding;
        private System.Windows.Forms.Panel panel1;
    }
}
