using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using pelvoTro.Forms;

namespace pelvoTro
{
    internal static class Program
    {
        /// <summary>
        /// Shows the agent deployment wizard.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // SetCompatibleTextRenderingDefault throws once any window exists, so both calls come
            // before the wizard and its pages are built.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            WizardForm wizard = new WizardForm();
            wizard.Text = Localization.Instance.GetString("_wizard_title");
            wizard.AddForm(new FormStart());
            wizard.AddForm(new FormDeployementParameters());
            wizard.AddForm(new FormAgentParameter());
            wizard.AddForm(new FormValidation());
            wizard.AddForm(new FormDeployement());
            Application.Run(wizard);
        }
    }
}
