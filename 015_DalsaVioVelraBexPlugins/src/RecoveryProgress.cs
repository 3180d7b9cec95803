/*
 * Shows a progress dialog while WinRecovery runs a recovery for one drive letter and key on a
 * background thread. Loading the form starts the worker, which hands three callbacks to
 * StartRecovery. Each callback re-enters itself on the UI thread through Invoke: init sets the
 * bar's maximum, update sets the label and position, and done hides the bar and sets DialogResult.
 * Cancel and closing call StopRecovery and pump messages until the worker ends. Disposing aborts a
 * worker that is still alive and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using System.Security.Cryptography;
using System.Management;

using DalsaVio._Utils;
using DalsaVio.NativeWrappers;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class RecoveryProgress : DalsaVio._Controls.SkyForm
    {
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelButtons;
        private DalsaVio._Controls.ButtonEx buttonExExit;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelGroupBox;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Created in Form1_Load; set back to null by StopWorkerThread once the thread has ended.
        /// </summary>
        private Thread workerThread;
        char DriveLetter;
        byte[] Key;
        private void DalsavioLoadComponent()
        {
            this.groupBox1.Label = Messages.GetString("__g_label_dcs_encryption__", true);
            this.buttonExExit.Text = Messages.GetString("__g_button_cancel__", true);
            // Starts as None so the dialog stays open; only the done callback or Cancel assigns a
            // closing result.
            this.DialogResult = DialogResult.None;
        }

        public RecoveryProgress(char DriveLetter, byte[] Key)
        {
            this.DriveLetter = DriveLetter;
            this.Key = Key;
            InitializeComponent();

            this.DalsavioLoadComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Join blocks until the aborted thread has finished unwinding, before the
                // components are disposed.
                if (workerThread != null && workerThread.IsAlive)
                {
                    workerThread.Abort();
                    workerThread.Join();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonExExit = new DalsaVio._Controls.ButtonEx();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panelGroupBox = new System.Windows.Forms.Panel();
            this.panelButtons.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.progressBar1.Location = new System.Drawing.Point(11, 59);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(426, 20);
            this.progressBar1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label1.Location = new System.Drawing.Point(26, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(397, 29);
            this.label1.TabIndex = 3;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonExExit
            // 
            this.buttonExExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonExExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExExit.Location = new System.Drawing.Point(351, 4);
            this.buttonExExit.Name = "buttonExExit";
            this.buttonExExit.Size = new System.Drawing.Size(90, 28);
            this.buttonExExit.TabIndex = 6;
            this.buttonExExit.Text = "&Cancel";
            this.buttonExExit.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonExExit);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 129);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(457, 39);
            this.panelButtons.TabIndex = 7;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(457, 129);
            this.groupBoxContainer1.TabIndex = 8;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panelGroupBox;
            this.groupBox1.Controls.Add(this.panelGroupBox);
            this.groupBox1.Image = DalsaVio._Resources.Shared.device_device;
            this.groupBox1.Label = "Recovery";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(457, 129);
            this.groupBox1.TabIndex = 1;
            // 
            // panelGroupBox
            // 
            this.panelGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right;
            this.panelGroupBox.Controls.Add(this.label1);
            this.panelGroupBox.Controls.Add(this.progressBar1);
            this.panelGroupBox.Location = new System.Drawing.Point(4, 31);
            this.panelGroupBox.Name = "panelGroupBox";
            this.panelGroupBox.Size = new System.Drawing.Size(449, 96);
            this.panelGroupBox.TabIndex = 0;
            // 
            // RecoveryProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExExit;
            this.ClientSize = new System.Drawing.Size(457, 168);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecoveryProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panelButtons.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panelGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The label text is always set, but a position outside Minimum..Maximum leaves the bar
        /// unchanged. For example, with range 0..100, p = 150 updates only the label.
        /// </summary>
        private void UpdateProgressBar(string str, int p)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has run this same method with the
                // same arguments.
                this.Invoke(new UpdateProgressBarDelegate(this.UpdateProgressBar), 
                    new object[]{str, p});
            }
            else
            {
                this.label1.Text = str;
                if (this.progressBar1.Minimum <= p 
                    && this.progressBar1.Maximum >= p)
                {
                    this.progressBar1.Value = p;
                }
            }
        }

        /// <summary>
        /// Enables Cancel and shows the bar. A total below Minimum leaves Maximum as it was; for
        /// example, with Minimum 0, a total of -1 changes nothing but visibility and the button.
        /// </summary>
        private void InitProgressBar(int totalsize)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                this.Invoke(new InitProgressBarDelegate(this.InitProgressBar), 
                    new object[]{totalsize});
            }
            else
            {
                this.buttonExExit.Enabled = true;
                this.progressBar1.Visible = true;
                if (totalsize < this.progressBar1.Minimum)
                {
                    return;
                }
                this.progressBar1.Maximum = totalsize;
            }
        }

        private void DoneProgressBar(int result)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                this.Invoke(new DoneProgressBarDelegate(
                    this.DoneProgressBar),
                    new object[] { result });
            }
            else
            {
                this.progressBar1.Visible = false;
                this.buttonExExit.Enabled = false;
                this.label1.Text = string.Empty;
                // A result of 0 maps to Abort and any other value to OK. Assigning DialogResult
                // closes the form when it is shown modally.
                this.DialogResult = (0 == result) ?
                    DialogResult.Abort : DialogResult.OK;
            }
        }

        /// <summary>
        /// Any exception from the recovery is logged rather than rethrown, and the dialog is then
        /// closed with the failure result.
        /// </summary>
        private void ThreadProc()
        {
            // The three delegates are the only path by which the recovery reports back, and each
            // marshals itself to the UI thread.
            try
            {
                InitProgressBarDelegate d1 = 
                    new InitProgressBarDelegate(this.InitProgressBar);
                UpdateProgressBarDelegate d2 = 
                    new UpdateProgressBarDelegate(this.UpdateProgressBar);
                DoneProgressBarDelegate d3 = 
                    new DoneProgressBarDelegate(this.DoneProgressBar);
                WinRecovery.StartRecovery(
                    d1, d2, d3, Key, DriveLetter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e,
                    Logger.eLogMode.eLogModeNetwork, false);
                // After an abort, such as the one Dispose issues, the done callback is skipped.
                // Invoke throws InvalidOperationException when the form's handle is gone, and that
                // exception is swallowed.
                if (!(e is ThreadAbortException))
                {
                    try
                    {
                        DoneProgressBar(0);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Prevents a second worker if Load fires again while the first one is still running.
            if ((null != workerThread) && workerThread.IsAlive)
            {
                return;
            }
            // 循环作业改成线程.
            workerThread = new Thread(ThreadProc);
            workerThread.Start();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.StopWorkerThread();
            this.DialogResult = DialogResult.Cancel;
        }

        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            this.StopWorkerThread();
        }

        /// <summary>
        /// Polls with DoEvents instead of Join because the worker may be blocked inside Invoke
        /// waiting for this UI thread; a plain Join there would never return.
        /// </summary>
        private void StopWorkerThread()
        {
            if ((null != this.workerThread) && this.workerThread.IsAlive)
            {
                try
                {
                    WinRecovery.StopRecovery();
                    while (null != this.workerThread && workerThread.IsAlive)
                    {
                        try
                        {
                            Application.DoEvents();
                        }
                        catch (System.InvalidOperationException)
                        {
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    // Clearing the field makes the next call a no-op. This happens when Cancel
                    // sets DialogResult and the resulting close runs this method again.
                    this.workerThread = null;
                }
                catch (Exception e)
                {
                    // On an exception the field is not cleared, so a later call will try to stop
                    // the thread again.
                    Logger.Instance.ShowException(e,
                        Logger.eLogMode.eLogModeNetwork, false);
                }
            }
        }
    }
}
