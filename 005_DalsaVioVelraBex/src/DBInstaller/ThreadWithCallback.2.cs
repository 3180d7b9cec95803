/*
 * Installs or updates SQL Server databases on a worker thread and reports progress to a wizard
 * panel through two delegates, which are run on the panel's UI thread with Invoke. ThreadProc logs
 * in to master and sizes the progress bar from the chosen options. It then runs the configuration,
 * alert, key-database and backup stages in that order. Each stage runs SQL scripts or XML step
 * lists read from embedded resources through a client that the DatabaseManager returns for the
 * wizard's login and database id. All methods share the error_ flag: a failure sets it and posts a
 * final error message, and later steps see it and do nothing. Version loops keep asking a stored
 * procedure for the current version and run the matching resource until none matches.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Controls;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace DalsaVio.VelraBex.DbInstaller
{
    /// <summary>
    /// Callback class managing threads and database installation / update.
    /// </summary>

    class ThreadWithCallback
    {
        #region Members

        // Attributes
        ThreadCallback		callback_      = null;
        /// <summary>
        /// Delegate that receives the new progress-bar maximum; only CallMaxCallback invokes it.
        /// </summary>
        ProgressCallback	progCall_      = null;
        /// <summary>
        /// Wizard page that owns every message box and whose UI thread runs both delegates through
        /// Invoke.
        /// </summary>
        DbWizard07			panel_         = null;
        /// <summary>
        /// Failure flag shared by all stages. Once it is true, ExecuteFile, ExecuteXml, DoUpdate,
        /// DoAlertUpdate and the later stages in ThreadProc return without doing work. Nothing in
        /// this class sets it back to false.
        /// </summary>
        bool				error_         = false;
        /// <summary>
        /// Written from another thread through UserStop; volatile so that the worker's reads see
        /// the latest value. ThreadProc reads it only before starting each stage, so a stage
        /// already running is not interrupted.
        /// </summary>
        private volatile bool _userStop = false;
        internal bool UserStop { set { _userStop = value; } }
        /// <summary>
        /// Starts as Error. It becomes Finish only at the end of ThreadProc, when no step has set
        /// error_.
        /// </summary>
        internal eWizardState status = eWizardState.Error;
        /// <summary>
        /// Total step count sent to the progress bar. ThreadProc resets it and adds fixed counts
        /// per chosen stage, and drop steps and discovered version scripts raise it one at a time
        /// as they are found.
        /// </summary>
        private int maxProgress_ = 1;

        #endregion

        #region Private methods

        // Constructor
        public ThreadWithCallback(ProgressCallback progcall, ThreadCallback callback, DbWizard07 panel)
        {
            // Either delegate may be null; that kind of update is then skipped.
            callback_ = callback; progCall_ = progcall;
            panel_    = panel;
        }

        /// <summary>
        /// Progress bar callback.
        /// </summary>
        private void CallCallback(string str, bool reset, bool final)
        {
            // Sends the message, a reset flag and a final flag to the panel. Invoke blocks this
            // worker until the UI thread has run the delegate. Without the handle check, Invoke on
            // a control whose window does not exist yet would throw, so updates are dropped until
            // then.
            if (callback_ != null && panel_.IsHandleCreated)
            {
                this.panel_.Invoke(this.callback_, new object[] { str, reset, final });
            }
        }

        /// <summary>
        /// Reset progress bar.
        /// </summary>
        private void CallMaxCallback()
        {
            // Sends the current value of maxProgress_, so callers raise the field first and call
            // this afterwards.
            if (this.progCall_ != null && panel_.IsHandleCreated)
            {
                this.panel_.Invoke(this.progCall_, new object[] { maxProgress_ });
            }
        }

        /// <summary>
        /// Overload that runs the script with the tsql flag set to true.
        /// </summary>
        private void ExecuteFile(DatabaseManager db, string stepName, string filename)
        {
            ExecuteFile(db, stepName, filename, true);
        }

        /// <summary>
        /// Runs the embedded script "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL.&lt;filename&gt;".
        /// For example, "2InstallDB.sql" resolves to
        /// "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL.2InstallDB.sql". On failure, and only after
        /// the user confirms with OK, it drops the databases that the chosen stages create and
        /// marks the run as failed.
        /// </summary>
        private void ExecuteFile(DatabaseManager db, string stepName, string filename, bool tsql)
        {
            // Stays true when the resource is missing, so the message box shows an empty detail
            // instead of client.Error.
            bool bRetVal = true;
            IDatabaseClient client = db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];

            // Lets long runs of ExecuteFile calls stop after the first failure without each caller
            // checking error_.
            if (error_)
                return;

            // Callback
            CallCallback(stepName, false, false);

            // Create Database
            string path = string.Format("DalsaVio.VelraBex.DbInstaller.Scripts.{0}.{1}", "MSSQL", filename);
            // GetManifestResourceStream returns null when no resource has this name, and that case
            // is handled below.
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            {

                // The assignment inside the condition records whether the script ran.
                // Short-circuiting means ExecuteScript is never called for a missing resource.
                if ((s  == null) || (false == (bRetVal = client.ExecuteScript(s, tsql))))
                {
                    // Rollback happens only on an OK answer. Any other result returns without
                    // setting error_, so the following steps still run.
                    if (DialogResult.OK == InfoMessageBox.ShowMessage(panel_,
                        MessageFormType.Error,
                        string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename),
                        bRetVal ? string.Empty : client.Error))
                    {
                        // Error during installation, forget database
                        if (DbWizardData.Instance.DoConfiguration)
                        {
                            // Same drop script that DoConfiguration uses to remove a previous main
                            // database.
                            path = string.Format("DalsaVio.VelraBex.DbInstaller.Scripts.{0}.{1}", "MSSQL", "0dropDB2.sql");
                            using (Stream s1 = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                            {
                                // The result of the drop is not checked; the run is marked failed
                                // either way.
                                db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s1, false);
                            }
                        }

                        // The alert database is dropped when the alert stage is chosen, even if
                        // this file belongs to the configuration stage.
                        if (DbWizardData.Instance.DoAlert)
                        {
                            path = string.Format("DalsaVio.VelraBex.DbInstaller.Scripts.{0}.{1}", "MSSQL", "0dropDB.sql");
                            using (Stream s2 = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                            {
                                db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s2, false);
                            }
                        }
                        
                        // Status is set before the final callback so that it is already Error when
                        // the UI handles the final message.
                        status = eWizardState.Error;
                        CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                        error_ = true;
                    }
                    
                    return;
                }
            }
        }

        /// <summary>
        /// Makes sure the VELRABEX database holds the sk_version_get procedure, installing it from
        /// the Alerts.MSSQL.first.sql resource when it is absent. DoAlertUpdate calls this first
        /// because its version loop depends on that procedure.
        /// </summary>
        private void DoFirstUpdate(DatabaseManager dbManager)
        {
            try
            {
                // "use VELRABEX" both tests that the database exists and makes it the current
                // database for the sysobjects lookup below.
                if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                {
                    // Only an OK answer stops here; otherwise the method goes on to the lookup.
                    if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")))
                    {
                        status = eWizardState.Error;
                        CallCallback(string.Format("Error code UW34S: {0}", Messages.GetString("An error occured during the procedure.")), true, true);
                        error_ = true;
                        return;
                    }
                }
                // check if the version procedure exists
                using (DataSet dSet = new DataSet())
                {
                    // In SQL Server's sysobjects, xtype 'P' marks a stored procedure, so a row
                    // means sk_version_get already exists.
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQueryString(
                        dSet, "select * from sysobjects WHERE name='sk_version_get' AND xtype='P'"
                        );
                    // Tables[0] is read without a check; if no table came back, the exception
                    // falls into the catch below.
                    if (dSet.Tables[0].Rows.Count > 0)
                        return; // ok the version check module is already there
                }

                // Read from the Alerts folder, not Scripts, and named directly instead of through
                // ExecuteFile.
                string path = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.first.sql";
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                {
                    // A missing resource is skipped silently and nothing is reported.
                    if (s != null)
                    {
                        // Callback
                        CallCallback(string.Format(Messages.GetString("Updating database version {0}..."), "1ere"), false, false);

                        if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false))
                        {


                            if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), "first")))
                            {
                                // Error during installation
                                status = eWizardState.Error;
                                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                                error_ = true;
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and error_ is set, but status is left as it was.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Message);

                // Error during installation
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;

            }
        }




        /// <summary>
        /// Runs the Alerts.MSSQL.addbulk.sql resource, but only when the server's major version is
        /// 10 or higher.
        /// </summary>
        private void TryToAddBulk(DatabaseManager dbManager)
        {
            try
            {
                if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                {
                    if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")))
                    {
                        status = eWizardState.Error;
                        CallCallback(string.Format(CultureInfo.InvariantCulture, "Error code UW34S: {0}", Messages.GetString("An error occured during the procedure.")), true, true);
                        error_ = true;
                        return;
                    }
                }
                // check SQL server release
                using (DataSet dS = new DataSet())
                {
                    // Invariant locale so that the result table does not depend on the machine's
                    // culture.
                    dS.Locale = CultureInfo.InvariantCulture;
                    // SERVERPROPERTY('productversion') returns a dotted version string. With
                    // "10.50.1600.1", q is 2, sSub is "10", qq is 10 and the script runs. With
                    // "9.00.5000.00", qq is 9 and the method returns.
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQueryString(dS, "select SERVERPROPERTY('productversion')");
                    if (dS.Tables[0].Rows.Count != 1)
                        return;
                    // A value that is not a string becomes null here and ends the method.
                    string sVersion = dS.Tables[0].Rows[0][0] as string;
                    if (string.IsNullOrEmpty(sVersion))
                        return; // c'est bizarre
                    // first section
                    int q = sVersion.IndexOf('.');
                    // q is -1 when there is no dot and 0 when the string starts with one; neither
                    // leaves a major number to parse.
                    if (q <= 0)
                        return; // aucune chance
                    string sSub = sVersion.Substring(0, q);
                    int qq = 0;
                    if (!int.TryParse(sSub, out qq))
                        return;
                    // Major versions below 10 leave the database unchanged.
                    if (qq < 10)
                        return; // version antérieure à SQL2008
                    string path = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.addbulk.sql";
                    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                    {
                        if (s != null)
                        {
                            // Callback
                            CallCallback(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}..."), "1ere"), false, false);

                            // Failure handling follows DoFirstUpdate: only an OK answer marks the
                            // run as failed.
                            if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false))
                            {
                                if (DialogResult.OK == MessageBoxes.ShowErrorOK(
                                    panel_,
                                    string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), "first")))
                                {
                                    // Error during installation
                                    status = eWizardState.Error;
                                    CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                                    error_ = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and error_ is set, but status is left as it was.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Message);

                // Error during installation
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;
            }
        }


        private void DoAlertUpdate(DatabaseManager dbManager)
        {
            if (error_)
                return;
            bool bOk = true;

            // functest. Must be present
            DoFirstUpdate(dbManager);
            // A failure in DoFirstUpdate stops the whole alert update.
            if (error_)
                return;

            while (bOk)
            {
                // A new output parameter on each pass means a value from the previous pass cannot
                // be reused.
                SqlParameter outputparam = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                // Cleared at the start of each pass; only a successful script sets it again.
                bOk = false;
                outputparam.Direction = ParameterDirection.Output;
                bool bFound = false;
                // Select database
                if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                {
                    bFound = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_version_get", outputparam);
                }
                // The message box appears only when the procedure call failed. A non-OK answer
                // goes on to the output value check.
                if (!bFound && DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")))
                {
                    status = eWizardState.Error;
                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                    error_ = true;
                    return;
                }

                // Output is declared as nvarchar(8), so the returned version fits in eight
                // characters.
                if (outputparam.Value != null)
                {
                    // Try to execute file
                    string strMyVersion = outputparam.Value as string;

                    // For example, a reported version of "5" selects
                    // "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.5.sql".
                    string path = string.Format("DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.{0}.sql", strMyVersion);
                    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                    {
                        if (s != null)
                        {
                            // Each discovered update adds one step, so the progress bar grows to
                            // match the extra work.
                            maxProgress_++;
                            this.CallMaxCallback();
                            // Callback
                            CallCallback(string.Format(Messages.GetString("Updating database version {0}..."), strMyVersion), false, false);

                            if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false))
                            {


                                if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), strMyVersion)))
                                {
                                    // Error during installation
                                    status = eWizardState.Error;
                                    CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                                    error_ = true;
                                    return;
                                }
                            }
                            else
                            {
                                // Only a successful script leads to another pass.
                                bOk = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the Alerts.MSSQL.end.sql resource. DoAlert calls it only after sk_install has set
        /// the alert reporting password. A missing resource is skipped.
        /// </summary>
        private void SetAlertPermission(DatabaseManager dbManager)
        {
            string path = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.end.sql";
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            {
                if (s != null)
                {
                    if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false))
                    {


                        // Only an OK answer marks the run as failed.
                        if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), "end")))
                        {
                            // Error during installation
                            status = eWizardState.Error;
                            CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                            error_ = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs six scripts for one table name: AddLogs, then the message scripts for English,
        /// French, German, 'es' and 'pt-BR'. For table "Thor", the first file is
        /// "Filters.Thor.AddLogs.sql", which resolves to
        /// "...Scripts.MSSQL.Filters.Thor.AddLogs.sql". Only AddLogs passes tsql as false. Each
        /// call does nothing once error_ is set.
        /// </summary>
        void UpdateFiltersFor(DatabaseManager dbManager, string table)
        {
            ExecuteFile(
                dbManager,
                string.Format(Messages.GetString("Adding {0} filters..."), table),    // step title
                string.Format("Filters.{0}.AddLogs.sql", table), false);    // filename
            // master log update
            ExecuteFile(
                   dbManager,
                   string.Format(Messages.GetString("Updating English {0} messages..."), table),    // step title
                   string.Format("Filters.{0}.en.Logs.sql", table));    // filename
            // Locale message scripts run one after another on the same connection, in the order
            // written.
            ExecuteFile(
                   dbManager,
                   string.Format(Messages.GetString("Updating Frensh {0} messages..."), table),    // step title
                   string.Format("Filters.{0}.fr.Logs.sql", table));    // filename
            ExecuteFile(
                dbManager,
                string.Format(Messages.GetString("Updating German {0} messages..."), table),    // step title
                string.Format("Filters.{0}.de.Logs.sql", table));    // filename
            ExecuteFile(
                dbManager,
                string.Format(Messages.GetString("Updating 'es' {0} messages..."), table),    // step title
                string.Format("Filters.{0}.es.Logs.sql", table));    // filename
            ExecuteFile(
                dbManager,
                string.Format(Messages.GetString("Updating 'pt-BR' {0} messages..."), table),    // step title
                string.Format("Filters.{0}.pt-BR.Logs.sql", table));    // filename
        }

        /// <summary>
        /// Runs UpdateFiltersFor for four tables in a fixed order, which is 24 script calls when
        /// nothing fails.
        /// </summary>
        private void DoUpdateFilters(DatabaseManager dbManager)
        {
            if (error_)
                return;

            // software
            UpdateFiltersFor(dbManager, "Software");
            // heimdall
            UpdateFiltersFor(dbManager, "Heimdall");
            // thor
            UpdateFiltersFor(dbManager, "Thor");
            // devices
            UpdateFiltersFor(dbManager, "Devices");
        }

        /// <summary>
        /// Same version loop as DoAlertUpdate, but for VELRABEX2 with scripts from
        /// Scripts.MSSQL.&lt;version&gt;.sql.
        /// </summary>
        private void DoUpdate(DatabaseManager dbManager)
        {
            // Unlike DoAlertUpdate, a missing database sets error_ without returning. The empty
            // output value then ends the loop.
            if (error_)
                return;
            // The full statement is passed to ExecuteQuery on each pass, so every pass switches to
            // VELRABEX2 again.
            string dbName = "use VELRABEX2";

            bool bOk = true;

            while (bOk)
            {
                // A new output parameter on each pass, so an earlier version value is never
                // reused.
                SqlParameter outputparam = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                bOk = false;
                outputparam.Direction = ParameterDirection.Output;
                bool bFound = false;
                // Select database
                if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(dbName, false))
                {
                    bFound = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_version_get", outputparam);
                }
                // Only an OK answer marks the run as failed; the loop then goes on to the output
                // value check.
                if (!bFound && DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")))
                {
                    status = eWizardState.Error;
                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                    error_ = true;
                }

                if (outputparam.Value != null)
                {
                    // Try to execute file
                    string strMyVersion = outputparam.Value as string;
                    
                    // For example, version "7" selects
                    // "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL.7.sql".
                    string path = string.Format("DalsaVio.VelraBex.DbInstaller.Scripts.{0}.{1}.sql", "MSSQL", strMyVersion);
                    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                    {
                        if (s != null)
                        {
                            // One progress step is added for each version script found.
                            maxProgress_++;
                            this.CallMaxCallback();
                            // Callback
                            CallCallback(string.Format(Messages.GetString("Updating database version {0}..."), strMyVersion), false, false);


                            if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false))
                            {


                                // On an OK answer, the method returns before
                                // UpdateVersionCallBack.Update is called.
                                if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), strMyVersion)))
                                {
                                    // Error during installation
                                    status = eWizardState.Error;
                                    CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                                    error_ = true;
                                    return;
                                }
                            }
                            else
                            {
                                // we must continue update
                                bOk = true;
                            }
                            // Reached after a successful script, and also after a failed one whose
                            // message box was not answered with OK. It passes the client, the
                            // version that was just processed and false.
                            UpdateVersionCallBack.Update(
                                dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId],
                               strMyVersion, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the main database. It looks for an existing 'velrabex2' and drops it if the user
        /// agrees. It then runs the eleven numbered scripts from 1installType.sql to 11Trigger.sql,
        /// which match the 11 steps ThreadProc counts. After that come the version updates, filters
        /// and plugins, and finally the administrator account is created.
        /// </summary>
        void DoConfiguration(DatabaseManager DbManager)
        {
                // Callback
                CallCallback(Messages.GetString("Checking previous installation..."), true, false);

                // Check if software already installed
                SqlDataReader rr;
                // The name comparison with 'velrabex2' follows the server collation.
                if ((rr = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex2'") as SqlDataReader) != null)
                {
                    // The reader is closed before any other command, because an open SqlDataReader
                    // blocks further commands on its connection unless multiple active result sets
                    // are enabled.
                    if (rr.HasRows)
                    {
                        // Previous installation detected
                        rr.Close();

                        // Only a No answer cancels; any other answer drops and reinstalls.
                        if (DialogResult.No == MessageBoxes.ShowWarningYesNo(panel_, "__dbinstaller__reinstall_database__"))
                        {
                            status = eWizardState.Error;
                            CallCallback(Messages.GetString("User cancelled."), true, true);
                            error_ = true;
                            return;
                        }

                        // drop database
                        maxProgress_++;
                        // The drop step is not part of the fixed count, so it adds one to the
                        // maximum.
                        this.CallMaxCallback();

                        // Uninstall previous installation
                        ExecuteFile(DbManager, Messages.GetString("Uninstalling main database..."), "0dropDB2.sql", false);
                    }
                    else
                    {
                        // No previous installation found
                        rr.Close();
                    }
                }


                // Create database								
                this.ExecuteFile(DbManager, Messages.GetString("Creating Database..."), "1installType.sql", false);

                // Create tables
                this.ExecuteFile(DbManager, Messages.GetString("Creating Tables..."), "2InstallDB.sql");

                // Create functions
                this.ExecuteFile(DbManager, Messages.GetString("Creating Functions..."), "3installFunc.sql");

                // Create environment stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating Environment stored procedures..."), "4Environment.sql");

                // Create user stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating User administration stored procedures..."), "5installUser.sql");

                // Create master stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating Master stored procedures..."), "6Master.sql");

                // Create network stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating Network stored procedures..."), "7Network.sql");

                // Create slave stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating Slave stored procedures..."), "8Slave.sql");

                // Create policy stored procedures
                this.ExecuteFile(DbManager, Messages.GetString("Creating Policy stored procedures..."), "9Policy.sql");

                // Create permissions
                this.ExecuteFile(DbManager, Messages.GetString("Creating Permission stored procedures..."), "10permissions.sql", false);
                
                // Create Default trigger
                this.ExecuteFile(DbManager, Messages.GetString("Creating Triggers..."), "11Trigger.sql");

                // First update
                DoUpdate(DbManager);
                // Runs after the version loop so that the filter scripts apply to the updated
                // schema.
                DoUpdateFilters(DbManager);
                // Passes the same client that all other steps in this stage use.
                UpdateVersionCallBack.UpdatePlugins(
                    DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId]);

            // The administrator is created only when every earlier step succeeded.
            if (!error_)
            {
                // Callback
                CallCallback(Messages.GetString("Creating Administrator user..."), false, false);



                // Call stored procedure to udpate Administrator user login and password

                if (!DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_install", new SqlParameter("@username", DbWizardData.Instance.AdminLogin), new SqlParameter("@password", DbWizardData.Instance.AdminPassword)))
                {
                    // Show error message
                    MessageBoxes.ShowErrorOK(panel_, DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].Error);
                    // The message box result is not checked here, so an sk_install failure always
                    // marks the run as failed.
                    status = eWizardState.Error;
                    CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                    error_ = true;
                }
            }
        }

        /// <summary>
        /// Scans the embedded resource names for the prefix
        /// "DalsaVio.VelraBex.DbInstaller.Scripts.Xml.Test." and creates one test for each match.
        /// The test name is the second-to-last dotted segment: "...Scripts.Xml.Test.Login.xml"
        /// splits into parts ending with "Login" and "xml", so the name is "Login". Errors are only
        /// logged.
        /// </summary>
        private void AddPredefTest(DatabaseManager DbManager)
        {
            try
            {
                string matchPath = "DalsaVio.VelraBex.DbInstaller.Scripts.Xml.Test.";
                string[] nam = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                for (int i = 0; i < nam.Length; i++)
                {
                    string path = nam[i];
                    // Only resources under the test prefix are turned into tests.
                    if (nam[i].StartsWith(matchPath))
                    {
                        // get the name
                        string[] part = path.Split('.');
                        if (part.Length > 2)
                        {
                            string name = part[part.Length - 2];
                            MakeTestScripts(DbManager, path, name);
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                Logger.Instance.ShowException(exx, Logger.eLogMode.Message);
            }
        }

        /// <summary>
        /// Creates a test row with sk_test_create, which returns its GUID in a 36-character output
        /// parameter. It then stores the resource's text, as UTF-8 bytes, through sk_test_update
        /// under that GUID. No update is made when the create call fails.
        /// </summary>
        private void MakeTestScripts(DatabaseManager DbManager, string filename, string name)
        {
            try
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
                {
                    SqlParameter outputparam = new SqlParameter("@guid", SqlDbType.NVarChar, 36);
                    outputparam.Direction = ParameterDirection.Output;

                    if (DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure(
                        "sk_test_create",
                        outputparam, new SqlParameter("@name", name)
                    ))
                    {
                        // manipulates the file
                        StreamReader sr = new StreamReader(s);
                        // StreamReader detects the encoding from a byte-order mark and otherwise
                        // reads UTF-8. The text is then encoded back to UTF-8 bytes for the @data
                        // parameter.
                        string content = sr.ReadToEnd();
                        byte[] extraInfo = System.Text.Encoding.UTF8.GetBytes(content);
                        DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure(
                            "sk_test_update",
                            new SqlParameter("@guid", outputparam.Value),
                            new SqlParameter("@name", name),
                            new SqlParameter("@data", extraInfo),
                            new SqlParameter("@option_1", " "),
                            new SqlParameter("@option_2", " "));
                    }
                }
            }
            catch (Exception ex)
            {   // do not fail
                // Errors are logged but error_ is left unchanged, so one bad test does not stop
                // the installation.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Message);
            }

        }


        /// <summary>
        /// Builds the alert database. It looks for an existing 'velrabex' and drops it if the user
        /// agrees, then creates the alert user and tables. Next it runs the alert version updates,
        /// the optional bulk script and the reporting XML. Multi-user access is restored whatever
        /// happens, and on success the reporting password is set and end.sql is applied.
        /// </summary>
        void DoAlert(DatabaseManager DbManager)
        {
            // Callback
            CallCallback(Messages.GetString("Checking previous installation..."), false, false);

            // Check if software already installed
            SqlDataReader rr;
            // The lookup uses 'velrabex', not 'velrabex2'. That one is the main database.
            if ((rr = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex'") as SqlDataReader) != null)
            {
                if (rr.HasRows)
                {
                    // Previous installation detected
                    rr.Close();

                    // Only a No answer cancels.
                    if (DialogResult.No == MessageBoxes.ShowWarningYesNo(panel_, "__dbinstaller__reintall_alert__"))
                    {
                        status = eWizardState.Error;
                        CallCallback(Messages.GetString("User cancelled."), true, true);
                        error_ = true;
                        return;
                    }

                    // drop database
                    maxProgress_++;
                    // The drop step adds one to the maximum, as in DoConfiguration.
                    this.CallMaxCallback();

                    // Uninstall previous installation
                    ExecuteFile(DbManager, Messages.GetString("Uninstalling alert database..."), "0dropDB.sql", false);
                }
                else
                {
                    // No previous installation found
                    rr.Close();
                }
            }


            // Create database								
            this.ExecuteFile(DbManager, Messages.GetString("Creating Alert Database..."), "12AlertUser.sql", false);

            // Create tables
            this.ExecuteFile(DbManager, Messages.GetString("Creating Alert Tables..."), "13AlertTables.sql");

            // The finally block runs the MULTI_USER statement even if ExecuteXml throws, for
            // example while loading malformed XML. The exception then continues up to the caller.
            try
            {
                // ADDBULK
                DoAlertUpdate(DbManager);
                // Runs only on servers whose major version is 10 or higher, as checked inside
                // TryToAddBulk.
                TryToAddBulk(DbManager);
                // install reporting
                ExecuteXml(DbManager, srLogDatabase.instance, "reporting.reporting.xml", true, eXmlNodeType.procedure);
            }
            finally
            {
                // The verbatim string holds two statements on separate lines: switch to master,
                // then set VELRABEX to multi-user. The result is not checked.
                DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET MULTI_USER", false);
            }

            // The reporting user and permissions are set only when every earlier alert step
            // succeeded.
            if (!error_)
            {
                // Callback
                CallCallback(Messages.GetString("Creating alert reporting user..."), false, false);


                // Call stored procedure to set the alert reporting user password
                if (!DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("velrabex..sk_install", new SqlParameter("@password", DbWizardData.Instance.AlertPassword)))
                {
                    // Show error message
                    MessageBoxes.ShowErrorOK(panel_, DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].Error);
                    // As in DoConfiguration, a failed sk_install always marks the run as failed,
                    // whatever the message box answer.
                    status = eWizardState.Error;
                    CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                    error_ = true;
                }
                else
                    SetAlertPermission(DbManager);
            }
        }

        /// <summary>
        /// Replaces a SQL Server Agent backup job in msdb. It deletes the existing job, adds a new
        /// one, adds a step that backs up velrabex2 to the configured path, attaches the job to the
        /// local server and adds a schedule. These five statements match the 5 steps ThreadProc
        /// counts.
        /// </summary>
        void DoBackup(DatabaseManager DbManager)
        {
            // Deletes the existing job only if one with this name is found, so the first install
            // does not fail here.
            string DB0 = @"use msdb
IF EXISTS (select name from sysjobs where name = 'Velrabex Backup Job')
BEGIN
EXEC sp_delete_job @job_name = 'Velrabex Backup Job'
END
";
            string DB1 = @"USE msdb
EXEC sp_add_job @job_name = 'VelraBex Backup Job',
@enabled = 1,
@description = 'VelraBex Backup of main database and alert database',
@owner_login_name = 'sa'";
            // The path sits inside a T-SQL literal that is itself inside the @command literal, so
            // each quote is doubled twice. For example, C:\bk'1\a.bak becomes C:\bk''''1\a.bak in
            // this batch, @command stores C:\bk''1\a.bak, and the BACKUP statement finally sees
            // C:\bk'1\a.bak. A null path becomes empty.
            string DB2 = string.Format(@"USE msdb
EXEC sp_add_jobstep @job_name = 'VelraBex Backup Job',
@step_name = 'VelraBex main database backup',
@subsystem = 'TSQL',
@command = 'BACKUP DATABASE velrabex2 TO DISK = ''{0}'' WITH INIT',
@on_success_action = 1,
@retry_attempts = 5,
@retry_interval = 5", (DbWizardData.Instance.backupMainPath ?? string.Empty).Replace("'", "''''"));
            // Attaches the job to the local server so that SQL Server Agent on this machine runs
            // it.
            string DB4 = @"USE msdb
EXEC sp_add_jobserver @job_name = 'VelraBex Backup Job', @server_name = N'(local)'";
            // freqType and freqInterval are inserted with default number formatting;
            // sp_add_jobschedule decides what they mean.
            string DB5 = string.Format(@"USE msdb
EXEC sp_add_jobschedule @job_name = 'VelraBex Backup Job', @name = 'Velrabex backup schedule', @freq_type = {0}, @freq_interval = {1}, @freq_recurrence_factor = 1", DbWizardData.Instance.freqType, DbWizardData.Instance.freqInterval);
            // One client is fetched once and reused for all five statements.
            IDatabaseClient client = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];

            CallCallback(Messages.GetString("Checking previous schedule..."), false, false);

            // Failures are combined with |=, so every statement still runs after an earlier one
            // fails, unlike the other stages.
            error_ |= !client.ExecuteQuery(DB0, true);

            CallCallback(Messages.GetString("Creating job..."), false, false);

            // Create job
            error_ |= !client.ExecuteQuery(DB1, true);

            CallCallback(Messages.GetString("Creating main database backup step..."), false, false);

            error_ |= !client.ExecuteQuery(DB2, true);

            CallCallback(Messages.GetString("Adding Job..."), false, false);

            // Add Job
            error_ |= !client.ExecuteQuery(DB4, true);

            CallCallback(Messages.GetString("Adding schedule..."), false, false);

            // Add schedule
            error_ |= !client.ExecuteQuery(DB5, true);

            // A single final message covers any failure. No message box is shown and nothing is
            // rolled back.
            if (error_)
            {
                status = eWizardState.Error;
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
            }

        }

        void CallInstallProc(DatabaseManager db, string password)
        {
            // Call the init procedure
            if (!error_)
            {
                CallCallback(Messages.GetString("Creating User administration stored procedures..."), false, false);
                db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_install", new SqlParameter("@password", password));

            }

        }

        /// <summary>
        /// Handles a failed step for an XML-configured database. On an OK answer, it runs
        /// conf.DropFile from conf.FilesPath to remove the partial database and marks the run as
        /// failed. Any other answer changes nothing.
        /// </summary>
        void Error_OnInstall(DatabaseManager db, skyDatabase conf, string filename)
        {
            // Error during installation
            if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, 
                string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename)))
            {
                // The drop script is read from the same resource folder as the failed file.
                string path = string.Format("{0}.{1}", conf.FilesPath, conf.DropFile);
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                {
                    db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, false);
                }
                // Error during installation
                status = eWizardState.Error;
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Runs each child element named "sql" in order, using its "file" attribute as the script
        /// and its "stepinfo" attribute as the progress label. For example, &lt;sql file="a.sql"
        /// stepinfo="Tables"/&gt; runs "&lt;FilesPath&gt;.a.sql" and shows "Tables". Elements
        /// without a file attribute are ignored.
        /// </summary>
        void Xml_DoSqlNode(DatabaseManager db, skyDatabase conf, XmlNode root)
        {
            if (root == null)
                return; // nothing here. no exception
            foreach (XmlNode dcn in root.ChildNodes)
            {
                if (dcn.LocalName == "sql")
                {
                    // The label defaults to empty when stepinfo is absent.
                    string filename = "", info = "";
                    XmlAttribute att = dcn.Attributes["file"];
                    if (att != null)
                    {
                        filename = att.Value;
                        att = dcn.Attributes["stepinfo"];
                        if (att != null)
                            info = att.Value;
                        // The label is shown as written, without going through Messages.GetString.
                        ExecuteFile(db, info, conf, filename, false);
                        // Processing stops at the first failed script.
                        if (error_)
                            return; // from xml load
                    }
                }
            }
        }

        /// <summary>
        /// Loads the XML resource "&lt;FilesPath&gt;.&lt;filename&gt;" and runs the sql steps under
        /// /srx/schema or /srx/procedure, chosen by info. If the file has a database element with a
        /// version attribute, it then redefines the matching version procedure to return that
        /// version. It returns false when skipped, missing or failed, and true otherwise; DoUpdate
        /// uses this result to decide whether to load the next version.
        /// </summary>
        bool ExecuteXml(DatabaseManager db, skyDatabase conf, string filename, bool mustexist, eXmlNodeType info)
        {
            // if exception occurs here, no installation       
            if (error_)
                return false;
            // For example, a FilesPath of "X" and the file "process.2.xml" give the resource name
            // "X.process.2.xml".
            string path = string.Format("{0}.{1}", conf.FilesPath, filename);

            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            {
                if (s == null)
                {
                    // Required files trigger the failure handling. DoUpdate passes false, so a
                    // missing next version simply ends its loop.
                    if (mustexist)
                    {
                        // Error during installation
                        Error_OnInstall(db, conf, filename);
                    }
                    return false;
                }
                XmlDocument xmls = new XmlDocument();
                // Load throws on malformed XML; the exception is not caught here.
                xmls.Load(s);
                // for the schema 
                if (info == eXmlNodeType.schema)
                {
                    XmlNode schema = xmls.SelectSingleNode("/srx/schema");
                    Xml_DoSqlNode(db, conf, schema);
                    if (error_) // from load
                        return false;
                }
                // for the procedure
                if (info == eXmlNodeType.procedure)
                {
                    XmlNode procedure = xmls.SelectSingleNode("/srx/procedure");
                    Xml_DoSqlNode(db, conf, procedure);
                    if (error_) // from load
                        return false;
                }

                // Load database version and update database
                XmlNode database = xmls.SelectSingleNode("srx/database");
                if (database != null)
                {
                    string version = string.Empty;
                    XmlAttribute att = database.Attributes["version"];
                    // A database element without a version attribute leaves the version procedures
                    // unchanged.
                    if (att != null)
                    {
                        version = att.Value;
                        string cmd;
                        if (info == eXmlNodeType.schema)
                        {
                            // The version text goes straight into the procedure body. With version
                            // "3", sk_version_get is redefined to set @version = '3', so the next
                            // DoUpdate pass loads process.3.xml.
                            cmd = string.Format("ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }
                        else
                        {
                            // Procedure updates keep their own counter in sk_version_proc,
                            // separate from the schema counter.
                            cmd = string.Format("ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }

                        // Runs against the current database of the connection, and the result is
                        // not checked.
                        db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(cmd, false);
                    }
                }
            }
            // Also returned when the file has no database element.
            return true;
        }

        /// <summary>
        /// Same as the other ExecuteFile, but resolves the file under conf.FilesPath and passes any
        /// failure to Error_OnInstall, which drops conf's database instead of the fixed ones.
        /// </summary>
        void ExecuteFile(DatabaseManager db, string stepName, skyDatabase conf, string filename, bool tsql)
        {
            if (error_)
                return;
            // Callback
            CallCallback(stepName, false, false);

            // Create Database
            string path = string.Format("{0}.{1}", conf.FilesPath, filename);
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
            {

                // A missing resource and a failed script are handled the same way.
                if ((s == null) || (false == (db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(s, tsql) )))
                {
                    // Error during installation
                    Error_OnInstall(db, conf, filename);
                    return;
                }
            }
        }

        /// <summary>
        /// Looks for a database named conf.Name in master.dbo.sysdatabases. If it exists, the user
        /// is asked with conf.AskInstall and the old database is dropped with conf.DropFile. A No
        /// answer marks the run as failed.
        /// </summary>
        void CheckPreviousInstallation(DatabaseManager DbManager, skyDatabase conf)
        {
            // Callback
            CallCallback(Messages.GetString("Checking previous installation..."), false, false);

            // Check if software already installed
            string sql = string.Format("SELECT * FROM master.dbo.sysdatabases WHERE name = '{0}'", conf.Name);
            SqlDataReader rr;
            // The reader is closed on both branches before any other command runs on the
            // connection.
            if ((rr = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect(sql) as SqlDataReader) != null)
            {
                if (rr.HasRows)
                {
                    // Previous installation detected
                    rr.Close();

                    // Only a No answer cancels; any other answer goes on to the drop.
                    if (DialogResult.No == MessageBoxes.ShowWarningYesNo(panel_, conf.AskInstall))
                    {
                        // canceled
                        status = eWizardState.Error;
                        CallCallback(Messages.GetString("User cancelled."), true, true);
                        error_ = true;
                        return;
                    }
                    // drop database
                    maxProgress_++;
                    // The drop step adds one to the maximum.
                    this.CallMaxCallback();

                    // Uninstall previous installation
                    ExecuteFile(DbManager, Messages.GetString(conf.MsgUninstall), conf, conf.DropFile, false);
                }
                else
                {
                    // No previous installation found
                    rr.Close();
                }
            }
        }

        /// <summary>
        /// Version loop for an XML-configured database. Schema updates read sk_version_get and
        /// procedure updates read sk_version_proc. Each pass loads "process.&lt;version&gt;.xml",
        /// which may move the version forward. For example, version "2" loads process.2.xml; if
        /// that file declares version "3", the next pass loads process.3.xml. The loop ends when no
        /// file matches the version.
        /// </summary>
        void DoUpdate(DatabaseManager dbManager, skyDatabase database, eXmlNodeType info)
        {
            try
            {

                if (error_)
                    return;

                bool bOk = true;

                // Get number of steps before update
                maxProgress_ += 4;

                this.CallMaxCallback();
                string cmd = string.Empty;
                if (info == eXmlNodeType.schema)
                    cmd = "sk_version_get";
                else
                    cmd = "sk_version_proc";
                while (bOk)
                {
                    SqlParameter outputparam = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                    bOk = false;
                    outputparam.Direction = ParameterDirection.Output;
                    bool bFound = false;
                    // Select database
                    if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(string.Format("use {0}", database.Name), false))
                    {
                        bFound = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure(cmd, outputparam);
                    }

                    // No return here. With error_ set, ExecuteXml returns false at once, which
                    // ends the loop.
                    if (!bFound && DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")))
                    {
                        status = eWizardState.Error;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        error_ = true;
                    }

                    if (outputparam.Value != null)
                    {
                        // Try to execute file
                        string strMyVersion = outputparam.Value as string;

                        string xmlname = string.Format("process.{0}.xml", strMyVersion);
                        // mustexist is false, so a missing file for the current version ends the
                        // loop quietly.
                        if (ExecuteXml(dbManager, database, xmlname, false, info))
                        {
                            bOk = true;
                        }
                    }                    
                }
            }
            catch (Exception qq)
            {
                // Exceptions mark the run as failed and are logged, but no final callback is sent
                // and status is left unchanged.
                error_ = true;

                Logger.Instance.ShowException(qq, Logger.eLogMode.Message);
            }
        }
        /// <summary>
        /// database key installation
        /// </summary>
        /// <param name="DbManager"></param>
        void DoDatabaseKey(DatabaseManager DbManager)
        {
            // check old installation
            CheckPreviousInstallation(DbManager, SrKeyDatabase.instance);
            // The steps run in order: create the schema, set the key password, apply schema
            // updates, install procedures, then apply procedure updates. Each later step does
            // nothing once error_ is set.
            if (!error_)
            {
                // create schema
                this.ExecuteXml(DbManager, SrKeyDatabase.instance, SrKeyDatabase.instance.XmlCreateFile, true, eXmlNodeType.schema);
                // call install
                CallInstallProc(DbManager, DbWizardData.Instance.KeyPassword);
                // process any update
                DoUpdate(DbManager, SrKeyDatabase.instance, eXmlNodeType.schema);
                // install procedures
                this.ExecuteXml(DbManager, SrKeyDatabase.instance, SrKeyDatabase.instance.XmlProcedureFile, true, eXmlNodeType.procedure);
                // process any procedure update
                DoUpdate(DbManager, SrKeyDatabase.instance, eXmlNodeType.procedure);
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Installation thread procedure.
        /// </summary>
        public void ThreadProc()
        {
            // A new manager for each run; it is logged in to master before any stage uses it.
            DatabaseManager DbManager = new DatabaseManager();
            // Progress starts at 1 plus each chosen stage's fixed step count. For example,
            // choosing configuration and backup gives 1 + 11 + 5 = 17.
            maxProgress_ = 1;
            if (DbWizardData.Instance.DoConfiguration)
                maxProgress_ += 11;
            if (DbWizardData.Instance.DoAlert)
                maxProgress_ += 4;
            if (DbWizardData.Instance.DoDbKey)
                maxProgress_ += 13;
            if (DbWizardData.Instance.DoBackup)
                maxProgress_ += 5;

            // Sends the initial maximum before the first step reports progress.
            this.CallMaxCallback();

            // Check login
            if (false == DbManager.Login(DatabaseClientType.MSSQL,
                                            // if use windows is false, then the login is used
                DbWizardData.Instance.DbUseSqlAccount == false,
                DbWizardData.Instance.Path,
                DbWizardData.Instance.DbLogin,
                DbWizardData.Instance.DbPassword,
                null, DalsaVio._Utils.EDbId.master))
            {

                // Only an OK answer stops the run; any other answer goes on with error_ still
                // false.
                if (DialogResult.OK == MessageBoxes.ShowErrorOK(panel_, Messages.GetString("Login information provided to access database is wrong. Please check you entered them correctly")))
                {
                    status = eWizardState.Error;
                    CallCallback(Messages.GetString("Incorrect database login information."), true, true);
                    error_ = true;
                    return;
                }
            }

            // Stages run in a fixed order, and each one starts only if it was chosen, no earlier
            // stage failed and no stop was requested.
            if (!error_)
            {
                if (DbWizardData.Instance.DoConfiguration)
                {
                    // A stop request is checked only here, before each stage begins.
                    if (!_userStop)
                        DoConfiguration(DbManager);
                }
                // Nested ifs without braces: the inner check applies only when the alert stage was
                // chosen.
                if (DbWizardData.Instance.DoAlert)
                if (!error_)
                {
                    if (!_userStop)
                        DoAlert(DbManager);
                }

                // The key database stage follows the same guard pattern.
                if (DbWizardData.Instance.DoDbKey)
                    if (!error_)
                    {
                        if (!_userStop)
                            DoDatabaseKey(DbManager);
                    }

                // The backup job is created last, after the databases it backs up.
                if (DbWizardData.Instance.DoBackup)
                    if (!error_)
                    {
                        if (!_userStop)
                            DoBackup(DbManager);
                    }

                if (!error_)
                {
                    // Finish is set before the final callback. The reset flag is false, so the
                    // progress bar keeps its state.
                    status = eWizardState.Finish;
                    CallCallback(Messages.GetString("Finished."), false, true);
                }

                // Logs out after any stage failure too; only a failed login confirmed with OK
                // returns before this point.
                DbManager.Logout(DbWizardData.Instance.DbId);

            }
        }


        #endregion
    }
}
