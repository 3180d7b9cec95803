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
    /// Wizard page that only shows its text and always lets the wizard move on.
    /// </summary>
    public class DBWizard41 : BaseForm
    {
        private System.ComponentModel.IContainer components;

        public DBWizard41(string label)
            : base(label)
        {
            InitializeComponent();
            DalsavioLoadComponent();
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
            this.SuspendLayout();
            // 
            // DBWizard41
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "DBWizard41";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Title and info text come from the localized message table.
        /// </summary>
        void DalsavioLoadComponent()
        {
            this.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_desc_wizard1__");
            Label2.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_label_wizard41_info__");
        }

        /// <summary>
        /// Called when the wizard action must be computed
        /// </summary>
        protected override eWizardAction  ComputeAction(object sender, WizardFormArgs args)
        {
            // This page has nothing to check, so Next is always offered.
            return eWizardAction.Next;
        }
    }
}
