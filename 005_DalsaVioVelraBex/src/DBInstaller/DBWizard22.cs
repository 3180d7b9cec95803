/*
 * A wizard page where the user picks one database operation (backup, restore, update or SVC log
 * setup) and, for backup or restore, a file path. Every radio change writes the choice straight
 * into the shared DbWizardData.Instance flags, and the path is copied there when the page is
 * hidden, so later pages read both from that object. Restore has no flag of its own: it is the
 * state where DoBackup, DoUpdate and DoSVC are all false. ComputeAction lets the wizard advance at
 * once for update or SVC, and for backup or restore only once the path box is non-empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.DBInstaller;

namespace DalsaVio.VelraBex.DBInstaller
{
    public class DBWizard22 : BaseForm
    {
        private DalsaVio._Controls.ButtonEx buttonBrowsePath;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.RadioButton radioButton_Backup;
        private System.Windows.Forms.RadioButton radioButton_Restore;
        private System.Windows.Forms.Label lbOperation;
        private System.Windows.Forms.RadioButton radioButton_Update;
        private System.Windows.Forms.RadioButton radioButton_SVCLogs;
        private System.Windows.Forms.Panel panelPath;
        private System.ComponentModel.IContainer components;

        public DBWizard22(string label)
            : base(label)
        {
            InitializeComponent();
            DalsavioLoadComponent();
            // The defaults match the designer's checked Backup radio. The stored path is cleared
            // so a value left on the shared instance does not carry over into this page.
            DbWizardData.Instance.DoUpdate = false;
            DbWizardData.Instance.DoBackup = true;
            DbWizardData.Instance.DoSVC = false;
            DbWizardData.Instance.backupMainPath = string.Empty;

            // When the program is started for a database update, checking the Update radio
            // unchecks its sibling Backup and fires radioButton1_CheckedChanged. That handler
            // re-derives all flags from the radios and hides the path panel.
            if(SelectForm.DatabaseOperation == CommandLineOperation.DatabaseUpdate)
            {
                DbWizardData.Instance.DoUpdate = true;
                DbWizardData.Instance.DoBackup = false;
                radioButton_Update.Checked = true;
            }
        }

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
            this.lbOperation = new System.Windows.Forms.Label();
            this.radioButton_Update = new System.Windows.Forms.RadioButton();
            this.radioButton_SVCLogs = new System.Windows.Forms.RadioButton();
            this.panelPath = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelPath.SuspendLayout();
            this.SuspendLayout();
            this.buttonBrowsePath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowsePath.Location = new System.Drawing.Point(448, 3);
            this.buttonBrowsePath.Name = "buttonBrowsePath";
            this.buttonBrowsePath.Size = new System.Drawing.Size(27, 25);
            this.buttonBrowsePath.TabIndex = 37;
            this.buttonBrowsePath.Text = "...";
            this.buttonBrowsePath.Click += new System.EventHandler(this.buttonEx1_Click);
            this.textBoxPath.Location = new System.Drawing.Point(111, 4);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(333, 23);
            this.textBoxPath.TabIndex = 36;
            // 
            // labelPath
            // 
            this.labelPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPath.Location = new System.Drawing.Point(7, 7);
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
            // lbOperation
            // 
            this.lbOperation.AutoSize = true;
            this.lbOperation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbOperation.Location = new System.Drawing.Point(24, 115);
            this.lbOperation.Name = "lbOperation";
            this.lbOperation.Size = new System.Drawing.Size(89, 15);
            this.lbOperation.TabIndex = 40;
            this.lbOperation.Text = "Operation type:";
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
            // radioButton_SVCLogs
            // 
            this.radioButton_SVCLogs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_SVCLogs.Location = new System.Drawing.Point(136, 184);
            this.radioButton_SVCLogs.Name = "radioButton_SVCLogs";
            this.radioButton_SVCLogs.Size = new System.Drawing.Size(230, 24);
            this.radioButton_SVCLogs.TabIndex = 42;
            this.radioButton_SVCLogs.Text = "Setup SVC logs";
            this.radioButton_SVCLogs.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // panelPath
            // 
            this.panelPath.Controls.Add(this.labelPath);
            this.panelPath.Controls.Add(this.textBoxPath);
            this.panelPath.Controls.Add(this.buttonBrowsePath);
            this.panelPath.Location = new System.Drawing.Point(17, 219);
            this.panelPath.Name = "panelPath";
            this.panelPath.Size = new System.Drawing.Size(511, 59);
            this.panelPath.TabIndex = 43;
            // 
            // DBWizard22
            //             
            this.Controls.Add(this.panelPath);
            this.Controls.Add(this.radioButton_SVCLogs);
            this.Controls.Add(this.radioButton_Update);
            this.Controls.Add(this.lbOperation);
            this.Controls.Add(this.radioButton_Restore);
            this.Controls.Add(this.radioButton_Backup);
            this.Name = "DBWizard22";
            this.Controls.SetChildIndex(this.radioButton_Backup, 0);
            this.Controls.SetChildIndex(this.radioButton_Restore, 0);
            this.Controls.SetChildIndex(this.lbOperation, 0);
            this.Controls.SetChildIndex(this.radioButton_Update, 0);
            this.Controls.SetChildIndex(this.radioButton_SVCLogs, 0);
            this.Controls.SetChildIndex(this.panelPath, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelPath.ResumeLayout(false);
            this.panelPath.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Dalsavio Specific
        private void DalsavioLoadComponent()
        {
            // Set the title
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard22__");

            // Set the window label
            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard22_info__");

            lbOperation.Text = Messages.GetString("__dbinstall__g_label_wizard22_part1__");
            lbOperation.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;

            radioButton_Backup.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option1__");
            radioButton_Restore.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option2__");
            radioButton_Update.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_option3__");
            radioButton_SVCLogs.Text = Messages.GetString("__dbinstall__g_rbutton_wizard22_optionSVC__");

            labelPath.Text = Messages.GetString("backup file path :");
        }

        private void buttonEx1_Click(object sender, EventArgs e)
        {
            // The browser is told whether Backup is selected. A Retry result reopens the dialog
            // until it returns something else, and only OK copies browser.Result into the text
            // box; any other result leaves the current text as it was.
            using (DBDirectoryBrowser browser = new DBDirectoryBrowser(radioButton_Backup.Checked))
            {
                DialogResult ret = DialogResult.Retry;
                while (ret == DialogResult.Retry)
                {
                    ret = browser.ShowDialog();
                }
                if (ret == DialogResult.OK)
                {
                    textBoxPath.Text = browser.Result;
                }
            }
        }

        /// <summary>
        /// All four radios share this handler. Each call re-reads every radio rather than the
        /// sender, so the flags stay consistent when checking one radio unchecks another. Example:
        /// choosing Restore leaves DoBackup, DoUpdate and DoSVC all false and shows the path panel.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            DbWizardData.Instance.DoBackup = radioButton_Backup.Checked;
            DbWizardData.Instance.DoUpdate = radioButton_Update.Checked;
            DbWizardData.Instance.DoSVC = radioButton_SVCLogs.Checked;
            panelPath.Visible = radioButton_Backup.Checked || radioButton_Restore.Checked;
        }
        #endregion

        #region Wizard specific code

        /// <summary>
        /// Path edits and every option change are also routed to the base ControlValidating
        /// handler, so the base form is notified of each change.
        /// </summary>
        protected override void InitializeCallback()
        {
            this.textBoxPath.TextChanged += ControlValidating;
            this.radioButton_Backup.CheckedChanged += ControlValidating;
            this.radioButton_Restore.CheckedChanged += ControlValidating;
            this.radioButton_Update.CheckedChanged += ControlValidating;
            this.radioButton_SVCLogs.CheckedChanged += ControlValidating;
        }
        /// <summary>
        /// The path is saved even when update or SVC is chosen; ComputeAction does not look at it
        /// in those cases.
        /// </summary>
        protected override void HideForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            DbWizardData.Instance.backupMainPath = this.textBoxPath.Text;
        }

        /// <summary>
        /// For backup or restore only null or empty is tested; the path is not otherwise checked
        /// here, and None holds the wizard on this page.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (DbWizardData.Instance.DoUpdate || DbWizardData.Instance.DoSVC)
            {
                return eWizardAction.Next;
            }
            else
                if (!string.IsNullOrEmpty(this.textBoxPath.Text))
                    return eWizardAction.Next;
            return eWizardAction.None;
        }
        #endregion
    }
}
