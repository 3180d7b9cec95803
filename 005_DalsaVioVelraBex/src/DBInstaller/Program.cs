global using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using System;
using System.Windows.Forms;
using DalsaVio.VelraBex.Xslt.Migration;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Security.Tests")]

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Starts the database wizard. The console starts it as "-migrate-console-db envGuid [version]"
    /// for a policy migration; without arguments the user picks the operation on the first page.
    /// </summary>
    static class Program
    {
        public const string MigrateArgument = "-migrate-console-db";

        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SelectForm.DatabaseOperation = ParseArguments(args, DbWizardData.Instance);
            using (DbInstallerWizard wizard = new DbInstallerWizard())
            {
                Application.Run(wizard);
                return wizard.DialogResult == DialogResult.OK ? 0 : 1;
            }
        }

        /// <summary>
        /// Returns the operation asked on the command line (None when there is none); a migration
        /// sets the environment and, with a version, the conversion that version needs.
        /// </summary>
        internal static CommandLineOperation ParseArguments(string[] args, DbWizardData data)
        {
            if (args == null || args.Length < 2 || !string.Equals(args[0], MigrateArgument, StringComparison.OrdinalIgnoreCase))
            {
                return CommandLineOperation.None;
            }

            data.Migration = new DBMigrationData(new Guid(args[1]));
            if (args.Length > 2)
            {
                data.Migration.Operation = XsltConverter.IsConversionNeeded(new Version(args[2]));
            }
            return CommandLineOperation.PolicyMigration;
        }
    }
}
