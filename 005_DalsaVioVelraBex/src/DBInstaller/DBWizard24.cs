/*
 * A wizard page that runs the chosen database operation on a background thread and reports its
 * progress. ShowForm starts a fresh ThreadWithCallbackBackup each time the page appears and hands
 * it ProgressMaxCallback and ProgressBarCallback to size and advance the bar. ComputeAction reads
 * the worker's status to go on after success or back after failure, unless the user left with a
 * non-Next button. Leaving the page, or closing the parent wizard, stops a running worker behind a
 * waiting dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.DBInstaller;

namespace DalsaVio.VelraBex.DBInstaller
{
    public class DBWizard24 : BaseForm
    {
        private System.Windows.Forms.Label descLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Worker state object, replaced on every ShowForm; its status and UserStop members connect
        /// this page to the thread.
        /// </summary>
        ThreadWithCallbackBackup threadCallback;
        Thread _thrd; 
        /// <summary>
        /// True when the page was left by any button other than Next. It stops ComputeAction from
        /// moving the wizard after that.
        /// </summary>
        bool backclick;
        

        public DBWizard24(WizardForm parent, string label)
            : base(label)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            InitializeComponent();
            DalsavioLoadComponent();

            // Closing the whole wizard window also stops a running worker.
            parent.Closing += new System.ComponentModel.CancelEventHandler(parent_Closing);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.descLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // descLabel
            // 
            this.descLabel.AutoSize = true;
            this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.descLabel.Location = new System.Drawing.Point(17, 119);
            this.descLabel.Name = "descLabel";
            this.descLabel.Size = new System.Drawing.Size(142, 15);
            this.descLabel.TabIndex = 21;
            this.descLabel.Text = "Connecting to database...";
            // 
            // progressBar
            // 
            this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar.Location = new System.Drawing.Point(20, 146);
            this.progressBar.Maximum = 12;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(497, 23);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 20;
            // 
            // DBWizard24
            //                         
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.progressBar);
            this.Name = "DBWizard24";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Customized Methods
        /// <summary>
        /// Replaces the designer maximum of 12 with the step count the worker reports.
        /// </summary>
        public void ProgressMaxCallback(int max)
        {
            progressBar.Maximum = max;
        }

        #endregion

        #region Dalsavio Specific
        private void DalsavioLoadComponent()
        {
            // Set the title
            this.Text = Messages.GetString("__dbinstall__g_desc_install24__");

            // Set the window label
            Label2.Text = Messages.GetString("__dbinstall__g_label_install24_info__");

            descLabel.Text = Messages.GetString("Connecting to database server...");

        }

        /// <summary>
        /// Each call advances the bar by one step, including the finishing call, and with reset the
        /// bar returns to zero after that step. On finish, Label2 takes the given text, the
        /// progress controls are hidden and _UpdateFormState is called.
        /// </summary>
        public void ProgressBarCallback(string label, bool reset, bool finished)
        {
            if (finished)
            {
                Label2.Text = label;
                descLabel.Visible = false;
                progressBar.Visible = false;

                _UpdateFormState(this, null);
            }
            else
            {
                Label2.Text = Messages.GetString("__dbinstall__g_label_install24_info__");
                descLabel.Text = label;
            }
            progressBar.PerformStep();
            if (reset)
                progressBar.Value = 0;

        }
        #endregion

        #region Wizard specific code

        /// <summary>
        /// If the worker is still running, UserStop is set and the modal waiting dialog, given the
        /// thread, is shown before the reference is dropped. A finished or missing thread needs
        /// nothing.
        /// </summary>
        void parent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_thrd != null && _thrd.IsAlive)
            {

                using (WaitingSqlServerResponse frmWait = new WaitingSqlServerResponse(_thrd))
                {
                    threadCallback.UserStop = true;
                    frmWait.ShowDialog(this);
                    _thrd = null;
                }

            }
        }

        protected override eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            // None until ShowForm has created a worker.
            if (threadCallback == null)
                return eWizardAction.None;

            // On failure the bar is cleared and the wizard goes Back. If the user already left
            // with a non-Next button, it stays put with None instead.
            if (threadCallback.status == eWizardState.Failure)
            {
                progressBar.Value = 0;
                if (backclick)
                    return eWizardAction.None;
                else
                    return eWizardAction.Back;

            }

            // After a run that succeeded the wizard moves on (finishes on the last page).
            if (threadCallback.status == eWizardState.OK && !backclick)
                return eWizardAction.Next;

            return eWizardAction.None;
        }

       
        protected override void ShowForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            backclick = false;
            descLabel.Text = Messages.GetString("Connecting to database...");
            descLabel.Visible = true;
            progressBar.Visible = true;
            threadCallback = new ThreadWithCallbackBackup(new ProgressCallback(this.ProgressMaxCallback), new ThreadCallback(this.ProgressBarCallback), this);

            _thrd = new System.Threading.Thread(new ThreadStart(threadCallback.ThreadProc));
            _thrd.Priority = System.Threading.ThreadPriority.Lowest;
            // As a background thread, it does not keep the process alive if the application exits.
            _thrd.IsBackground = true;
            _thrd.Name = "DB Installer";
            _thrd.Start();
        }

        protected override void HideForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (args == null) throw new ArgumentNullException("args");
            // Next sets backclick to false and any other button sets it to true; either way a
            // still-running worker is then stopped.
            backclick = !args.IsNextButton;
                parent_Closing(null, null);
        }

        #endregion

    }

}
