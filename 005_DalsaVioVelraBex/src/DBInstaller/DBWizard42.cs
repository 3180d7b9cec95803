/*
 * Runs the database update on a background thread and shows its progress and log on a wizard page.
 * ShowForm creates a ThreadWithCallbackUpdate, handing it ProgressMaxCallback and
 * ProgressBarCallback, and starts a thread on its ThreadProc. The worker reports progress through
 * those two callbacks. ComputeAction reads the worker's status to choose the wizard button.
 * HideForm and the parent wizard's Closing event both go through parent_Closing, which asks a
 * running worker to stop and waits for it in a modal dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Security.Principal;
using System.Windows.Forms;
using System.Threading;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Types;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Migration;
using DalsaVio;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Database update progress wizard page
	/// </summary>
    public class DBWizard42 : BaseForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created anew on each ShowForm; while it is null, ComputeAction returns Accept.
        /// </summary>
        ThreadWithCallbackUpdate threadCallback;
        private TextBox TextBoxLogs;
        private Label descLabel;
		private ProgressBar progressBar;

		/// <summary>
		/// Worker thread for the current showing; parent_Closing sets it to null once the worker
		/// has been stopped.
		/// </summary>
		private Thread _thrd;
        public DBWizard42(WizardForm parent, string label)
            : base(label)
        {

            // The page needs the parent wizard so it can hook its Closing event and stop a running
            // worker before the wizard closes.
            if (parent == null)
                throw new ArgumentNullException("parent");

            InitializeComponent();
            DalsavioLoadComponent();

            // Keeps the progress bar above other controls in the same area, such as those the base
            // form adds.
            progressBar.BringToFront();

            parent.Closing += new System.ComponentModel.CancelEventHandler(this.parent_Closing);  
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.descLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.TextBoxLogs = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // descLabel
            // 
            this.descLabel.AutoSize = true;
            this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.descLabel.Location = new System.Drawing.Point(20, 108);
            this.descLabel.Name = "descLabel";
            this.descLabel.Size = new System.Drawing.Size(142, 15);
            this.descLabel.TabIndex = 21;
            this.descLabel.Text = "Connecting to database...";
            // 
            // progressBar
            // 
            this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar.Location = new System.Drawing.Point(20, 136);
            this.progressBar.Maximum = 12;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(424, 23);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 20;
            // 
            // TextBoxLogs
            // 
            TextBoxLogs.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                            | System.Windows.Forms.AnchorStyles.Left)
                            | AnchorStyles.Right;
            TextBoxLogs.Location = new System.Drawing.Point(20, 165);
            TextBoxLogs.Multiline = true;
            TextBoxLogs.Name = "TextBoxLogs";
            TextBoxLogs.ReadOnly = true;
            TextBoxLogs.ScrollBars = ScrollBars.Both;
            TextBoxLogs.Size= new System.Drawing.Size(424, 139);
            TextBoxLogs.TabIndex = 22;
            TextBoxLogs.WordWrap = false;
            // 
            // DBWizard42
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.TextBoxLogs);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.progressBar);
            this.Name = "DBWizard42";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// Updates the progress bar maximum value
        /// </summary>
        /// <param name="max"></param>
        public void ProgressMaxCallback(int max)
        {
            progressBar.Maximum = max;
        }

        void DalsavioLoadComponent()
        {
            this.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_desc_install24__");
            Label2.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_label_install24_info__");
            descLabel.Text = DalsaVio._Localization.Messages.GetString(@"Connecting to database server...");
        }

        /// <summary>
        /// Updates the progress bar value
        /// </summary>
        /// <param name="label"></param>
        public void ProgressBarCallback(string label, bool reset, bool finished)
        {
            // The final call hides the progress controls, shows the result text and makes the
            // wizard recompute its buttons, which lets ComputeAction see the worker's final
            // status.
            if (finished)
            {
                Label2.Text = label;
                descLabel.Visible = false;
                progressBar.Visible = false;
                this._UpdateFormState(this, null);
            }
            else
            {
                Label2.Text = DalsaVio._Localization.Messages.GetString(@"__dbinstall__g_label_install24_info__");
                descLabel.Text = label;
            }

            // Every call advances one step, including the last one. With the designer Maximum of
            // 12 and Step 1, the bar fills after twelve calls unless ProgressMaxCallback changes
            // the maximum.
            progressBar.PerformStep();

            // The reset is applied after the step, so a reset call leaves the bar at zero and not
            // at one.
            if (reset)
                progressBar.Value = 0;
        }

        private void parent_Closing(object sender, CancelEventArgs e)
        {
            // Only a thread that is still running is stopped. UserStop asks the worker to quit,
            // and the modal WaitingSqlServerResponse dialog, which is given the thread, holds the
            // UI until it closes.
            if (_thrd != null && _thrd.IsAlive)
            {
                using (WaitingSqlServerResponse form = new WaitingSqlServerResponse(_thrd))
                {
                    threadCallback.UserStop = true;
                    form.ShowDialog(this);
                    _thrd = null;
                }
            }
        }

        public void TextBoxLogsAdd(string log)
        {
            TextBoxLogs.Text += log + "\r\n";
        }

        /// <summary>
        /// Set by HideForm when the page is left with any button other than Next.
        /// </summary>
        bool backclick = false;
        /// <summary>
        /// Called when the wizard action must be computed
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (threadCallback == null)
                return eWizardAction.Accept;

            // A successful run gives OK only when the page was not last left with Back; a failure,
            // or any other status, gives Accept.
            switch (threadCallback.status)
            {
                case eWizardState.SUCCESS:
                    progressBar.Value = 0;
                    if (backclick == true)
                        return eWizardAction.Accept;

                    return eWizardAction.OK;

                case eWizardState.FAILED:
                    return eWizardAction.Accept;

            }
            return eWizardAction.Accept;
        }

        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            descLabel.Text = DalsaVio._Localization.Messages.GetString(@"Connecting to database...");
            descLabel.Visible = true;
            progressBar.Visible = true;

            // The log box is visible only for the change-key operation chosen on the previous
            // page.
            TextBoxLogs.Visible = DbWizardData.Instance.DoChangekey;
            
            threadCallback = new ThreadWithCallbackUpdate(
              new ProgressCallback(this.ProgressMaxCallback), new ThreadCallback(this.ProgressBarCallback) ,this, SrKeyDatabase.instance);
            _thrd = new Thread(new ThreadStart(threadCallback.ThreadProc));
            // The worker is a lowest-priority background thread, so it does not keep the process
            // alive when the wizard exits.
            _thrd.Priority = ThreadPriority.Lowest;
            _thrd.IsBackground = true;
            _thrd.Name = "DB Installer update v2";
            _thrd.Start();
        }
        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            // Both sender and e are null here; parent_Closing reads neither of them.
            backclick = !args.IsNextButton;
            this.parent_Closing(null,null);
        }
    }
}
