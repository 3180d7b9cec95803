/*
 * The first wizard page. It creates the application folder if it is missing and shows a localized
 * title. Its description depends on whether the product resource is present. It needs no input and
 * always lets the wizard advance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pelvoTro.Properties;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using System.IO;

namespace pelvoTro.Forms
{
    public class FormStart : WizardControl
    {
        #region Construction
        public FormStart()
        {
            this.InitializeComponent();
            // Only a permissions failure is caught and logged, so the page still opens without the
            // folder; any other exception from the directory calls propagates out of the
            // constructor.
            try
            {
                if (!Directory.Exists(Miscelaneous.ApplicationPath))
                {
                    Directory.CreateDirectory(Miscelaneous.ApplicationPath);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogException(ex);
            }
            this.BackColor = Colors.Control;
            this.Text = Localization.Instance.GetString("_formStart_title");
            this.labelTitle.Text = Localization.Instance.GetString("_wizard_title");
            // A missing product resource changes only the description text, to an error message;
            // ComputeAction still returns Next.
            if (Resources.product != null)
            {
                this.labelDesc.Text = Localization.Instance.GetString("_wizard_desc");
            }
            else
            {
                this.labelDesc.Text = Localization.Instance.GetString("_wizard_error_desc");
            }
        }

        #endregion
        #region Methods override
        #region WizardControl

        protected override void HideForm(object sender, WizardFormArgs args)
        {
        }

        protected override void InitializeCallback()
        {
        }

        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            this.labelDesc.Focus();
        }
        #endregion
        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        /// <summary>
        /// No validation is done on this page, so Next is returned unconditionally.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            return eWizardAction.Next;
        }

        #region Member variables
        #endregion
        #region Private variables
        private IContainer components;
        private Label labelTitle;
        private Label labelDesc;
        #region Designer generated code
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelDesc = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(110, 20);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "_wizard_title";
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.labelDesc.Location = new System.Drawing.Point(15, 68);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(72, 13);
            this.labelDesc.TabIndex = 1;
            this.labelDesc.Text = "_wizard_desc";
            // 
            // FormStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(472, 309);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.labelTitle);
            this.Name = "FormStart";
            this.Text = "FormStart";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
