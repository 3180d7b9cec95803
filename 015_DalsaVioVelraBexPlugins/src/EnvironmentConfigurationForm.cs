/*
 * Builds and runs the console setup wizard. The constructor writes the requested configuration
 * flags into the shared Configuration state, OnLoad picks the pages, and the close handler starts
 * follow-up programs. OnLoad asks the database for existing environments. If one exists and full
 * configuration was requested, only the start page is added. Otherwise an auto-install XML file on
 * the desktop may be loaded, the directory, environment and database pages are added per flag, and
 * validation and apply pages follow. After a saved close, the database installer may be run and
 * waited on, and then this executable is restarted as the console.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Plugins
{
    public class EnvironmentConfigurationForm : WizardForm
    {
        private Version _migrationVersion;

        public EnvironmentConfigurationForm(EConfigurationRequired configurationRequired, Version migrationVersion)
        {
            // Stored in the static Configuration before OnLoad runs, because OnLoad and the pages
            // read the flags from there rather than from this form.
            Configuration.ConfigurationRequired = configurationRequired;
            _migrationVersion = migrationVersion;

            this.Text = Messages.GetResourceString("text_setup_title");
            this.FormClosed += new FormClosedEventHandler(Wizard_FormClosed);
        }

        private void Wizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing without a page having set Saved starts nothing; the wizard simply ends.
            if (Configuration.Saved == true)
            {
                //We launch the migration wizard after configuring the console
                if (Configuration.LaunchMigrationWizard
                    && Core.Instance.CurrentEnvironment != null
                    && File.Exists(@".\DBInstall\DbInstaller.exe"))
                {
                    // Without a migration version the arguments are "-migrate-console-db <guid>".
                    // With version 5.2 they become "-migrate-console-db <guid> 5.2", using the
                    // Version's string form.
                    string installerCommand = _migrationVersion == null ?
                        "-migrate-console-db " + Core.Instance.CurrentEnvironment.Guid :
                        "-migrate-console-db " + Core.Instance.CurrentEnvironment.Guid + " " + _migrationVersion;

                    Process installerProcess = Process.Start(@".\DBInstall\DbInstaller.exe", installerCommand);
                    // The wizard is hidden and pending messages are pumped so it leaves the screen
                    // before WaitForExit blocks this thread. Process.Start may return null when no
                    // new process was started, hence the check below.
                    Hide();
                    try
                    {
                        Application.DoEvents();
                    }
                    catch (InvalidOperationException)
                    { }
                    if (installerProcess != null)
                        installerProcess.WaitForExit();
                }

                if (Configuration.LaunchConsole)
                {
                    Process console = new Process();
                    try
                    {
                        // Set in this process's environment, so the console started below inherits
                        // the value.
                        Environment.SetEnvironmentVariable("skenv_console_conf", "0");
                        string Addr = Environment.GetEnvironmentVariable("skenv_db_csname", EnvironmentVariableTarget.Process);
                        string pwd = Environment.GetEnvironmentVariable("skenv_db_admin");

                        console.StartInfo.FileName = Application.ExecutablePath;
                        // The login is passed on the command line only when both values exist;
                        // otherwise the console starts with no arguments. The password stays in
                        // the inherited environment, where the console reads it.
                        if (!string.IsNullOrEmpty(Addr) && !string.IsNullOrEmpty(pwd))
                            console.StartInfo.Arguments = "-u" + Addr + " -al";
                        console.Start();
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc,
                            Logger.eLogMode.eLogModeNetwork, false);
                    }
                    finally
                    {
                        // Close releases only this Process object's resources; the started console
                        // keeps running.
                        console.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the database lists at least one environment. It throws when the lookup
        /// fails or yields no dictionary, so an empty list (false) is kept apart from a failed
        /// query.
        /// </summary>
        public static bool ConsoleAlreadyConfigured()
        {
            Dictionary<Guid, string> envList;
            if (!StoredProcedures.GetAllEnvironmentsInfos(Core.Instance.DatabaseConnection, out envList) || envList == null)
            {
                throw new DalsaVioException(Messages.GetString("__environment_list_failed__", true));
            }
            return envList.Count > 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Only a full-configuration request on a console that already has environments
                // counts as configured; a partial request still gets its pages even when
                // environments exist.
                bool tmpConsoleConfigured = Plugins.EnvironmentConfigurationForm.ConsoleAlreadyConfigured() &&
                    Configuration.ConfigurationRequired == EConfigurationRequired.All;

                this.AddForm(new FormStart(tmpConsoleConfigured));
                if (!tmpConsoleConfigured)
                {
                    // Looks in an AutoInstall folder on the current user's desktop. A missing file
                    // leaves XmlConfigParser as it was and the wizard runs interactively.
                    string AutoInstallConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\AutoInstall" + "\\consolesetup.xml";
                    if (File.Exists(AutoInstallConfigFile))
                    {
                        Object o = XmlHandlerClass.LoadClassFromXml(AutoInstallConfigFile, typeof(XmlConfigParserClass));
                        if (o != null)
                        {
                            Configuration.XmlConfigParser = o as XmlConfigParserClass;
                            InstallLogger.Log("AutoInstall\\consolesetup.xml file found - Start installation in auto-install mode");
                        }
                    }
                    if (Configuration.NeedsConfiguration(EConfigurationRequired.DirectoryType))
                    {
                        // The LDAP page is added together with the directory type page, both under
                        // the DirectoryType flag.
                        this.AddForm(new FormDirectoryType());
                        this.AddForm(new FormLdap());
                    }
                    if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                        this.AddForm(new FormEnvironmentConf());
                    if (Configuration.NeedsConfiguration(EConfigurationRequired.Database))
                        this.AddForm(new FormDataBase());
                    // Validation and apply are always the last two pages, after whichever pages
                    // the flags selected.
                    this.AddForm(new FormValidation());
                    this.AddForm(new FormApplyConf());
                }
            }
            catch (Exception e1)
            {
                // Any failure here, including the environment-list exception, is logged without
                // rethrowing. The wizard then loads with the pages already added; if the start
                // page was never added, it loads with none.
                Logger.Instance.ShowException(e1, Logger.eLogMode.eLogModeNetwork, false);

            }
            base.OnLoad(e);
        }
    }
}
