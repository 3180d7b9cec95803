namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using DalsaVio._Localization;

    /// <summary>
    /// designer class for the password parameters form
    /// </summary>
    public class PasswordParametersEditor : DalsaVio.VelraBex._Types.BasePanelOkCancel
    {
        #region protected

        /// <summary>
        /// this class own constructor
        /// </summary>
        /// <param name="informations">class containing informations displayed in the form</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "informations")]
        public PasswordParametersEditor(AntivirusPasswordParameter informations)
        {
            _informations = informations;
            InitializeComponent();
            this.DalsavioLoadComponent();
        }

        /// <summary>
        /// return true if all quarantine check flags are checked
        /// </summary>
        private bool CheckQuarantine
        {
            get
            {
                return this.cbRestoreAffectedObjects.Checked == true &&
                       this.cbRescanAffectedObjects.Checked == true &&
                       this.cbAffectedObjectProperties.Checked == true &&
                       this.cbDeleteAffectedObjects.Checked == true &&
                       this.cbSendMailToAvira.Checked == true &&
                       this.cbCopyingAffectedObjects.Checked == true;
            }
        }

        /// <summary>
        /// load the container componant before displaying
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this.GroupBoxLabel = Messages.GetString("__av_areas_to_protect__", true); 
            AddCheckBoxFlag(this.cbControlCenter, Messages.GetString("__g_cbox_avpw_controlcenter__", true), _informations.ControlCenter);
            AddCheckBoxFlag(this.cbGuard, Messages.GetString("__g_cbox_avpw_guard__", true), _informations.Guard);
            AddCheckBoxFlag(this.cbMailGuard, Messages.GetString("__g_cbox_avpw_mailguard__", true), _informations.MailGuard);
            AddCheckBoxFlag(this.cbFirewall, Messages.GetString("__g_cbox_avpw_firewall__", true), _informations.Firewall);
            AddCheckBoxFlag(this.cbWebGuard, Messages.GetString("__g_cbox_avpw_webguard__", true), _informations.WebGuard);
            AddCheckBoxFlag(this.cbQuarantine, Messages.GetString("__g_cbox_avpw_quaratine__", true), _informations.Quarantine);
            AddCheckBoxFlag(this.cbRestoreAffectedObjects, Messages.GetString("__g_cbox_avpw_restoreAffectedObjects__", true), _informations.RestoreAffectedObjects);
            AddCheckBoxFlag(this.cbRescanAffectedObjects, Messages.GetString("__g_cbox_avpw_rescanAffectedObjects__", true), _informations.RescanAffectedObjects);
            AddCheckBoxFlag(this.cbAffectedObjectProperties, Messages.GetString("__g_cbox_avpw_AffectedObjectsProperties__", true), _informations.AffectedObjectsProperties);
            AddCheckBoxFlag(this.cbDeleteAffectedObjects, Messages.GetString("__g_cbox_avpw_DeleteAffectedObjects__", true), _informations.DeleteAffectedObjects);
            AddCheckBoxFlag(this.cbSendMailToAvira, Messages.GetString("__g_cbox_avpw_SendMailToAvira__", true), _informations.SendMailToAvira);
            AddCheckBoxFlag(this.cbCopyingAffectedObjects, Messages.GetString("__g_cbox_avpw_CopyingAffectedObjects__", true), _informations.CopyingAffectedObjects);
            AddCheckBoxFlag(this.cbAddAndModifyJobs, Messages.GetString("__g_cbox_avpw_AddAndModifyJobs__", true), _informations.AddAndModifyJobs);
            AddCheckBoxFlag(this.cbStartProductUpdates, Messages.GetString("__g_cbox_avpw_StartProductUpdates__", true), _informations.StartProductUpdates);
            AddCheckBoxFlag(this.cbDlRcdFromWeb, Messages.GetString("__g_cbox_avpw_DlRescueCdFromInternet__", true), _informations.DLRescueCDFromInternet);
            AddCheckBoxFlag(this.cbConfiguration, Messages.GetString("__g_cbox_avpw_Configuration__", true), _informations.Configuration);
            AddCheckBoxFlag(this.cbManuallySwitchConf, Messages.GetString("__g_cbox_avpw_ManuallySwitchConf__", true), _informations.ManuallySwitchConf);
            AddCheckBoxFlag(this.cbInstallUninstall, Messages.GetString("__g_cbox_avpw_InstallUninstall__", true), _informations.InstallUninstall);
        }

        /// <summary>
        /// internal method to quickly configure a checkbox widget
        /// </summary>
        /// <param name="cb">checkbox widget to configure</param>
        /// <param name="label">widget label</param>
        /// <param name="info">state of the checkbox</param>
        private static void AddCheckBoxFlag(CheckBox cb, string label, EEnableState info)
        {
            cb.Text = label;
            cb.Checked = (info == EEnableState.Enabled);
        }

        /// <summary>
        /// internal method called when user press form validation button
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">external parameter</param>
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            _informations.ControlCenter = ((this.cbControlCenter.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.Guard = ((this.cbGuard.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.MailGuard = ((this.cbMailGuard.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.Firewall = ((this.cbFirewall.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.WebGuard = ((this.cbWebGuard.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.Quarantine = ((this.cbQuarantine.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.RestoreAffectedObjects = ((this.cbRestoreAffectedObjects.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.RescanAffectedObjects = ((this.cbRescanAffectedObjects.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.AffectedObjectsProperties = ((this.cbAffectedObjectProperties.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.DeleteAffectedObjects = ((this.cbDeleteAffectedObjects.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.SendMailToAvira = ((this.cbSendMailToAvira.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.CopyingAffectedObjects = ((this.cbCopyingAffectedObjects.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.AddAndModifyJobs = ((this.cbAddAndModifyJobs.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.StartProductUpdates = ((this.cbStartProductUpdates.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.DLRescueCDFromInternet = ((this.cbDlRcdFromWeb.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.Configuration = ((this.cbConfiguration.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.ManuallySwitchConf = ((this.cbManuallySwitchConf.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            _informations.InstallUninstall = ((this.cbInstallUninstall.Checked == true) ? EEnableState.Enabled : EEnableState.Disabled);
            base.buttonExOk_Click(sender, e);
        }

        #region Event Handlers

        /// <summary>
        /// event processed when user clicks on quarantine checkbox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">mouse parameters</param>
        private void CbQuarantine_MouseClick(object sender, MouseEventArgs e)
        {
            this.cbRestoreAffectedObjects.Checked =
            this.cbRescanAffectedObjects.Checked =
            this.cbAffectedObjectProperties.Checked =
            this.cbDeleteAffectedObjects.Checked =
            this.cbSendMailToAvira.Checked =
            this.cbCopyingAffectedObjects.Checked = this.cbQuarantine.Checked;
        }

        /// <summary>
        /// event processed when user clicks on checkbox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">mouse parameters</param>
        private void Cb_MouseClick(object sender, MouseEventArgs e)
        {
            this.cbQuarantine.Checked = this.CheckQuarantine;
        }
        #endregion //Event Handlers

        #region Dispose

        /// <summary>
        /// internal method called to dispose the widget
        /// </summary>
        /// <param name="disposing">true if object should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #endregion //protected variables - methods

        #region Windows Form Designer generated code

        /// <summary>
        /// internal method used by designer to instantiate panel component
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbInstallUninstall")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbManuallySwitchConf")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbConfiguration")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbSendMailToAvira")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbDlRcdFromWeb")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbCopyingAffectedObjects")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbStartProductUpdates")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbAddAndModifyJobs")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbQuarantine")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbDeleteAffectedObjects")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbRestoreAffectedObjects")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbAffectedObjectProperties")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbRescanAffectedObjects")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbControlCenter")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbWebGuard")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbGuard")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbFirewall")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "cbMailGuard")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbInstallUninstall = new System.Windows.Forms.CheckBox();
            this.cbManuallySwitchConf = new System.Windows.Forms.CheckBox();
            this.cbConfiguration = new System.Windows.Forms.CheckBox();
            this.cbSendMailToAvira = new System.Windows.Forms.CheckBox();
            this.cbDlRcdFromWeb = new System.Windows.Forms.CheckBox();
            this.cbCopyingAffectedObjects = new System.Windows.Forms.CheckBox();
            this.cbStartProductUpdates = new System.Windows.Forms.CheckBox();
            this.cbAddAndModifyJobs = new System.Windows.Forms.CheckBox();
            this.cbQuarantine = new System.Windows.Forms.CheckBox();
            this.cbDeleteAffectedObjects = new System.Windows.Forms.CheckBox();
            this.cbRestoreAffectedObjects = new System.Windows.Forms.CheckBox();
            this.cbAffectedObjectProperties = new System.Windows.Forms.CheckBox();
            this.cbRescanAffectedObjects = new System.Windows.Forms.CheckBox();
            this.cbControlCenter = new System.Windows.Forms.CheckBox();
            this.cbWebGuard = new System.Windows.Forms.CheckBox();
            this.cbGuard = new System.Windows.Forms.CheckBox();
            this.cbFirewall = new System.Windows.Forms.CheckBox();
            this.cbMailGuard = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.cbInstallUninstall);
            this.panel1.Controls.Add(this.cbManuallySwitchConf);
            this.panel1.Controls.Add(this.cbConfiguration);
            this.panel1.Controls.Add(this.cbSendMailToAvira);
            this.panel1.Controls.Add(this.cbDlRcdFromWeb);
            this.panel1.Controls.Add(this.cbCopyingAffectedObjects);
            this.panel1.Controls.Add(this.cbStartProductUpdates);
            this.panel1.Controls.Add(this.cbAddAndModifyJobs);
            this.panel1.Controls.Add(this.cbQuarantine);
            this.panel1.Controls.Add(this.cbDeleteAffectedObjects);
            this.panel1.Controls.Add(this.cbRestoreAffectedObjects);
            this.panel1.Controls.Add(this.cbAffectedObjectProperties);
            this.panel1.Controls.Add(this.cbRescanAffectedObjects);
            this.panel1.Controls.Add(this.cbControlCenter);
            this.panel1.Controls.Add(this.cbWebGuard);
            this.panel1.Controls.Add(this.cbGuard);
            this.panel1.Controls.Add(this.cbFirewall);
            this.panel1.Controls.Add(this.cbMailGuard);
            this.panel1.Location = new System.Drawing.Point(3, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(282, 409);
            this.panel1.TabIndex = 2;
            // 
            // cbInstallUninstall
            // 
            this.cbInstallUninstall.AutoSize = true;
            this.cbInstallUninstall.Location = new System.Drawing.Point(13, 381);
            this.cbInstallUninstall.Name = "cbInstallUninstall";
            this.cbInstallUninstall.Size = new System.Drawing.Size(105, 17);
            this.cbInstallUninstall.TabIndex = 31;
            this.cbInstallUninstall.Text = "cbInstallUninstall";
            this.cbInstallUninstall.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbInstallUninstall.UseVisualStyleBackColor = true;
            // 
            // cbManuallySwitchConf
            // 
            this.cbManuallySwitchConf.AutoSize = true;
            this.cbManuallySwitchConf.Location = new System.Drawing.Point(13, 361);
            this.cbManuallySwitchConf.Name = "cbManuallySwitchConf";
            this.cbManuallySwitchConf.Size = new System.Drawing.Size(134, 17);
            this.cbManuallySwitchConf.TabIndex = 30;
            this.cbManuallySwitchConf.Text = "cbManuallySwitchConf";
            this.cbManuallySwitchConf.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbManuallySwitchConf.UseVisualStyleBackColor = true;
            // 
            // cbConfiguration
            // 
            this.cbConfiguration.AutoSize = true;
            this.cbConfiguration.Location = new System.Drawing.Point(13, 341);
            this.cbConfiguration.Name = "cbConfiguration";
            this.cbConfiguration.Size = new System.Drawing.Size(100, 17);
            this.cbConfiguration.TabIndex = 29;
            this.cbConfiguration.Text = "cbConfiguration";
            this.cbConfiguration.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbConfiguration.UseVisualStyleBackColor = true;
            // 
            // cbSendMailToAvira
            // 
            this.cbSendMailToAvira.AutoSize = true;
            this.cbSendMailToAvira.Location = new System.Drawing.Point(29, 233);
            this.cbSendMailToAvira.Name = "cbSendMailToAvira";
            this.cbSendMailToAvira.Size = new System.Drawing.Size(119, 17);
            this.cbSendMailToAvira.TabIndex = 24;
            this.cbSendMailToAvira.Text = "cbSendMailToAvira";
            this.cbSendMailToAvira.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbSendMailToAvira.UseVisualStyleBackColor = true;
            this.cbSendMailToAvira.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbDlRcdFromWeb
            // 
            this.cbDlRcdFromWeb.AutoSize = true;
            this.cbDlRcdFromWeb.Location = new System.Drawing.Point(13, 321);
            this.cbDlRcdFromWeb.Name = "cbDlRcdFromWeb";
            this.cbDlRcdFromWeb.Size = new System.Drawing.Size(114, 17);
            this.cbDlRcdFromWeb.TabIndex = 28;
            this.cbDlRcdFromWeb.Text = "cbDlRcdFromWeb";
            this.cbDlRcdFromWeb.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbDlRcdFromWeb.UseVisualStyleBackColor = true;
            // 
            // cbCopyingAffectedObjects
            // 
            this.cbCopyingAffectedObjects.AutoSize = true;
            this.cbCopyingAffectedObjects.Location = new System.Drawing.Point(29, 255);
            this.cbCopyingAffectedObjects.Name = "cbCopyingAffectedObjects";
            this.cbCopyingAffectedObjects.Size = new System.Drawing.Size(152, 17);
            this.cbCopyingAffectedObjects.TabIndex = 25;
            this.cbCopyingAffectedObjects.Text = "cbCopyingAffectedObjects";
            this.cbCopyingAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbCopyingAffectedObjects.UseVisualStyleBackColor = true;
            this.cbCopyingAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbStartProductUpdates
            // 
            this.cbStartProductUpdates.AutoSize = true;
            this.cbStartProductUpdates.Location = new System.Drawing.Point(13, 299);
            this.cbStartProductUpdates.Name = "cbStartProductUpdates";
            this.cbStartProductUpdates.Size = new System.Drawing.Size(137, 17);
            this.cbStartProductUpdates.TabIndex = 27;
            this.cbStartProductUpdates.Text = "cbStartProductUpdates";
            this.cbStartProductUpdates.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbStartProductUpdates.UseVisualStyleBackColor = true;
            // 
            // cbAddAndModifyJobs
            // 
            this.cbAddAndModifyJobs.AutoSize = true;
            this.cbAddAndModifyJobs.Location = new System.Drawing.Point(13, 277);
            this.cbAddAndModifyJobs.Name = "cbAddAndModifyJobs";
            this.cbAddAndModifyJobs.Size = new System.Drawing.Size(129, 17);
            this.cbAddAndModifyJobs.TabIndex = 26;
            this.cbAddAndModifyJobs.Text = "cbAddAndModifyJobs";
            this.cbAddAndModifyJobs.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbAddAndModifyJobs.UseVisualStyleBackColor = true;
            // 
            // cbQuarantine
            // 
            this.cbQuarantine.AutoSize = true;
            this.cbQuarantine.Location = new System.Drawing.Point(13, 123);
            this.cbQuarantine.Name = "cbQuarantine";
            this.cbQuarantine.Size = new System.Drawing.Size(90, 17);
            this.cbQuarantine.TabIndex = 19;
            this.cbQuarantine.Text = "cbQuarantine";
            this.cbQuarantine.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbQuarantine.UseVisualStyleBackColor = true;
            this.cbQuarantine.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CbQuarantine_MouseClick);
            // 
            // cbDeleteAffectedObjects
            // 
            this.cbDeleteAffectedObjects.AutoSize = true;
            this.cbDeleteAffectedObjects.Location = new System.Drawing.Point(29, 211);
            this.cbDeleteAffectedObjects.Name = "cbDeleteAffectedObjects";
            this.cbDeleteAffectedObjects.Size = new System.Drawing.Size(145, 17);
            this.cbDeleteAffectedObjects.TabIndex = 23;
            this.cbDeleteAffectedObjects.Text = "cbDeleteAffectedObjects";
            this.cbDeleteAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbDeleteAffectedObjects.UseVisualStyleBackColor = true;
            this.cbDeleteAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbRestoreAffectedObjects
            // 
            this.cbRestoreAffectedObjects.AutoSize = true;
            this.cbRestoreAffectedObjects.Location = new System.Drawing.Point(29, 145);
            this.cbRestoreAffectedObjects.Name = "cbRestoreAffectedObjects";
            this.cbRestoreAffectedObjects.Size = new System.Drawing.Size(151, 17);
            this.cbRestoreAffectedObjects.TabIndex = 20;
            this.cbRestoreAffectedObjects.Text = "cbRestoreAffectedObjects";
            this.cbRestoreAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbRestoreAffectedObjects.UseVisualStyleBackColor = true;
            this.cbRestoreAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbAffectedObjectProperties
            // 
            this.cbAffectedObjectProperties.AutoSize = true;
            this.cbAffectedObjectProperties.Location = new System.Drawing.Point(29, 189);
            this.cbAffectedObjectProperties.Name = "cbAffectedObjectProperties";
            this.cbAffectedObjectProperties.Size = new System.Drawing.Size(156, 17);
            this.cbAffectedObjectProperties.TabIndex = 22;
            this.cbAffectedObjectProperties.Text = "cbAffectedObjectProperties";
            this.cbAffectedObjectProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbAffectedObjectProperties.UseVisualStyleBackColor = true;
            this.cbAffectedObjectProperties.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbRescanAffectedObjects
            // 
            this.cbRescanAffectedObjects.AutoSize = true;
            this.cbRescanAffectedObjects.Location = new System.Drawing.Point(29, 167);
            this.cbRescanAffectedObjects.Name = "cbRescanAffectedObjects";
            this.cbRescanAffectedObjects.Size = new System.Drawing.Size(151, 17);
            this.cbRescanAffectedObjects.TabIndex = 21;
            this.cbRescanAffectedObjects.Text = "cbRescanAffectedObjects";
            this.cbRescanAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbRescanAffectedObjects.UseVisualStyleBackColor = true;
            this.cbRescanAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Cb_MouseClick);
            // 
            // cbControlCenter
            // 
            this.cbControlCenter.AutoSize = true;
            this.cbControlCenter.Location = new System.Drawing.Point(13, 13);
            this.cbControlCenter.Name = "cbControlCenter";
            this.cbControlCenter.Size = new System.Drawing.Size(102, 17);
            this.cbControlCenter.TabIndex = 14;
            this.cbControlCenter.Text = "cbControlCenter";
            this.cbControlCenter.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbControlCenter.UseVisualStyleBackColor = true;
            // 
            // cbWebGuard
            // 
            this.cbWebGuard.AutoSize = true;
            this.cbWebGuard.Location = new System.Drawing.Point(13, 101);
            this.cbWebGuard.Name = "cbWebGuard";
            this.cbWebGuard.Size = new System.Drawing.Size(90, 17);
            this.cbWebGuard.TabIndex = 18;
            this.cbWebGuard.Text = "cbWebGuard";
            this.cbWebGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbWebGuard.UseVisualStyleBackColor = true;
            // 
            // cbGuard
            // 
            this.cbGuard.AutoSize = true;
            this.cbGuard.Location = new System.Drawing.Point(13, 35);
            this.cbGuard.Name = "cbGuard";
            this.cbGuard.Size = new System.Drawing.Size(67, 17);
            this.cbGuard.TabIndex = 15;
            this.cbGuard.Text = "cbGuard";
            this.cbGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbGuard.UseVisualStyleBackColor = true;
            // 
            // cbFirewall
            // 
            this.cbFirewall.AutoSize = true;
            this.cbFirewall.Location = new System.Drawing.Point(13, 79);
            this.cbFirewall.Name = "cbFirewall";
            this.cbFirewall.Size = new System.Drawing.Size(73, 17);
            this.cbFirewall.TabIndex = 17;
            this.cbFirewall.Text = "cbFirewall";
            this.cbFirewall.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbFirewall.UseVisualStyleBackColor = true;
            // 
            // cbMailGuard
            // 
            this.cbMailGuard.AutoSize = true;
            this.cbMailGuard.Location = new System.Drawing.Point(13, 57);
            this.cbMailGuard.Name = "cbMailGuard";
            this.cbMailGuard.Size = new System.Drawing.Size(86, 17);
            this.cbMailGuard.TabIndex = 16;
            this.cbMailGuard.Text = "cbMailGuard";
            this.cbMailGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.cbMailGuard.UseVisualStyleBackColor = true;
            // 
            // PasswordParametersEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 459);
            this.GroupBoxControl = this.panel1;
            this.Name = "PasswordParametersEditor";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion //Windows Form Designer generated code

        #region private variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// variable containing information configured by this form
        /// </summary>
        private readonly AntivirusPasswordParameter _informations;

        /// <summary>
        /// panel widget
        /// </summary>
        private Panel panel1;

        private CheckBox cbSendMailToAvira;

        private CheckBox cbDlRcdFromWeb;

        private CheckBox cbCopyingAffectedObjects;

        private CheckBox cbStartProductUpdates;

        private CheckBox cbAddAndModifyJobs;

        private CheckBox cbQuarantine;

        private CheckBox cbDeleteAffectedObjects;

        private CheckBox cbRestoreAffectedObjects;

        private CheckBox cbAffectedObjectProperties;

        private CheckBox cbRescanAffectedObjects;

        /// <summary>
        /// check boxes
        /// </summary>
        private CheckBox cbControlCenter;

        private CheckBox cbWebGuard;

        private CheckBox cbGuard;

        private CheckBox cbFirewall;

        private CheckBox cbMailGuard;

        private CheckBox cbInstallUninstall;

        private CheckBox cbManuallySwitchConf;

        private CheckBox cbConfiguration;

        #endregion
    }
}
