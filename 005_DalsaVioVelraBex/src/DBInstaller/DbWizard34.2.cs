using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using DalsaVio._Controls;

namespace DalsaVio.VelraBex.DbInstaller
{
	/// <summary>
	///	UI Wizard for DB Installation.
	/// </summary>
	public class DbWizard34 : BaseForm
	{
		private Label descLabel;
		private ProgressBar progressBar;
		private System.ComponentModel.IContainer components;

		private ThreadWithCallbackBackupAlert threadCallback;
		private Thread _thrd;
		private bool backclick;

		/// <summary>
		///	Constructor. Init all local stuff.
		/// </summary>
		public DbWizard34(WizardForm p, string label)
			: base(p, label)
		{
			this.InitializeComponent();
			this.DalsavioLoadComponent();

			// Hooks the parent wizard's closing, so closing the whole window also stops the
			// update.
			p.Closing += new System.ComponentModel.CancelEventHandler(this.DbWizard34_Closing);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null)) { this.components.Dispose(); }
			base.Dispose(disposing);
		}

		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.descLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();

			this.label2.Name = "label2";
			this.label2.Text = "Proceding to update...";

			// 
			// descLabel
			// 
			this.descLabel.AutoSize = true;
			this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.descLabel.Location = new System.Drawing.Point(20, 122);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(133, 16);
			this.descLabel.TabIndex = 21;
			this.descLabel.Text = "Connecting to database...";

			// 
			// progressBar
			// 
			this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.progressBar.Location = new System.Drawing.Point(20, 146);
			this.progressBar.Maximum = 12;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(424, 24);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 20;

			// 
			// DbWizard34Form
			// 
			this.ClientSize = new System.Drawing.Size(464, 293);
			this.Controls.Add(this.descLabel);
			this.Controls.Add(this.progressBar);
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "DbWizard34";
			this.Text = "Maintenance";
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.progressBar, 0);
			this.Controls.SetChildIndex(this.descLabel, 0);
			this.ResumeLayout(false);
		}

		/// <summary>
		///	Change items text.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// Change items text
			this.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_install24__");
			this.label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_install24_info__");
			this.descLabel.Text = DalsaVio._Localization.Messages.GetString("Connecting to database server...");
		}

		/// <summary>
		///	Callback for total steps
		/// </summary>
		public void ProgressMaxCallback(int max)
		{
			this.progressBar.Maximum = max;
		}

		/// <summary>
		///	Callback for current process progress. Use to report progress to progressBar.
		/// </summary>
		public void ProgressBarCallBack(string str, bool reset, bool finished)
		{
			if (finished) {
				this.label2.Text = str;
				this.descLabel.Visible = false;
				this.progressBar.Visible = false;
				// The wizard state is refreshed only once the update reports that it has finished.
				base._UpdateFormState(this, null);
			}
			else {
				this.label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_install24_info__");
				this.descLabel.Text = str;
			}
			this.progressBar.PerformStep();

			// The reset comes after PerformStep, so the bar ends at zero rather than one step in.
			if (reset) { this.progressBar.Value = 0; }
		}

		/// <summary>
		///	Handler for Form's closing action
		/// </summary>
		private void DbWizard34_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// There is nothing to stop or wait for if the update never started or has already
			// ended.
			if (null == this._thrd || false == this._thrd.IsAlive) { return; }

			using (WaitingSqlServerResponse dialog = new WaitingSqlServerResponse(this._thrd))
			{
				// The stop request is set before the dialog opens, so the worker can see it while
				// the dialog waits on that thread.
				this.threadCallback.UserStop = true;
				dialog.ShowDialog(this);
				// Clearing the thread lets a later close or hide return at once instead of waiting
				// again.
				this._thrd = null;
			}
		}

		/// <summary>
		///	Override the parent for adding extra clean
		/// </summary>
		protected override DalsaVio._Controls.eWizardAction ComputeAction(Object sender, WizardFormArgs args)
		{
			// Before ShowForm has started an update, the wizard stays idle.
			if (null == this.threadCallback) { return DalsaVio._Controls.eWizardAction.SHEACTION_IDLE; }

			if (this.threadCallback.status == DalsaVio._Controls.eWizardState.WIZARD_SUCCESS)
			{
				this.progressBar.Value = 0;
				// backclick is set in HideForm; after a Back click, a successful update does not
				// finish the wizard.
				if (this.backclick) { return eWizardAction.SHEACTION_IDLE; }
				return DalsaVio._Controls.eWizardAction.SHEACTION_FINISH;
			}

			// Can't go next as update process hasn't finish
			return DalsaVio._Controls.eWizardAction.SHEACTION_IDLE;
		}

		/// <summary>
		///	Override the parent for adding extra init
		/// </summary>
		protected override void ShowForm(Object sender, WizardFormArgs args)
		{
			this.backclick = false;
			this.descLabel.Text = DalsaVio._Localization.Messages.GetString("Connecting to database...");

			this.descLabel.Visible = true;
			this.progressBar.Visible = true;

			// Initialize Threaded process.
			this.threadCallback = new ThreadWithCallbackBackupAlert(
				new ProgressCallback(this.ProgressMaxCallback),
				new ThreadCallback(this.ProgressBarCallBack), this);
			this._thrd = new Thread(this.threadCallback.ThreadProc);
			this._thrd.Priority = ThreadPriority.Lowest;
			// A background thread does not keep the process alive after the window closes.
			this._thrd.IsBackground = true;	// kill thread with window
			this._thrd.Name = "DB Installer";
			this._thrd.Start();
		}

		/// <summary>
		///	Override the parent for adding extra clean
		/// </summary>
		protected override void HideForm(Object sender, WizardFormArgs args)
		{
			this.backclick = ! args.IsNextButton;
			// Reuses the closing handler to stop a running update when leaving the step; the
			// handler never reads its arguments, so nulls are acceptable.
			this.DbWizard34_Closing(null, null);
		}
	}
}
