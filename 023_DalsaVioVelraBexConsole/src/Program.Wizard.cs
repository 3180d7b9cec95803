using System;
using System.Windows.Forms;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.Console
{
    public static partial class Program
    {
        /// <summary>
        /// The setup wizard runs when the console has no environment yet or the installer asks
        /// for it; it relaunches the console with skenv_console_conf at 0 once saved.
        /// </summary>
        static partial void ConfigureEnvironment(ref bool configuring)
        {
            string launch = Environment.GetEnvironmentVariable(StormConfiguration.Default.launch_wizard);
            if (launch == "0" || (launch != "1" && EnvironmentConfigurationForm.ConsoleAlreadyConfigured()))
                return;

            VersionInformationPono version;
            StoredProcedures.GetVersionInformation(Core.Instance.DatabaseConnection, out version);
            configuring = true;
            Application.Run(new EnvironmentConfigurationForm(EConfigurationRequired.All, version.MigrationVersion));
        }
    }
}
