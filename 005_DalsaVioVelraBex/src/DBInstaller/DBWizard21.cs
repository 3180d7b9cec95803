/*
 * An informational wizard page. It sets its localized title and info text when it is built. It
 * always lets the wizard advance, because it collects no input and has nothing to wait on.
 */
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
    public class DBWizard21 : BaseForm
    {
        private System.ComponentModel.IContainer components;

        public DBWizard21(string label)
            : base(label)
        {
            // InitializeComponent must run first so the designer-built layout exists before
            // DalsavioLoadComponent overwrites the caption and the base-form Label2 text.
            InitializeComponent();
            DalsavioLoadComponent();

        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose with a container present;
            // base.Dispose runs in every case.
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
            this.SuspendLayout();
            // 
            // DBWizard21
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Name = "DBWizard21";
            this.ResumeLayout(false);

        }

        #endregion

        #region Dalsavio Specific
        private void DalsavioLoadComponent()
        {
            // Set the title
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard1__");

            // Set the window label
            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard21_info__");

        }

        #endregion

        #region Wizard specific code

        /// <summary>
        /// Returns Next whatever the sender or the arguments hold, so this page never blocks or
        /// redirects the wizard.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            return eWizardAction.Next;
        }
        #endregion
    }
}
