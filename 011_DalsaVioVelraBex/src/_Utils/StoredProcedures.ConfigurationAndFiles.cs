/*
 * Wraps stored procedures for configuration storage, group permissions, key/value properties,
 * queued files per environment, md5-based file bypasses, whitelisting templates and indexes, and
 * per-server and per-environment md5 and directory records. Every method takes an IDatabaseClient,
 * builds SqlParameter objects and hands them to ExecuteStoredProcedure, which either reports
 * success as a bool or also fills a DataSet that the method reads from the first table. Most
 * methods catch exceptions, log them silently through Logger and turn them into return codes or
 * false, while a few let exceptions reach the caller. Many lookups report whether the call worked
 * through the return value and the result itself through an out parameter, so callers must check
 * both. Where an md5 goes out as a sized parameter it is declared as 16-byte binary, and several
 * methods reject arrays of any other length.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Types.UserManagement;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex._Utils
{
	// class for calls to stored procedures
	public static partial class StoredProcedures
	{
		// Save the configuration in database
		public static int SaveConfiguration(IDatabaseClient db, byte[] config)
		{
			// Return codes: 0 when the procedure ran, 1 when db or config is null or the call
			// reports failure, -2 when an exception was caught and logged.
			try
			{
				if (db == null || config == null)
					return 1;
				string storedProcedure = "sk_console_save";

				if (!db.ExecuteStoredProcedure(storedProcedure, new SqlParameter("@data", config)))
					return 1;

				return 0;

			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}
		}

		/// <summary>
		/// Unlike the overload above, null arguments throw ArgumentNullException and nothing is
		/// caught, so database errors reach the caller; the result is simply the bool from the
		/// call, with the username passed alongside the data.
		/// </summary>
		public static bool SaveConfiguration(IDatabaseClient db, string username, byte[] config)
		{
			if (db == null) throw new ArgumentNullException(nameof(db));
			if (username == null) throw new ArgumentNullException(nameof(username));
			if (config == null) throw new ArgumentNullException(nameof(config));

			if (!db.ExecuteStoredProcedure("sk_console_save_for_user",
				new SqlParameter("@username", username),
				new SqlParameter("@data", config)))
				return false;

			return true;
		}

		// load and get the configuration from database
		public static byte[] loadConfiguration(IDatabaseClient db)
		{
			// Returns null in every failure case: null db, a failed call, no result table, no
			// rows, or a caught exception.
			try
			{
				if (db == null)
					return null;
				string storedProcedure = "sk_console_load";

				using (var ds = new DataSet())
				{
					if ((!db.ExecuteStoredProcedure(ds, storedProcedure, (SqlParameter[])null)) || (ds.Tables.Count <= 0) || (ds.Tables[0].Rows.Count <= 0))
						return null;

					// Only the "data" column of the first row is read; any further rows are
					// ignored.
					var data = ds.Tables[0].Rows[0]["data"];

					// The as-cast yields null instead of throwing when the column holds DBNull or
					// any non-binary value.
					return data as byte[];
				}
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return null;
			}
		}


		// set the permission of a group
		public static int SetPermission(IDatabaseClient db, string groupName, Permission permit)
		{
			try
			{
				// groupName is not checked and goes out as given; only db and permit must be
				// non-null.
				if (db == null || permit == null)
					return 1;

				string storedProcedure = "sk_permission_set";

				// The flag sent as @value is 0 for EPermit.UNAUTHORIZED and 1 for every other
				// EPermit value, so the database sees a permission only as on or off.
				if (!db.ExecuteStoredProcedure(storedProcedure,
					new SqlParameter("@groupName", groupName),
					new SqlParameter("@roleName", permit.DBName),
					new SqlParameter("@value", (permit.Permit == EPermit.UNAUTHORIZED) ? 0 : 1)))
				{
					return 1;
				}

				return 0;

			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}
		}

		public static int SetGroup(IDatabaseClient db, User user, SKEntity group)
		{
			try
			{
				// Null inputs give -1 here, unlike the 1 that SetPermission returns for null
				// input; 1 means the call failed, 0 success, -2 a caught exception.
				if (db == null || user == null || group == null)
					return -1;
				string storedProcedure = "sk_user_setGroup";

				if (!db.ExecuteStoredProcedure(storedProcedure,
					new SqlParameter("@userName", user.Name),
					new SqlParameter("@groupName", group.Name)))
				{
					return 1;
				}

				return 0;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}
		}


		public static long GetConfigSendVersion(IDatabaseClient db, string configurationID, byte[] md5, eTableType type)
		{
			try
			{
				// -1 covers both invalid input (null db or md5, null or empty id) and a failed
				// call, so callers cannot tell them apart; -2 means an exception was logged.
				if (db == null || md5 == null || configurationID == null || configurationID.Length <= 0)
					return -1;

				// The procedure name is built from the enum member name by string concatenation,
				// so each eTableType value selects its own procedure; a member named X would call
				// "sk_X_sendversion".
				string storedProcedure = "sk_" + type + "_sendversion";
				// Declared as a BigInt output so the procedure can write the version back; its
				// Value is read only after the call returns.
				var version = new SqlParameter("@version", SqlDbType.BigInt)
				{
					Direction = ParameterDirection.Output
				};
				if (!db.ExecuteStoredProcedure(storedProcedure, new SqlParameter("@guid", configurationID), new SqlParameter("@md5", md5), version))
				{
					return -1;
				}

				// The cast to long throws if the procedure left the output as DBNull; the catch
				// below turns that into -2.
				long retval = (long)version.Value;

				return retval;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}

		}

		public static long GetConfigSendVersion(IDatabaseClient connection, Guid configurationID, byte[] md5, eTableType type)
		{
			try
			{
				// Converts the Guid to its standard hyphenated string and delegates; the inner
				// overload already catches and logs, so this catch only covers exceptions raised
				// outside that call.
				return GetConfigSendVersion(connection, configurationID.ToString(), md5, type);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}
		}

		public static DateTime GetDatabaseTime(IDatabaseClient db)
		{
			try
			{
				if (db == null)
				{
					return DateTime.MinValue;
				}
				// The time comes back through an output DateTime parameter rather than a result
				// set.
				var dateParam = new SqlParameter("@value", SqlDbType.DateTime);

				dateParam.Direction = ParameterDirection.Output;

				var storedProcedure = "sk_date_get";
				if (db.ExecuteStoredProcedure(storedProcedure, dateParam))
				{
					// SpecifyKind only labels the value as UTC without shifting it, so the value
					// is reported as UTC exactly as the database wrote it.
					return DateTime.SpecifyKind((DateTime)dateParam.Value, DateTimeKind.Utc);
				}
				else
				{
					// A failed call gives MinValue marked UTC, while a null db or an exception
					// gives MinValue with unspecified kind; comparing against DateTime.MinValue
					// matches all three, since DateTime equality ignores Kind.
					return DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
				}
			}
			catch (Exception exception)
			{
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return DateTime.MinValue;
			}
		}

		public static string GetProperty(IDatabaseClient db, string propertyName)
		{
			// Nothing here is caught and db is not checked, so errors from the call or from the
			// cast below reach the caller; null is returned when the call fails or yields no rows.
			var retval = new DataSet();
			// A null name is sent as an explicit SQL NULL rather than as a null parameter value.
			if (!db.ExecuteStoredProcedure(retval, "sk_conf_getProperty", new SqlParameter("@key", propertyName ?? (object)DBNull.Value))
				|| (retval.Tables.Count == 0)
				|| (retval.Tables[0].Rows.Count == 0))
			{
				return null;
			}

			// Reads the first column of the first row and casts it directly to string.
			return (string)retval.Tables[0].Rows[0][0];
		}

		public static int SetProperty(IDatabaseClient db, string propertyName, string value)
		{
			try
			{
				// Returns 0 on success, 1 when the call fails, -1 for a null db and -2 for a
				// caught exception.
				if (db == null)
					return -1;

				SqlParameter key = new SqlParameter("@key", propertyName ?? (object)DBNull.Value);
				// Only the key is mapped to DBNull when null; the value goes out as given.
				SqlParameter valueParam = new SqlParameter("@Value", value);
				if (db.ExecuteStoredProcedure("sk_conf_setProperty", key, valueParam))
				{
					return 0;
				}

				return 1;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return -2;
			}
		}

		public static bool DeleteProperty(IDatabaseClient db, string propertyName)
		{
			// Uses the DataSet overload of ExecuteStoredProcedure and returns only its bool;
			// exceptions are not caught here.
			return db.ExecuteStoredProcedure(new DataSet(), "sk_conf_deleteProperty", new SqlParameter("@key", propertyName ?? (object)DBNull.Value));
		}

		public static bool GetFilesToSend(IDatabaseClient db, Guid envGuid, out Collection<FileInformation> files)
		{
			// files is assigned before any check so callers always receive a non-null collection,
			// empty on every early return.
			files = new Collection<FileInformation>();

			try
			{
				if (db == null || envGuid == Guid.Empty)
					return false;

				var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				var retVal = new DataSet();
				if (!db.ExecuteStoredProcedure(retVal, "sk_get_files_to_send_by_env", envGuidParam))
					return false;

				// A call that succeeds but returns no table counts as success with no files.
				if (retVal.Tables.Count == 0)
					return true;

				foreach (DataRow row in retVal.Tables[0].Rows)
				{
					// Each row must hold fullPath, md5 and data; a DBNull in md5 or data makes a
					// cast throw, and the method then returns false with the rows read so far
					// still in files.
					var temp = new FileInformation(row["fullPath"].ToString(), (byte[])row["md5"]);
					// The file content is attached with SetData after construction rather than
					// through the constructor.
					temp.SetData((byte[])row["data"]);
					files.Add(temp);
				}
				return true;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool AddFileToSend(IDatabaseClient db, string name, string fullPath, byte[] md5, byte[] data, Guid envGuid)
		{
			try
			{
				// Only db and envGuid are checked; a null data array makes data.Length throw
				// before the call, which the catch turns into false.
				if (db == null || envGuid == Guid.Empty)
					return false;

				var nameParam = new SqlParameter("@name", name);
				var fullPathParam = new SqlParameter("@fullPath", fullPath);
				var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				// md5 is declared as fixed 16-byte binary; the length of the array passed in is
				// not checked here.
				var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};
				// Content goes out as an Image parameter sized to the array length.
				var dataParam = new SqlParameter("@data", SqlDbType.Image, data.Length)
				{
					Value = data
				};

				return db.ExecuteStoredProcedure("sk_add_file_to_send", nameParam, fullPathParam, md5Param, dataParam, envGuidParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool GetFileToSendCount(IDatabaseClient db, Guid envGuid, out int fileCount)
		{
			// fileCount stays -1 on every failure path, so -1 marks an unknown count.
			fileCount = -1;

			try
			{
				// Unlike the other file-queue methods, Guid.Empty is not rejected and is sent as
				// its string form.
				if (db == null)
					return false;

				var ds = new DataSet();
				var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				if (!db.ExecuteStoredProcedure(ds, "sk_get_file_to_send_count", envGuidParam))
					return false;

				// Reads the first value of the first row; Convert.ToInt32 accepts integer columns
				// of other widths. A result with no table or no row throws here and ends as false
				// with fileCount still -1.
				fileCount = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[0]);
				return true;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool UpdateFileToSend(IDatabaseClient db, string name, string fullPath, byte[] md5, byte[] data, Guid envGuid)
		{
			try
			{
				// Same checks and parameters as AddFileToSend, sent to the update procedure; a
				// null data array also ends in false through the catch.
				if (db == null || envGuid == Guid.Empty)
					return false;

				var nameParam = new SqlParameter("@name", name);
				var fullPathParam = new SqlParameter("@fullPath", fullPath);
				var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};
				var dataParam = new SqlParameter("@data", SqlDbType.Image, data.Length)
				{
					Value = data
				};

				return db.ExecuteStoredProcedure("sk_update_file_to_send", nameParam, fullPathParam, md5Param, dataParam, envGuidParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool DeleteFileToSend(IDatabaseClient db, string name, Guid envGuid)
		{
			try
			{
				// Only db and envGuid are checked; name goes out as given.
				if (db == null || envGuid == Guid.Empty)
					return false;

				var nameParam = new SqlParameter("@name", name);
				var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());

				return db.ExecuteStoredProcedure("sk_delete_file_to_send", nameParam, envGuidParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool AddFileBypass(IDatabaseClient db, string path, byte[] md5)
		{
			try
			{
				//db is null or md5 is null or md5's length is different from md5 bytes or path is empty
				if (db == null || md5 == null || (md5.Length != 16) || string.IsNullOrWhiteSpace(path))
				{
					return false;
				}

				// path must be non-blank here, unlike AddWhitelistingIndex where path is passed
				// unchecked.
				SqlParameter pathParam = new SqlParameter("@path", path);

				SqlParameter md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				// The result is the bool from the call; any exception is logged and ends as false.
				return db.ExecuteStoredProcedure("sk_add_file_bypass", md5Param, pathParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool CheckFileBypass(IDatabaseClient db, byte[] md5, out bool exists)
		{
			// The return value only says whether the lookup ran; the answer is in exists, which
			// stays false whenever the method returns false.
			exists = false;

			//db is null or md5 is null or md5's length is different from md5 bytes
			if (db == null || md5 == null || (md5.Length != 16))
			{
				return false;
			}

			using (var ds = new DataSet())
			{
				// InvariantCulture keeps the DataSet's culture-dependent behaviour independent of
				// the machine's settings.
				ds.Locale = CultureInfo.InvariantCulture;

				var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				// Anything other than exactly one row counts as a failed lookup, and no try block
				// surrounds this, so exceptions from the call reach the caller.
				if (!db.ExecuteStoredProcedure(ds, "sk_check_file_bypass", md5Param)
				  || (ds.Tables.Count == 0)
				  || (ds.Tables[0].Rows == null)
				  || (ds.Tables[0].Rows.Count != 1))
				{
					return false;
				}

				// The "count" column decides the answer: a count of 3 gives exists true, 0 gives
				// false.
				exists = Convert.ToInt32(ds.Tables[0].Rows[0]["count"]) > 0;
			}

			return true;
		}

		public static bool RemoveFileBypass(IDatabaseClient db, byte[] md5)
		{
			try
			{
				//db is null or md5 is null or md5's length is different from md5 bytes
				if (db == null || md5 == null || (md5.Length != 16))
				{
					return false;
				}

				var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				// Same 16-byte rule as the add and check methods, so the three accept the same md5
				// values.
				return db.ExecuteStoredProcedure("sk_remove_file_bypass", md5Param);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool AddWhitelistingTemplateValue(IDatabaseClient db, string path, string certificateHashString, byte[] certificateBytes, string target, string type)
		{
			try
			{
				// Only db is checked; target and type go out as given.
				if (db == null)
					return false;

				var targetParam = new SqlParameter("@target", target);
				var typeParam = new SqlParameter("@type", type);
				// Path and certificate hash default to explicit SQL NULL and are replaced only
				// when a non-blank string is supplied, so a whitespace-only path is sent as NULL.
				var pathParam = new SqlParameter("@path", DBNull.Value);
				if (!string.IsNullOrWhiteSpace(path))
				{
					pathParam = new SqlParameter("@path", path);
				}
				var certificateHashStringParam = new SqlParameter("@certificateHashString", DBNull.Value);
				if (!string.IsNullOrWhiteSpace(certificateHashString))
				{
					certificateHashStringParam = new SqlParameter("@certificateHashString", certificateHashString);
				}
				// A null or empty certificate array leaves this parameter null in the argument
				// list rather than sending SQL NULL.
				SqlParameter certificateBytesParam = null;
				if (certificateBytes != null && certificateBytes.Length > 0)
				{
					certificateBytesParam = new SqlParameter("@certificateBytes", SqlDbType.Image, certificateBytes.Length)
					{
						Value = certificateBytes
					};
				}

				return db.ExecuteStoredProcedure("sk_add_whitelisting_template_value", pathParam, certificateHashStringParam, certificateBytesParam, targetParam, typeParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool AddWhitelistingIndex(IDatabaseClient db, string path, byte[] md5, DateTime date)
		{
			try
			{
				// A date equal to default(DateTime), that is DateTime.MinValue, is rejected as
				// unset; path is not checked.
				if (db == null || date == default(DateTime) || md5 == null || md5.Length != 16)
					return false;


				var pathParam = new SqlParameter("@path", path);
				// The SQL type of the date parameter is inferred from the DateTime value.
				var dateParam = new SqlParameter("@indexDate", date);
				var md5Param = new SqlParameter("@indexMd5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				return db.ExecuteStoredProcedure("sk_add_whitelisting_index", md5Param, dateParam, pathParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool DoesWhitelistingIndexExist(IDatabaseClient db, byte[] md5, DateTime date, out bool exists)
		{
			// Mirrors CheckFileBypass: the bool reports whether the query ran, exists holds the
			// answer, and exceptions are not caught.
			exists = false;

			if (db == null || date == default(DateTime) || md5 == null || md5.Length != 16)
				return false;

			using (var ds = new DataSet())
			{
				ds.Locale = CultureInfo.InvariantCulture;

				var dateParam = new SqlParameter("@indexDate", date);
				var md5Param = new SqlParameter("@indexMd5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				// Requires exactly one result row, whose "count" column is then compared against
				// zero.
				if (!db.ExecuteStoredProcedure(ds, "sk_check_whitelisting_index", md5Param, dateParam)
				  || (ds.Tables.Count == 0)
				  || (ds.Tables[0].Rows == null)
				  || (ds.Tables[0].Rows.Count != 1))
				{
					return false;
				}

				exists = Convert.ToInt32(ds.Tables[0].Rows[0]["count"]) > 0;
			}

			return true;
		}

		public static bool GetWhitelistingValuesCount(IDatabaseClient db, out int Count)
		{
			// Count stays -1 when db is null or the result is not exactly one row; exceptions are
			// not caught.
			Count = -1;

			if (db == null)
				return false;

			using (var ds = new DataSet())
			{
				ds.Locale = CultureInfo.InvariantCulture;

				// The count procedure takes no parameters.
				if (!db.ExecuteStoredProcedure(ds, "sk_get_whitelisting_template_values_count")
				  || (ds.Tables.Count == 0)
				  || (ds.Tables[0].Rows == null)
				  || (ds.Tables[0].Rows.Count != 1))
				{
					return false;
				}

				Count = Convert.ToInt32(ds.Tables[0].Rows[0]["count"]);
			}

			return true;
		}

		public static bool GetWhitelistingValuesAndCerts(IDatabaseClient db, out List<WhitelistingTemplateValuePono> values)
		{
			// values is always non-null; it is empty after early failures but may hold part of the
			// rows if a later row throws.
			values = new List<WhitelistingTemplateValuePono>();

			try
			{
				if (db == null)
					return false;

				var retVal = new DataSet();
				if (!db.ExecuteStoredProcedure(retVal, "sk_get_whitelisting_template_values_and_certs"))
					return false;

				if (retVal.Tables.Count == 0)
					return true;

				foreach (DataRow row in retVal.Tables[0].Rows)
				{
					// DBNull in path, target or type becomes an empty string through ToString,
					// while a DBNull certificate becomes null; a non-binary certificate value
					// throws and ends in false.
					var temp = new WhitelistingTemplateValuePono
					{
						Path = row["path"].ToString(),
						Target = row["target"].ToString(),
						Type = row["type"].ToString(),
						CertificateBytes = row["certificateBytes"] is DBNull ? null : (byte[])row["certificateBytes"],
					};
					values.Add(temp);
				}
				return true;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}
		public static bool UpdateServerConfMd5(IDatabaseClient db, byte[] md5, Guid serverGuid)
		{
			try
			{
				// Rejects a null or wrongly sized md5 and an empty server guid before sending
				// anything.
				if (db == null || serverGuid == Guid.Empty || md5 == null || md5.Length != 16)
					return false;

				var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

				var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
				{
					Value = md5
				};

				return db.ExecuteStoredProcedure("sk_update_server_conf_md5", md5Param, serverGuidParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool SetServerConfOutdated(IDatabaseClient db, bool outdated, Guid serverGuid)
		{
			try
			{
				if (db == null || serverGuid == Guid.Empty)
					return false;

				var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

				// The bool value is sent as a SQL bit.
				var outdatedParam = new SqlParameter("@outdated", outdated);

				return db.ExecuteStoredProcedure("sk_set_server_conf_outdated", outdatedParam, serverGuidParam);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool UpdateServerActiveDirectory(IDatabaseClient db, Guid serverGuid, Guid directoryGuid)
		{
			try
			{
				// Only serverGuid is checked; directoryGuid, even Guid.Empty, is sent as its
				// string form.
				if (db == null || serverGuid == Guid.Empty)
					return false;

				var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

				var directoryGuidPram = new SqlParameter("@directoryGuid", directoryGuid.ToString());

				return db.ExecuteStoredProcedure("sk_update_server_active_directory",serverGuidParam, directoryGuidPram);
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

        public static bool UpdateServerInternalDirectory(IDatabaseClient db, Guid serverGuid, Guid directoryGuid)
        {
            try
            {
                // Same checks as UpdateServerActiveDirectory, sent to the internal directory
                // procedure.
                if (db == null || serverGuid == Guid.Empty)
                    return false;

                var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

                var directoryGuidPram = new SqlParameter("@directoryGuid", directoryGuid.ToString());

                return db.ExecuteStoredProcedure("sk_update_server_internal_directory", serverGuidParam, directoryGuidPram);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return false;
            }
        }

        public static bool DeleteServerActiveDirectory(IDatabaseClient db, Guid serverGuid)
        {
            try
            {
                // Only the server guid is sent; an empty guid is rejected before the call.
                if (db == null || serverGuid == Guid.Empty)
                    return false;

                var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

                return db.ExecuteStoredProcedure("sk_delete_server_active_directory", serverGuidParam);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return false;
            }
        }

        public static bool DeleteServerInternalDirectory(IDatabaseClient db, Guid serverGuid)
        {
            try
            {
                if (db == null || serverGuid == Guid.Empty)
                    return false;

                var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

                return db.ExecuteStoredProcedure("sk_delete_server_internal_directory", serverGuidParam);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return false;
            }
        }

        public static bool GetServerConfOutdated(IDatabaseClient db, Guid serverGuid, out bool outdated)
		{
			// outdated starts as true, so every failure path reports the configuration as
			// outdated.
			outdated = true;

			try
			{
				if (db == null || serverGuid == Guid.Empty)
					return false;

				var ds = new DataSet();
				var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

				if (!db.ExecuteStoredProcedure(ds, "sk_get_server_conf_outdated", serverGuidParam))
					return false;

				// The first column of the first row is cast straight to bool; DBNull, or a result
				// with no rows, throws and ends as false with outdated still true.
				outdated = (bool)ds.Tables[0].Rows[0].ItemArray[0];
				return true;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool GetServerConfMd5(IDatabaseClient db, Guid serverGuid, out byte[] md5)
		{
			// md5 stays null when db is null, the guid is empty, the call fails or the stored
			// value is DBNull.
			md5 = null;

			try
			{
				if (db == null || serverGuid == Guid.Empty)
					return false;

				var ds = new DataSet();
				var serverGuidParam = new SqlParameter("@serverGuid", serverGuid.ToString());

				if (!db.ExecuteStoredProcedure(ds, "sk_get_server_conf_md5", serverGuidParam))
					return false;

				// A stored NULL is reported as false rather than reaching the cast below.
				if (ds.Tables[0].Rows[0].ItemArray[0] is DBNull)
				{
					return false;
				}

				md5 = (byte[])ds.Tables[0].Rows[0].ItemArray[0];
				// A non-null array of the wrong length is left in md5 while the method returns
				// false, so callers must check the result before using md5.
				return md5 != null && md5.Length == 16;
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
				return false;
			}
		}

        public static bool UpdateAgentZipMd5(IDatabaseClient db, byte[] md5, Guid envGuid)
        {
            try
            {
                // Same checks as UpdateServerConfMd5, keyed by environment instead of server.
                if (db == null || envGuid == Guid.Empty || md5 == null || md5.Length != 16)
                    return false;

                var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());

                var md5Param = new SqlParameter("@md5", SqlDbType.Binary, 16)
                {
                    Value = md5
                };

                return db.ExecuteStoredProcedure("sk_update_agent_zip_md5", md5Param, envGuidParam);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return false;
            }
        }

        public static bool GetAgentZipMd5(IDatabaseClient db, Guid envGuid, out byte[] md5)
        {
            md5 = null;

            try
            {
                // Unlike the update, an empty envGuid is not rejected and goes out as its string
                // form.
                if (db == null)
                    return false;

                var ds = new DataSet();
                var envGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_get_agent_zip_md5", envGuidParam))
                    return false;

                if (ds.Tables[0].Rows[0].ItemArray[0] is DBNull)
                {
                    return false;
                }

                md5 = (byte[])ds.Tables[0].Rows[0].ItemArray[0];
                // As in GetServerConfMd5, a wrong-length value stays in md5 while false is
                // returned.
                return md5 != null && md5.Length == 16;
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.SILENT);
                return false;
            }
        }
    }
}
