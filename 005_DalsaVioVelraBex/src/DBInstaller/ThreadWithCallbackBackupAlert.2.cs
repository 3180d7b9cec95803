/*
 * Upgrades an SQL Server alert database through embedded SQL scripts and can then purge old log
 * rows by table, from a worker thread that reports to a wizard panel. ThreadProc logs in, puts the
 * database in restricted-user mode, and runs DoUpdate, TryToAddBulk and the reporting procedures
 * XML before returning the database to multi-user mode. It then does the same around DoPurge. All
 * steps share error_ and _userStop: once either is set, later steps return early. Messages and
 * progress maxima reach the UI thread through CallCallback and CallMaxCallback, and the outcome is
 * left in status.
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

namespace DalsaVio.VelraBex.DbInstaller
{
    /// <summary>
    /// Wizard worker meant to run on a background thread. It upgrades the VELRABEX alert database
    /// one version at a time from embedded SQL scripts, then optionally purges old log entries.
    /// Progress and messages go to the panel through the two callbacks, and the final outcome is
    /// left in status.
    /// </summary>
    internal class ThreadWithCallbackBackupAlert
    {
        /// <summary>
        /// UI delegate that receives a message plus reset and final flags; it is called on the
        /// panel's thread via CallCallback.
        /// </summary>
        private readonly ThreadCallback callback_;

        /// <summary>
        /// Outcome read by the wizard. It stays eWizardEnd unless ThreadProc finishes with error_
        /// still false, which sets eWizardNext.
        /// </summary>
        public eWizardState status = eWizardState.eWizardEnd;
        private readonly DbWizard34 panel_;
        /// <summary>
        /// UI delegate that receives maxProgress_ as the new progress maximum.
        /// </summary>
        private readonly ProgressCallback progCall_;
        /// <summary>
        /// Sticky failure flag shared by every step; once set, DoUpdate, ExecuteXml, ExecuteFile
        /// and the purge loops stop doing work.
        /// </summary>
        private bool error_;
        /// <summary>
        /// Progress maximum sent to the panel. It starts at 1 for the initial call, DoUpdate adds 4
        /// plus 1 per version script, and DoPurge resets it to 6 per selected table.
        /// </summary>
        private int maxProgress_ = 1;
        /// <summary>
        /// First version reported by sk_version_get during the update loop; empty until the first
        /// read.
        /// </summary>
        private string initialVersion_ = string.Empty;
        /// <summary>
        /// Last version read by the update loop, compared with initialVersion_ to choose the final
        /// message.
        /// </summary>
        private string currentVersion_ = string.Empty;

        /// <summary>
        /// Only stores the delegates and the panel; nothing runs until ThreadProc is called.
        /// </summary>
        public ThreadWithCallbackBackupAlert(ProgressCallback progcall, ThreadCallback callback, DbWizard34 panel)
        {
            callback_ = callback;
            progCall_ = progcall;
            panel_ = panel;
        }

        /// <summary>
        /// Posts a message to the panel without waiting. The message is dropped when there is no
        /// callback or the panel's window handle does not exist yet. Error paths pass reset and
        /// final as true, and step messages pass false, false.
        /// </summary>
        private void CallCallback(string str, bool reset, bool final)
        {
            if (callback_ != null)
            {
                if (panel_.IsHandleCreated)
                {
                    // BeginInvoke queues the call on the UI thread, so the worker keeps running
                    // while the panel updates.
                    panel_.BeginInvoke(callback_, str, reset, final);
                }
            }
        }

        /// <summary>
        /// Sends the current maxProgress_ to the panel and waits for it to be applied. It is
        /// skipped if there is no delegate or no window handle.
        /// </summary>
        private void CallMaxCallback()
        {
            if (progCall_ != null)
            {
                if (panel_.IsHandleCreated)
                {
                    // Invoke blocks until the UI thread has run the delegate, so the maximum is in
                    // place before any step messages posted after it.
                    panel_.Invoke(progCall_, maxProgress_);
                }
            }
        }

        /// <summary>
        /// Bootstraps a database that has no version procedure yet by running the embedded first
        /// script. If sk_version_get already exists, it does nothing. Failures set error_ and post
        /// a final error message.
        /// </summary>
        private void DoFirstUpdate(DatabaseManager dbManager)
        {
            Stream stream = null;

            try
            {
                // Switches the connection to the target database. If that fails, the user is told
                // the database is missing, and the step aborts once the box returns OK.
                if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                {
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
                    {
                        status = eWizardState.eWizardEnd;
                        CallCallback(
                            string.Format(
                                "Error code UW34S: {0}",
                                Messages.GetString("An error occured during the procedure.")),
                            true,
                            true);
                        error_ = true;
                        return;
                    }
                }
                using (DataSet dsCheckDbVersion = new DataSet())
                {
                    // The sysobjects lookup with xtype 'P' finds a stored procedure named
                    // sk_version_get; one row means the database was already initialised.
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQueryString(
                        dsCheckDbVersion,
                        "select * from sysobjects WHERE name='sk_version_get' AND xtype='P'");

                    if (dsCheckDbVersion.Tables[0].Rows.Count > 0)
                    {
                        return;
                    }
                }
                // Resource names are the default namespace plus the folder path with dots. If no
                // such resource is embedded, the stream is null and the step silently does
                // nothing.
                string assemblyFile = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.first.sql";
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyFile);

                if (stream != null)
                {
                    CallCallback(
                        string.Format(
                            Messages.GetString("Updating database version {0}..."),
                            "1ere"),
                        false,
                        false);


                    // ExecuteScript returns false on failure; the file name shown in the message
                    // is the literal "first".
                    if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, false))
                    {
                        if (MessageBoxes.ShowErrorOK(
                            panel_,
                            string.Format(
                                Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."),
                                "first")) == DialogResult.OK)
                        {
                            status = eWizardState.eWizardEnd;
                            CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                            error_ = true;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogMsgBox);
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;
            }
            finally
            {
                // The finally block disposes the resource stream on every path, including the
                // early returns and exceptions.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }


        /// <summary>
        /// Runs the embedded addbulk script only when the server's major version is 10 or higher.
        /// Any unexpected version result makes it return without error.
        /// </summary>
        private void TryToAddBulk(DatabaseManager dbManager)
        {
            try
            {
                if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                {
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
                    {
                        status = eWizardState.eWizardEnd;
                        CallCallback(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Error code UW34S: {0}",
                                Messages.GetString("An error occured during the procedure.")),
                            true,
                            true);
                        error_ = true;
                        return;
                    }
                }
                using (DataSet ds = new DataSet())
                {
                    ds.Locale = CultureInfo.InvariantCulture;
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQueryString(
                        ds,
                        "select SERVERPROPERTY('productversion')");

                    // SERVERPROPERTY('productversion') returns a single value such as
                    // "10.50.1600.1"; any other row count skips the step.
                    if (ds.Tables[0].Rows.Count != 1)
                    {
                        return;
                    }
                    string versionString = ds.Tables[0].Rows[0][0] as string;
                    if (string.IsNullOrEmpty(versionString))
                    {
                        return;
                    }
                    // The major version is the text before the first dot: "10.50.1600.1" gives
                    // "10" and runs the script, while "9.00.5000.00" gives 9 and returns. A
                    // missing or leading dot also returns.
                    int firstpart = versionString.IndexOf('.');
                    if (firstpart <= 0)
                    {
                        return;
                    }
                    string versionNumberString = versionString.Substring(0, firstpart);
                    int versionNumber = 0;
                    if (!int.TryParse(versionNumberString, out versionNumber))
                    {
                        return;
                    }
                    if (versionNumber < 10)
                    {
                        return;
                    }
                    // The message reuses the first-version wording and the "first" file name, so
                    // the panel does not separate this script from the bootstrap one.
                    string assemblyFile = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.addbulk.sql";
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyFile))
                    {
                        if (stream != null)
                        {
                            CallCallback(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    Messages.GetString("Updating database version {0}..."),
                                    "1ere"),
                                false,
                                false);


                            if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, false))
                            {
                                if (MessageBoxes.ShowErrorOK(panel_, string.Format(
                                    CultureInfo.InvariantCulture,
                                    Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."),
                                    "first")) == DialogResult.OK)
                                {
                                    status = eWizardState.eWizardEnd;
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
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogMsgBox);
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Set from the UI thread to request a stop. It is volatile so the worker loops see the new
        /// value without caching.
        /// </summary>
        private volatile bool _userStop;
        internal bool UserStop
        {
            set { _userStop = value; }
        }

        /// <summary>
        /// Applies version scripts one at a time. Each pass reads the current version from
        /// sk_version_get, loads the embedded script named after it, and runs it. The loop ends
        /// when no script matches, when a script fails, or when the user stops.
        /// </summary>
        private void DoUpdate(DatabaseManager dbManager)
        {
            if (error_)
            {
                return;
            }
            bool succeeded = true;

            // The fixed 4 steps are counted before the loop; each script found later adds one
            // more.
            maxProgress_ += 4;
            CallMaxCallback();

            // DoFirstUpdate must run first because the loop depends on sk_version_get existing.
            DoFirstUpdate(dbManager);
            if (error_)
            {
                return;
            }

            // Progress depends on each script changing what sk_version_get returns; if it did not,
            // the same script would be found and run again on the next pass.
            while (succeeded && !_userStop)
            {
                // An NVarChar(8) output parameter receives the version string from sk_version_get;
                // it is rebuilt on each pass so no earlier value carries over.
                SqlParameter versionParameter = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                succeeded = false;
                versionParameter.Direction = ParameterDirection.Output;

                if ((!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
                    || !dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_version_get", versionParameter))
                {
                    if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
                    {
                        status = eWizardState.eWizardEnd;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        error_ = true;
                        return;
                    }
                }
                // succeeded is already false here, so this continue re-tests the loop condition
                // and exits the loop.
                if (versionParameter.Value == null)
                {
                    continue;
                }
                // The version text picks the script: version "3" looks for the resource ending in
                // "Alerts.MSSQL.3.sql".
                string version = versionParameter.Value as string;
                string assemblyFile = string.Format("DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.{0}.sql", version);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyFile);
                try
                {
                    currentVersion_ = version;
                    // Only the first read sets initialVersion_. For example, reading "3", then
                    // "4", then "5" with scripts for 3 and 4 leaves initialVersion_ "3" and
                    // currentVersion_ "5".
                    if (initialVersion_ == string.Empty)
                    {
                        initialVersion_ = version;
                    }
                    // A missing script for the current version is the normal end. The continue
                    // leaves the loop because succeeded is false, and the finally block still
                    // runs.
                    if (stream == null)
                    {
                        continue;
                    }
                    maxProgress_ ++;
                    CallMaxCallback();
                    CallCallback(
                        string.Format(
                            Messages.GetString("Updating database version {0}..."),
                            version),
                        false,
                        false);
                    // A failed script shows an error, and the abort path runs when the box returns
                    // OK.
                    if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, false))
                    {
                        if (MessageBoxes.ShowErrorOK(
                                panel_,
                                string.Format(
                                    Messages.GetString(
                                        "There was a problem with the file : {0}. Installation will be aborted."),
                                    version)) == DialogResult.OK)
                        {
                            status = eWizardState.eWizardEnd;
                            CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                            error_ = true;
                            return;
                        }
                    }
                    else
                    {
                        // Only a successful script keeps the loop going, so the version is read
                        // again on the next pass.
                        succeeded = true;
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// True while no step has failed and the user has not asked to stop; purge steps check it
        /// between calls.
        /// </summary>
        private bool ContinueAction
        {
            get
            {
                return ((!error_) && (!_userStop));
            }
        }

        /// <summary>
        /// Purges log data older than the chosen date for each selected table, in stages of growing
        /// percent. The progress maximum is 6 per selected table, which matches the six step
        /// messages DoPurgeForTable sends.
        /// </summary>
        private void DoPurge(DatabaseManager dbManager)
        {
            if (!ContinueAction)
            {
                return;
            }
            // Replaces the update-phase maximum. For example, with network and device selected it
            // becomes 12.
            maxProgress_ = 0;
            if (DbWizardData.Instance.PurgeNetwork)
            {
                maxProgress_ += 6;
            }
            if (DbWizardData.Instance.PurgeSoftware)
            {
                maxProgress_ += 6;
            }
            if (DbWizardData.Instance.PurgeSystem)
            {
                maxProgress_ += 6;
            }
            if (DbWizardData.Instance.PurgeDevice)
            {
                maxProgress_ += 6;
            }

            CallMaxCallback();
            // Installs the purge procedure from the embedded purge script. A failure sets error_,
            // and the ContinueAction checks below then skip every table.
            UpdatePurgeProc(dbManager);

            // The cutoff is sent as Unix time converted from the UTC date chosen in the wizard;
            // the same three parameter objects are reused for every table.
            SqlParameter timestampParam = new SqlParameter("@ltimestamp", DateUtils.DateTimeUtcToUnixTime(DbWizardData.Instance.DateTimeBeforeThan));
            SqlParameter tableindexParam = new SqlParameter("@tableindex", SqlDbType.BigInt);
            SqlParameter percentParam = new SqlParameter("@percent", SqlDbType.BigInt);

            if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX", false))
            {
                if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
                {
                    status = eWizardState.eWizardEnd;
                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                    error_ = true;
                    return;
                }
            }
            // Posts a reset with no final flag, clearing the panel before the first purge step.
            CallCallback("...", true, false);
            // Table indexes 1 to 4 select network, software, system and device logs, in that fixed
            // order.
            if (ContinueAction && DbWizardData.Instance.PurgeNetwork)
            {
                tableindexParam.Value = 1;
                DoPurgeForTable(dbManager, timestampParam, tableindexParam, percentParam);
            }
            if (ContinueAction && DbWizardData.Instance.PurgeSoftware)
            {
                tableindexParam.Value = 2;
                DoPurgeForTable(dbManager, timestampParam, tableindexParam, percentParam);
            }
            if (ContinueAction && DbWizardData.Instance.PurgeSystem)
            {
                tableindexParam.Value = 3;
                DoPurgeForTable(dbManager, timestampParam, tableindexParam, percentParam);
            }
            if (ContinueAction && DbWizardData.Instance.PurgeDevice)
            {
                tableindexParam.Value = 4;
                DoPurgeForTable(dbManager, timestampParam, tableindexParam, percentParam);
            }
            // Done
            if (ContinueAction)
            {
                // The final message is sent only if nothing failed or stopped; error paths already
                // sent their own final message.
                CallCallback("...", false, true);
            }
        }

        /// <summary>
        /// Runs the embedded purge script to create or update the purge procedure. If the resource
        /// is missing, it does nothing and reports no error.
        /// </summary>
        private void UpdatePurgeProc(DatabaseManager dbManager)
        {
            string assemblyFile = "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL.purge.sql";
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyFile))
            {
                if (stream != null)
                {
                    if (!dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, false))
                    {
                        status = eWizardState.eWizardEnd;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        error_ = true;
                    }
                }
            }
        }

        private void DoPurgeForTable(DatabaseManager dbManager, SqlParameter ltimestamp, SqlParameter tableindex, SqlParameter percent)
        {
            // Each call mutates the shared percent parameter before execution, so the value must
            // be set right before DoPercentPurge.
            percent.Value = 5;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
            percent.Value = 10;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
            percent.Value = 20;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
            percent.Value = 50;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
            percent.Value = 70;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
            percent.Value = 100;
            DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
            if (!ContinueAction)
            {
                return;
            }

            CallCallback("...", false, false);
        }

        /// <summary>
        /// Runs one purge_LogByDate call. The result overwrites error_, and a failure sets status
        /// to end and posts the final error message.
        /// </summary>
        private void DoPercentPurge(DatabaseManager dbManager, SqlParameter ltimestamp, SqlParameter tableindex, SqlParameter percent)
        {
            // Assigning the negated result also clears error_ on success, so this step depends on
            // callers having checked ContinueAction before calling it.
            error_ = !dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure(0, "purge_LogByDate", new SqlParameter[] { ltimestamp, tableindex, percent });

            if (error_)
            {
                status = eWizardState.eWizardEnd;
                CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Entry point for the worker thread. It logs in, runs the update phase and then the purge
        /// phase as selected in the wizard data, posts the final message and logs out.
        /// </summary>
        public void ThreadProc()
        {
            DatabaseManager dbManager = new DatabaseManager();

            // Sends the starting maximum of 1 before any work.
            CallMaxCallback();

            /***********************************
            * Parametrage de la base de données
            ***********************************/
            if (!dbManager.Login(DatabaseClientType.eMSSQL, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword, null, EDbId.eDb_Main))
            {
                if (MessageBoxes.ShowErrorOK(panel_, "Login information provided to access database is wrong. Please check you entered them correctly") == DialogResult.OK)
                {
                    status = eWizardState.eWizardEnd;
                    CallCallback(Messages.GetString("Incorrect database login information."), true, true);
                    error_ = true;
                    return;
                }
            }
            // Restricted-user mode with immediate rollback disconnects other sessions while
            // scripts run; the finally block below restores multi-user access even after an
            // exception.
            if (DbWizardData.Instance.DoUpdate)
            {
                dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET RESTRICTED_USER WITH ROLLBACK IMMEDIATE
USE VELRABEX", false);
                try
                {
                    try
                    {
                        DoUpdate(dbManager);
                        if (ContinueAction)
                        {
                            TryToAddBulk(dbManager);
                        }
                        // Applies the procedure section of the embedded reporting XML. This runs
                        // even after a failed update, but ExecuteXml returns at once when error_
                        // is set.
                        ExecuteXml(dbManager, srLogDatabase.instance, "reporting.reporting.xml", true, eXmlNodeType.procedure);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogMsgBox);
                        status = eWizardState.eWizardEnd;
                        CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                        error_ = true;
                    }
                }
                finally
                {
                    // Runs in the finally block so the database always leaves restricted mode,
                    // whatever the update outcome.
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET MULTI_USER", false);
                }
            }

            // The purge phase is gated on its own setting and still runs after an update failure,
            // though DoPurge returns at once because ContinueAction is false.
            if (DbWizardData.Instance.DoPurge)
            {
                dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET RESTRICTED_USER WITH ROLLBACK IMMEDIATE
USE VELRABEX", false);
                try
                {
                    try
                    {
                        DoPurge(dbManager);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogMsgBox);
                        status = eWizardState.eWizardEnd;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        error_ = true;
                    }
                }
                finally
                {
                    dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET MULTI_USER", false);
                }

            }

            // With no error, the message depends on the phase: differing versions report the
            // upgrade range, equal ones report that no update was needed, and purge-only runs
            // report completion.
            if (!error_)
            {
                status = eWizardState.eWizardNext;
                if (DbWizardData.Instance.DoUpdate)
                {
                    if (initialVersion_ != currentVersion_)
                    {
                        CallCallback(string.Format(Messages.GetString(
                                                    "Succefully updated from version {0} to {1}."),
                                                   initialVersion_,
                                                   currentVersion_),
                                     false, true);
                    }
                    else
                    {
                        CallCallback(string.Format(Messages.GetString(
                                                    "Current database version {0}. You don't need to update."),
                                                   initialVersion_),
                                     false, true);
                    }
                }
                else
                {
                    CallCallback(Messages.GetString("Finished."), false, true);
                }
            }
             // Logout runs on every path that gets this far, including failures after login.
             dbManager.Logout(DbWizardData.Instance.DbId);
        }

        /// <summary>
        /// Shows the file error and, when it returns OK, marks the run as failed with a final
        /// message. It is used by ExecuteXml and ExecuteFile.
        /// </summary>
        protected void Error_OnProcess(DatabaseManager db, skyDatabase conf, string filename)
        {
            if (MessageBoxes.ShowErrorOK(
                panel_,
                string.Format(
                    Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."),
                    filename)) == DialogResult.OK)
            {
                status = eWizardState.eWizardEnd;
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                error_ = true;
            }
        }

        /// <summary>
        /// Runs the script named by each sql child's file attribute, in document order, with the
        /// stepinfo attribute as the progress text. It returns at the first failure, and children
        /// without a file attribute are skipped.
        /// </summary>
        private void Xml_DoSqlNode(DatabaseManager db, skyDatabase conf, XmlNode root)
        {
            if (root == null)
            {
                return;
            }

            foreach (XmlNode childNode in root.ChildNodes)
            {
                if (childNode.LocalName == "sql")
                {
                    string file = string.Empty;
                    string stepinfo = string.Empty;

                    // stepinfo is read only when file exists, and it defaults to empty text.
                    XmlAttribute sqlAttrution = childNode.Attributes["file"];
                    if (sqlAttrution != null)
                    {
                        file = sqlAttrution.Value;

                        sqlAttrution = childNode.Attributes["stepinfo"];
                        if (sqlAttrution != null)
                        {
                            stepinfo = sqlAttrution.Value;
                        }
                        ExecuteFile(db, stepinfo, conf, file, false);
                        // Stops after the first failing file so later scripts never run against a
                        // partly updated schema.
                        if (error_)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads an embedded srx XML manifest, runs the scripts listed in its schema or procedure
        /// section, then stores the manifest's database version in sk_version_get (schema) or
        /// sk_version_proc (procedure). It returns false when a step fails or the resource is
        /// missing.
        /// </summary>
        private bool ExecuteXml(DatabaseManager db, skyDatabase conf, string filename, bool mustexist, eXmlNodeType info)
        {
            if (error_)
            {
                return false;
            }

            // The resource name joins the configuration's FilesPath and the file name with a dot,
            // for example FilesPath plus ".reporting.reporting.xml".
            string name = string.Format("{0}.{1}", conf.FilesPath, filename);

            using (Stream istream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                if (istream == null)
                {
                    if (mustexist)
                    {
                        Error_OnProcess(db, conf, filename);
                    }

                    return false;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(istream);

                // Only the section matching info is run, so a manifest can hold both schema and
                // procedure lists.
                if (info == eXmlNodeType.schema)
                {
                    XmlNode schemaNode = doc.SelectSingleNode("/srx/schema");
                    Xml_DoSqlNode(db, conf, schemaNode);
                    if (error_)
                    {
                        return false;
                    }
                }

                if (info == eXmlNodeType.procedure)
                {
                    XmlNode procedureNode = doc.SelectSingleNode("/srx/procedure");
                    Xml_DoSqlNode(db, conf, procedureNode);
                    if (error_)
                    {
                        return false;
                    }
                }

                // Without a database node or version attribute, no version procedure is altered,
                // but the method still returns true.
                XmlNode node = doc.SelectSingleNode("srx/database");
                if (node != null)
                {
                    string version = string.Empty;
                    XmlAttribute attribution = node.Attributes["version"];
                    if (attribution != null)
                    {
                        // Single quotes are doubled because the value is inserted into a T-SQL
                        // string literal, so a version of O'1 is written as 'O''1'.
                        version = attribution.Value.Replace("'", "''");

                        string cmd;
                        if (info == eXmlNodeType.schema)
                        {
                            // The procedure is rewritten to return the constant version. The
                            // ExecuteQuery result is ignored, so a failed ALTER does not set
                            // error_.
                            cmd = string.Format("ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }
                        else
                        {
                            cmd = string.Format("ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }
                        db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(cmd, false);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Posts stepName to the panel, then runs one embedded script from the configuration's file
        /// path. A missing resource or failed script goes to Error_OnProcess; nothing runs when
        /// error_ is already set.
        /// </summary>
        private void ExecuteFile(DatabaseManager db, string stepName, skyDatabase conf, string filename, bool tsql)
        {
            if (!error_)
            {
                CallCallback(stepName, false, false);

                string name = string.Format("{0}.{1}", conf.FilesPath, filename);

                using (Stream istream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                {
                    // The null check comes first, so ExecuteScript is never called for a missing
                    // resource.
                    if ((istream == null) || !db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(istream, tsql))
                    {
                        Error_OnProcess(db, conf, filename);
                    }
                }
            }
        }
    }
}
