/*
 * A modal progress dialog runs an INepAction on a worker thread and shows its percentage and an
 * estimated time remaining in the title bar. Load subscribes to the action's events and paints a
 * zero step. Shown starts the worker once, guarded by _syncRoot. The worker calls Start and then
 * sets DialogResult on the UI thread, which closes the form. Progress callbacks are marshalled
 * onto the UI thread, where timed samples feed the estimate. Closing is refused until
 * actionTerminated is set, either by OnActionFinished or by a failed Start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using System.Threading;
using System.Linq;
using System.Globalization;

namespace NepRecovery
{
    internal partial class PerformActionForm : SkyForm
    {
        // Private members.
        private readonly object _syncRoot = new object();
        private NepRecoveryFile m_recoveryFile;
        private Thread m_thread = null;
        /// <summary>
        /// FormClosing checks this flag, so it must be true before DialogResult is set or the
        /// dialog stays open.
        /// </summary>
        private bool actionTerminated = false;
        internal struct PairTimePertenthousand
        {
            public DateTime timestamp;
            public int perTenThousand;

            public PairTimePertenthousand(int perTenThousand)
            {
                this.timestamp = DateTime.Now;
                this.perTenThousand = perTenThousand;
            }
        };
        /// <summary>
        /// Timed progress samples. After each estimate they are trimmed to the last three seconds,
        /// and the rate is measured over the samples that remain.
        /// </summary>
        private List<PairTimePertenthousand> times;
        /// <summary>
        /// Remaining-time estimates in milliseconds. They are averaged once there are five, and the
        /// oldest is dropped once there are more than ten.
        /// </summary>
        private List<double> estimations;

        // OVERLOADS.
        public PerformActionForm(NepRecoveryFile recoveryFile, INepAction action)
        {
            NepAction = action;

            m_recoveryFile = recoveryFile;
            InitializeComponent();

            progressBar.Value = 0;
            progressBar.Minimum = 0;
            // A maximum of 10000 matches the per-ten-thousand unit, so progress values go straight
            // into Value.
            progressBar.Maximum = 10000;

            this.times = new List<PairTimePertenthousand>();
            this.estimations = new List<double>();
        }

        // Accessors.
        internal INepAction NepAction { get; private set; }

        // Methods.

        private void PerformActionForm_Load(object sender, EventArgs e)
        {
            actionTerminated = false;
            NepAction.OnActionFinished += delegate { actionTerminated = true; };
            NepAction.OnActionStepPerformed += new OnActionStepPerformedHandler(NepAction_OnActionStepPerformed);
            // Seeds the first sample at zero progress and shows the computing message before any
            // real step arrives.
            NepAction_OnActionStepPerformed(0);
        }

        private void NepAction_OnActionStepPerformed(int perTenThousant)
        {
            // If need to dealing with threading specifics.
            if (progressBar.InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has applied the update.
                Invoke(new ThreadStart(delegate
                {
                    NepAction_OnActionStepPerformed(perTenThousant);
                }));

                return;
            }

            string strETA = string.Empty;

            this.times.Add(new PairTimePertenthousand(perTenThousant));

            double period = (this.times[this.times.Count - 1].timestamp - this.times[0].timestamp).TotalMilliseconds;
            // make an estimation every 5 seconds
            if (period >= 5000.0)
            {
                double computedETA;
                int step;

                step = this.times[this.times.Count - 1].perTenThousand - this.times[0].perTenThousand;
                // When progress has not advanced, no estimate is made and no samples are dropped,
                // so the window widens until progress moves.
                if (step > 0)
                {
                    // For example, a rise of 500 over 5000 ms at progress 2000 gives (10000 -
                    // 2000) * 5000 / 500 = 80000 ms.
                    computedETA = (10000 - perTenThousant) * period / step;
                    if (!double.IsInfinity(computedETA))
                    {
                        this.estimations.Add(computedETA);
                    }

                    PairTimePertenthousand last = this.times[this.times.Count - 1];
                    DateTime minTimeToKeep = last.timestamp.AddMilliseconds(-3000.0);
                    // The newest sample is always later than three seconds before itself, so this
                    // index is never negative and at least that sample is kept.
                    int firstMinTime = this.times.FindIndex(item => item.timestamp > minTimeToKeep);

                    this.times.RemoveRange(0, firstMinTime);
                }
            }

            if (this.estimations.Count >= 5)
            {
                if (this.estimations.Count > 10)
                {
                    this.estimations.RemoveAt(0);
                }
                TimeSpan etaTS = TimeSpan.FromMilliseconds(estimations.Average());

                if (etaTS.TotalDays >= 1.0)
                {
                    strETA = Messages.FormatString("__g_nep_more_than_24h__");
                }
                else if (etaTS.TotalSeconds < 5.0)
                {
                    strETA = Messages.FormatString("__g_nep_less_than_5s__");
                }
                else
                {
                    // The hh format shows only the hours part and ignores days, which is why spans
                    // of a day or more are handled above.
                    strETA = etaTS.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
                }
            }
            else
            {
                strETA = Messages.FormatString("__g_nep_computing_eta__");
            }

            progressBar.Value = perTenThousant;
            // ActionType serves as the format key, with progress as a percentage (2500 becomes 25)
            // and the ETA text.
            Text = Messages.FormatString(NepAction.ActionType, Convert.ToDouble(perTenThousant) / 100, strETA);
        }

        private void PerformActionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Preventing from closing the progress bar while we are performing the action.
            if (!actionTerminated)
            {
                e.Cancel = true;
            }
        }

        private void RecoveryThread()
        {
            DialogResult result = DialogResult.OK;

            // Start runs synchronously on this worker thread. On success, OnActionFinished has
            // already set actionTerminated before Start returns.
            if (!this.NepAction.Start(m_recoveryFile))
            {
                actionTerminated = true;
                result = DialogResult.Abort;
            }

            lock (_syncRoot)
            {
                // Cleared under the same lock Shown checks, so a later Shown would start a new
                // run.
                m_thread = null;
            }

            // Setting DialogResult on a modal form closes it, and this must happen on the UI
            // thread.
            Invoke(new ThreadStart(delegate { this.DialogResult = result; }));
        }

        private void PerformActionForm_Shown(object sender, EventArgs e)
        {
            lock (_syncRoot)
            {
                if (m_thread == null)
                {
                    m_thread = new Thread(RecoveryThread);
                    m_thread.Start();
                }
            }
        }

        // Used to clean resources.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
