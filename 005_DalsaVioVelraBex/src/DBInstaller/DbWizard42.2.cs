/*
 * Runs the database update on a background thread and shows its progress on a wizard page.
 * ShowForm builds a ThreadWithCallbackUpdate from two progress callbacks and this page, then
 * starts it on a low-priority background thread. The callbacks move the bar and relabel the page,
 * and the finished call hands control back to the base form. ComputeAction lets the wizard move
 * forward only after the worker reports Done. Hiding the page or closing the parent window stops a
 * worker that is still running.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.Threading;

namespace DalsaVio.VelraBex.DbInstaller
{
	public class DbWizard42 : BaseForm
	{				
		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the worker's status and UserStop flag; it is null until ShowForm first runs, and
		/// ComputeAction treats null as not ready.
		/// </summary>
		private ThreadWithCallbackUpdate threadCallback;
		private System.Windows.Forms.TextBox textBoxLogs;
		private Thread _thrd = null;
		/// <summary>
		/// HideForm sets this from the button that left the page; after completion it makes
		/// ComputeAction step back instead of auto-advancing.
		/// </summary>
		private bool backclick = false;
		
		public DbWizard42(WizardForm p, string label) : base(p, label)
		{						
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.DalsavioLoadComponent();
			this.progressBar.BringToFront ();
			// Closing the whole wizard then also stops a running worker.
			p.Closing += new System.ComponentModel.CancelEventHandler(parent_Closing);
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.descLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.textBoxLogs = new System.Windows.Forms.TextBox();

			this.SuspendLayout();
			// 
			// descLabel
			// 
			this.descLabel.AutoSize = true;
			this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.descLabel.Location = new System.Drawing.Point(20, 77);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(129, 13);
			this.descLabel.TabIndex = 21;
			this.descLabel.Text = "Connecting to database...";
			// 
			// progressBar
			// 
			this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.progressBar.Location = new System.Drawing.Point(20, 101);
			this.progressBar.Maximum = 12;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(424, 24);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 20;

			//TextBoxLogs
			this.textBoxLogs.Anchor = 
				((System.Windows.Forms.AnchorStyles)
				((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxLogs.Location = new System.Drawing.Point(20, 131);
			this.textBoxLogs.Multiline = true;
			this.textBoxLogs.ReadOnly = true;
			this.textBoxLogs.Name = "textBoxLogs";
			this.textBoxLogs.Size = new System.Drawing.Size(424, 142);
			this.textBoxLogs.TabIndex = 22;
			this.textBoxLogs.ScrollBars = ScrollBars.Both;
			this.textBoxLogs.WordWrap = false;

			// 
			// DbWizard42
			// 
			this.Controls.Add (this.label2);
			this.Controls.Add (this.textBoxLogs);
			this.Controls.Add (this.descLabel);
			this.Controls.Add (this.progressBar);
			this.Name = "DbWizard42";
			this.Size = new System.Drawing.Size(464, 293);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		/// <summary>
		/// Lets the worker replace the designer default of 12 steps with its own step count.
		/// </summary>
		public void ProgressMaxCallback( int max ) 
		{
			this.progressBar.Maximum = max;
		}
		
		private void DalsavioLoadComponent()
		{
			this.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_install24__");
			this.label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_install24_info__");
			this.descLabel.Text = DalsaVio._Localization.Messages.GetString ("Connecting to database server...");
		}

		/// <summary>
		/// The bar steps on every call; a reset zeroes it after that step. The finished call
		/// replaces the page text with the final message, hides the bar and status label, and asks
		/// the base form to update its state.
		/// </summary>
		public void ProgressBarCallBack( string str, bool reset, bool finished ) {
			if (finished) {
				this.label2.Text = str;
				this.descLabel.Visible = false;
				this.progressBar.Visible = false;
				base._UpdateFormState.Invoke (this, null);
			} else {
				this.label2.Text = DalsaVio._Localization.Messages.GetString ("__dbinstall__g_label_install24_info__");
				this.descLabel.Text = str;
            }
			this.progressBar.PerformStep ();
			
			if( reset )
				this.progressBar.Value = 0;
		}

		private void parent_Closing (object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_thrd != null && _thrd.IsAlive) {
				using (WaitingSqlServerResponse dlg = new WaitingSqlServerResponse(_thrd)) {
					// The worker is asked to stop through UserStop, and the wait dialog gets the
					// thread. The field is cleared afterwards, so a second call does nothing.
					threadCallback.UserStop = true;

					dlg.ShowDialog (this);
					_thrd = null;
				}
			}
		}

		public void textBoxLogsAdd(string log)
		{
			// Rebuilds the whole Text on each call, adding one CRLF-terminated line.
			this.textBoxLogs.Text += log + "\r\n";
		}

		protected override eWizardAction ComputeAction (object sender, WizardFormArgs args)
		{
			if (this.threadCallback == null)
				return eWizardAction.PreviousStep;

			// Example: Done with Back pressed gives PreviousStep, Done with Next gives
			// AutoNextStep, and any other state gives PreviousStep.
			if (this.threadCallback.status == eWizardState.Done) {
				this.progressBar.Value = 0;
				if (this.backclick)
					return eWizardAction.PreviousStep;
				else
					return eWizardAction.AutoNextStep;
			} 
			return eWizardAction.PreviousStep;
		}

		protected override void ShowForm (object sender, WizardFormArgs args)
		{
			this.descLabel.Text = DalsaVio._Localization.Messages.GetString ("Connecting to database...");
			this.descLabel.Visible = true;
			this.progressBar.Visible = true;

			// The log box is shown only when the key-change operation was chosen.
			this.textBoxLogs.Visible = DbWizardData.Instance.DoChangekey;

			this.threadCallback = new ThreadWithCallbackUpdate(
			                                                   new ProgressCallback(this.ProgressMaxCallback), 
			                                                   new ThreadCallback(this.ProgressBarCallBack), 
			                                                   this, SrKeyDatabase.instance);

			// Each show makes a new worker and thread, so revisiting the page runs the update
			// again.
			this._thrd = new Thread(new ThreadStart(threadCallback.ThreadProc));
			_thrd.Priority = ThreadPriority.Lowest;
			_thrd.IsBackground = true;
			_thrd.Name = "DB Installer update v2";
			_thrd.Start();
		}

		protected override void HideForm(object sender, WizardFormArgs args)
		{
			this.backclick = !args.IsNextButton;
			parent_Closing (null, null);
		}
	}
}
