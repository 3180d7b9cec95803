/*
 * Runs the selected database removals on a background thread while this wizard page shows
 * progress. ShowForm builds a ThreadWithCallbackUninstall bound to this page and starts its
 * ThreadProc. The worker logs in, then handles the main, alert and key databases in that order;
 * each step checks the server's database list and runs a drop script embedded in the assembly.
 * Progress returns to the UI thread through Invoke and BeginInvoke on this page, landing in
 * ProgressMaxCallback and ProgressBarCallBack. ComputeAction polls the worker's public status and
 * offers Finish only once it reads Finished; leaving the page or closing the wizard waits on a
 * live worker through a modal dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Reflection;
using System.Data.SqlClient;
using DalsaVio._Localization;
using System.IO;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Wizard page running the uninstallation and showing its progress
	/// </summary>
	public class DbWizard14 : BaseForm
	{
		public DbWizard14( WizardForm p, string label )
			: base( p, label )
		{
			InitializeComponent();
			this.DalsavioLoadComponent();
			// Subscribing to the parent's Closing makes a close of the whole wizard wait for a
			// running worker, not only a page change.
			p.Closing += new System.ComponentModel.CancelEventHandler(parent_Closing);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.IContainer components;

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.descLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			this.label2.Name = "label2";
			this.label2.Text = "Please wait while the selected elements are being uninstalled.";
			// 
			// descLabel
			// 
			this.descLabel.AutoSize = true;
			this.descLabel.Location = new System.Drawing.Point(20, 122);
			this.descLabel.Name = "descLabel";
			this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.descLabel.Size = new System.Drawing.Size(133, 16);
			this.descLabel.TabIndex = 19;
			this.descLabel.Text = "Initializing uninstallation...";
			// 
			// progressBar
			// 
			this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.progressBar.Location = new System.Drawing.Point(20, 146);
			this.progressBar.Maximum = 12;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(424, 24);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 18;
			// 
			// DbWizard14
			// 
			this.ClientSize = new System.Drawing.Size(464, 293);
			this.Controls.Add(this.descLabel);
			this.Controls.Add(this.progressBar);
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "DbWizard14";
			this.Text = "Uninstallation";
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.progressBar, 0);
			this.Controls.SetChildIndex(this.descLabel, 0);
			this.ResumeLayout(false);
		}
		#endregion
		#region Méthodes

		/// <summary>
		/// Stays null until ShowForm runs; ComputeAction treats null as not ready.
		/// </summary>
		ThreadWithCallbackUninstall threadCallback = null;

		/// <summary>
		/// initialize component with the good current language
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.Text = Messages.GetString("__dbinstall__g_label_wizard14__");
			this.label2.Text = Messages.GetString("__dbinstall__g_label_wizard14_info__");
			this.descLabel.Text = Messages.GetString("Connecting to database server...");
		}

		public void ProgressMaxCallback(int max)
		{
			// Called synchronously by the worker before any step is reported, so the designer
			// value of 12 is replaced by the real budget, e.g. 7 when all three databases are
			// selected.
			this.progressBar.Maximum = max;
		}

		public void ProgressBarCallBack(string str, bool reset, bool final)
		{
			descLabel.Text = str;
			// Every report advances one step, the final one included; the worker budgets two per
			// selected database plus one.
			progressBar.PerformStep();
			if (final)
			{
				label2.Text = str;
				descLabel.Visible = false;
				progressBar.Visible = false;
				this._UpdateFormState(this, null);
			}
			else
			{
				label2.Text = Messages.GetString("__dbinstall__g_label_wizard14_info__");
				descLabel.Text = str;
			}
			if (reset)
			{
				// Reset is applied after the step, so an error report leaves the bar at zero.
				progressBar.Value = 0;
			}
		}

		Thread _thrd;

		/// <summary>
		/// Also called from HideForm with null arguments, so it must not read sender or e. A
		/// still-running worker gets a modal WaitingSqlServerResponse dialog given that thread, and
		/// _thrd is cleared afterwards so a later call does nothing.
		/// </summary>
		private void parent_Closing (object sender, System.ComponentModel.CancelEventArgs e)
	    {
				if (_thrd != null && _thrd.IsAlive)
				{
					using (WaitingSqlServerResponse msg = new WaitingSqlServerResponse(_thrd))
					{
						msg.ShowDialog(this);
						_thrd = null;
					}
				}
		}
		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			if( threadCallback == null )
				return eWizardAction.None;

			if (threadCallback.status == eWizardState.Finished)
			{
				progressBar.Value = 0;
				// After a Back click a finished page does not offer Finish.
				if (backclick)
					return eWizardAction.None;
				return eWizardAction.Finish;
			}
			else
			{
				// Error paths leave status at Working, so a failed run never yields Finish.
				return eWizardAction.None;
			}
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			descLabel.Text = Messages.GetString("Connecting to database...");
			descLabel.Visible = true;
			progressBar.Visible = true;
			threadCallback = new ThreadWithCallbackUninstall(new ProgressCallback (this.ProgressMaxCallback), new ThreadCallback(this.ProgressBarCallBack), this);
			Thread thrd = new Thread(new ThreadStart(threadCallback.ThreadProc));
			// Lowest priority, and marked background below so it does not keep the process alive
			// once the foreground threads end.
			thrd.Priority = ThreadPriority.Lowest;
			thrd.IsBackground = true;
			thrd.Name = "DB Installer";
			// Kept so parent_Closing can tell whether the worker is still running.
			_thrd = thrd;
			thrd.Start();
		}
		
		protected override void HideForm(object sender, WizardFormArgs args)
		{
			// Recorded before waiting so ComputeAction can refuse Finish after Back.
			backclick = !(args.IsNextButton);
			parent_Closing(null, null);
		}
		

        #endregion

		bool backclick;
	}



	#region ThreadWithCallback
	/// <summary>
	/// Runs the uninstallation on a worker thread and reports progress to the wizard page.
	/// </summary>
	internal class ThreadWithCallbackUninstall
	{
		// My constructor
		public ThreadWithCallbackUninstall(ProgressCallback progcall, ThreadCallback callback, DbWizard14 panel)
		{
			_callback = callback;
			_progCall = progcall;
			panel_ = panel;
		}
		
		// The thread procedure logs in and removes the selected databases.
		public void ThreadProc()
		{
			DalsaVio._Utils.DatabaseManager DbManager = new DatabaseManager();
            // One unit for connecting plus two per selected database; all three selected gives 1 +
            // 2 + 2 + 2 = 7.
            int maxProgress = 1; // connect

            if (DbWizardData.Instance.DoConfiguration)
				maxProgress += 2;
			if (DbWizardData.Instance.DoAlert)
				maxProgress += 2;
			if (DbWizardData.Instance.DoDbKey)
				maxProgress += 2;
			
			// Sent with a blocking Invoke so the bar's Maximum is set before the first step
			// arrives.
			this.CallMaxCallback(maxProgress);

			if (!DbManager.Login(DatabaseClientType.ntuser,
								 !DbWizardData.Instance.DbUseSqlAccount,
								 DbWizardData.Instance.Path, 
								 DbWizardData.Instance.DbLogin, 
								 DbWizardData.Instance.DbPassword, null, DbWizardData.Instance.DbId))
							 
			{
				// error_, Working status and the final error report are set only after the box
				// returns OK, and the method then returns before Logout.
				if (MessageBoxes.ShowErrorOK(panel_, "Login information provided to access database is wrong. Please check you entered them correctly") == DialogResult.OK)
				{
					error_ = true;
                    status = eWizardState.Working;

					CallCallback(Messages.GetString("Incorrect database login information."), true, true);
					return;
				}
			}

			// Order is main, alert, key; an error_ set by any step skips every later one.
			if (error_ == false && DbWizardData.Instance.DoConfiguration == true)
				DoConfiguration(DbManager);

			if (error_ == false && DbWizardData.Instance.DoAlert == true)
				DoAlert(DbManager);

			if (error_ == false && DbWizardData.Instance.DoDbKey == true)
				DoDatabaseKey(DbManager);

			if (error_ == false)
			{
				status = eWizardState.Finished;
				CallCallback(Messages.GetString("Finished."), false, true);
			}
			// Reached after success or any step error; only the failed-login return skips it.
			DbManager.Logout(DbWizardData.Instance.DbId);
		}


		/// <summary>
		/// Shows the file error box and, once it returns OK, marks the run failed with status
		/// Working and a final reset report.
		/// </summary>
		private void Error_OnInstall( DatabaseManager db, skyDatabase conf, string filename )
		{
			if (MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename)) == DialogResult.OK)
			{
				status = eWizardState.Working;
				CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
				error_ = true;
			}
		}

		// ExecuteFile
		// --------------------------------------------
		private void ExecuteFile( DatabaseManager db, string stepName, string filename, bool tsql )
		{
			if (!error_)
			{
				CallCallback(stepName, false, false);

				// Resource names are this fixed namespace prefix plus the file name; a name not
				// embedded yields a null stream and is handled like a failed script.
				string name = string.Format("DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", filename);

				using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream (name))
				{
					if (stream == null || 
						db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, tsql) == false)
					{
						if (MessageBoxes.ShowErrorOK(panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename)) == DialogResult.OK)
						{
							status = eWizardState.Working;
							CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
							error_ = true;
						}
					}
				}
			}
		}

		private void ExecuteFile( DatabaseManager db, string stepName, skyDatabase conf, string filename, bool tsql )
		{
			if (!error_)
			{
				CallCallback(stepName, false, false);

				// Here the resource prefix comes from the skyDatabase's FilesPath.
				string name = string.Format("{0}.{1}", conf.FilesPath, filename);

				using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream (name))
				{
					if (stream == null || 
						db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, tsql) == false)
						Error_OnInstall(db, conf, filename);
				}
			}
		}

		private void CheckPreviousInstallation( DatabaseManager DbManager,  skyDatabase conf )
		{
			CallCallback(Messages.GetString("Checking previous installation..."), false, false);

			// is the database exists, so where use drop file
			string query = "SELECT * FROM master.dbo.sysdatabases WHERE name = '" + (conf.Name ?? string.Empty).Replace("'", "''") + "'";
			// The query above doubles single quotes in the name and treats a null Name as empty.
			// An absent database is not an error here: no drop runs and the step costs one report.
			SqlDataReader reader = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect( query ) as SqlDataReader;
			if (reader != null)
			{
				if (reader.HasRows)
				{
					reader.Close();
                    // The reader is closed before ExecuteFile runs the drop script.
                    ExecuteFile(DbManager, Messages.GetString(conf.MsgUninstall), conf, conf.DropFile, false );
                }
				else
				{
					reader.Close();
				}
			}
		}

		private void DoDatabaseKey(DatabaseManager DbManager)
		{
			CheckPreviousInstallation(DbManager, SrKeyDatabase.instance);
		}

		private void DoConfiguration(DatabaseManager DbManager)
		{
			//
			// The main database is checked to see if it is installed
			//
			this.CallCallback(Messages.GetString("Checking main database previous installation..."), false, false);
			SqlDataReader reader = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex3'") as SqlDataReader;
			// Unlike the key database, a missing main database or a null reader is an error that
			// stops all remaining steps.
			if(reader == null || !reader.HasRows)
			{
				error_ = true;
				status = eWizardState.Working;
				MessageBoxes.ShowWarningOK(panel_, "__dbinstaller__no_main_database__");
				this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);

				return;
			}
			else
			{
				reader.Close();
			}

			//
			// main database can be uninstalled
			//
			this.ExecuteFile(DbManager, Messages.GetString("Uninstalling main database..."), "0dropDB2.sql", false);
		}

		private void DoAlert(DatabaseManager DbManager)
		{
			//
			// The alert database is checked to see if it is installed
			//
			this.CallCallback(Messages.GetString("Checking alert database previous installation..."), false, false);
			// Same check as the main database, for the database named velrabex.
			SqlDataReader reader = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect("SELECT * FROM master.dbo.sysdatabases WHERE name = 'velrabex'") as SqlDataReader;
			if(reader == null || !reader.HasRows)
			{
				error_ = true;
				status = eWizardState.Working;
				
				MessageBoxes.ShowWarningOK(panel_, "__dbinstaller__no_alert_database__");

				this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);

				return;
			}
			else
			{
				reader.Close();
			}

			//
			// alert database is to be uninstalled
			//
			this.ExecuteFile(DbManager, Messages.GetString("Uninstalling alert database..."), "0dropDB.sql", false);
		}

		private void CallMaxCallback(int maxProgress)
		{
			// Skipped if the page's window handle does not exist yet; Invoke blocks the worker
			// until the UI thread has run the callback.
			if (_progCall != null && panel_.IsHandleCreated)
			{
				panel_.Invoke(_progCall, new object[] { (int)maxProgress });
			}
		}

		private void CallCallback(string str, bool reset, bool final)
		{
			if (_callback != null && panel_.IsHandleCreated)
			{
				// BeginInvoke queues the report without waiting, so the worker continues while the
				// UI processes reports in order.
				panel_.BeginInvoke(_callback, new object[] { str, reset, final });
			}
		}

		ThreadCallback _callback;
		ProgressCallback _progCall;
		DbWizard14 panel_;

		/// <summary>
		/// Once true, every later ExecuteFile call and remaining database step is skipped.
		/// </summary>
		bool error_ = false;
		/// <summary>
		/// Written by the worker and read by ComputeAction on the UI thread; only the success path
		/// sets Finished.
		/// </summary>
		public eWizardState status = eWizardState.Working;
	}
	#endregion
}
