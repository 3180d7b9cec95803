using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Modal box shown while a worker thread talks to the server; it closes itself once the thread
    /// has ended.
    /// </summary>
    public class WaitingSqlServerResponse : Form
    {
        private readonly Thread _thread;
        private readonly Label _label;
        private readonly System.Windows.Forms.Timer _timer;

        public WaitingSqlServerResponse(Thread thread)
            : this(thread, Messages.GetString("Waiting for the SQL Server response...", true))
        {
        }

        public WaitingSqlServerResponse(Thread thread, string text)
        {
            this._thread = thread;
            this._label = new Label { Dock = DockStyle.Fill, Text = text, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(12, 0, 12, 0) };
            // Polled every 100 ms on the UI thread, so the form never blocks waiting for the
            // worker.
            this._timer = new System.Windows.Forms.Timer { Interval = 100 };
            this._timer.Tick += delegate
            {
                // A null thread closes the box at the first tick.
                if (this._thread == null || !this._thread.IsAlive)
                {
                    this._timer.Stop();
                    this.Close();
                }
            };
            this.Controls.Add(this._label);
            this.ClientSize = new Size(320, 70);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user cannot close it; only the end of the thread does.
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Messages.GetString("Please wait...", true);
        }

        public ContentAlignment LabelAlignment
        {
            get { return this._label.TextAlign; }
            set { this._label.TextAlign = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting the timer here means Close only comes after the box is shown, even if the
            // thread has already ended.
            this._timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is disposed with the form.
                this._timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
