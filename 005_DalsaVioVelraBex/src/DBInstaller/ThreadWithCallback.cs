/*
 * Runs a database installation on a worker thread and reports progress to a wizard panel through
 * delegates marshalled onto the panel's UI thread. ThreadProc logs in, sizes the progress bar,
 * then runs the selected phases in a fixed order: main database, alert database, key database,
 * backup job. Each phase executes SQL scripts embedded as manifest resources, some named directly
 * and some listed in embedded XML files. Upgrades loop by reading a version from a stored
 * procedure and running the script named after it. The phases share the error_ flag: once a step
 * fails it is set, and later steps that test it skip their work.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Class to call a callback function from another thread.
    /// </summary>
    internal class ThreadWithCallback
    {		
		/// <summary>
		/// Outcome read by the wizard. It becomes Next after a run with no error and None on most
		/// failure paths, and it is always assigned before the closing callback is sent, so the
		/// callback can act on it.
		/// </summary>
		internal eWizardState status = eWizardState.None;
		/// <summary>
		/// Delegate that receives status text plus the reset and final flags; final is true for
		/// messages that end the run: cancellation, failure or completion.
		/// </summary>
		private ThreadCallback callback_;
		/// <summary>
		/// Delegate that takes the new progress maximum; it is sent maxProgress_ each time that
		/// value is raised.
		/// </summary>
		private ProgressCallback progCall_;
        /// <summary>
        /// Control whose thread runs both delegates and which owns the message boxes the steps
        /// show.
        /// </summary>
        private DBWizard07 panel_;
		/// <summary>
		/// Estimated step count for the progress bar. ThreadProc resets it, and steps raise it when
		/// they find a database to drop or an upgrade to run.
		/// </summary>
		private int maxProgress_ = 1;
		/// <summary>
		/// Set by the first failing or cancelled step and never cleared, so steps that test it
		/// afterwards do nothing.
		/// </summary>
		private bool error_ = false;
		/// <summary>
		/// Only read in ThreadProc between phases, so a stop request takes effect when the running
		/// phase returns.
		/// </summary>
		private volatile bool _userStop; // must be volatile so as to be visible from all threads
		
		/// <summary>
		/// Write-only switch for asking the run to stop; nothing in this class clears it.
		/// </summary>
		internal bool UserStop
		{
			set { _userStop = value; }
		}

		/// <summary>
		/// Only stores its arguments; the work starts when ThreadProc is called. panel is used
		/// without a null check by every callback helper, so it must not be null.
		/// </summary>
		public ThreadWithCallback(ProgressCallback progcall, ThreadCallback callback, DBWizard07 panel)
		{
			callback_ = callback;
			progCall_ = progcall;
			panel_ = panel;
		}

		/// <summary>
		/// Calls the callback function, if any, asynchronously.
		/// Use this function from the non-GUI thread.
		/// </summary>
		private void CallCallbackAsync(string str, bool reset, bool final)
		{
			// BeginInvoke queues the callback on the panel's thread and returns at once, so the
			// worker does not wait. Nothing is sent before the panel has a window handle, since
			// Invoke and BeginInvoke need one.
			if(callback_ != null && panel_.IsHandleCreated)
				panel_.BeginInvoke(callback_, str, reset, final);
		}
		
		/// <summary>
		/// Calls the callback function, if any, synchronously.
		/// </summary>
		private void CallCallback(string str, bool reset, bool final)
		{
			// Invoke blocks the worker until the UI thread has run the callback, so each status
			// text is shown before the step it announces starts.
			if(callback_ != null && panel_.IsHandleCreated)
				panel_.Invoke(callback_, str, reset, final);
		}

		/// <summary>
		/// Pushes the current maxProgress_ synchronously; callers raise the field first, then call
		/// this.
		/// </summary>
		private void CallMaxCallback()
		{
			if(progCall_ != null && panel_.IsHandleCreated)
				panel_.Invoke(progCall_, maxProgress_);
		}

		/// <summary>
		/// Runs a script with tsql set to true.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, string filename)
		{
			ExecuteFile(db, stepName, filename, true);
		}

		/// <summary>
		/// Runs one script embedded under Scripts.MSSQL; e.g. filename Filters.Thor.en.Logs.sql
		/// becomes resource DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.Filters.Thor.en.Logs.sql.
		/// It does nothing once error_ is set, which is what makes a long chain of calls stop at
		/// the first failure.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			bool result = true;
			IDatabaseClient client = db[DbWizardData.Instance.DbLogin];

			if(!error_)
			{
				CallCallback(stepName, false, false);
				
				string scriptname = String.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", filename);

				// A missing resource and a failed script take the same path. When fd is null,
				// result keeps its initial true, so the dialog shows no client error text;
				// otherwise result is false and client.Error is shown as details.
				using(Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
					if(fd == null || (result = client.ExecuteScript(fd, tsql)) == false)
				{
					// The rollback and the closing error message happen only when the dialog
					// returns OK.
					if(InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, String.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), filename), !result ? client.Error : string.Empty) == DialogResult.OK)
					{
						// Rollback drops every database selected for this run: the main database
						// through 0dropDB2.sql and the alert database through 0dropDB.sql. These
						// scripts run on the client directly, not through ExecuteFile.
						if(DbWizardData.Instance.DoConfiguration)
						{
							scriptname = String.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", "0dropDB2.sql");
							using(Stream dropStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
								db[DbWizardData.Instance.DbLogin].ExecuteScript(dropStream, false);
						}

						if(DbWizardData.Instance.DoAlert)
						{
							scriptname = String.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", "0dropDB.sql");
							using(Stream dropStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
								db[DbWizardData.Instance.DbLogin].ExecuteScript(dropStream, false);
						}
                        status = eWizardState.None;
						CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
						error_ = true;
					}	
				}
			}
		}

        /// <summary>
        /// Prepares the alert database for version-driven upgrades: if no stored procedure named
        /// sk_version_get exists in it, Alerts.MSSQL.first.sql is run once. Any exception is logged
        /// with a dialog, a closing failure message is sent and error_ is set.
        /// </summary>
        private void DoFirstUpdate(DatabaseManager dbManager)
        {
            try
            {
                // Switches the connection to VELRABEX; if that fails the database is treated as
                // absent and, after the dialog, the run stops.
                if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false))
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__", true)) == DialogResult.OK)
                    {
                        status = eWizardState.None;
                        CallCallback(String.Format(CultureInfo.InvariantCulture, "Error code UW34S: {0}", Messages.GetString("An error occured during the procedure.", true)), true, true);
                        error_ = true;
                        return;
                    }

                using (DataSet ds = new DataSet())
                {
                    ds.Locale = CultureInfo.InvariantCulture;
                    // xtype 'P' limits the match to stored procedures, so another object with that
                    // name does not count as present.
                    dbManager[DbWizardData.Instance.DbLogin].ExecuteQueryString(ds, "select * from sysobjects WHERE name='sk_version_get' AND xtype='P'");
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Procedure sk_version_get exist, no first update
                        return;
                    }

                    string scriptname = "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.first.sql";

                    // If first.sql is not embedded, nothing runs and no error is raised.
                    using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                        if (fd != null)
                        {
                            // The progress text reuses the version message with the fixed label
                            // 1ere in place of a version number.
                            CallCallback(String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}...", true), "1ere"), false, false);

                            if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(fd, false))
                                if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), "first")) == DialogResult.OK)
                                {
                                    status = eWizardState.None;
                                    CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                                    error_ = true;
                                    return;
                                }
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ShowExceptionLogDialog, false);
                CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Runs Alerts.MSSQL.addbulk.sql only when the server's major version, parsed from
        /// SERVERPROPERTY('productversion'), is 10 or more. It does not test error_ on entry;
        /// DoAlert calls it whatever DoAlertUpdate left behind.
        /// </summary>
        private void TryToAddBulk(DatabaseManager dbManager)
        {
            try
            {
                // Same database check as DoFirstUpdate.
                if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false))
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__", true)) == DialogResult.OK)
                    {
                        status = eWizardState.None;
                        CallCallback(String.Format(CultureInfo.InvariantCulture, "Error code UW34S: {0}", Messages.GetString("An error occured during the procedure.", true)), true, true);
                        error_ = true;
                        return;
                    }

                using (DataSet ds = new DataSet())
                {
                    //Check SQL version
                    ds.Locale = CultureInfo.InvariantCulture;
                    dbManager[DbWizardData.Instance.DbLogin].ExecuteQueryString(ds, "select SERVERPROPERTY('productversion')");
                    // Any unexpected answer ends the method quietly without setting error_: no
                    // single row, a value that is not a non-empty string, no dot after the first
                    // character, or a non-numeric prefix.
                    if (ds.Tables[0].Rows.Count != 1) //Error in request
                        return;
                    string version = ds.Tables[0].Rows[0][0] as string;
                    if (string.IsNullOrEmpty(version))
                        return;
                    int index = version.IndexOf('.');
                    if (index <= 0) //Invalid version string
                        return;
                    // Example: "10.50.1600.1" has its first dot at index 2, giving "10", which
                    // passes; "9.00.5000.00" gives 9 and returns.
                    string subversion = version.Substring(0, index);
                    int int_sqlversion = 0;
                    if (!int.TryParse(subversion, out int_sqlversion))
                        return;

                    // SQL version superior of 2005? if not exit
                    if (int_sqlversion < 10)
                        return;

                    // A missing addbulk.sql is skipped silently, as with first.sql.
                    string scriptname = "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.addbulk.sql";

                    using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                        if (fd != null)
                        {
                            // Shows the same progress text, and on failure the same file label
                            // "first", as DoFirstUpdate.
                            CallCallback(String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}...", true), "1ere"), false, false);

                            if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(fd, false))
                                if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), "first")) == DialogResult.OK)
                                {
                                    status = eWizardState.None;
                                    CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                                    error_ = true;
                                    return;
                                }
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ShowExceptionLogDialog, false);
                CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Upgrades the alert database step by step. After DoFirstUpdate, each pass asks
        /// velrabex..sk_version_get for the current version, runs the embedded
        /// Alerts.MSSQL.{version}.sql if there is one, and passes again only after that script
        /// succeeds. The loop ends when no script matches the reported version.
        /// </summary>
        private void DoAlertUpdate(DatabaseManager dbManager)
        {
            bool _continue = true;
            if (error_)
                return;
            DoFirstUpdate(dbManager);
            if (error_)
                return;

            do
            {
                //command to retrieve version
                SqlParameter p_stored_proc = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                // Reset on each pass; only a successful script sets it back to true.
                _continue = false;
                // Output parameter, up to 8 characters, that receives the version string.
                p_stored_proc.Direction = ParameterDirection.Output;
                if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false) ||
                    !dbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex..sk_version_get", new SqlParameter[] { p_stored_proc }))
                {
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__", true)) == DialogResult.OK)
                    {
                        status = eWizardState.None;
                        CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
                        error_ = true;
                        return;
                    }
                }

                // With no version value, _continue stays false and the loop ends.
                if (p_stored_proc.Value != null)
                {
                    string version = p_stored_proc.Value as string;
                    // Example: version "2.3" selects resource
                    // DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.2.3.sql.
                    string scriptname = string.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.{0}.sql", version);

                    using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                        if (fd != null)
                        {
                            // Each upgrade found adds one step to the progress maximum before it
                            // runs.
                            maxProgress_++;
                            CallMaxCallback();
                            CallCallback(String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}...", true), version), false, false);
                            if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(fd, false))
                            {
                                if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), version)) == DialogResult.OK)
                                {
                                    status = eWizardState.None;
                                    CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                                    error_ = true;
                                    return;
                                }
                            }
                            else
                                _continue = true; // retest for a new update
                        }
                }
            } while (_continue);
        }

        /// <summary>
        /// Runs Alerts.MSSQL.end.sql; DoAlert calls it after the reporting user is created. A
        /// missing file is skipped, and a failed one sets error_ after the dialog, with no drop
        /// script.
        /// </summary>
        private void SetAlertPermission(DatabaseManager dbManager)
        {
            string scriptname = "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.end.sql";

            using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                if (fd != null)
                    if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(fd, false))
                        if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), "end")) == DialogResult.OK)
                        {
                            status = eWizardState.None;
                            CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                            error_ = true;
                        }
        }

        /// <summary>
        /// Runs six scripts for one filter group in order: Filters.{table}.AddLogs.sql with tsql
        /// false, then message scripts for en, fr, de, es and pt-BR with tsql true.
        /// </summary>
        private void UpdateFiltersFor(DatabaseManager dbManager, string table)
        {
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Adding {0} filters...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.AddLogs.sql", table), false);
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating English {0} messages...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.en.Logs.sql", table));
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating French {0} messages...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.fr.Logs.sql", table));
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating German {0} messages...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.de.Logs.sql", table));
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating Spanish {0} messages...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.es.Logs.sql", table));
            ExecuteFile(dbManager, String.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating Portuguese {0} messages...", true), table), String.Format(CultureInfo.InvariantCulture, "Filters.{0}.pt-BR.Logs.sql", table));
        }

        /// <summary>
        /// Covers the groups Software, Heimdall, Thor and Devices, 24 scripts in all; the first
        /// failure turns the remaining ones into no-ops through error_.
        /// </summary>
        private void DoUpdateFilters(DatabaseManager dbManager)
        {
            if (error_)
                return;

            UpdateFiltersFor(dbManager, "Software");
            UpdateFiltersFor(dbManager, "Heimdall");
            UpdateFiltersFor(dbManager, "Thor");
            UpdateFiltersFor(dbManager, "Devices");
        }

        /// <summary>
        /// Uninstalls and reinstalls the VelraBex main database.
        /// </summary>
        /// <param name="DbManager">The Database Manager connected to the correct database instance.</param>
        private void DoConfiguration(DatabaseManager DbManager)
        {
            // This opening message passes reset as true; the matching message in DoAlert passes
            // false.
            CallCallback(Messages.GetString("Checking previous installation...", true), true, false);
            // Looks for velrabex3 in master.dbo.sysdatabases. A null reader means the check itself
            // failed, and the install then goes on as if the database were absent.
            SqlDataReader rd = DbManager[DbWizardData.Instance.DbLogin].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex3'") as SqlDataReader;
            if (rd != null)
            {
                if (rd.HasRows)
                {
                    // The reader is closed in both branches before any further command or dialog.
                    rd.Close();
                    // No cancels the run; Yes counts the drop as an extra progress step and runs
                    // 0dropDB2.sql.
                    if (MessageBoxes.ShowWarningYesNo(panel_, "__dbinstaller__reinstall_database__") == DialogResult.No)
                    {
                        status = eWizardState.None;
                        CallCallback(Messages.GetString("User cancelled.", true), true, true);
                        error_ = true;
                        return;
                    }
                    else
                    {
                        maxProgress_++;
                        CallMaxCallback();
                        ExecuteFile(DbManager, Messages.GetString("Uninstalling main database...", true), "0dropDB2.sql", false);
                    }
                }
                else
                    rd.Close();
            }

            // Creation scripts run in numeric order from 1 to 8; because ExecuteFile tests error_,
            // a failure in one leaves the later ones unrun. The drop script and script 1 pass tsql
            // false, the rest true.
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_database__", true), "1_VelraBex3_Database_Creation.sql", false);
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_roles__", true), "2_VelraBex3_Roles_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_custom_types__", true), "3_VelraBex3_CustomTypes_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_tables__", true), "4_VelraBex3_Tables_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_functions__", true), "5_VelraBex3_Functions_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_stored_procedures__", true), "6_VelraBex3_StoredProcedures_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_permissions__", true), "7_VelraBex3_Permissions_Creation.sql");
            ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_migration_stored_procedures__", true), "8_VelraBex3_Migration_StoredProcedures_Creation.sql");

            // Filters load after the numbered scripts and are skipped if any of them failed.
            DoUpdateFilters(DbManager);

            if (!error_)
            {
                CallCallback(Messages.GetString("Creating Administrator user...", true), false, false);
                // The administrator account is created last through velrabex3..sk_install with the
                // login and password from DbWizardData. On failure the client's error text is
                // shown as is and no drop script runs.
                if (!DbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex3..sk_install", new SqlParameter[] { new SqlParameter("@username", DbWizardData.Instance.AdminLogin), new SqlParameter("@password", DbWizardData.Instance.AdminPassword) }))
                {
                    MessageBoxes.ShowErrorOK(panel_, DbManager[DbWizardData.Instance.DbLogin].Error);
                    status = eWizardState.None;
                    CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                    error_ = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Uninstalls and reinstalls the VelraBex alert database.
        /// </summary>
        /// <param name="DbManager">The Database Manager connected to the correct database instance.</param>
        private void DoAlert(DatabaseManager DbManager)
        {
            // Same check as DoConfiguration, for the database named velrabex; a Yes answer runs
            // 0dropDB.sql as an extra progress step.
            CallCallback(Messages.GetString("Checking previous installation...", true), false, false);
            SqlDataReader rd = DbManager[DbWizardData.Instance.DbLogin].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex'") as SqlDataReader;
            if (rd != null)
            {
                if (rd.HasRows)
                {
                    rd.Close();
                    if (MessageBoxes.ShowWarningYesNo(panel_, "__dbinstaller__reintall_alert__") == DialogResult.No)
                    {
                        status = eWizardState.None;
                        CallCallback(Messages.GetString("User cancelled.", true), true, true);
                        error_ = true;
                        return;
                    }
                    else
                    {
                        maxProgress_++;
                        CallMaxCallback();
                        ExecuteFile(DbManager, Messages.GetString("Uninstalling alert database...", true), "0dropDB.sql", false);
                    }
                }
                else
                    rd.Close();
            }

            // Runs 1AlertDatabase.sql before the version upgrades, which start from whatever
            // version this script leaves.
            ExecuteFile(DbManager, Messages.GetString("Creating Alert Database...", true), "1AlertDatabase.sql", false);

            // Upgrades, the bulk script and the reporting procedures run in this order. The
            // reporting XML takes its resource path and drop file from srLogDatabase.
            try {
                DoAlertUpdate(DbManager);
                TryToAddBulk(DbManager);
                ExecuteXml(DbManager, srLogDatabase.instance, "reporting.reporting.xml", true, EXmlNodeType.Procedure);
            } finally {
                // Runs even when a step above throws or has failed. It switches to master first,
                // so the connection is not using VELRABEX while that database is altered to
                // MULTI_USER.
                DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use MASTER\r\nALTER DATABASE VELRABEX SET MULTI_USER", false);
            }

            if (!error_)
            {
                CallCallback(Messages.GetString("Creating alert reporting user...", true), false, false);
                // Creates the alert reporting user through velrabex..sk_install with only a
                // password; SetAlertPermission runs only if this succeeds.
                if (!DbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex..sk_install", new SqlParameter[] { new SqlParameter("@password", DbWizardData.Instance.AlertPassword) }))
                {
                    MessageBoxes.ShowErrorOK(panel_, DbManager[DbWizardData.Instance.DbLogin].Error);
                    status = eWizardState.None;
                    CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                    error_ = true;
                    return;
                }
                SetAlertPermission(DbManager);
            }
        }

        /// <summary>
        /// Create the backup job.
        /// </summary>
        /// <param name="DbManager"></param>
        private void DoBackup(DatabaseManager DbManager)
        {
            // Quotes are quadrupled because the path sits in a string literal inside another: a
            // file named a'b.bak appears as a''''b.bak in the outer @command literal, a''b.bak in
            // the BACKUP text the job stores, and a'b.bak on disk. A null path becomes empty.
            string backupPath = (DbWizardData.Instance.backupMainPath ?? string.Empty).Replace("'", "''''");
            // Deletes an existing job named Velrabex Backup Job, if any, before the new job is
            // added.
            string query_check_backupjob = "use msdb\r\nIF EXISTS (select name from sysjobs where name = 'Velrabex Backup Job')\r\nBEGIN\r\nEXEC sp_delete_job @job_name = 'Velrabex Backup Job'\r\nEND\r\n";
            // The job is created enabled and owned by sa; its step, target server and schedule are
            // attached by job name in the queries below.
            string query_add_jobroot = "USE msdb\r\nEXEC sp_add_job @job_name = 'VelraBex Backup Job',\r\n" +
                                      "@enabled = 1,\r\n" +
                                      "@description = 'VelraBex Backup of main database and alert database',\r\n" +
                                      "@owner_login_name = 'sa'";
            // A single step backs up velrabex3 to the chosen path, overwriting the file each time
            // through WITH INIT, and retries up to 5 times at 5-minute intervals.
            string query_add_jobstepdb = "USE msdb\r\nEXEC sp_add_jobstep @job_name = 'VelraBex Backup Job',\r\n" +
                                      "@step_name = 'VelraBex main database backup',\r\n" +
                                      "@subsystem = 'TSQL',\r\n" +
                                      String.Format(CultureInfo.InvariantCulture, "@command = 'BACKUP DATABASE velrabex3 TO DISK = ''{0}'' WITH INIT',\r\n", backupPath) +
                                      "@on_success_action = 1,\r\n" +
                                      "@retry_attempts = 5,\r\n" +
                                      "@retry_interval = 5";
            // Binds the job to the server named (local).
            string query_add_jobserver = "USE msdb\r\nEXEC sp_add_jobserver @job_name = 'VelraBex Backup Job', @server_name = N'(local)'";
            // freqType and freqInterval pass to sp_add_jobschedule unchanged, with a recurrence
            // factor of 1.
            string query_add_schedule = String.Format(CultureInfo.InvariantCulture, "USE msdb\r\nEXEC sp_add_jobschedule @job_name = 'VelraBex Backup Job', @name = 'Velrabex backup schedule', @freq_type = {0}, @freq_interval = {1}, @freq_recurrence_factor = 1", DbWizardData.Instance.freqType, DbWizardData.Instance.freqInterval);

            IDatabaseClient client = DbManager[DbWizardData.Instance.DbLogin];

            CallCallback(Messages.GetString("Checking previous schedule...", true), false, false);
            // Failures are OR-ed into error_, so all five queries run even after one fails and the
            // failure is reported once at the end.
            error_ |= !client.ExecuteQuery(query_check_backupjob, true);

            CallCallback(Messages.GetString("Creating job...", true), false, false);
            error_ |= !client.ExecuteQuery(query_add_jobroot, true);

            CallCallback(Messages.GetString("Creating main database backup step...", true), false, false);
            error_ |= !client.ExecuteQuery(query_add_jobstepdb, true);

            CallCallback(Messages.GetString("Adding Job...", true), false, false);
            error_ |= !client.ExecuteQuery(query_add_jobserver, true);

            CallCallback(Messages.GetString("Adding schedule...", true), false, false);
            error_ |= !client.ExecuteQuery(query_add_schedule, true);

            if (error_)
            {
                status = eWizardState.None;
                CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
            }
        }

        /// <summary>
        /// Runs srkey..sk_install with the given password unless a step already failed. Its return
        /// value is not checked, so a failure here does not set error_.
        /// </summary>
        private void CallKeyInstallProc(DatabaseManager db, string password)
        {
            if (!error_)
            {
                CallCallback(Messages.GetString("Creating User administration stored procedures...", true), false, false);
                db[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("srkey..sk_install",
                    new SqlParameter[] { new SqlParameter("@password", password) });
            }
        }

        /// <summary>
        /// Failure path for steps driven by a database description: after the user confirms, it
        /// runs that description's drop file from its resource path and ends the run. Unlike the
        /// Scripts.MSSQL ExecuteFile, it drops only that one database.
        /// </summary>
        private void Error_OnInstall(DatabaseManager db, skyDatabase conf, string filename)
        {
            if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), filename)) == DialogResult.OK)
            {
                string scriptname = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, conf.DropFile);
                using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                    db[DbWizardData.Instance.DbLogin].ExecuteScript(fd, false);

                status = eWizardState.None;
                CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
                error_ = true;
                return;
            }
        }

        /// <summary>
        /// Runs, in document order, each child element named sql that has a file attribute;
        /// stepinfo supplies the progress text and defaults to empty. Children without file are
        /// ignored, and the first failure stops the walk.
        /// </summary>
        private void Xml_DoSqlNode(DatabaseManager db, skyDatabase conf, XmlNode root)
        {
            if (root == null)
                return;
            foreach (XmlNode child in root.ChildNodes)
                if (child.LocalName == "sql")
                {
                    string filefrom = string.Empty;
                    string stepinfo = string.Empty;

                    XmlAttribute xmla = child.Attributes["file"];
                    if (xmla != null)
                    {
                        filefrom = xmla.Value;
                        xmla = child.Attributes["stepinfo"];
                        if (xmla != null)
                            stepinfo = xmla.Value;
                        ExecuteFile(db, stepinfo, conf, filefrom, false);
                        if (error_)
                            return;
                    }
                }
        }

        /// <summary>
        /// Executes the SQL files listed in an embedded XML file and stores the database version it declares.
        /// </summary>
        private bool ExecuteXml(DatabaseManager db, skyDatabase conf, string filename, bool mustexist, EXmlNodeType info)
        {
            // Returns false when a step already failed, when the file is missing, or when one of
            // its SQL files fails; DoUpdate relies on that to end its loop. Example: FilesPath P
            // and filename process.3.xml give resource P.process.3.xml.
            if (error_)
                return false;

            string scriptname = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, filename);
            using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
            {
                if (fd == null)
                {
                    // A missing optional file is a normal end, as when DoUpdate asks for the next
                    // version's XML and none is embedded.
                    if (mustexist)
                        Error_OnInstall(db, conf, filename);
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(fd);

                // info picks one section: Schema runs /srx/schema and Procedure runs
                // /srx/procedure.
                if (info == EXmlNodeType.Schema)
                {
                    XmlNode nodeschema = doc.SelectSingleNode("/srx/schema");
                    Xml_DoSqlNode(db, conf, nodeschema);
                    if (error_)
                        return false;
                }

                if (info == EXmlNodeType.Procedure)
                {
                    XmlNode nodeproc = doc.SelectSingleNode("/srx/procedure");
                    Xml_DoSqlNode(db, conf, nodeproc);
                    if (error_)
                        return false;
                }

                // The declared version is written into sk_version_get for Schema files and
                // sk_version_proc for Procedure files by replacing the procedure body so it
                // returns that constant; this moves DoUpdate on to the next file. The ALTER's
                // result is not checked.
                XmlNode nodedb = doc.SelectSingleNode("srx/database");
                if (nodedb != null)
                {
                    string strversion = string.Empty;
                    XmlAttribute xmla = nodedb.Attributes["version"];
                    if (xmla != null)
                    {
                        strversion = xmla.Value;
                        string str_to_execute;
                        if (info == EXmlNodeType.Schema)
                            str_to_execute = string.Format(CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", strversion);
                        else
                            str_to_execute = string.Format(CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", strversion);
                        db[DbWizardData.Instance.DbLogin].ExecuteQuery(str_to_execute, false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Execute le fichier transmis
        /// </summary>
        /// <param name="db"></param>
        /// <param name="conf"></param>
        /// <param name="filename"></param>
        /// <param name="tsql"></param>
        private void ExecuteFile(DatabaseManager db, string stepName, skyDatabase conf, string filename, bool tsql)
        {
            // Same as the Scripts.MSSQL ExecuteFile, but the resource path comes from conf and a
            // failure goes to Error_OnInstall, which drops only conf's database.
            if (!error_)
            {
                CallCallback(stepName, false, false);

                string scriptname = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, filename);
                using (Stream fd = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptname))
                    if (fd == null || db[DbWizardData.Instance.DbLogin].ExecuteScript(fd, tsql) == false)
                        Error_OnInstall(db, conf, filename);
            }
        }

        /// <summary>
        /// Asks with conf.AskInstall before replacing an existing database named conf.Name: No ends
        /// the run as cancelled, Yes adds one progress step and runs conf.DropFile. A failed query,
        /// giving a null reader, carries on as if the database were absent.
        /// </summary>
        private void CheckPreviousInstallation(DatabaseManager DbManager, skyDatabase conf)
        {
            CallCallback(Messages.GetString("Checking previous installation...", true), false, false);
            string query_checkDB = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM master.dbo.sysdatabases WHERE name = '{0}'", conf.Name);
            SqlDataReader rd = DbManager[DbWizardData.Instance.DbLogin].ExecuteSelect(query_checkDB) as SqlDataReader;
            if (rd != null)
            {
                if (rd.HasRows)
                {
                    rd.Close();
                    if (MessageBoxes.ShowWarningYesNo(panel_, conf.AskInstall) == DialogResult.No)
                    {
                        status = eWizardState.None;
                        CallCallback(Messages.GetString("User cancelled.", true), true, true);
                        error_ = true;
                        return;
                    }
                    else
                    {
                        maxProgress_++;
                        CallMaxCallback();
                        ExecuteFile(DbManager, Messages.GetString(conf.MsgUninstall, true), conf, conf.DropFile, false);
                    }
                }
                else
                    rd.Close();
            }
        }

        /// <summary>
        /// Upgrades one part of a database by version. Each pass reads the version from
        /// sk_version_get for Schema or sk_version_proc for Procedure, then runs
        /// process.{version}.xml through ExecuteXml, which writes the file's declared version back.
        /// Example: the procedure returns 5, process.5.xml declares 6 and runs, the next pass reads
        /// 6, and if process.6.xml is absent the loop ends.
        /// </summary>
        private void DoUpdate(DatabaseManager dbManager, skyDatabase database, EXmlNodeType info)
        {
            try
            {
                if (error_)
                    return;
                bool _continue = true;
                // Adds a flat 4 to the progress maximum per call, whatever the number of upgrades
                // found.
                maxProgress_ += 4;
                CallMaxCallback();
                string proc = string.Empty;
                if (info == EXmlNodeType.Schema)
                    proc = "sk_version_get";
                else
                    proc = "sk_version_proc";

                do
                {
                    //command to retrieve version
                    SqlParameter p_stored_proc = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                    p_stored_proc.Direction = ParameterDirection.Output;
                    // The procedure is called with its database prefix, e.g. a database name K
                    // gives K..sk_version_get.
                    if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery(string.Format(CultureInfo.InvariantCulture, "use {0}", database.Name), false) ||
                        !dbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure(database.Name + ".." + proc, new SqlParameter[] { p_stored_proc }))
                    {
                        if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__", true)) == DialogResult.OK)
                        {
                            status = eWizardState.None;
                            CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
                            error_ = true;
                            return;
                        }
                    }

                    if (p_stored_proc.Value != null)
                    {
                        string version = p_stored_proc.Value as string;
                        string filesname = string.Format(CultureInfo.InvariantCulture, "process.{0}.xml", version);
                        if (!ExecuteXml(dbManager, database, filesname, false, info))
                            _continue = false;
                    }
                } while (_continue);
            }
            catch (Exception ex)
            {
                // Exceptions, including XML load errors from ExecuteXml, are logged with a dialog
                // and set error_, so later steps are skipped.
                error_ = true;
                Logger.Instance.ShowException(ex, Logger.eLogMode.ShowExceptionLogDialog, false);
            }
        }

        /// <summary>
        /// Uninstalls and reinstalls the VelraBex key database.
        /// </summary>
        /// <param name="DbManager">The Database Manager connected to the correct database instance.</param>
        private void DoDatabaseKey(DatabaseManager DbManager)
        {
            // Installs the key database in order: confirm and drop any existing copy, create the
            // schema from its create XML, run sk_install with the key password, apply schema
            // upgrades, load the procedure XML, then apply procedure upgrades. Each later call
            // tests error_ itself, so only the first check needs an explicit return.
            CheckPreviousInstallation(DbManager, SrKeyDatabase.instance);
            if (error_)
                return;
            ExecuteXml(DbManager, SrKeyDatabase.instance, SrKeyDatabase.instance.XmlCreateFile, true, EXmlNodeType.Schema);
            CallKeyInstallProc(DbManager, DbWizardData.Instance.KeyPassword);
            DoUpdate(DbManager, SrKeyDatabase.instance, EXmlNodeType.Schema);
            ExecuteXml(DbManager, SrKeyDatabase.instance, SrKeyDatabase.instance.XmlProcedureFile, true, EXmlNodeType.Procedure);
            DoUpdate(DbManager, SrKeyDatabase.instance, EXmlNodeType.Procedure);
        }

		public void ThreadProc()
		{
			// Every step reaches the connection through DbManager indexed by DbLogin.
			DatabaseManager DbManager = new DatabaseManager();

            // These step counts are estimates for the progress bar. The steps themselves add to
            // the maximum later as they learn about drops and upgrades.
            // The backup job needs a path, which no install page asks for: without one it isn't made.
            bool backup = DbWizardData.Instance.DoBackup && !string.IsNullOrEmpty(DbWizardData.Instance.backupMainPath);
            // Example: main and alert selected, key and backup not, gives 1 + 12 + 4 = 17 before
            // any drops or upgrades are found.
            maxProgress_ = 1;
			if(DbWizardData.Instance.DoConfiguration)
				maxProgress_ += 12;
			if(DbWizardData.Instance.DoAlert)
				maxProgress_ += 4;
			if (DbWizardData.Instance.DoDbKey)
                maxProgress_ += 13;
            if (backup)
                maxProgress_ += 5;
			CallMaxCallback();

            // Integrated login is requested when DbUseSqlAccount is false.
            if (!DbManager.Login(DatabaseClientType.MSSQL, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword))
            {
                if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("Login information provided to access database is wrong. Please check you entered them correctly", true)) == DialogResult.OK)
                {
                    status = eWizardState.None;
                    CallCallback(Messages.GetString("Incorrect database login information.", true), true, true);
                    error_ = true;
                    return;
                }
            }

			// Phases run in this fixed order. Each is skipped once a phase has failed or a stop
			// was requested, and a stop is noticed only at these checks.
			if(!error_ && DbWizardData.Instance.DoConfiguration && !_userStop)
				DoConfiguration(DbManager);
			if(!error_ && DbWizardData.Instance.DoAlert && !_userStop)
				DoAlert(DbManager);
			if (!error_ && DbWizardData.Instance.DoDbKey && !_userStop)
				DoDatabaseKey(DbManager);
            if (!error_ && backup && !_userStop)
                DoBackup(DbManager);

			// The connection is closed after the phases whether or not they succeeded.
			DbManager.Logout(DbWizardData.Instance.DbLogin);

			if(!error_)
			{
				// Finished is posted with BeginInvoke so the worker can end without waiting for
				// the UI; failed runs have already sent their own closing message.
				status = eWizardState.Next;
				CallCallbackAsync(Messages.GetString("Finished.", true), false, true);
			}
		}
	}
}
