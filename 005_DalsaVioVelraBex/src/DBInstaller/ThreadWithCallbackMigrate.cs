using System;
using System.Text;

using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Implement the UI by outputing to an external object, via callbacks
    /// Also manages the threading around, to finish and update UI
    /// </summary>
    class ThreadWithCallbackMigrate : IMigrateProgressUI
    {
        // callback to talk to the parent panel
        private ProgressCallback2 ProgressCallback;
        private ThreadCallback2 StepCallback;
        private LinkCallback ReportLinkCallback;

        private StringBuilder Log = new StringBuilder();

        /// <summary>
        /// Starts as Error and only becomes Completed in OverallProgressFinish, so the page
        /// completes only after a full success.
        /// </summary>
        public DalsaVio._Controls.eWizardState status = DalsaVio._Controls.eWizardState.Error;

        private DBWizard65 panel_;

        public ThreadWithCallbackMigrate(LinkCallback ReportLinkCallbackIn, ProgressCallback2 ProgressCallbackIn, ThreadCallback2 StepCallbackIn, DBWizard65 panel)
        {
            this.ReportLinkCallback = ReportLinkCallbackIn;
            this.ProgressCallback = ProgressCallbackIn;
            this.StepCallback = StepCallbackIn;
            this.panel_ = panel;
        }

        #region Callback thru the panel

        private void CallMaxCallback(int maxProgress, bool overall)
        {
            // Without a window handle the UI update is dropped, but CallCallback still logs the
            // message.
            if (ProgressCallback != null && panel_.IsHandleCreated)
            {
                // Invoke blocks the worker until the maximum is applied. Steps posted afterwards
                // with BeginInvoke are queued behind it in order.
                panel_.Invoke(ProgressCallback, new object[] { maxProgress, overall });
            }
        }

        private void CallCallback(string str, bool reset, bool final, bool overall)
        {
            // Logging happens before the UI check, so the report holds every non-empty message
            // even if it was never displayed.
            LogMessage(str);

            if (StepCallback != null && panel_.IsHandleCreated)
            {
                panel_.BeginInvoke(StepCallback, new object[] { str, reset, final, overall });
            }
        }

        public void LogMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Log.AppendLine(message);
            }
        }

        #endregion

        #region IMigrateProgressUI impl.

        /// <summary>
        /// Resets the operation bar, then shows the error as the final overall step. The return
        /// value is always false.
        /// </summary>
        public bool AbortProcess(string errorMsgIn)
        {
            status = DalsaVio._Controls.eWizardState.Error;
            CallCallback(string.Empty, true, false, false);
            CallCallback(errorMsgIn, true, true, true);
            return false;
        }

        public void OperationProgressFinish()
        {
            CallCallback(Messages.GetString("Finished."), false, true, false);
        }

        public void OverallProgressFinish()
        {
            // The status is set before the final callback is posted, so the UI refresh it triggers
            // already sees Completed.
            status = DalsaVio._Controls.eWizardState.Completed;
            CallCallback(string.Empty, true, false, false);
            CallCallback(Messages.GetString("Finished."), false, true, true);
        }

        public void OperationProgressStep(string Message)
        {
            CallCallback(Message, false, false, false);
        }

        public void OverallProgressStep(string Message)
        {
            CallCallback(Message, false, false, true);
        }

        public void OperationProgressReset()
        {
            CallCallback(string.Empty, true, false, false);
        }

        public void OverallProgressReset()
        {
            CallCallback(string.Empty, true, false, true);
        }

        public void OperationMaxProgress(int max)
        {
            CallMaxCallback(max, false);
        }

        public void OverallMaxProgress(int max)
        {
            CallMaxCallback(max, true);
        }

        #endregion

        #region thread proc

        public void ThreadProc()
        {
            // Now start the process
            DatabaseManager databaseManager = new DatabaseManager();
            // When login fails, the method returns before Logout and before a report is written,
            // so no log link appears.
            if (!databaseManager.Login(DatabaseClientType.VelraBex, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword))
            {
                // This message box is shown from the worker thread, with panel_ as its owner.
                MessageBoxes.ShowErrorOK(panel_, "Login information provided to access database is wrong. Please check you entered them correctly");
                this.AbortProcess(DalsaVio._Localization.Messages.GetString("Incorrect database login information."));
                return;
            }

            PolicyMigration policyMigration = new PolicyMigration(databaseManager[DbWizardData.Instance.DbLogin], this);
            if (policyMigration.Process())
            {
                OverallProgressFinish();
            }
            else
            {
                this.AbortProcess(DalsaVio._Localization.Messages.GetString("operation failed."));
            }

            // Logout runs whether the migration succeeded or failed.
            databaseManager.Logout(DbWizardData.Instance.DbLogin);

            // The file name uses the local time in invariant culture: policy_migration_, then
            // year-month-day_hourminutesecond, then .log.
            string REPORT_PATH = GenerateReportFilename();

            WriteReportFile(Log.ToString(), REPORT_PATH);
            CallLinkCallback(REPORT_PATH);
        }

        #endregion

        private void CallLinkCallback(string reportPathIn)
        {
            if (ReportLinkCallback != null)
            {
                // Invoke blocks until the link has been handled on the UI thread.
                panel_.Invoke(new System.Threading.ThreadStart(() =>
                {
                    ReportLinkCallback.Invoke(reportPathIn);
                }));
            }
        }

        #region private static methods

        private static string GenerateReportFilename(string timeFormat = "yyyy-MM-dd_HHmmss")
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                    @"\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\migration\" +
                    "policy_migration_" + DateTime.Now.ToString(timeFormat, System.Globalization.CultureInfo.InvariantCulture) +
                    ".log";
        }

        private static bool WriteReportFile(string reportContentIn, string filenameIn)
        {
            // An empty log or file name writes nothing and returns false.
            if (string.IsNullOrEmpty(reportContentIn) || string.IsNullOrEmpty(filenameIn))
                return false;

            try
            {
                string dirpath = System.IO.Path.GetDirectoryName(filenameIn);
                if (!System.IO.Directory.Exists(dirpath))
                {
                    // Creates the migration folder under the user's application data on first use.
                    System.IO.Directory.CreateDirectory(dirpath);
                }

                System.IO.File.WriteAllText(filenameIn, reportContentIn, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                // Write failures are only logged. ThreadProc ignores the result, and the link
                // callback then finds no file.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
            }
            return false;
        }

        #endregion
    }
}
