/*
 * First wizard page, which shows the wizard title and either an already-configured notice or the
 * wizard description, chosen by the constructor's flag. The same flag decides what ComputeAction
 * does: a configured console stays on this screen with only Next offered. Otherwise the wizard
 * moves on, and in unattended mode this page is skipped.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    public class FormStart : WizardControl
    {
        private IContainer components;
        private bool _consoleConfigured;
        private Label labelDesc;
        private Label labelTitle;

        #region constructor

        public FormStart(bool configured)
        {
            InitializeComponent();
            labelTitle.Font = Fonts.VeryBigBold;

            _consoleConfigured = configured;

            labelTitle.Text = Messages.GetString("__wiz_wizard_title", true);
            
            labelDesc.Text = configured ? Messages.GetString("__wiz_console_alreadyConfigured", true) : Messages.GetString("__wiz_wizard_desc", true);
            this.Text = Messages.GetString("__wiz_formStart_title", true);
        }

        #endregion

        #region WizardControl Methods
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // An already-configured console keeps this screen with only the Next button, next to
            // the notice set in the constructor.
            if (_consoleConfigured)
            {
                return eWizardAction.StayOnScreenWithNextOnly;
            }
            // An XML install configuration means unattended mode, so the welcome page is skipped
            // there.
            if (Configuration.XmlConfigParser != null && args != null)
            {
                args.Skip = true;
            }
            return eWizardAction.Next;
        }
        protected override void HideForm(object sender, WizardFormArgs args)
        {
        }
        protected override void InitializeCallback()
        {
        }
        override protected void ShowForm(object sender, WizardFormArgs args)
        {

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.Location = new System.Drawing.Point(14, 82);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(497, 170);
            this.labelDesc.TabIndex = 3;
            this.labelDesc.Text = "__wiz_wizard_desc";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(14, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(98, 15);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "__wiz_wizard_title";
            // 
            // FormStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.labelTitle);
            this.Name = "FormStart";
            this.Size = new System.Drawing.Size(541, 338);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
