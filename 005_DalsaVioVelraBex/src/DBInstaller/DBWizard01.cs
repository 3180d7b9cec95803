/*
 * Introductory first page of the database installer wizard: it sets a localized title and
 * description and always advances. When an XML configuration has been loaded into DbWizardData,
 * ComputeAction also marks the page skippable, so an unattended run passes straight through it.
 */
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall;

namespace DalsaVio.VelraBex.DBInstaller
{
    public class DBWizard01 : BaseForm
    {
        public DBWizard01(string label)
            : base(label)
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        void DalsavioLoadComponent()
        {
            Text = Messages.GetString("__dbinstall__g_desc_wizard1__", true);
            Label2.Text = Messages.GetString("__dbinstall__g_label_install01_info__", true);
        }

        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DBWizard01
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "DBWizard01";
            this.ResumeLayout(false);

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // The args null check lets the method be called without navigation arguments; the
            // result is NEXTSTATE either way.
            if (DbWizardData.Instance.XmlConfigParser != null && args != null)
            {
                args.Skip = true;
            }
            return eWizardAction.NEXTSTATE;
        }
    }
}
