/*
 * Lets the user pick the database operation (backup, restore, update or certificate-authority
 * change) and the inputs it needs, and writes the choice into the shared DbWizardData singleton.
 * The radio buttons and CheckedChanged keep the DoBackup, DoUpdate and DoChangekey flags in step.
 * They also switch between the backup path panel and the certificate group, which sit at almost
 * the same spot. HideForm copies the typed paths into DbWizardData when the page is left.
 * ComputeAction allows Next only when the chosen operation has its inputs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Types;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Migration;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Backup wizard page
	/// </summary>
    public class DBWizard43 : BaseForm
    {
        private DalsaVio._Controls.ButtonEx buttonBrowsePath;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.RadioButton radioButton_Backup;
        private System.Windows.Forms.RadioButton radioButton_Restore;
        private System.Windows.Forms.Label lpOperation;
        private System.Windows.Forms.RadioButton radioButton_Update;
        private System.Windows.Forms.RadioButton radioButton_CertAuth;
        /// <summary>
        /// Same position as panelPath; radioButton1_CheckedChanged shows at most one of the two.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxCA;
        private System.Windows.Forms.TextBox textBoxNewCA;
        private System.Windows.Forms.TextBox textBoxOldCA;
        private System.Windows.Forms.Label labelNew;
        private System.Windows.Forms.Label labelOld;
        private DalsaVio._Controls.ButtonEx buttonExBrowseNewCA;
        private DalsaVio._Controls.ButtonEx buttonExBrowseOldCA;
        /// <summary>
        /// Holds the backup path controls and is visible only for Backup or Restore.
        /// </summary>
        private System.Windows.Forms.Panel panelPath;
        private System.ComponentModel.IContainer components;

        public DBWizard43(string label)
            : base(label)
        {
            InitializeComponent();
            DalsavioLoadComponent();
       
            // These defaults match the designer's initial Backup selection, and the path is
            // cleared for each new page instance.
            DbWizardData.Instance.DoUpdate = false;
            DbWizardData.Instance.DoBackup = true;
            DbWizardData.Instance.backupMainPath = string.Empty;

            // Checking Update fires radioButton1_CheckedChanged, which recomputes all three flags
            // and hides the path panel. The assignments just above set the same values ahead of
            // that event.
            if (SelectForm.DatabaseOperation == CommandLineOperation.DatabaseUpdate)
            {
                DbWizardData.Instance.DoUpdate = true;
                DbWizardData.Instance.DoBackup = false;
                radioButton_Update.Checked = true;
            }
        }

        #region Dispose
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
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonBrowsePath = new DalsaVio._Controls.ButtonEx();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.labelPath = new System.Windows.Forms.Label();
            this.radioButton_Backup = new System.Windows.Forms.RadioButton();
            this.radioButton_Restore = new System.Windows.Forms.RadioButton();
            this.lpOperation = new System.Windows.Forms.Label();
            this.radioButton_Update = new System.Windows.Forms.RadioButton();
            this.radioButton_CertAuth = new System.Windows.Forms.RadioButton();
            this.groupBoxCA = new System.Windows.Forms.GroupBox();
            this.buttonExBrowseNewCA = new DalsaVio._Controls.ButtonEx();
            this.buttonExBrowseOldCA = new DalsaVio._Controls.ButtonEx();
            this.textBoxNewCA = new System.Windows.Forms.TextBox();
            this.textBoxOldCA = new System.Windows.Forms.TextBox();
            this.labelNew = new System.Windows.Forms.Label();
            this.labelOld = new System.Windows.Forms.Label();
            this.panelPath = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBoxCA.SuspendLayout();
            this.panelPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBrowsePath
            // 
            this.buttonBrowsePath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowsePath.Location = new System.Drawing.Point(427, 3);
            this.buttonBrowsePath.Name = "buttonBrowsePath";
            this.buttonBrowsePath.Size = new System.Drawing.Size(26, 25);
            this.buttonBrowsePath.TabIndex = 37;
            this.buttonBrowsePath.Text = "...";
            this.buttonBrowsePath.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(109, 4);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(314, 23);
            this.textBoxPath.TabIndex = 36;
            this.textBoxPath.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // labelPath
            // 
            this.labelPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPath.Location = new System.Drawing.Point(5, 8);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(104, 32);
            this.labelPath.TabIndex = 35;
            this.labelPath.Text = "Backup file path:";
            // 
            // radioButton_Backup
            // 
            this.radioButton_Backup.Checked = true;
            this.radioButton_Backup.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Backup.Location = new System.Drawing.Point(136, 112);
            this.radioButton_Backup.Name = "radioButton_Backup";
            this.radioButton_Backup.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Backup.TabIndex = 38;
            this.radioButton_Backup.TabStop = true;
            this.radioButton_Backup.Text = "Backup";
            this.radioButton_Backup.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton_Restore
            // 
            this.radioButton_Restore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Restore.Location = new System.Drawing.Point(136, 136);
            this.radioButton_Restore.Name = "radioButton_Restore";
            this.radioButton_Restore.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Restore.TabIndex = 39;
            this.radioButton_Restore.Text = "Restore";
            this.radioButton_Restore.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // lpOperation
            // 
            this.lpOperation.AutoSize = true;
            this.lpOperation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lpOperation.Location = new System.Drawing.Point(24, 116);
            this.lpOperation.Name = "lpOperation";
            this.lpOperation.Size = new System.Drawing.Size(89, 15);
            this.lpOperation.TabIndex = 40;
            this.lpOperation.Text = "Operation type:";
            // 
            // radioButton_Update
            // 
            this.radioButton_Update.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_Update.Location = new System.Drawing.Point(136, 160);
            this.radioButton_Update.Name = "radioButton_Update";
            this.radioButton_Update.Size = new System.Drawing.Size(160, 24);
            this.radioButton_Update.TabIndex = 41;
            this.radioButton_Update.Text = "Update";
            this.radioButton_Update.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton_CertAuth
            // 
            this.radioButton_CertAuth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_CertAuth.Location = new System.Drawing.Point(136, 185);
            this.radioButton_CertAuth.Name = "radioButton_CertAuth";
            this.radioButton_CertAuth.Size = new System.Drawing.Size(230, 24);
            this.radioButton_CertAuth.TabIndex = 42;
            this.radioButton_CertAuth.Text = "Change certificate authority";
            this.radioButton_CertAuth.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBoxCA
            // 
            this.groupBoxCA.Controls.Add(this.buttonExBrowseNewCA);
            this.groupBoxCA.Controls.Add(this.buttonExBrowseOldCA);
            this.groupBoxCA.Controls.Add(this.textBoxNewCA);
            this.groupBoxCA.Controls.Add(this.textBoxOldCA);
            this.groupBoxCA.Controls.Add(this.labelNew);
            this.groupBoxCA.Controls.Add(this.labelOld);
            this.groupBoxCA.Location = new System.Drawing.Point(27, 215);
            this.groupBoxCA.Name = "groupBoxCA";
            this.groupBoxCA.Size = new System.Drawing.Size(464, 87);
            this.groupBoxCA.TabIndex = 43;
            this.groupBoxCA.TabStop = false;
            this.groupBoxCA.Visible = false;
            // 
            // buttonExBrowseNewCA
            // 
            this.buttonExBrowseNewCA.Location = new System.Drawing.Point(427, 45);
            this.buttonExBrowseNewCA.Name = "buttonExBrowseNewCA";
            this.buttonExBrowseNewCA.Size = new System.Drawing.Size(26, 25);
            this.buttonExBrowseNewCA.TabIndex = 6;
            this.buttonExBrowseNewCA.Text = "...";
            this.buttonExBrowseNewCA.UseVisualStyleBackColor = true;
            this.buttonExBrowseNewCA.Click += new System.EventHandler(this.buttonExBrowseNewCA_Click);
            // 
            // buttonExBrowseOldCA
            // 
            this.buttonExBrowseOldCA.Location = new System.Drawing.Point(427, 18);
            this.buttonExBrowseOldCA.Name = "buttonExBrowseOldCA";
            this.buttonExBrowseOldCA.Size = new System.Drawing.Size(26, 25);
            this.buttonExBrowseOldCA.TabIndex = 5;
            this.buttonExBrowseOldCA.Text = "...";
            this.buttonExBrowseOldCA.UseVisualStyleBackColor = true;
            this.buttonExBrowseOldCA.Click += new System.EventHandler(this.buttonExBrowseOldCA_Click);
            // 
            // textBoxNewCA
            // 
            this.textBoxNewCA.Location = new System.Drawing.Point(109, 46);
            this.textBoxNewCA.Name = "textBoxNewCA";
            this.textBoxNewCA.Size = new System.Drawing.Size(314, 23);
            this.textBoxNewCA.TabIndex = 4;
            // 
            // textBoxOldCA
            // 
            this.textBoxOldCA.Location = new System.Drawing.Point(109, 19);
            this.textBoxOldCA.Name = "textBoxOldCA";
            this.textBoxOldCA.Size = new System.Drawing.Size(314, 23);
            this.textBoxOldCA.TabIndex = 1;
            // 
            // labelNew
            // 
            this.labelNew.AutoSize = true;
            this.labelNew.Location = new System.Drawing.Point(12, 50);
            this.labelNew.Name = "labelNew";
            this.labelNew.Size = new System.Drawing.Size(62, 15);
            this.labelNew.TabIndex = 3;
            this.labelNew.Text = "New value";
            // 
            // labelOld
            // 
            this.labelOld.AutoSize = true;
            this.labelOld.Location = new System.Drawing.Point(12, 23);
            this.labelOld.Name = "labelOld";
            this.labelOld.Size = new System.Drawing.Size(57, 15);
            this.labelOld.TabIndex = 0;
            this.labelOld.Text = "Old value";
            // 
            // panelPath
            // 
            this.panelPath.Controls.Add(this.textBoxPath);
            this.panelPath.Controls.Add(this.labelPath);
            this.panelPath.Controls.Add(this.buttonBrowsePath);
            this.panelPath.Location = new System.Drawing.Point(27, 216);
            this.panelPath.Name = "panelPath";
            this.panelPath.Size = new System.Drawing.Size(461, 52);
            this.panelPath.TabIndex = 44;
            // 
            // DBWizard43
            // 
            this.Controls.Add(this.panelPath);
            this.Controls.Add(this.groupBoxCA);
            this.Controls.Add(this.radioButton_CertAuth);
            this.Controls.Add(this.radioButton_Update);
            this.Controls.Add(this.lpOperation);
            this.Controls.Add(this.radioButton_Restore);
            this.Controls.Add(this.radioButton_Backup);
            this.Name = "DBWizard43";
            this.Controls.SetChildIndex(this.radioButton_Backup, 0);
            this.Controls.SetChildIndex(this.radioButton_Restore, 0);
            this.Controls.SetChildIndex(this.lpOperation, 0);
            this.Controls.SetChildIndex(this.radioButton_Update, 0);
            this.Controls.SetChildIndex(this.radioButton_CertAuth, 0);
            this.Controls.SetChildIndex(this.groupBoxCA, 0);
            this.Controls.SetChildIndex(this.panelPath, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBoxCA.ResumeLayout(false);
            this.groupBoxCA.PerformLayout();
            this.panelPath.ResumeLayout(false);
            this.panelPath.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        void DalsavioLoadComponent()
        {
            this.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_desc_wizard22__");
            Label2.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_label_wizard22_info__");
            lpOperation.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_label_wizard22_part1__");
            lpOperation.Font = Fonts.MediumBold; 
            radioButton_Backup.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_rbutton_wizard22_option1__");
            radioButton_Restore.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_rbutton_wizard22_option2__");
            radioButton_Update.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_rbutton_wizard22_option3__");
            radioButton_CertAuth.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_rbutton_wizard43_change_ca__");
            labelPath.Text = DalsaVio._Localization.Messages.GetString(@"backup file path :");
            groupBoxCA.Text = DalsaVio._Localization.Messages.GetString(@"__consoleconfiguration_authorityfile__");
            labelOld.Text = DalsaVio._Localization.Messages.GetString(@"__g_column_oldvalue__");
            labelNew.Text = DalsaVio._Localization.Messages.GetString(@"__g_column_newvalue__");
        }

        private void buttonEx1_Click(object sender, EventArgs e)
        {

            // The browser is told whether it is browsing for a backup (true) or a restore (false).
            // Retry reopens the same dialog, and only OK copies its result into the path box.
            using (DBDirectoryBrowser db = new DBDirectoryBrowser(radioButton_Backup.Checked))
            {
                DialogResult result = DialogResult.Retry;
                while (result == DialogResult.Retry)
                    result = db.ShowDialog();

                if (result == DialogResult.OK)
                {
                    textBoxPath.Text = db.Result;
                }
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Any edit to the path clears the shared verified flag, so a path checked earlier
            // counts as unchecked again.
            DbWizardData.Instance.verified = false;
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio being unchecked as well as the one being checked,
            // and the handler reads every radio each time. The flags therefore match the final
            // selection whichever event comes last.
            DbWizardData.Instance.DoBackup = radioButton_Backup.Checked;
            DbWizardData.Instance.DoUpdate = radioButton_Update.Checked;
            DbWizardData.Instance.DoChangekey = radioButton_CertAuth.Checked;

            // Restore sets none of the three flags; with all of them false it is told apart only
            // by which radio is checked.
            panelPath.Visible = (radioButton_Backup.Checked || radioButton_Restore.Checked);
            groupBoxCA.Visible = radioButton_CertAuth.Checked;
        }

        /// <summary>
        /// Get new certificate authority file as Pem
        /// </summary>
        /// <returns></returns>
        DialogResult OpenPemDialog(out string filename)
        {
            // The file name is returned even when the dialog is cancelled; both callers use it
            // only on OK.
            DialogResult result = DialogResult.None;

            // Show open file dialog
            using (OpenFileDialog db = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateOpenFileDialog())
            {
                db.Filter = "pem (*.pem)|*.pem";
                db.DefaultExt = "pem";
                // Suggests root.pem as the default file name, limited to the pem filter.
                db.FileName = "root.pem";

                result = db.ShowDialog(this);
                filename = db.FileName;
            }

            // Return dialog result
            return result;
        }
        private void buttonExBrowseOldCA_Click(object sender, EventArgs e)
        {
            string filename;
            if (OpenPemDialog(out filename) == DialogResult.OK)
            {
                textBoxOldCA.Text = filename;
            }
        }

        private void buttonExBrowseNewCA_Click(object sender, EventArgs e)
        {
            string filename;
            if (OpenPemDialog(out filename) == DialogResult.OK)
            {
                textBoxNewCA.Text = filename;
            }
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
			// All three text boxes are copied whatever operation is selected, so later pages get
			// each value as typed.
			DbWizardData.Instance.backupMainPath = this.textBoxPath.Text;

            DbWizardData.Instance.OldCAFileName = this.textBoxOldCA.Text;
            DbWizardData.Instance.NewCAFileName = this.textBoxNewCA.Text;
        }

        protected override void InitializeCallback()
        {
            // Every control whose value ComputeAction reads is wired to the inherited
            // ControlValidating handler, so each change goes through that handler.
            radioButton_Backup.CheckedChanged += new EventHandler(this.ControlValidating);
            radioButton_Restore.CheckedChanged += new EventHandler(this.ControlValidating);
            radioButton_Update.CheckedChanged += new EventHandler(this.ControlValidating);
            radioButton_CertAuth.CheckedChanged += new EventHandler(this.ControlValidating);
            textBoxPath.TextChanged += new EventHandler(this.ControlValidating);
            textBoxNewCA.TextChanged += new EventHandler(this.ControlValidating);
            textBoxOldCA.TextChanged += new EventHandler(this.ControlValidating);
        }

        /// <summary>
        /// Called when the wizard action must be computed
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // Update needs no input. Backup and Restore need a non-empty path.
            // Change-certificate-authority needs both file names: for example, only an old CA file
            // gives Accept, and adding a new one gives Next.
            if (radioButton_Update.Checked)
                return eWizardAction.Next;
      
            if (radioButton_Backup.Checked || radioButton_Restore.Checked)
            {
                if (!string.IsNullOrEmpty(textBoxPath.Text))
                    return eWizardAction.Next;
            }
            else if (!string.IsNullOrEmpty(textBoxNewCA.Text) && !string.IsNullOrEmpty(textBoxOldCA.Text))
                return eWizardAction.Next;

            return eWizardAction.Accept;
        }
    }
}
