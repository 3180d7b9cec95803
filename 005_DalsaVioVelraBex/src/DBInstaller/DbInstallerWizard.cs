using System.Collections.Generic;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Host of the database wizard: the select page first, then the pages of the chosen operation
    /// in order; a migration asked on the command line starts on its own pages.
    /// </summary>
    public class DbInstallerWizard : WizardForm
    {
        private readonly string _label = Messages.GetString("Velrabex Database Configuration Wizard", true);

        public DbInstallerWizard()
        {
            this.Name = "DbInstallerWizard";
            this.Text = this._label;
            if (SelectForm.DatabaseOperation == CommandLineOperation.PolicyMigration)
            {
                this.CreatePages(CommandLineOperation.PolicyMigration).ForEach(this.AddForm);
            }
            else
            {
                SelectForm select = new SelectForm(this, this._label);
                this.AddForm(select);
                this.SetPages(select, select.Selected);
            }
        }

        /// <summary>
        /// Replaces the pages after the given one with those of the operation.
        /// </summary>
        internal void SetPages(WizardControl current, CommandLineOperation operation)
        {
            this.RemoveForms(current);
            this.CreatePages(operation).ForEach(this.AddForm);
        }

        /// <summary>
        /// The pages of an operation, in the order they are shown; the maintenance flows ask for
        /// the server connection after their first page.
        /// </summary>
        internal List<WizardControl> CreatePages(CommandLineOperation operation)
        {
            string l = this._label;
            List<WizardControl> pages = new List<WizardControl>();
            switch (operation)
            {
                case CommandLineOperation.Install:
                    pages.AddRange(new WizardControl[] { new DBWizard01(l), new DBWizard02(l), new DBWizard03(l), new DBWizard04(l), new DBWizardKey(l), new DBWizard07(this, l) });
                    break;
                case CommandLineOperation.Uninstall:
                    pages.AddRange(new WizardControl[] { new DBWizard11(l), new DBWizard02(l), new DbWizard13(this, l), new DbWizard14(this, l) });
                    break;
                case CommandLineOperation.MainDatabaseMaintenance:
                    pages.AddRange(new WizardControl[] { new DBWizard21(l), new DBWizard02(l), new DBWizard22(l), new DBWizard23(l), new DBWizard24(this, l) });
                    break;
                case CommandLineOperation.AlertDatabaseMaintenance:
                    pages.AddRange(new WizardControl[] { new DBWizard31(l), new DBWizard02(l), new DBWizard32(l), new DBWizard33(l), new DBWizard34(this, l) });
                    break;
                case CommandLineOperation.KeyDatabaseMaintenance:
                    pages.AddRange(new WizardControl[] { new DBWizard41(l), new DBWizard02(l), new DBWizard43(l), new DBWizard44(l), new DBWizard42(this, l) });
                    break;
                case CommandLineOperation.DatabaseUpdate:
                    pages.AddRange(new WizardControl[] { new DBWizard21(l), new DBWizard02(l), new DBWizard22(l), new DBWizard23(l), new DBWizard24(this, l),
                        new DBWizard31(l), new DBWizard32(l), new DBWizard33(l), new DBWizard34(this, l),
                        new DBWizard41(l), new DBWizard43(l), new DBWizard44(l), new DBWizard42(this, l) });
                    break;
                case CommandLineOperation.PolicyMigration:
                    pages.AddRange(new WizardControl[] { new DBWizard61(l), new DBWizard62(l), new DBWizard63(l), new DBWizard64(l), new DBWizard65(this, l) });
                    break;
            }
            return pages;
        }
    }
}
