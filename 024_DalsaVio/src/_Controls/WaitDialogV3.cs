/*
 * Shows a modal wait dialog that runs a caller-supplied action on a thread-pool task started when
 * the form loads, closes itself once that action returns or throws, and then rethrows any failure
 * to the caller. The action receives the dialog so it can poll CancelToken and push text to the
 * two labels through MainProgress and SubProgress. Pressing Cancel only signals the token, so the
 * action must check the token itself.
 */
using System;
using System.Text;
using DalsaVio._Localization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public sealed class WaitDialogV3 : SkyForm
    {
        private Label labelMainProgress;
        private System.ComponentModel.Container components = null;
        private ButtonEx buttonExCancel;
        private Label labelSubProgress;
        private Action<WaitDialogV3> _action;
        /// <summary>
        /// Cancellation is cooperative: cancelling this source only stops the action if the action
        /// observes CancelToken.
        /// </summary>
        private CancellationTokenSource cancellationSource = new CancellationTokenSource();
        private Task _actionTask;
        private ProgressBar progressBar1;

        public SynchronizationContext SyncContext { get; private set; }
        public CancellationToken CancelToken { get { return this.cancellationSource.Token; } }
        public IProgress<string> MainProgress { get; private set; }
        public IProgress<string> SubProgress { get; private set; }

        private WaitDialogV3(Action<WaitDialogV3> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            InitializeComponent();
            labelMainProgress.Text = "";
            labelSubProgress.Text = "";
            _action = action;
            // Captured on the thread that constructs the dialog, for the action to post work back
            // to that thread.
            SyncContext = SynchronizationContext.Current;

            MainProgress = new CustomProgress(this.labelMainProgress);
            SubProgress = new CustomProgress(this.labelSubProgress);
        }

        public static void RunCancellableAction(IWin32Window owner, Action<WaitDialogV3> action)
        {
            using (var dialog = new WaitDialogV3(action))
            {
                dialog.ShowDialog(owner);
                // Blocks until the task ends, then rethrows any exception the action threw
                // directly, not wrapped in an AggregateException.
                dialog._actionTask.GetAwaiter().GetResult();
            }
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                        components.Dispose();
                    components = null;
                }
                catch (System.InvalidOperationException)
                {
                    DalsaVio._Utils.Logger.Instance.OutputDebug("Operation completed too fast, some components couldn't be created ...");
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelMainProgress = new System.Windows.Forms.Label();
            this.labelSubProgress = new System.Windows.Forms.Label();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(20, 25);
            this.progressBar1.MarqueeAnimationSpeed = 2;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(373, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 6;
            this.progressBar1.Value = 50;
            // 
            // labelMainProgress
            // 
            this.labelMainProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMainProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelMainProgress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelMainProgress.Location = new System.Drawing.Point(17, 56);
            this.labelMainProgress.Name = "labelMainProgress";
            this.labelMainProgress.Size = new System.Drawing.Size(376, 15);
            this.labelMainProgress.TabIndex = 1;
            this.labelMainProgress.Text = "main label";
            // 
            // labelSubProgress
            // 
            this.labelSubProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSubProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelSubProgress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubProgress.Location = new System.Drawing.Point(17, 75);
            this.labelSubProgress.Name = "labelSubProgress";
            this.labelSubProgress.Size = new System.Drawing.Size(376, 15);
            this.labelSubProgress.TabIndex = 1;
            this.labelSubProgress.Text = "sub label";
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); 

            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(303, 93);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonExCancel.TabIndex = 0;
            this.buttonExCancel.Text = "Cancel";
            this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
            // 
            // WaitDialogV3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(413, 137);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelMainProgress);
            this.Controls.Add(this.labelSubProgress);
            this.Controls.Add(this.buttonExCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitDialogV3";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.WaitDialogV3_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonExCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult to None overrides the button's Cancel result, so the form stays
            // open until the action returns and closes it.
            cancellationSource.Cancel();
            buttonExCancel.Enabled = false;
            this.DialogResult = DialogResult.None;
        }

        private void WaitDialogV3_Load(object sender, EventArgs e)
        {
            _actionTask = Task.Run(() =>
            {
                try
                {
                    // Runs off the UI thread, so the action must update controls only through the
                    // progress reporters or SyncContext.
                    _action?.Invoke(this);
                }
                finally
                {
                    // In finally so the dialog closes even when the action throws; otherwise
                    // ShowDialog would never return.
                    Invoke(new Action(this.Close));
                }
            });
        }
        private class CustomProgress : IProgress<string>
        {
            private Control _displayControl;
            public CustomProgress(Control displayControl)
            {
                if (displayControl == null)
                {
                    throw new ArgumentNullException("displayControl");
                }
                _displayControl = displayControl;
            }

            public void Report(string value)
            {
                // Invoke runs the update on the label's UI thread and blocks the reporting thread
                // until the text is set.
                _displayControl.Invoke(new ThreadStart(() => _displayControl.Text = value));
            }
        }
    }

}
