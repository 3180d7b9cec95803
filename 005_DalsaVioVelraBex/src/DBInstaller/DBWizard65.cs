#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using System.Diagnostics;

#endregion

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Wizard page that runs the policy migration on a background thread and shows its progress on
    /// two bars plus a link to the saved log.
    /// </summary>
    public class DBWizard65 : BaseForm
    {
        #region Variable

        private IContainer components;

        private ProgressBar OperationProgress;
        private ProgressBar OverallProgress;

        private Label OperationStepLabel;
        private Label OverallStepLabel;

        private Label OperationLabel;
        private Label OverallLabel;

        private ThreadWithCallbackMigrate threadCallback;

        private LinkLabel ReportFileLink;

        private Thread _thrd;

        private bool backclick;

        #endregion

        #region Construction / Destruction

        public DBWizard65(WizardForm parent, string label)
            : base(label)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            InitializeComponent();

            DalsavioLoadComponent();
            // The same handler waits for a running _thrd both when the parent closes and when this
            // page is hidden.
            parent.Closing += parent_Closing;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            OverallLabel = new Label();
            OverallProgress = new ProgressBar();
            OperationLabel = new Label();
            OperationProgress = new ProgressBar();
            OperationStepLabel = new Label();
            OverallStepLabel = new Label();
            ReportFileLink = new LinkLabel();
            SuspendLayout();
            // 
            // OverallLabel
            // 
            OverallLabel.AutoSize = true;
            OverallLabel.ImeMode = ImeMode.NoControl;
            OverallLabel.Location = new Point(20, 128);
            OverallLabel.Name = "OverallLabel";
            OverallLabel.Size = new Size(109, 15);
            OverallLabel.TabIndex = 19;
            OverallLabel.Text = "##Overall progress:";
            // 
            // OverallProgress
            // 
            OverallProgress.ImeMode = ImeMode.NoControl;
            OverallProgress.Location = new Point(23, 149);
            OverallProgress.Maximum = 12;
            OverallProgress.Name = "OverallProgress";
            OverallProgress.Size = new Size(495, 23);
            OverallProgress.Step = 1;
            OverallProgress.TabIndex = 18;
            // 
            // OperationLabel
            // 
            OperationLabel.AutoSize = true;
            OperationLabel.ImeMode = ImeMode.NoControl;
            OperationLabel.Location = new Point(23, 242);
            OperationLabel.Name = "OperationLabel";
            OperationLabel.Size = new Size(125, 15);
            OperationLabel.TabIndex = 21;
            OperationLabel.Text = "##Operation progress:";
            // 
            // OperationProgress
            // 
            OperationProgress.ImeMode = ImeMode.NoControl;
            OperationProgress.Location = new Point(23, 263);
            OperationProgress.Maximum = 12;
            OperationProgress.Name = "OperationProgress";
            OperationProgress.Size = new Size(495, 23);
            OperationProgress.Step = 1;
            OperationProgress.TabIndex = 20;
            // 
            // OperationStepLabel
            // 
            OperationStepLabel.AutoSize = true;
            OperationStepLabel.ImeMode = ImeMode.NoControl;
            OperationStepLabel.Location = new Point(40, 294);
            OperationStepLabel.Name = "OperationStepLabel";
            OperationStepLabel.Size = new Size(118, 15);
            OperationStepLabel.TabIndex = 23;
            OperationStepLabel.Text = "##Operation step xyz";
            // 
            // OverallStepLabel
            // 
            OverallStepLabel.AutoSize = true;
            OverallStepLabel.ImeMode = ImeMode.NoControl;
            OverallStepLabel.Location = new Point(40, 180);
            OverallStepLabel.Name = "OverallStepLabel";
            OverallStepLabel.Size = new Size(93, 15);
            OverallStepLabel.TabIndex = 22;
            OverallStepLabel.Text = "##Operation xyz";
            // 
            // ReportFileLink
            // 
            ReportFileLink.ActiveLinkColor = Colors.Link_Active;
            ReportFileLink.LinkBehavior = LinkBehavior.NeverUnderline;
            ReportFileLink.LinkColor = Colors.Link;
            ReportFileLink.Location = new Point(23, 318);
            ReportFileLink.Name = "ReportFileLink";
            ReportFileLink.Size = new Size(495, 16);
            ReportFileLink.TabIndex = 25;
            ReportFileLink.TabStop = true;
            ReportFileLink.Text = "Open the migration log";
            ReportFileLink.TextAlign = ContentAlignment.TopRight;
            ReportFileLink.Visible = false;
            ReportFileLink.VisitedLinkColor = Colors.Link_Visited;
            ReportFileLink.LinkClicked += new LinkLabelLinkClickedEventHandler(ReportFileLink_LinkClicked);
            // 
            // DBWizard65
            // 
            base.AutoScaleDimensions = new SizeF(7F, 15F);
            Controls.Add(OperationStepLabel);
            Controls.Add(OverallStepLabel);
            Controls.Add(ReportFileLink);
            Controls.Add(OperationLabel);
            Controls.Add(OperationProgress);
            Controls.Add(OverallLabel);
            Controls.Add(OverallProgress);
            ImeMode = ImeMode.NoControl;
            Name = "DBWizard65";
            base.Controls.SetChildIndex(OverallProgress, 0);
            base.Controls.SetChildIndex(OverallLabel, 0);
            base.Controls.SetChildIndex(OperationProgress, 0);
            base.Controls.SetChildIndex(OperationLabel, 0);
            base.Controls.SetChildIndex(ReportFileLink, 0);
            base.Controls.SetChildIndex(OverallStepLabel, 0);
            base.Controls.SetChildIndex(OperationStepLabel, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region private methods

        private void DalsavioLoadComponent()
        {
            Text = Messages.GetString("__dbinstall__g_step_wizard65__");

            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard65__");
            ReportFileLink.Text = Messages.GetString("__dbinstall__g_migration_report_file__");
            OperationLabel.Text = Messages.GetString("__dbinstall__g_operation_progress__");
            OverallLabel.Text = Messages.GetString("__dbinstall__g_overall_progress__");

            OperationStepLabel.Text = OverallStepLabel.Text = string.Empty;
        }

        /// <summary>
        /// The wizard can only complete after the migration thread has reported Completed. Before
        /// that, or after Back was pressed, the page stays.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (threadCallback == null)
            {
                return eWizardAction.Stay;
            }

            if (threadCallback.status == eWizardState.Completed)
            {
                // Both bars are forced full, because the reported steps need not reach the
                // maximum.
                OperationProgress.Value = OperationProgress.Maximum;
                OverallProgress.Value = OverallProgress.Maximum;

                if (backclick)
                {
                    return eWizardAction.Stay;
                }

                return eWizardAction.Complete;
            }
            else
                return eWizardAction.Stay;
        }

        /// <summary>
        /// Every time the page is shown, a new callback object and thread are created, so the
        /// migration runs again on each visit.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            threadCallback = new ThreadWithCallbackMigrate(
                                                new LinkCallback(DisplayReportLinkCallback),
                                                new ProgressCallback2(ProgressMaxCallback),
                                                new ThreadCallback2(StepCallback),
                                                this);
            // A background thread does not keep the process alive once the wizard closes.
            Thread thrd = new Thread(threadCallback.ThreadProc) { Priority = ThreadPriority.Lowest, Name = "DB Installer", IsBackground = true };
            thrd.Start();
            _thrd = thrd;

            OverallProgress.Focus();
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Records which button left the page so ComputeAction does not complete after a Back.
            backclick = !args.IsNextButton;

            // Both arguments are null here. The handler uses neither of them.
            parent_Closing(null, null);
        }

        /// <summary>
        /// Runs on the UI thread. final takes precedence over reset: a final step refreshes the
        /// form state and leaves the bar unchanged.
        /// </summary>
        private void StepCallback(ProgressBar progressBarInOut, Label progressLabelInOut, string label, bool reset, bool final)
        {
            progressLabelInOut.Text = label;

            if (final)
            {
                _UpdateFormState(this, null);
            }
            else if (reset)
            {
                progressBarInOut.Value = 0;
            }
            else
            {
                progressBarInOut.PerformStep();
            }
        }


        #endregion

        #region callbacks

        /// <summary>
        /// The worker thread calls this through Invoke, so the new maximum is set before any later
        /// step is posted.
        /// </summary>
        public void ProgressMaxCallback(int max, bool overall)
        {
            if (overall)
            {
                OverallProgress.Maximum = max;
            }
            else
            {
                OperationProgress.Maximum = max;
            }
        }

        public void StepCallback(string label, bool reset, bool final, bool overall)
        {
            if (overall)
            {
                StepCallback(OverallProgress, OverallStepLabel, label, reset, final);
            }
            else
            {
                StepCallback(OperationProgress, OperationStepLabel, label, reset, final);
            }
        }

        public void DisplayReportLinkCallback(string reportPath)
        {
            // The link only appears if the report file exists. If the log was empty or could not
            // be written, the link stays hidden.
            if (!string.IsNullOrEmpty(reportPath) && File.Exists(reportPath))
            {
                // Setting LinkArea over the whole text ensures Links[0] exists before its LinkData
                // is set.
                ReportFileLink.LinkArea = new LinkArea(0, ReportFileLink.Text.Length);
                ReportFileLink.Links[0].LinkData = reportPath;
                ReportFileLink.Visible = true;
            }

        }

        private void parent_Closing(object sender, CancelEventArgs e)
        {
            if (_thrd != null && _thrd.IsAlive)
            {
                using (WaitingSqlServerResponse waiting = new WaitingSqlServerResponse(_thrd))
                {
                    waiting.ShowDialog(this);
                    _thrd = null;
                }
            }
        }

        private void ReportFileLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Link == null)
            {
                return;
            }

            // LinkData is the path stored by DisplayReportLinkCallback.
            var REPORT_PATH = e.Link.LinkData as string;
            if (string.IsNullOrEmpty(REPORT_PATH))
            {
                // An empty path shows the default message of a FileNotFoundException.
                FileNotFoundException ex = new FileNotFoundException();
                MessageBoxes.ShowErrorOK(this, ex.Message);
                return;
            }

            try
            {
                // Starting a file path opens it in its associated application. A Win32Exception is
                // raised if that cannot be done.
                Process.Start(REPORT_PATH);
            }
            catch (Win32Exception ex)
            {
                MessageBoxes.ShowErrorOK(this, Messages.FormatString("__g_Win32_start_error__", REPORT_PATH, ex.Message));
            }
        }

        #endregion
    }
}
