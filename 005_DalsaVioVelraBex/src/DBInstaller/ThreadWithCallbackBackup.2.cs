/*
 * Runs the database backup, restore or version update step of the install wizard on a worker
 * thread, and reports progress to the wizard panel through two callbacks. ThreadProc logs in and
 * then either upgrades the VELRABEX2 database or backs it up or restores it. The upgrade runs
 * embedded scripts in a loop, one for each stored version, and then reloads the log filter
 * messages. Every step goes through ExecuteFile, which runs an embedded MSSQL script. The steps
 * share the error_ flag: once a step sets it, each later step returns without doing anything.
 */
using System.Windows.Forms;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.IO;

namespace DalsaVio.VelraBex.DbInstaller
{
	internal sealed class ThreadWithCallbackBackup
	{
		/// <summary>
		/// Upper bound sent to the progress callback. It starts at 1, DoUpdate adds 4, and it grows
		/// by 1 for each version script that is found.
		/// </summary>
		private int maxProgress_ = 1;
		private ThreadCallback callback_;
		private ProgressCallback progCall_;
		/// <summary>
		/// Stays Error unless ThreadProc reaches its end with error_ still false, where it becomes
		/// Finish.
		/// </summary>
		public DalsaVio._Controls.eWizardState status = eWizardState.Error;
		private DbWizard24 panel_;
		/// <summary>
		/// This flag stays set once raised. ExecuteFile, BackupRestore, DoUpdateFilters and
		/// ThreadProc check it, so a chain of steps stops after the first failure.
		/// </summary>
		private bool	error_;
		private volatile bool			_userStop;
		/// <summary>
		/// The first version that sk_version_get reports during DoUpdate. ThreadProc compares it
		/// with currentVersion_ to choose the final message.
		/// </summary>
		private string initialVersion_ = string.Empty;
		private string currentVersion_ = string.Empty;

		#region Properties
		internal bool UserStop
		{
			set { this._userStop = value; }
		}
		#endregion // Properties

		public ThreadWithCallbackBackup(ProgressCallback progcall, ThreadCallback callback, DbWizard24 panel)
		{
			this.callback_ = callback;
			this.progCall_ = progcall;
			this.panel_ = panel;
		}

		#region Callback
		/// <summary>
		/// Posts the message to the UI thread with BeginInvoke, so the worker does not wait for it.
		/// The message is dropped when no callback was given or when the panel has no window handle
		/// yet.
		/// </summary>
		private void CallCallback(string str, bool reset, bool final)
		{
			if (this.callback_ != null
				&& this.panel_.IsHandleCreated)
			{
				panel_.BeginInvoke(this.callback_, str, reset, final);
			}
		}
		/// <summary>
		/// Uses the blocking Invoke, so the panel gets the new maximum before the worker starts the
		/// steps that count against it.
		/// </summary>
		private void CallMaxCallback()
		{
			if( this.progCall_ != null
				&& this.panel_.IsHandleCreated )
			{
				this.panel_.Invoke(this.progCall_, maxProgress_);
			}
		}
		#endregion // Callback

		#region Methods
		private void ExecuteFile(DatabaseManager db, string stepName, string filename)
		{
			this.ExecuteFile(db, stepName, filename, true);
		}
		/// <summary>
		/// Checks that the resource exists before running it. A version-specific script that is not
		/// embedded is then skipped without an error box, while ExecuteFile treats a missing
		/// resource as a failure.
		/// </summary>
		private void ExecuteFileOptional(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			string filenameWithPath = string.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL.{0}", filename);
			if (Assembly.GetExecutingAssembly().GetManifestResourceInfo(filenameWithPath) != null)
				this.ExecuteFile(db, stepName, filename, tsql);
		}
		/// <summary>
		/// Reports stepName, then streams the embedded script to the client. If the resource is
		/// missing, success stays true and the error box shows no detail text. If the script fails,
		/// the box shows the client's Error. The abort state is set only when the box returns OK.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			if (this.error_)
				return;

			bool	success = true;
			IDatabaseClient		dbClient = db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
			
			this.CallCallback(stepName, false, false);
			string filenameWithPath = "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL." + filename;
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filenameWithPath))
			{
				if (stream == null
					|| !(success = dbClient.ExecuteScript(stream, tsql)))
				{
					if (InfoMessageBox.ShowMessage(this.panel_, MessageFormType.Error, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename), success == false ? dbClient.Error : string.Empty) == DialogResult.OK)
					{
						this.status = eWizardState.Error;
						this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
						this.error_ = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Reads the server product version and parses the part before the first dot, so
		/// "10.50.1600.1" gives 10. If there is no row or any exception occurs, error_ is set and 0
		/// is returned.
		/// </summary>
		private int GetSQLVersion(DatabaseManager DbManager)
		{
			try
			{
				using (DataSet myDataSet = new DataSet())
				{
					DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect(myDataSet, "SELECT SERVERPROPERTY('productversion')");
					if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
						return int.Parse(myDataSet.Tables[0].Rows[0].ItemArray[0].ToString().Split('.').GetValue(0).ToString());
				}
			}
			catch { }
			this.error_ = true;
			return 0;
		}

		private void BackupRestore(DatabaseManager DbManager)
		{
			int				SQLVersion = 0;
			SQLVersion = GetSQLVersion(DbManager);
			if (this.error_)
				return;
			// Higher majors reuse the version 10 scripts. A server reporting 12 makes the code
			// look for "Maintenance.backup10.sql".
			if (SQLVersion > 10)
				SQLVersion = 10;
			string		backupQuery = string.Empty;
			// Doubles single quotes so the path fits inside the T-SQL string literal: a'b.bak
			// becomes a''b.bak.
			string		backupPath = (DbWizardData.Instance.backupMainPath ?? string.Empty).Replace("'", "''");

			// For a backup, the user scripts run before BACKUP DATABASE. For a restore, connected
			// users are removed first, and the user scripts run only after RESTORE has succeeded.
			if (DbWizardData.Instance.DoBackup)
			{
				this.ExecuteFile(DbManager, Messages.GetString("Creating temporary user database..."), "Maintenance.begin.sql", false);
				this.ExecuteFileOptional(DbManager, Messages.GetString("Backup users..."), "Maintenance.backup" + SQLVersion.ToString(CultureInfo.InvariantCulture) + ".sql", false);
				backupQuery = string.Format(CultureInfo.InvariantCulture, "BACKUP DATABASE velrabex2 TO DISK = '{0}' WITH INIT", backupPath);
				this.CallCallback(Messages.GetString("Backup proceeding..."), false, false);
			}
			else
			{
				backupQuery = string.Format("RESTORE DATABASE velrabex2 FROM DISK = '{0}' WITH REPLACE", backupPath);
				this.ExecuteFile(DbManager, Messages.GetString("Removing connected users..."), "0dropUsers2.sql", false);
				this.CallCallback(Messages.GetString("Proceeding to restore..."), false, false);
			}
			// A failed preparation script has already set error_. Stopping here keeps the BACKUP
			// or RESTORE from running.
			if (this.error_)
				return;
			if( !DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(backupQuery, false) )
			{
				if (InfoMessageBox.ShowMessage(this.panel_, MessageFormType.Error, Messages.GetString("__dbinstall__database_not_present__"), DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].Error) == DialogResult.OK)
				{
					this.status = eWizardState.Error;
					this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
					this.error_ = true;
					return;
				}
			}
			else
			{
				// A restore brings back the users stored in the backup, so they are saved, cleaned
				// and restored again against the current server, and then the database is
				// finalized.
				if (DbWizardData.Instance.DoBackup == false)
				{
					this.ExecuteFile(DbManager, Messages.GetString("Creating temporary user database..."), "Maintenance.begin.sql", false);
					this.ExecuteFileOptional(DbManager, Messages.GetString("Backup users in database..."), "Maintenance.begin.restore" + SQLVersion.ToString(CultureInfo.InvariantCulture) + ".sql", false);
					this.ExecuteFile(DbManager, Messages.GetString("Cleaning users..."), "Maintenance.begin.clean.sql", false);
					this.ExecuteFileOptional(DbManager, Messages.GetString("Restoring users..."), "Maintenance.restore" + SQLVersion.ToString(CultureInfo.InvariantCulture) + ".sql", false);
					this.ExecuteFile(DbManager, Messages.GetString("Finalize database..."), "Maintenance.end.restore.sql", false);
				}
				else
					this.ExecuteFile(DbManager, Messages.GetString("Finalize database..."), "Maintenance.end.backup.sql", false);
			}
		}

		private void UpdateFiltersFor(DatabaseManager dbManager, string table)
		{
			// The AddLogs script and the five language scripts run in a fixed order. Because of
			// error_, a failure in any one of them skips all the rest, including the other tables.
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Adding {0} filters..."), table), string.Format("Filters.{0}.AddLogs.sql", table), false);
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Updating English {0} messages..."), table), string.Format("Filters.{0}.en.Logs.sql", table));
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Updating Frensh {0} messages..."), table), string.Format("Filters.{0}.fr.Logs.sql", table));
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Updating German {0} messages..."), table), string.Format("Filters.{0}.de.Logs.sql", table));
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Updating 'es' {0} messages..."), table), string.Format("Filters.{0}.es.Logs.sql", table));
			this.ExecuteFile(dbManager, string.Format(Messages.GetString("Updating 'pt-BR' {0} messages..."), table), string.Format("Filters.{0}.pt-BR.Logs.sql", table));
		}

		private void DoUpdateFilters(DatabaseManager dbManager)
		{
			if (this.error_)
				return;
			//
			// LOGS 
			//
			this.UpdateFiltersFor(dbManager, "Software");
			this.UpdateFiltersFor(dbManager, "Heimdall");
			this.UpdateFiltersFor(dbManager, "Thor");
			this.UpdateFiltersFor(dbManager, "Devices");
		}
		
		private void DoUpdate(DatabaseManager dbManager)
		{
			int				SQLVersion = 0;
			SQLVersion = GetSQLVersion(dbManager);
			if (this.error_)
				return;
			if (SQLVersion > 10)
				SQLVersion = 10;
			bool		doUpdate = true;
			// Reserves four progress units for the user maintenance scripts that run after the
			// loop.
			this.maxProgress_ += 4; // increment by the number of backup/restore task
			this.CallMaxCallback();

			// Each pass reads the stored version, looks for an embedded "<version>.sql" and runs
			// it. The loop ends when no script matches the reported version or when a script
			// fails. It relies on each script changing the version that sk_version_get returns.
			while (doUpdate)
			{
				// The output parameter holds at most 8 characters, the same as the @version
				// nvarchar(8) of the stored procedure.
				SqlParameter prm = new SqlParameter("@version", SqlDbType.NVarChar, 8);
				doUpdate = false;

				prm.Direction = ParameterDirection.Output;
				if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery("use VELRABEX2", false) == false
					|| dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure("sk_version_get", new SqlParameter[] { prm }) == false)
				{
					if (DialogResult.OK == MessageBoxes.ShowErrorOK(this.panel_, Messages.GetString("__dbinstall__database_not_present__")))
					{
						this.status = eWizardState.Error;
						this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
						this.error_ = true;
					}
				}

				// The version is recorded even when no script exists for it. If no script runs at
				// all, initialVersion_ and currentVersion_ stay equal, which ThreadProc reports as
				// no update needed.
				if (prm.Value != null)
				{
					string currentVersion = (prm.Value as string);
					string filesPath = "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL." + currentVersion + ".sql";

					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filesPath))
					{
						this.currentVersion_ = currentVersion;
							
						if (this.initialVersion_ == string.Empty)
						{
							this.initialVersion_ = currentVersion;
						}
						if (stream != null)
						{
							this.maxProgress_ += 1;
							this.CallMaxCallback();
							this.CallCallback(string.Format(Messages.GetString("Updating database version {0}..."), currentVersion), false, false);

							if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, false) == false)
							{
								if (DialogResult.OK == MessageBoxes.ShowErrorOK(this.panel_, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), currentVersion)))
								{
									this.status = eWizardState.Error;
									this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
									this.error_ = true;
									return;
								}
							}
							else
							{
								doUpdate = true;
							}
							// Runs after each script that was found, whether the script succeeded
							// or failed.
							UpdateVersionCallBack.Update(dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId], currentVersion, true);
						}
					}
				}
			}

			// A zero here means GetSQLVersion failed, and that case has already returned.
			// Otherwise the users are saved, cleaned and restored in the same order used after a
			// restore.
			if (SQLVersion != 0)
			{
				this.ExecuteFile(dbManager, Messages.GetString("Creating temporary user database..."), "Maintenance.begin.sql", false);
				this.ExecuteFileOptional(dbManager, Messages.GetString("Backup users in database..."), "Maintenance.backup" + SQLVersion.ToString(CultureInfo.InvariantCulture) + ".sql", false);
				this.ExecuteFile(dbManager, Messages.GetString("Cleaning users..."), "Maintenance.begin.clean.sql", false);
				this.ExecuteFileOptional(dbManager, Messages.GetString("Restoring users..."), "Maintenance.restore" + SQLVersion.ToString(CultureInfo.InvariantCulture) + ".sql", false);
				this.ExecuteFile(dbManager, Messages.GetString("Finalize database..."), "Maintenance.end.restore.sql", false);
			}

		}

		/// <summary>
		/// Entry point of the worker thread. The progress maximum is sent before login, so the
		/// panel shows a bounded bar from the start.
		/// </summary>
		public void ThreadProc()
		{
			DatabaseManager	dbManager = new DatabaseManager();

			int		N = 2;
			if (!DbWizardData.Instance.DoBackup)
				++N;
			this.CallMaxCallback();
			// Logs in with Windows authentication unless the wizard chose a SQL account. After a
			// failed login and an OK from the user, the method returns before logout.
			if (dbManager.Login(DatabaseClientType.MSSQL, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword, null, EDbId.EDbInstaller ) == false)
			{
				if (DialogResult.OK == MessageBoxes.ShowErrorOK(this.panel_, "Login information provided to access database is wrong. Please check you entered them correctly"))
				{
					this.status = eWizardState.Error;
					this.CallCallback(Messages.GetString("Incorrect database login information."), true, true);
					this.error_ = true;
					return;
				}
			}
			//
			// Alter database instead of restore database because server wouldn't wake up
			//
			if (DbWizardData.Instance.DoUpdate)
			{
				// Switches the database to single user and rolls back open transactions, so the
				// update scripts run without other connections.
				dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX2 SET SINGLE_USER WITH ROLLBACK IMMEDIATE
USE VELRABEX2", false);
				try
				{
					DoUpdate(dbManager);
					DoUpdateFilters(dbManager);
				}
				catch (System.Exception ex)
				{
					this.error_ = true;
					Logger.Instance.ShowException(ex);
				}
				finally
				{
					// Runs in finally, so multi-user access comes back even when the update
					// throws.
					dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX2 SET MULTI_USER", false);
				}
			}
			else
				this.BackupRestore(dbManager);
			if( this.error_ == false )
			{
				this.status = eWizardState.Finish;
				if (DbWizardData.Instance.DoUpdate)
				{
					// Plugins are updated only when at least one version script moved the stored
					// version.
					if (this.initialVersion_ != this.currentVersion_)
					{
						//
						// Update all plugins
						//
						UpdateVersionCallBack.UpdatePlugins(dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId]);
						this.CallCallback(string.Format(Messages.GetString("Succefully updated from version {0} to {1}."), this.initialVersion_, this.currentVersion_), false, true);
					}
					else
					{
						this.CallCallback(string.Format(Messages.GetString("Current database version {0}. You don't need to update."), this.initialVersion_), false, true);
					}
				}
				else
				{
					this.CallCallback(Messages.GetString("Finished."), false, true);
				}
			}
			// Runs on every path that gets past the login check, whether the steps succeeded or
			// failed.
			dbManager.Logout(DbWizardData.Instance.DbId);
		}
		#endregion // Methods
	}
}
