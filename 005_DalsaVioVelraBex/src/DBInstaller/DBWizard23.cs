/*
 * A confirmation page that, each time it is shown, summarises the chosen operation, its path, and
 * the login and path held in DbWizardData.Instance. The verified flag links the steps. The
 * constructor clears it, ShowForm sets it after filling the labels, and ComputeAction advances
 * only when it is set.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.DBInstaller;

namespace DalsaVio.VelraBex.DBInstaller
{
    public class DBWizard23 : BaseForm
    {
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.ComponentModel.IContainer components;

        public DBWizard23(string label)
            : base(label)
        {
            InitializeComponent();
            DalsavioLoadComponent();

            // verified lives on the shared instance, and DBWizard44 also clears and sets it. The
            // most recent of those writes therefore decides this page's check.
            DbWizardData.Instance.verified = false;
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
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(24, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Backup path :";
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(40, 200);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(400, 40);
            this.label4.TabIndex = 3;
            this.label4.Text = "path";            
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(40, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 15);
            this.label5.TabIndex = 5;
            this.label5.Text = "sa on 192.168.3.107";            
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(24, 120);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(138, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "Connection information:";
            // 
            // DBWizard23
            //             
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Name = "DBWizard23";
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Dalsavio Specific
        private void DalsavioLoadComponent()
        {
            // Set the title
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard23__");

            // Set the window label
            Label2.Text  = Messages.GetString("__dbinstall__g_label_wizard23_info__");

            label6.Text = Messages.GetString("__dbinstall__g_label_verification_part1__");
            label6.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;

            label3.Text = Messages.GetString("backup file path :");
            label3.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;

        }



        #endregion

        #region Wizard specific code


        /// <summary>
        /// Returns None until ShowForm has run at least once since the flag was last cleared.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (DbWizardData.Instance.verified)
                return eWizardAction.Next;

            return eWizardAction.None;
        }
        protected override void ShowForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            // The branches are checked in order: update wins over SVC. When neither is set,
            // DoBackup picks between backup and restore, because restore is recorded as all flags
            // false.
            if (DbWizardData.Instance.DoUpdate)
            {
                label3.Text = Messages.GetString("Database action :");
                label4.Text = Messages.GetString("Update database");
            }
            else if (DbWizardData.Instance.DoSVC)
            {
                label3.Text = Messages.GetString("Setup SVC logs :");
                label4.Text = Messages.GetString("Setup SVC");
            }
            else
            {
                if (DbWizardData.Instance.DoBackup)
                {
                    label3.Text = Messages.GetString("Backup file path :");
                    
                }
                else
                {
                    label3.Text = Messages.GetString("Restore file path :");
                }
                // For backup and restore this is the path saved when the operation selection page
                // was hidden.
                label4.Text = DbWizardData.Instance.backupMainPath;
            }

            // The format string passes through Messages.GetString, so a translation can reorder
            // the login and path placeholders. Invariant culture keeps the formatting independent
            // of the user's locale.
            label5.Text = string.Format(CultureInfo.InvariantCulture, Messages.GetString("{0} on {1}"), DbWizardData.Instance.DbLogin, DbWizardData.Instance.Path); 
            
            // Set last, so ComputeAction succeeds only after every label has been filled.
            DbWizardData.Instance.verified = true;
        }
        #endregion
    }
}
