/*
 * Runs one of three SQL Server jobs for a wizard panel: creating or upgrading the velrabex3
 * database, setting up SVC logging, or backing up and restoring a database. ThreadProc logs in,
 * picks the job from the DbWizardData flags, and each job runs scripts embedded in the assembly in
 * a fixed order through ExecuteFile. Once error_ is set, ExecuteFile turns every later script call
 * into a no-op. Progress text and the progress maximum reach the panel through two delegates
 * marshalled onto its thread, and the outcome is left in the public status field.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Holds the state of one run; it is built with the panel's callbacks and then driven by
	/// ThreadProc.
	/// </summary>
	internal sealed class ThreadWithCallbackBackup
	{
		/// <summary>
		/// Receives step text plus two flags; failure messages pass both flags as true, successful
		/// endings pass only the last one, and intermediate steps pass neither.
		/// </summary>
		private ThreadCallback callback_;
		private ProgressCallback progCall_;
		/// <summary>
		/// Owner of the UI thread; every callback and message box goes through this control.
		/// </summary>
		private DBWizard24 panel_;
		/// <summary>
		/// Sticky failure flag shared by all steps; once true it is never cleared, and ExecuteFile
		/// and DoUpdateFilters return early on it.
		/// </summary>
		private bool error_;
		private volatile bool _userStop;

		internal bool UserStop
		{
			set { _userStop = value; }
		}

		/// <summary>
		/// Total number of progress steps announced to the panel; ThreadProc and the job methods
		/// only ever raise it.
		/// </summary>
		private int maxProgress_ = 1;
		/// <summary>
		/// First version reported by sk_version_get in DoUpdate; it is compared with
		/// currentVersion_ to choose the final message.
		/// </summary>
		private string initialVersion_ = string.Empty;
		private string currentVersion_ = string.Empty;
		/// <summary>
		/// Starts as Error and becomes OK only on a successful path, so an early return leaves
		/// Error.
		/// </summary>
		public eWizardState status = eWizardState.Error;

		public ThreadWithCallbackBackup(ProgressCallback progcall, ThreadCallback callback, DBWizard24 panel)
		{
			callback_ = callback;
			progCall_ = progcall;
			panel_ = panel;
		}

		/// <summary>
		/// Posts asynchronously with BeginInvoke, so the worker does not wait for the panel to show
		/// the text; nothing is sent before the panel's window handle exists.
		/// </summary>
		private void CallCallback(string str, bool reset, bool final)
		{
			if (callback_ != null && panel_.IsHandleCreated)
				panel_.BeginInvoke(callback_, str, reset, final);
		}

		/// <summary>
		/// Unlike CallCallback, this uses Invoke, so the worker blocks until the panel has applied
		/// the new maximum.
		/// </summary>
		private void CallMaxCallback()
		{
			if (progCall_ != null && panel_.IsHandleCreated)
				panel_.Invoke(progCall_, maxProgress_);
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted T-SQL literal, e.g. a'b
		/// becomes a''b; null passes through as null.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Shorthand that passes true for the tsql flag of ExecuteScript.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, string filename)
		{
			ExecuteFile(db, stepName, filename, true);
		}

		/// <summary>
		/// Missing scripts are skipped silently here, whereas ExecuteFile treats a missing resource
		/// as a failure.
		/// </summary>
		private void ExecuteFileOptional(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			string resourceName = string.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", filename);
			if (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceInfo(resourceName) == null)
				return;
			ExecuteFile(db, stepName, filename, tsql);
		}

		/// <summary>
		/// Loads the named script from the assembly's Scripts.MSSQL resources, reports stepName,
		/// and runs it with the configured login's client.
		/// </summary>
		private void ExecuteFile(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			// Early exit after any earlier failure, which lets callers chain several scripts and
			// check error_ only once afterwards.
			if (error_)
				return;
			bool scriptSucceeded = true;
			IDatabaseClient databaseClient = db[DbWizardData.Instance.DbLogin];
			CallCallback(stepName, false, false);
			string name = string.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.{0}", filename);
			using (Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
			{
				// A found and successful script returns at once; a missing stream or a failed run
				// shows an error box, with the client's error text only when the script actually
				// ran, and the failure is recorded only when the box returns OK.
				if (manifestResourceStream != null && (scriptSucceeded = databaseClient.ExecuteScript(manifestResourceStream, tsql)) || InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), filename), !scriptSucceeded ? databaseClient.Error : string.Empty) != DialogResult.OK)
					return;
				status = eWizardState.Error;
				CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
				error_ = true;
			}
		}

		/// <summary>
		/// Creates velrabex3 when it does not exist, or upgrades it when it does, then recreates
		/// its functions, procedures, permissions and filter data, and on a fresh database migrates
		/// data from the older one.
		/// </summary>
		private void UpdateDatabases(DatabaseManager DbManager)
		{
			bool isNewVersion = false;
			bool isV2 = false;
			try
			{
				// Both checks throw DalsaVioException when master cannot be queried; that ends the
				// job with an error message.
				isNewVersion = IsDatabaseFound(DbManager, "velrabex3");
				isV2 = IsDatabaseFound(DbManager, "velrabex2");
			}
			catch (DalsaVioException ex)
			{
				status = eWizardState.Error;
				CallCallback(ex.Message, true, true);
				error_ = true;
				return;
			}
			// A fresh database adds ten steps to the maximum; for example 3 from ThreadProc
			// becomes 13.
			if (!isNewVersion)
				maxProgress_ += 10;
			CallMaxCallback();
			if (!isNewVersion)
			{
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_database__", true), "1_VelraBex3_Database_Creation.sql", false);
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_roles__", true), "2_VelraBex3_Roles_Creation.sql");
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_custom_types__", true), "3_VelraBex3_CustomTypes_Creation.sql");
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_tables__", true), "4_VelraBex3_Tables_Creation.sql");
				if (error_)
					return;
			}
			// The v2 database is locked too, because the migration procedures run later read from
			// it while velrabex3 is being filled.
			if (isV2)
				DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use MASTER\r\nALTER DATABASE velrabex2 SET SINGLE_USER WITH ROLLBACK IMMEDIATE\r\nUSE velrabex2", false);
			// SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back their
			// work; the finally block below restores MULTI_USER.
			DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use MASTER\r\nALTER DATABASE velrabex3 SET SINGLE_USER WITH ROLLBACK IMMEDIATE\r\nUSE velrabex3", false);
			try
			{
				// Version update scripts run only on an existing velrabex3, and before functions
				// and procedures are recreated, so those scripts see the upgraded tables.
				if (isNewVersion)
					DoUpdate(DbManager);
				// Scripts 5 to 8 run for both fresh and upgraded databases, after the tables
				// exist.
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_functions__", true), "5_VelraBex3_Functions_Creation.sql");
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_stored_procedures__", true), "6_VelraBex3_StoredProcedures_Creation.sql");
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_permissions__", true), "7_VelraBex3_Permissions_Creation.sql");
				if (error_)
					return;
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_migration_stored_procedures__", true), "8_VelraBex3_Migration_StoredProcedures_Creation.sql");
				if (error_)
					return;
				// Switches back to velrabex3 after the scripts, which may have changed the current
				// database, so the filter scripts run in the right context.
				DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("USE velrabex3");
				DoUpdateFilters(DbManager);

				// User, enrolment and device migration from the older database happens only on a
				// fresh velrabex3; an existing one already holds that data.
				if (!isNewVersion)
				{
					CallCallback(Messages.GetString("__velrabex_7_1_migrating_users__", true), false, false);
					// The context is switched to velrabex3 before the first migration procedure; a
					// false result from either call aborts with the users-migration message.
					if (!DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use velrabex3", false) ||
						!DbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex3..sk_migrate_users", new SqlParameter[0])
						)
					{
						status = eWizardState.Error;
						CallCallback(Messages.GetString("__velrabex_7_1_users_migration_failed__", true), true, true);
						error_ = true;
						return;
					}

					CallCallback(Messages.GetString("__velrabex_7_1_migrating_enrollment_guid__", true), false, false);
					if (!DbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex3..sk_migrate_enrolment_organization_guid", new SqlParameter("@EnvironmentGuid", Guid.Empty.ToString())))
					{
						status = eWizardState.Error;
						CallCallback(Messages.GetString("__velrabex_7_1_migrating_enrollment_guid_failed__", true), true, true);
						error_ = true;
						return;
					}

					CallCallback(Messages.GetString("__velrabex_7_1_migrating_devices__", true), false, false);
					if (!DbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex3..sk_migrate_enrolled_devices", new SqlParameter[0]))
					{
						status = eWizardState.Error;
						CallCallback(Messages.GetString("__velrabex_7_1_migrating_devices_failed__", true), true, true);
						error_ = true;
						return;
					}
				}
			}
			catch (Exception ex)
			{
				error_ = true;
				Logger.Instance.ShowException(ex);
			}
			finally
			{
				// Runs even when a step threw or returned early, so the databases do not stay in
				// single-user mode.
				DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use MASTER\r\nALTER DATABASE velrabex3 SET MULTI_USER", false);
				if (isV2)
					DbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use MASTER\r\nALTER DATABASE velrabex2 SET MULTI_USER", false);
			}
			// Example: upgrading from version 1.0 to 1.2 gives the from/to message; equal versions
			// on an existing database mean no script ran; a fresh database gets the third message.
			if (!error_)
			{
				status = eWizardState.OK;
				if (initialVersion_ != currentVersion_)
					CallCallback(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Successfully updated from version {0} to {1}.", true), initialVersion_, currentVersion_), false, true);
				else if (isNewVersion)
					CallCallback(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Current database version {0}. You don't need to update.", true), initialVersion_), false, true);
				else
					CallCallback(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Successfully updated to version {0}.", true), currentVersion_), false, true);
			}
		}

		/// <summary>
		/// Builds RESTORE ... WITH REPLACE for the destination and adds one MOVE clause for each
		/// row with name and physical_name, e.g. two rows give two MOVE clauses. The destination
		/// name is inserted unescaped.
		/// </summary>
		private static string BuildRestoreQuery(DataSet queryResult, string destination)
		{
			string str = string.Format(CultureInfo.InvariantCulture, "RESTORE DATABASE {0} FROM DISK = '{1}' WITH REPLACE", destination, EscapeSqlLiteral(DbWizardData.Instance.backupMainPath));
			foreach (DataRow row in queryResult.Tables[0].Rows)
			{
				// The MOVE clauses reuse the logical names and file paths that the target database
				// already has, so the restore expects the backup to use those logical names.
				string logName = (string)row["name"];
				string physicalName = (string)row["physical_name"];
				str += string.Format(CultureInfo.InvariantCulture, ", MOVE '{0}' TO '{1}'", EscapeSqlLiteral(logName), EscapeSqlLiteral(physicalName));
			}
			return str;
		}

		/// <summary>
		/// Either backs up velrabex3 to backupMainPath or restores that file into velrabex3 or
		/// velrabex2. In both cases user-maintenance scripts run around the main BACKUP or RESTORE
		/// statement.
		/// </summary>
		private void BackupRestore(DatabaseManager DbManager)
		{
			IDatabaseClient databaseClient = DbManager[DbWizardData.Instance.DbLogin];
			string str;
			// Backup path: the temporary-user scripts run first, then the statement is prepared.
			// WITH INIT overwrites any backup sets already in the file.
			if (DbWizardData.Instance.DoBackup)
			{
				ExecuteFile(DbManager, Messages.GetString("Creating temporary user database...", true), "Maintenance.begin.sql", false);
				ExecuteFileOptional(DbManager, Messages.GetString("Backup users...", true), "Maintenance.backup.sql", false);
				if (error_)
					return;
				str = string.Format(CultureInfo.InvariantCulture, "BACKUP DATABASE velrabex3 TO DISK = '{0}' WITH INIT", EscapeSqlLiteral(DbWizardData.Instance.backupMainPath));
				CallCallback(Messages.GetString("Backup proceeding...", true), false, false);
			}
			else
			{
				string error = "";
				string database = "";
				bool isV2 = false;

				using (DataSet queryResult = new DataSet())
				{
					queryResult.Locale = CultureInfo.InvariantCulture;
					// RESTORE FILELISTONLY lists the files inside the backup without restoring it;
					// its first row decides the target database.
					string query = string.Format(CultureInfo.InvariantCulture, "RESTORE FILELISTONLY FROM DISK = '{0}'", EscapeSqlLiteral(DbWizardData.Instance.backupMainPath));
					if (!databaseClient.ExecuteSelect(30, queryResult, query, ref error))
					{
						if (InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, error, databaseClient.Error) != DialogResult.OK)
							return;
						status = eWizardState.Error;
						CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
						error_ = true;
						return;
					}
					// An empty file list is treated as a missing backup; as with the other
					// failures here, error_ is set only when the message box returns OK.
					if (queryResult.Tables[0].Rows.Count < 1)
					{
						if (InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, Messages.GetString("__dbinstall__backup_files_not_found__", true), databaseClient.Error) != DialogResult.OK)
							return;
						status = eWizardState.Error;
						CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
						error_ = true;
						return;
					}
					else
					{
						// The first logical file name in the backup decides the target: anything
						// other than velrabex3 is treated as a v2 backup and restored into
						// velrabex2, created first when absent.
						if ((string)queryResult.Tables[0].Rows[0]["LogicalName"] != "velrabex3")
						{
							isV2 = true;
							bool hasV2 = false;
							try
							{
								hasV2 = IsDatabaseFound(DbManager, "velrabex2");
							}
							catch (DalsaVioException ex)
							{
								status = eWizardState.Error;
								CallCallback(ex.Message, true, true);
								error_ = true;
								return;
							}
							// A v2 backup needs a velrabex2 to restore over, so script 9 creates
							// it first when it is absent.
							if (!hasV2)
							{
								ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_database__", true), "9_VelraBex2_Database_Creation.sql", false);
							}
							if (error_)
								return;
							database = "velrabex2";
						}
						else
						{
							database = "velrabex3";
						}
					}
				}
				using (DataSet queryResult = new DataSet())
				{
					queryResult.Locale = CultureInfo.InvariantCulture;
					// Reads the target's current files from sys.master_files; no rows means the
					// target database does not exist.
					string query = string.Format(CultureInfo.InvariantCulture, "SELECT name, physical_name FROM sys.master_files WHERE database_id = DB_ID(N'{0}') ORDER BY name", database);
					if (!databaseClient.ExecuteSelect(30, queryResult, query, ref error))
					{
						if (InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, error, databaseClient.Error) != DialogResult.OK)
							return;
						status = eWizardState.Error;
						CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
						error_ = true;
						return;
					}
					else if (queryResult.Tables[0].Rows.Count < 1)
					{
						if (InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, Messages.GetString("__dbinstall__database_not_present__", true), databaseClient.Error) != DialogResult.OK)
							return;
						status = eWizardState.Error;
						CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
						error_ = true;
						return;
					}
					else
					{
						// The statement is built before the drop-users script runs, and it is
						// executed after that script.
						str = BuildRestoreQuery(queryResult, database);
						if (isV2)
						{
							ExecuteFile(DbManager, Messages.GetString("Removing connected users...", true), "0dropUsers3.sql", false);
						}
						else
						{
							ExecuteFile(DbManager, Messages.GetString("Removing connected users...", true), "0dropUsers2.sql", false);
						}

						if (error_)
							return;
					}
				}
				CallCallback(Messages.GetString("Proceeding to restore...", true), false, false);
			}

			// Runs the prepared BACKUP or RESTORE statement; a failure is reported with the
			// database-not-present text.
			if (!databaseClient.ExecuteQuery(str, false))
			{
				if (InfoMessageBox.ShowMessage(panel_, MessageFormType.Error, Messages.GetString("__dbinstall__database_not_present__", true), databaseClient.Error) != DialogResult.OK)
					return;
				status = eWizardState.Error;
				CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
				error_ = true;
			}
			else if (!DbWizardData.Instance.DoBackup)
			{
				// After a restore, the users are saved to a temporary database, cleaned, restored
				// and finalized, with the two optional scripts skipped when they are not embedded.
				ExecuteFile(DbManager, Messages.GetString("Creating temporary user database...", true), "Maintenance.begin.sql", false);
				ExecuteFileOptional(DbManager, Messages.GetString("Backup users in database...", true), "Maintenance.begin.restore.sql", false);
				ExecuteFile(DbManager, Messages.GetString("Cleaning users...", true), "Maintenance.begin.clean.sql", false);
				ExecuteFileOptional(DbManager, Messages.GetString("Restoring users...", true), "Maintenance.restore.sql", false);
				ExecuteFile(DbManager, Messages.GetString("Finalize database...", true), "Maintenance.end.restore.sql", false);
			}
			else
			{
				ExecuteFile(DbManager, Messages.GetString("Finalize database...", true), "Maintenance.end.backup.sql", false);
			}
			if (error_)
				return;

			status = eWizardState.OK;
			CallCallback(Messages.GetString("Finished.", true), false, true);
		}

		/// <summary>
		/// Runs only the SVC log setup script against the server, after the same database checks
		/// and progress sizing as UpdateDatabases.
		/// </summary>
		private void SetupSVCLogs(DatabaseManager DbManager)
		{
			bool isNewVersion = false;
			try
			{
				isNewVersion = IsDatabaseFound(DbManager, "velrabex3");
				IsDatabaseFound(DbManager, "velrabex2");
			}
			catch (DalsaVioException ex)
			{
				status = eWizardState.Error;
				CallCallback(ex.Message, true, true);
				error_ = true;
				return;
			}
			// Same sizing rule as UpdateDatabases: ten extra steps when velrabex3 is missing.
			if (!isNewVersion)
				maxProgress_ += 10;
			CallMaxCallback();

			try
			{
				ExecuteFile(DbManager, Messages.GetString("__VelraBex_7_1_Creating_SVC__", true), "10_VelraBex3_SVC_Log_Setup.sql");
				if (error_)
					return;
			}
			catch (Exception ex)
			{
				error_ = true;
				Logger.Instance.ShowException(ex);
			}

			if (error_)
				return;

			status = eWizardState.OK;
			CallCallback(Messages.GetString("Finished.", true), false, true);
		}

		/// <summary>
		/// Runs six scripts for one table name: the AddLogs script with the tsql flag false, then
		/// message scripts for en, fr, de, es and pt-BR with the default flag.
		/// </summary>
		private void UpdateFiltersFor(DatabaseManager dbManager, string table)
		{
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Adding {0} filters...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.AddLogs.sql", table), false);
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating English {0} messages...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.en.Logs.sql", table));
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating French {0} messages...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.fr.Logs.sql", table));
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating German {0} messages...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.de.Logs.sql", table));
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating Spanish {0} messages...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.es.Logs.sql", table));
			ExecuteFile(dbManager, string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating Portuguese {0} messages...", true), table), string.Format(CultureInfo.InvariantCulture, "Filters.{0}.pt-BR.Logs.sql", table));
		}

		/// <summary>
		/// Four tables times six scripts gives 24 script runs. ExecuteFile's error check makes the
		/// rest no-ops after the first failure.
		/// </summary>
		private void DoUpdateFilters(DatabaseManager dbManager)
		{
			if (error_)
				return;

			UpdateFiltersFor(dbManager, "Software");
			UpdateFiltersFor(dbManager, "Heimdall");
			UpdateFiltersFor(dbManager, "Thor");
			UpdateFiltersFor(dbManager, "Devices");
		}

		/// <summary>
		/// Applies the embedded version scripts one after another, then runs the user-maintenance
		/// sequence.
		/// </summary>
		private void DoUpdate(DatabaseManager dbManager)
		{
			bool hasUpdater = true;
			// Reserves four steps for the maintenance scripts at the end; each applied version
			// script adds one more when it is found.
			maxProgress_ += 4;
			CallMaxCallback();

			while (hasUpdater)
			{
				// The output parameter holds at most 8 characters of the version string returned
				// by sk_version_get.
				SqlParameter versionParam = new SqlParameter("@version", SqlDbType.NVarChar, 8);
				hasUpdater = false;

				versionParam.Direction = ParameterDirection.Output;

				// A failed read shows an error; error_ is set only when the user answers OK.
				if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteQuery("use velrabex3", false) ||
					!dbManager[DbWizardData.Instance.DbLogin].ExecuteStoredProcedure("velrabex3..sk_version_get", versionParam))
				{
					if (MessageBoxes.ShowErrorOK(panel_, Messages.GetString("__dbinstall__database_not_present__", true)) == DialogResult.OK)
					{
						status = eWizardState.Error;
						CallCallback(Messages.GetString("An error occured during the procedure.", true), true, true);
						error_ = true;
					}
				}
				// The version selects the resource Updates.{version}.sql. The loop goes on only
				// while such a script exists and runs without error, so it stops at the first
				// version that has no script.
				if (versionParam.Value != null)
				{
					string version = versionParam.Value as string;
					string resourceName = string.Format(CultureInfo.InvariantCulture, "DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL.Updates.{0}.sql", version);

					using (Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
					{
						// Each pass updates currentVersion_, while initialVersion_ keeps the first
						// value read; for example 1.0, then 1.1, then 1.2 with no script leaves
						// 1.0 and 1.2.
						currentVersion_ = version;
						if (string.IsNullOrEmpty(initialVersion_))
							initialVersion_ = version;
						if (manifestResourceStream != null)
						{
							maxProgress_++;
							CallMaxCallback();
							CallCallback(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Updating database version {0}...", true), version), false, false);
							if (!dbManager[DbWizardData.Instance.DbLogin].ExecuteScript(manifestResourceStream, false))
							{
								if (MessageBoxes.ShowErrorOK(panel_, string.Format(CultureInfo.InvariantCulture, Messages.GetString("There was a problem with the file : {0}. Installation will be aborted.", true), version)) == DialogResult.OK)
								{
									status = eWizardState.Error;
									CallCallback(Messages.GetString("Some errors occured during the installation.", true), true, true);
									error_ = true;
									return;
								}
							}
							else
								hasUpdater = true;
							UpdateVersionCallback.Update(dbManager[DbWizardData.Instance.DbLogin], version, true);
						}
					}
				}
			}

			// The temporary-user sequence runs after the version loop. Scripts that are not
			// embedded in the assembly are skipped by the two optional calls.
			ExecuteFile(dbManager, Messages.GetString("Creating temporary user database...", true), "Maintenance.begin.sql", false);
			ExecuteFileOptional(dbManager, Messages.GetString("Backup users in database...", true), "Maintenance.backup.sql", false);
			ExecuteFile(dbManager, Messages.GetString("Cleaning users...", true), "Maintenance.begin.clean.sql", false);
			ExecuteFileOptional(dbManager, Messages.GetString("Restoring users...", true), "Maintenance.restore.sql", false);
			ExecuteFile(dbManager, Messages.GetString("Finalize database...", true), "Maintenance.end.restore.sql", false);
		}

		/// <summary>
		/// Returns whether the named database exists on the server and throws DalsaVioException
		/// when the query fails or returns no value.
		/// </summary>
		private static bool IsDatabaseFound(DatabaseManager DbManager, string databaseName)
		{
			using (DataSet dataSet = new DataSet())
			{
				dataSet.Locale = CultureInfo.InvariantCulture;
				// db_id returns NULL for an unknown name; ISNULL turns that into 0, and the cast
				// to bit gives false for 0 and true for any real id.
				string query = string.Format(CultureInfo.InvariantCulture, "use MASTER\r\nSELECT CAST(ISNULL(db_id('{0}'), 0) AS bit)", databaseName);
				// Guards each level of the result before reading the first cell; any empty level
				// falls through to the exception.
				if (DbManager[DbWizardData.Instance.DbLogin].ExecuteSelect(dataSet, query) && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0 && dataSet.Tables[0].Rows[0].ItemArray.Length != 0)
					return (bool)dataSet.Tables[0].Rows[0].ItemArray[0];
			}
			throw new DalsaVioException(Messages.GetString("unable to get info from the database", true));
		}

		/// <summary>
		/// Entry point of the job. Because all UI calls are marshalled through panel_, this is
		/// meant to run off the UI thread.
		/// </summary>
		public void ThreadProc()
		{
			DatabaseManager DbManager = new DatabaseManager();
			// Base of two steps, plus one for a restore. Each job then adds its own steps, e.g. 3
			// + 10 + 4 for an update with a restore configured and no velrabex3.
			maxProgress_ = 2;
			
			if (!DbWizardData.Instance.DoBackup)
				maxProgress_++;
			
			// Uses Windows authentication unless a SQL account is selected; on failure, the error
			// is recorded only when the message box returns OK.
			if (!DbManager.Login(DatabaseClientType.MSSql, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword))
			{
				if (MessageBoxes.ShowErrorOK(panel_, "Login information provided to access database is wrong. Please check you entered them correctly") == DialogResult.OK)
				{
					status = eWizardState.Error;
					CallCallback(Messages.GetString("Incorrect database login information.", true), true, true);
					error_ = true;
					return;
				}
			}

			// DoUpdate takes precedence over DoSVC, and backup/restore is the fallback when
			// neither is set.
			if (DbWizardData.Instance.DoUpdate)
			{
				UpdateDatabases(DbManager);
			}
			else if (DbWizardData.Instance.DoSVC)
			{
				SetupSVCLogs(DbManager);
			}
			else
			{
				BackupRestore(DbManager);
			}

			// The job methods also set status themselves; this line overwrites it with OK whenever
			// no error was flagged.
			if (!error_)
			{
				status = eWizardState.OK;
			}
			// Logout runs on every path that gets past the login check, including failed jobs.
			DbManager.Logout(DbWizardData.Instance.DbLogin);
		}
	}
}
