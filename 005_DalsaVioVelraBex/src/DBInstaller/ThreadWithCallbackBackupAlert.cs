/*
 * Runs a database maintenance job on a worker thread for a wizard panel. It logs in, can bring the
 * VELRABEX schema up to date by running SQL scripts embedded in the assembly, and can purge old
 * log rows table by table. Progress limits and status text reach the panel through two delegates
 * that are marshalled onto its UI thread. The shared fields error_ and _userStop gate every later
 * step, so once error_ is set each following step returns early. Update and purge each switch the
 * database to restricted-user mode and restore multi-user mode in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;


using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;


namespace DalsaVio.VelraBex.DBInstaller
{
	internal class ThreadWithCallbackBackupAlert
	{
		/// <summary>
		/// Receives (message, reset, final) for the panel's status display.
		/// </summary>
		ThreadCallback				callback_;
		/// <summary>
		/// Receives the current maxProgress_ whenever the expected step count changes.
		/// </summary>
		ProgressCallback			progCall_;
		DBWizard34					panel_;
		bool						error_;
		/// <summary>
		/// Volatile so that the worker loops see a value written from another thread through
		/// UserStop.
		/// </summary>
		volatile bool				_userStop;
		/// <summary>
		/// Starts as an error and becomes ifcsSuccess only when ThreadProc reaches its end with
		/// error_ still false.
		/// </summary>
		public eWizardState			status = eWizardState.ifcsError;

		/// <summary>
		/// Expected step count. DoUpdate adds 4 plus one per applied script, and DoPurge resets it
		/// to 0 and adds 6 per selected table.
		/// </summary>
		int							maxProgress_ = 1;
		/// <summary>
		/// Set once, from the first version sk_version_get returns. ThreadProc compares it with
		/// currentVersion_ to choose its final message.
		/// </summary>
		string						initialVersion_ = string.Empty;
		string						currentVersion_ = string.Empty;

		public ThreadWithCallbackBackupAlert(ProgressCallback progcall, ThreadCallback callback, DBWizard34 panel)
		{
			callback_ = callback;
			progCall_ = progcall;
			panel_ = panel;
		}

		/// <summary>
		/// BeginInvoke queues the delegate on the panel's UI thread without waiting. If the handle
		/// is not created yet, the message is dropped.
		/// </summary>
		private void CallCallback(string str, bool reset, bool final)
		{
			if (callback_ != null && panel_.IsHandleCreated)
				panel_.BeginInvoke(callback_, new object[] { str, reset, final });
		}

		/// <summary>
		/// Invoke blocks the worker until the UI thread has applied the new maximum, so the limit
		/// is set before the messages that follow.
		/// </summary>
		private void CallMaxCallback()
		{
			if (progCall_ != null && panel_.IsHandleCreated)
				panel_.Invoke(progCall_, new object[] { maxProgress_ });
		}

		// Particular Optimization
		private void DoFirstUpdate(DatabaseManager dbManager)
		{
			// Checks sysobjects for a stored procedure (xtype 'P') named sk_version_get. If it
			// exists, the method returns without running anything, so the "first" script only runs
			// against a database that lacks it.
			try
			{
				// The "use VELRABEX" check is repeated in each step because each step can run
				// alone. If the user closes the message box in any way other than OK, execution
				// continues without setting the error flag.
				if((dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false) == false))
				{
					if (MessageBoxes.ShowErrorOK(this.panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
					{
						this.status = eWizardState.ifcsError;
						this.CallCallback(("Error code UW34S: " + Messages.GetString("An error occured during the procedure.")), true, true);
						this.error_ = true;
						return;
					}
				}
				// First, check if new procedures are present, if not apply first optim upd.
				using (DataSet ds = new DataSet())
				{
					ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
					dbManager[DbWizardData.Instance.DbLogin].ExecuteQueryString(ds, "select * from sysobjects WHERE name='sk_version_get' AND xtype='P'");
					if (ds.Tables[0].Rows.Count > 0)
						return;

					// Execute File
					string filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{1}.{2}.{0}", "sql", "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL", "first");
					using (Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
					{
						if (res != null)
						{
							this.CallCallback(String.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}..."), "1ere"), false, false);

							if((dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(res, false)) == false)
							{
								// As with the database check, the error flag is set only when the
								// box returns OK.
								if (MessageBoxes.ShowErrorOK(this.panel_, string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), "first")) == DialogResult.OK)
								{
									this.status = eWizardState.ifcsError;
									this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
									this.error_ = true;
									return;
								}
							}
						}
					}
				}
			}
			catch(Exception exp)
			{
				// Any exception thrown by the queries or the script ends up here: it is logged,
				// reported as a final message, and error_ stops the update.
				Logger.Instance.ShowException(exp, Logger.eLogMode.SQL, false);
				this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
				this.error_ = true;
			}
		}

		/// <summary>
		/// Runs the embedded "addbulk" script only when the server's major version is 10 or higher.
		/// Any unexpected answer skips the step without an error: no single row, a non-string
		/// value, no dot or a leading dot, or a non-numeric prefix.
		/// </summary>
		private void TryToAddBulk(DatabaseManager dbManager)
		{
			try
			{
				if((dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false) == false))
				{
					if (MessageBoxes.ShowErrorOK(this.panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
					{
						this.status = eWizardState.ifcsError;
						this.CallCallback(("Error code UW34S: " + Messages.GetString("An error occured during the procedure.")), true, true);
						this.error_ = true;
						return;
					}
				}

				// Only from MSSQLSERVER 2008
				using (DataSet ds = new DataSet())
				{
					ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
					dbManager[DbWizardData.Instance.DbLogin].ExecuteQueryString(ds, "select SERVERPROPERTY('productversion')");
					if (ds.Tables[0].Rows.Count != 1)
						return;
					string ver = ds.Tables[0].Rows[0][0] as string;
					if (string.IsNullOrEmpty(ver))
						return;
					// Example: "10.50.1600.1" gives dotpos 2 and major "10", so the script runs,
					// while "9.00.5000.00" gives 9 and the method returns.
					int dotpos = ver.IndexOf('.');
					if (dotpos <= 0)
						return;
					string major = ver.Substring(0, dotpos);
					int major_ver = 0;
					if (!int.TryParse(major, out major_ver))
						return;
					if (major_ver < 10)	// Only from MSSQLSERVER 2008
						return;

					// Execute File
					string filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{1}.{2}.{0}", "sql", "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL", "addbulk");
					using (Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
					{
						if (res != null)
						{
							this.CallCallback(String.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}..."), "1ere"), false, false);

							if((dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(res, false)) == false)
							{
								if (MessageBoxes.ShowErrorOK(this.panel_, string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), "addBulk")) == DialogResult.OK)
								{
									this.status = eWizardState.ifcsError;
									this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
									this.error_ = true;
									return;
								}
							}
						}
					}
				}
			}
			catch(Exception exp)
			{
				Logger.Instance.ShowException(exp, Logger.eLogMode.SQL, false);
				this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
				this.error_ = true;
			}
		}

		/// <summary>
		/// Write-only. Setting it does not interrupt a running script; it takes effect at the next
		/// ContinueAction check or update loop test.
		/// </summary>
		internal bool UserStop
		{
			set { this._userStop = value; }
		}
	
		/// <summary>
		/// Does nothing if an earlier step failed. Otherwise it reserves four progress steps, runs
		/// the one-time first script, then applies versioned scripts in a loop until none matches.
		/// </summary>
		private void DoUpdate(DatabaseManager dbManager)
		{
			if (this.error_)
				return;
			bool forceReload = true;

			this.maxProgress_+=4;
			this.CallMaxCallback();

			this.DoFirstUpdate(dbManager);
			if (this.error_)
				return;

			// Loops once per schema step. Each pass reads the current version from sk_version_get
			// and runs the embedded script named after that version, for example
			// "...Alerts.MSSQL.<version>.sql". A successful script sets forceReload so the version
			// is read again. The loop ends when no resource matches the version, the value is
			// null, or the user stops.
			while ((forceReload) && (!this._userStop))
			{
				// nvarchar(8) output parameter, matching the signature that ExecuteXml gives
				// sk_version_get when it rewrites that procedure.
				SqlParameter versionProcParam = new SqlParameter("@version", SqlDbType.NVarChar, 8);
				// Cleared at the start of each pass, so the loop only continues when a script has
				// been applied successfully in this pass.
				forceReload = false;				// Stop Reload
				versionProcParam.Direction = ParameterDirection.Output;
				if ((dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false) == false) ||
					(dbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex..sk_version_get", new SqlParameter[] { versionProcParam }) == false))
				{
					if (MessageBoxes.ShowErrorOK(this.panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
					{
						this.status = eWizardState.ifcsError;
						this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
						this.error_ = true;
						return;
					}
				}
				// A null value leaves forceReload false and ends the loop without an error.
				if (versionProcParam.Value != null)
				{
					string version = versionProcParam.Value as string;

					// Example: version "3.2" looks up
					// "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL.3.2.sql".
					string filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{1}.{2}.{0}", "sql", "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL", version);
					using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
					{
						// Recorded even when no script matches, so the final message reports the
						// last version read from the database.
						this.currentVersion_ = version;
						if (string.IsNullOrEmpty(this.initialVersion_))
							this.initialVersion_ = version;
						// Is resource exist ?
						if (s != null)
						{
							// One extra progress step for each script that is actually applied.
							this.maxProgress_++;
							this.CallMaxCallback();

							this.CallCallback(String.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}..."), version), false, false);
							if ((dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(s, true)) == false)
							{
								string errMsg = Messages.FormatString("There was a problem with the file : {0}. Installation will be aborted.", version);
								// Unlike the message boxes elsewhere, this error box has no OK
								// check. A failed versioned script always aborts, and the
								// manager's Error text is shown with it.
								InfoMessageBox.ShowMessage(this.panel_, MessageFormType.Error, errMsg, dbManager[DbWizardData.Instance.DbLogin].Error);
								this.status = eWizardState.ifcsError;
								this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
								this.error_ = true;
								return;
							}
							else
							{
								forceReload = true;				// Force Reload
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True while nothing has failed and the user has not asked to stop. The purge steps check
		/// it between calls.
		/// </summary>
		private bool ContinueAction
		{
			get { return ((this.error_ == false) && (this._userStop == false)); }
		}

		// Particular Optimization
		private void DoPurge(DatabaseManager dbManager)
		{

			// Resetting maxProgress_ below discards any steps counted by the update phase, so the
			// purge keeps its own progress count.
			if (this.ContinueAction == false)
				return;

			// Each selected table adds six steps, one for each DoPercentPurge call and "..."
			// callback in DoPurgeForTable. Example: network and device selected gives 12.
			this.maxProgress_ = 0;
			// One for End
			if (DbWizardData.Instance.PurgeNetwork)
				this.maxProgress_ += (5 + 1);
			if (DbWizardData.Instance.PurgeSoftware)
				this.maxProgress_ += (5 + 1);
			if (DbWizardData.Instance.PurgeSystem)
				this.maxProgress_ += (5 + 1);
			if (DbWizardData.Instance.PurgeDevice)
				this.maxProgress_ += (5 + 1);
			if (DbWizardData.Instance.PurgeAgents)
				this.maxProgress_ += (5 + 1);
			this.CallMaxCallback();

			// Runs the embedded "purge" script before the purges. If it fails, error_ makes
			// ContinueAction false, so every table below is skipped.
			this.UpdatePurgeProc(dbManager);

			// @ltimestamp int
			SqlParameter dateParameter = new SqlParameter("@ltimestamp", DateUtils.DateTimeUtcToUnixTime(DbWizardData.Instance.DateTimeBeforeThan));
			// @tableindex int
			SqlParameter tableidParameter = new SqlParameter("@tableindex", SqlDbType.BigInt);
			// @percent int
			SqlParameter percentParameter = new SqlParameter("@percent", SqlDbType.BigInt);


			if((dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use VELRABEX", false) == false))
			{
				if (MessageBoxes.ShowErrorOK(this.panel_, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
				{
					this.status = eWizardState.ifcsError;
					this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
					this.error_ = true;
					return;
				}
			}

			// reset=true with final=false restarts the status display before the first table.
			this.CallCallback("...", true, false);

			// Table indexes 1 to 5 are passed in fixed order: network, software, system, device,
			// agents. A failure or stop skips all remaining tables.
			if ((this.ContinueAction == true) && (DbWizardData.Instance.PurgeNetwork == true))
			{
				tableidParameter.Value = 1;
				this.DoPurgeForTable(dbManager, dateParameter, tableidParameter, percentParameter);
			}
			if ((this.ContinueAction == true) && (DbWizardData.Instance.PurgeSoftware == true))
			{
				tableidParameter.Value = 2;
				this.DoPurgeForTable(dbManager, dateParameter, tableidParameter, percentParameter);
			}
			if ((this.ContinueAction == true) && (DbWizardData.Instance.PurgeSystem == true))
			{
				tableidParameter.Value = 3;
				this.DoPurgeForTable(dbManager, dateParameter, tableidParameter, percentParameter);
			}
			if ((this.ContinueAction == true) && (DbWizardData.Instance.PurgeDevice == true))
			{
				tableidParameter.Value = 4;
				this.DoPurgeForTable(dbManager, dateParameter, tableidParameter, percentParameter);
			}
			if ((this.ContinueAction == true) && (DbWizardData.Instance.PurgeAgents == true))
			{
				tableidParameter.Value = 5;
				this.DoPurgeForTable(dbManager, dateParameter, tableidParameter, percentParameter);
			}

			// The closing "final" callback is sent only when every table finished. A failure has
			// already sent its own final message.
			if (this.ContinueAction)
				this.CallCallback("...", false, true);
		}

		/// <summary>
		/// Installs or refreshes the purge procedure from the embedded "purge" script. A missing
		/// resource is ignored, and a failing script sets error_ and status.
		/// </summary>
		private void UpdatePurgeProc(DatabaseManager dbManager)
		{
			string filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{1}.{2}.{0}", "sql", "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL", "purge");

			using(Stream res =  Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
			{
				if (res != null)
				{
					if ((dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(res, false)) == false)
					{
						this.status = eWizardState.ifcsError;
						this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
						this.error_ = true;
					}
				}
			}
		}

		private void DoPurgeForTable(DatabaseManager dbManager, SqlParameter ltimestamp, SqlParameter tableindex, SqlParameter percent)
		{
			percent.Value = 5;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);

			percent.Value = 10;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);

			percent.Value = 20;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);

			percent.Value = 50;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);

			percent.Value = 70;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);


			percent.Value = 100;
			this.DoPercentPurge(dbManager, ltimestamp, tableindex, percent);
			if (this.ContinueAction == false)
				return;

			this.CallCallback("...", false, false);
		}

		/// <summary>
		/// error_ is assigned straight from the procedure result. Callers only reach this point
		/// while it is false, so a success leaves it false and a failure sets it.
		/// </summary>
		private void DoPercentPurge(DatabaseManager dbManager, SqlParameter ltimestamp, SqlParameter tableindex, SqlParameter percent)
		{
			this.error_ =! dbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure(0, "velrabex..purge_LogByDate", new SqlParameter[] { ltimestamp, tableindex, percent});
			if (this.error_)
			{
				this.status = eWizardState.ifcsError;
				this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
				this.error_ = true;
			}
		}

		/// <summary>
		/// Entry point for the worker thread. It logs in, runs the update if DoUpdate is set, runs
		/// the purge if DoPurge is set, reports the outcome, then logs out.
		/// </summary>
		public void ThreadProc()
		{
			DatabaseManager dbManager = new DatabaseManager();
			int progressCount = 2;
			if (DbWizardData.Instance.DoBackup == false)
				progressCount++;

			// Reports the initial maximum of 1 before any phase changes it.
			this.CallMaxCallback();
			

			// Passes the inverse of DbUseSqlAccount, together with the path and credentials. If
			// the failure box is closed other than with OK, the method carries on with the steps
			// below.
			if (dbManager.Login(DatabaseClientType.srLogDatabase, (DbWizardData.Instance.DbUseSqlAccount == false), DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword) == false)
			{
				if (MessageBoxes.ShowErrorOK(this.panel_, "Login information provided to access database is wrong. Please check you entered them correctly") == DialogResult.OK)
				{
					this.status = eWizardState.ifcsError;
					this.CallCallback(Messages.GetString("Incorrect database login information."), true, true);
					this.error_ = true;
					return;
				}
			}

			if (DbWizardData.Instance.DoUpdate)
			{
				// RESTRICTED_USER WITH ROLLBACK IMMEDIATE rolls back and disconnects sessions of
				// users without owner or admin rights, so the update scripts run without them. The
				// finally block below restores MULTI_USER even after an exception.
				dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET RESTRICTED_USER WITH ROLLBACK IMMEDIATE
USE VELRABEX", false);

				try
				{
					this.DoUpdate(dbManager);

					if (this.ContinueAction)
						this.TryToAddBulk(dbManager);

					// Runs the procedure section of the embedded reporting XML and stamps its
					// version into sk_version_proc. ExecuteXml returns at once if error_ is
					// already set.
					this.ExecuteXml(dbManager, srLogDatabase.instance, "reporting.reporting.xml", true, EXmlNodeType.Procedure);
				}
				catch(Exception exp)
				{
					Logger.Instance.ShowException(exp, Logger.eLogMode.SQL, false);
					this.status = eWizardState.ifcsError;
					this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
					this.error_ = true;
				}
				finally
				{
					dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET MULTI_USER", false);
				}
			}

			// Purge Jobs
			if (DbWizardData.Instance.DoPurge)
			{
				// Same restricted-user bracket as the update phase, so the purge procedures run
				// without other user sessions connected.
				dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET RESTRICTED_USER WITH ROLLBACK IMMEDIATE
USE VELRABEX", false);

				try
				{
					this.DoPurge(dbManager);
				}
				catch(Exception exp)
				{
					Logger.Instance.ShowException(exp, Logger.eLogMode.SQL, false);
					this.status = eWizardState.ifcsError;
					this.CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
					this.error_ = true;
				}
				finally
				{
					dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery(@"use MASTER
ALTER DATABASE VELRABEX SET MULTI_USER", false);
				}
			}


			// Example: initialVersion_ "3.1" and currentVersion_ "3.4" report an update from 3.1
			// to 3.4. Equal values report that no update is needed.
			if (this.error_ == false)
			{
				this.status = eWizardState.ifcsSuccess;
				if (DbWizardData.Instance.DoUpdate)
				{
					if (this.initialVersion_ != this.currentVersion_)
						this.CallCallback(string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("Successfully updated from version {0} to {1}."), this.initialVersion_, this.currentVersion_), false, true);
					else
						this.CallCallback(string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("Current database version {0}. You don't need to update."), this.initialVersion_), false, true);
				}
				else
				{
					this.CallCallback(Messages.GetString("Finished."), false, true);
				}
			}

			// Reached on every path except the early return after a failed login that was
			// confirmed with OK.
			dbManager.Logout(DbWizardData.Instance.DbLogin);
		}



		#region Error Function
		/// <summary>
		/// Shows the file name in an error box. error_ and the final message are set only when the
		/// box returns OK.
		/// </summary>
		protected void Error_OnProcess(string filename)
		{
			if (MessageBoxes.ShowErrorOK(this.panel_, String.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename)) == DialogResult.OK)
			{
				this.status = eWizardState.ifcsError;
				this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
				this.error_ = true;
			}
		}
		#endregion


		#region Update XML
		/// <summary>
		/// Runs, in document order, each direct child element named "sql" that has a "file"
		/// attribute. The optional "stepinfo" becomes the progress text, or empty if absent. A null
		/// root, meaning the section is missing, does nothing, and the loop stops at the first
		/// failing file.
		/// </summary>
		private void Xml_DoSqlNode(DatabaseManager db, skyDatabase conf, XmlNode root)
		{
			if (root != null)
			{
				foreach (XmlNode node in root.ChildNodes)
				{
					if (node.LocalName == "sql")
					{
						string fileName = string.Empty;
						string infoName = string.Empty;
						XmlAttribute attr = node.Attributes["file"];
						if (attr != null)
						{
							fileName = attr.Value;
							attr = node.Attributes["stepinfo"];
							if (attr != null)
							{
								infoName = attr.Value;
							}
							this.ExecuteFile(db, infoName, conf, fileName, false);
							if (this.error_)
								return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the embedded XML "&lt;FilesPath&gt;.&lt;filename&gt;" and runs the sql files of
		/// the schema or procedure section chosen by info. If the XML has a database version, it
		/// stamps that version into the matching version procedure. Returns false if the resource
		/// is missing or a file failed, and reports the missing resource only when mustexist is
		/// true.
		/// </summary>
		private bool ExecuteXml(DatabaseManager db, skyDatabase conf, string filename, bool mustexist, EXmlNodeType info)
		{
			if (this.error_)
				return false;

			string mfilename = string.Format("{0}.{1}", conf.FilesPath, filename);
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(mfilename))
			{
				if (s == null)
				{
					if (mustexist)
						this.Error_OnProcess(filename);

					return false;
				}

				XmlDocument doc = new XmlDocument();
				doc.Load(s);

				if (info == EXmlNodeType.Schema)
				{
					XmlNode schemas = doc.SelectSingleNode("/srx/schema");
					this.Xml_DoSqlNode(db, conf, schemas);
					if (this.error_)
						return false;
				}

				if (info == EXmlNodeType.Procedure)
				{
					XmlNode procedures = doc.SelectSingleNode("/srx/procedure");
					this.Xml_DoSqlNode(db, conf, procedures);
					if (this.error_)
						return false;
				}

				XmlNode databaseNode = doc.SelectSingleNode("srx/database");
				if (databaseNode != null)
				{
					string version = string.Empty;
					XmlAttribute attr = databaseNode.Attributes["version"];
					if (attr != null)
					{
						// Doubles single quotes so that the value stays inside the T-SQL string
						// literal. Example: version "2.1" yields set @version = '2.1'.
						version = attr.Value.Replace("'", "''");
						{
							string alterQuery;
							// Schema files update the version read by sk_version_get, which drives
							// DoUpdate's loop. Procedure files update sk_version_proc instead.
							if (info == EXmlNodeType.Schema)
								alterQuery = string.Format(System.Globalization.CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
							else
								alterQuery = string.Format(System.Globalization.CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
							db[DbWizardData.Instance.DbLogin].ExecuteQuery(alterQuery, false);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Reports stepName as progress text, then runs the embedded resource
		/// "&lt;FilesPath&gt;.&lt;filename&gt;". A missing resource and a failing script both go
		/// through Error_OnProcess.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, skyDatabase conf, string filename, bool tsql)
		{
			if (this.error_)
				return;
			this.CallCallback(stepName, false, false);
			string mfilename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, filename);
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(mfilename))
			{
				if (s == null || db[DbWizardData.Instance.DbLogin].ExecuteScript(s, tsql) == false)
					this.Error_OnProcess(filename);
			}
		}
		#endregion
	}
}
