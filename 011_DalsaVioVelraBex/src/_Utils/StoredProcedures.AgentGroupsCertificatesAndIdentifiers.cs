/*
 * Wraps the stored procedures for agent groups, internal directory checkout, certificate stores
 * and application identifiers in static methods that each take an IDatabaseClient. Every method
 * checks its arguments, builds SqlParameter objects and calls db.ExecuteStoredProcedure, passing a
 * DataSet when rows must be read back. Exceptions are caught, logged through
 * Logger.Instance.ShowException and turned into a false return. A true return means the call and
 * its checks succeeded, not that a record exists; the agent group reads report a missing record
 * through the Found flag instead. Agent group rows are mapped by one shared private helper, and
 * the hash list methods send many entries in one call as XML built from a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;

namespace DalsaVio.VelraBex._Utils
{
	public static partial class StoredProcedures
	{
		#region SKAgentGroup

		/// <summary>
		/// Get an agent group from database, without data
		/// Reads the following agent group info from database:
		/// guid, name, rank, version, createDate, updateDate, lockOwner, groupAttributes, accessState
		/// </summary>
		/// <param name="db">Database client</param>
		/// <param name="guid">guid of the agent group</param>
		/// <param name="databaseInfo">agent group db info out</param>
		public static bool GetAgentGroupWithoutData(IDatabaseClient db, Guid guid, out SKAgentGroupDatabaseInfo databaseInfo)
		{
			// Assigned before any early return, so callers always get a non-null object; its
			// fields are filled only when a row comes back, and a false return leaves this freshly
			// constructed instance.
			databaseInfo = new SKAgentGroupDatabaseInfo();
			try
			{
				if (db == null)
				{
					return false;
				}

				DataSet ds = new DataSet();

				// The guid is sent as its string form here, while UpdateSKAgentGroupContent passes
				// the Guid value itself.
				SqlParameter paramGuid = new SqlParameter("@guid", guid.ToString());

				if (!db.ExecuteStoredProcedure(ds, "sk_agent_groups_get_without_data", paramGuid))
				{
					return false;
				}

				// No table or no row means the procedure ran but found nothing: the result is true
				// with Found = false, which keeps "not there" apart from a failed call.
				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				{
					databaseInfo.Found = false;
					return true;
				}

				DataRow r = ds.Tables[0].Rows[0];
				// setData is false, so Data and DataMD5 stay null and the row does not need data
				// columns.
				databaseInfo = GetAgentGroupDatabaseInfoFromRow(r, false);

				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Get a single agent group, with data, from database
		/// Reads the following agent group info from database:
		/// guid, name, rank, version, createDate, updateDate, lockOwner, groupAttributes, accessState, data, datamd5
		/// </summary>
		/// <param name="db">Database client</param>
		/// <param name="guid">guid of the agent group</param>
		/// <param name="databaseInfo">agent group db info out</param>
		public static bool GetSingleAgentGroupFromDatabase(IDatabaseClient db, Guid guid, out SKAgentGroupDatabaseInfo databaseInfo)
		{
			// Unlike GetAgentGroupWithoutData, every false return leaves databaseInfo null, so
			// callers must test the result before using it.
			databaseInfo = null;

			try
			{
				// Guid.Empty is rejected here, whereas GetAgentGroupWithoutData sends it to the
				// database.
				if (db == null || guid == Guid.Empty)
				{
					return false;
				}

				DataSet ds = new DataSet();

				SqlParameter paramGuid = new SqlParameter("@guid", guid.ToString());

				if (!db.ExecuteStoredProcedure(ds, "sk_agent_groups_get", paramGuid))
				{
					return false;
				}

				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				{
					databaseInfo = new SKAgentGroupDatabaseInfo();
					databaseInfo.Found = false;
					return true;
				}

				DataRow r = ds.Tables[0].Rows[0];
				// With setData true the row must also carry "data" and "datamd5"; if either column
				// is missing, the indexer throws and the method returns false.
				databaseInfo = GetAgentGroupDatabaseInfoFromRow(r, true);

				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Get agent group full data (data and datamd5)
		/// </summary>
		public static bool GetAgentGroupData(IDatabaseClient db, Guid guid, out byte[] data, out byte[] md5)
		{
			data = null;
			md5 = null;

			try
			{
				if (db == null || guid == Guid.Empty)
				{
					return false;
				}

				DataSet ds = new DataSet();

				SqlParameter paramGuid = new SqlParameter("@guid", guid.ToString());

				if (!db.ExecuteStoredProcedure(ds, "sk_agent_groups_get_data", paramGuid))
				{
					return false;
				}

				// A missing row returns false, so for this method "not found" and "call failed"
				// look the same to the caller.
				if (ds.Tables[0].Rows.Count == 0)
				{
					return false;
				}
				else
				{
					DataRow r = ds.Tables[0].Rows[0];
					// The "as byte[]" casts give null for a NULL column, so a true result can
					// still carry null data or a null checksum.
					data = r["data"] as byte[];
					md5 = r["datamd5"] as byte[];
					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Update agent group data (and update version with update date)
		/// </summary>
		public static bool UpdateSKAgentGroupContent(IDatabaseClient db, SKAgentGroup agentGroup, bool incVersion = false)
		{
			try
			{
				if (db == null || agentGroup == null)
				{
					return false;
				}

				// The Guid itself is passed here, while the read methods pass guid.ToString().
				SqlParameter paramGuid = new SqlParameter("@guid", agentGroup.Guid);
				SqlParameter paramName = new SqlParameter("@name", agentGroup.Name);
				long version;
				// Either branch changes the agentGroup object before the database call. With
				// incVersion the Version is incremented in place and the MD5 recomputed; otherwise
				// GetAndUpdateVersion supplies the value. A failed update keeps the new version on
				// the object.
				if (incVersion)
				{
					version = ++agentGroup.Version;
					agentGroup.UpdateMD5();
				}
				else
				{
					version = agentGroup.GetAndUpdateVersion();
				}
				SqlParameter paramVersion = new SqlParameter("@version", version);
				SqlParameter paramDataMd5 = null;
				SqlParameter paramData = null;

				SqlParameter paramDiffBuffer = null;

				// The data, checksum and diff parameters are built only when the group reports
				// data changes. Otherwise they stay null and are handed to ExecuteStoredProcedure
				// as null entries, so only guid, version and name carry values.
				if (agentGroup.HasDataModifications())
				{
					// The parameter is fixed at 16 bytes, the length of an MD5 digest.
					paramDataMd5 = new SqlParameter("@datamd5", SqlDbType.Binary, 16)
					{
						Value = agentGroup.GetMD5()
					};
					// Its size is taken from Data.Length, so Data must be non-null whenever
					// HasDataModifications is true; if it is null, the exception is caught and the
					// method returns false.
					paramData = new SqlParameter("@data", SqlDbType.Image, agentGroup.Data.Length)
					{
						Value = agentGroup.Data
					};

					// The diff buffer is optional even when data changed; a null buffer leaves
					// @diffBuffer as a null entry.
					byte[] diffBuf = agentGroup.GetDiffBuffer();

					if (diffBuf != null)
						paramDiffBuffer = new SqlParameter("@diffBuffer", SqlDbType.Image, diffBuf.Length) { Value = diffBuf };
				}

				if (db.ExecuteStoredProcedure("sk_agent_groups_update", paramGuid,
					paramVersion, paramDataMd5, paramData, paramDiffBuffer, paramName))
				{
					// After a successful update the object's Data and diff buffer are cleared, so
					// callers must not expect the content to still be held by agentGroup.
					agentGroup.Data = null;
					agentGroup.SetDiffBuffer(null);

					return true;
				}
			}
			catch (Exception ex)
			{
				// On an exception only Data is cleared and the diff buffer is kept; when the
				// procedure simply returns false, neither is cleared.
				if (agentGroup != null)
				{
					agentGroup.Data = null;
				}
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Update agent groups ranks.
		/// </summary>
		public static bool UpdateSKAgentGroupsRanks(IDatabaseClient db, int internalDirectoryId,
												Dictionary<int, int> newRanksDic, string directoryName, byte[] diffBuffer)
		{
			try
			{
				// An empty dictionary counts as failure, not as a no-op.
				if (db == null || newRanksDic == null || newRanksDic.Count == 0)
				{
					return false;
				}

				foreach (KeyValuePair<int, int> kvp in newRanksDic)
				{
					// Every key (a new rank) and every value must be positive, because the
					// encoding loop below counts ranks up from 1.
					if (kvp.Key <= 0 || kvp.Value <= 0)
					{
						return false;
					}
				}

				// Builds a comma-separated list with one slot per rank from 1 up to the largest
				// key. A slot holds the value only when it differs from its rank; unchanged or
				// absent ranks leave an empty slot by growing the separator. For example, {1→1,
				// 2→3, 3→2} gives ",3,2", and {2→5} gives ",5".
				string ranks = string.Empty;

				string separator = string.Empty;

				int newRank = 1;
				int ridx, overalRidx;
				overalRidx = newRanksDic.Count;
				// Runs until every dictionary entry has been met, so the number of iterations
				// equals the largest key; a very large key means that many passes even for a
				// single entry.
				while (overalRidx > 0)
				{
					if (newRanksDic.TryGetValue(newRank, out ridx))
					{
						overalRidx--;
						if (newRank != ridx)
						{
						ranks = ranks + separator + ridx;
						separator = ",";
						}
						else
						{
							// An unchanged rank only lengthens the separator, so trailing
							// unchanged ranks add nothing. For example, {1→2, 2→1, 3→3} encodes as
							// "2,1".
							separator += ",";
						}
					}
					else
					{
						separator += ",";
					}

					newRank++;
				}

				SqlParameter paramRanks = new SqlParameter("@ranks", ranks);
				SqlParameter paramInternalDirectoryId = new SqlParameter("@internalDirectoryID", internalDirectoryId);
				SqlParameter paramDirectoryName = new SqlParameter("@directoryName", directoryName);
				SqlParameter paramDiffBuf = new SqlParameter("diffBuffer", diffBuffer);

				return db.ExecuteStoredProcedure("sk_agent_groups_update_ranks", paramRanks, paramInternalDirectoryId, paramDirectoryName, paramDiffBuf) ? true : false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Get agent group list from db (without data)
		/// </summary>
		public static bool GetAgentGroupListByInternalDirectory(IDatabaseClient db, int internalDirectoryId,
												List<SKAgentGroupDatabaseInfo> ponoList)
		{
			try
			{
				// Rows are appended to the caller's list without clearing it, so any earlier
				// entries are kept.
				if (db == null || ponoList == null)
				{
					return false;
				}

				DataSet ds = new DataSet();

				SqlParameter paramInternalDirectoryId = new SqlParameter("@internalDirectoryID", internalDirectoryId);

				if (!db.ExecuteStoredProcedure(ds, "sk_agent_groups_list_without_data", paramInternalDirectoryId))
				{
					return false;
				}

				// A result with no table is treated as an empty list: it returns true and leaves
				// the list unchanged.
				if (ds.Tables.Count == 0)
				{
					return true;
				}

				foreach (DataRow r in ds.Tables[0].Rows)
				{
					ponoList.Add(GetAgentGroupDatabaseInfoFromRow(r, false));
				}

				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Builds agent group database info from a database row
		/// </summary>
		/// <param name="setData">does not set data by default</param>
		private static SKAgentGroupDatabaseInfo GetAgentGroupDatabaseInfoFromRow(DataRow row, bool setData = false)
		{
			// The name is trimmed; both dates are marked Local without any conversion of their
			// value; and groupAttributes and accessState are read as bytes and cast to their
			// enums, so undefined numbers pass through unchanged. A NULL lockOwner becomes an
			// empty string through DBNull.ToString.
			SKAgentGroupDatabaseInfo ret = new SKAgentGroupDatabaseInfo
			{
				Found = true,
				Guid = (Guid)row["guid"],
				Name = row["name"].ToString().Trim(),
				Rank = Convert.ToInt32(row["rank"]),
				Version = Convert.ToInt64(row["version"]),
				CreateDate = DateTime.SpecifyKind((DateTime)row["createDate"], DateTimeKind.Local),
				UpdateDate = DateTime.SpecifyKind((DateTime)row["updateDate"], DateTimeKind.Local),
				LockOwner = row["lockOwner"].ToString(),
				SpecialAttributes = (EAgentGroupSpecialAttributes)Convert.ToByte(row["groupAttributes"]),
				AccessState = (EAccessState)Convert.ToByte(row["accessState"]),
			};

			// With setData false the data columns are never indexed, so rows from queries without
			// them map cleanly.
			if (setData)
			{
				ret.Data = row["data"] as byte[];
				ret.DataMD5 = row["datamd5"] as byte[];
			}
			else
			{
				ret.Data = null;
				ret.DataMD5 = null;
			}

			return ret;
		}

		/// <summary>
		/// Checkout an agent group.
		/// </summary>
		public static bool CheckOutAgentGroup(IDatabaseClient db, Guid agentGroupGuid)
		{
			try
			{
				if (db == null || agentGroupGuid == Guid.Empty)
				{
					return false;
				}

				// The guid is sent as a string, and the result is exactly what the client returns;
				// CheckInAgentGroup below is the matching call with the same parameter.
				SqlParameter param = new SqlParameter("agentGroupGuid", agentGroupGuid.ToString());

				return db.ExecuteStoredProcedure("sk_agent_group_checkout", param);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Checkin an agent group.
		/// </summary>
		public static bool CheckInAgentGroup(IDatabaseClient db, Guid agentGroupGuid)
		{
			try
			{
				if (db == null || agentGroupGuid == Guid.Empty)
				{
					return false;
				}

				SqlParameter param = new SqlParameter("agentGroupGuid", agentGroupGuid.ToString());

				return db.ExecuteStoredProcedure("sk_agent_group_checkin", param);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Checkout internal directory.
		/// </summary>
		/// <param name="db">Database client</param>
		/// <param name="directoryId">Id of the internal directory</param>
		/// <returns>True if the call to the database was successful, else false</returns>
		public static bool CheckOutInternalDirectory(IDatabaseClient db, int directoryId)
		{
			try
			{
				// Only negative ids are rejected, so 0 is sent to the procedure.
				if (db == null || directoryId < 0)
				{
					return false;
				}

				// The same parameter name and shape is used by CheckInInternalDirectory, the
				// matching checkin call.
				SqlParameter param = new SqlParameter("internalDirectory", directoryId);

				return db.ExecuteStoredProcedure("sk_internal_directory_checkout", param);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Checkin internal directory.
		/// </summary>
		/// <param name="db">Database client</param>
		/// <param name="directoryId">Id of the internal directory</param>
		/// <returns>True if the call to the database was successful, else false.</returns>
		public static bool CheckInInternalDirectory(IDatabaseClient db, int directoryId)
		{
			try
			{
				if (db == null || directoryId < 0)
				{
					return false;
				}

				SqlParameter param = new SqlParameter("internalDirectory", directoryId);

				return db.ExecuteStoredProcedure("sk_internal_directory_checkin", param);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		#endregion

		#region Certificates

		/// <param name="db">Database client</param>
		public static bool CreateCertificateStore(IDatabaseClient db, Guid envGuid, out long storeID)
		{
			// storeID stays -1 on every false return, including failed validation.
			storeID = -1;

			if (db == null || envGuid == Guid.Empty)
			{
				return false;
			}

			try
			{
				DataSet ds = new DataSet();

				SqlParameter paramGuid = new SqlParameter("@environmentGuid", envGuid);

				if (db.ExecuteStoredProcedure(ds, "sk_certificate_store_create", paramGuid))
				{
					// Success needs exactly one table with exactly one row; any other shape
					// returns false even when the procedure itself succeeded.
					if (ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1)
					{
						DataRow r = ds.Tables[0].Rows[0];
						// Convert.ToInt64 accepts any numeric column type here, unlike
						// GetCertificatesStoreID, which casts directly.
						storeID = Convert.ToInt64(r["storeID"]);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			return false;
		}

		/// <param name="db">Database client</param>
		public static bool GetCertificatesStoreID(IDatabaseClient db, Guid envGuid, out long storeID)
		{
			storeID = -1;

			if (db == null || envGuid == Guid.Empty)
			{
				return false;
			}

			try
			{
				DataSet ds = new DataSet();

				SqlParameter paramGuid = new SqlParameter("@environmentGuid", envGuid);

				// The call result is kept and the DataSet is inspected regardless. A result
				// without exactly one row returns false. When one row exists, storeID is filled
				// even if ret is false, and that false is what gets returned.
				bool ret = db.ExecuteStoredProcedure(ds, "sk_certificate_store_get_id", paramGuid);

				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count != 1)
				{
					return false;
				}

				DataRow r = ds.Tables[0].Rows[0];
				// The direct cast needs a bigint column; any other type throws, and the method
				// returns false.
				storeID = (long)r["index"];

				return ret;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <param name="db">Database client</param>
		public static bool GetCertificateListByStore(IDatabaseClient db, long storeID, List<SKCertificate> certificates)
		{
			try
			{
				if (db == null || certificates == null)
				{
					return false;
				}

				DataSet ds = new DataSet();

				SqlParameter paramStoreID = new SqlParameter("@storeID", storeID);

				// Results are appended to the caller's list without clearing it; with no table the
				// list stays as it was and true is returned.
				if (!db.ExecuteStoredProcedure(ds, "sk_certificate_getlist", paramStoreID))
				{
					return false;
				}

				if (ds.Tables.Count == 0)
				{
					return true;
				}

				foreach (DataRow r in ds.Tables[0].Rows)
				{
					// "index" must be a bigint and "data" non-NULL. A failing row throws, returns
					// false, and leaves the rows added so far in the list.
					certificates.Add(new SKCertificate((long)r["index"], r["description"].ToString(), (byte[])r["data"]));
				}

				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Get cerficate list used for cerificate auth to a given environment id
		/// </summary>
		/// <param name="db">Database client</param>
		public static bool GetCertificatesUsedInDirectory(IDatabaseClient db, Guid environmentGuid,
											int directoryID, List<SKCertificate> certificates)
		{
			// A directoryID of -1 is accepted and only values below -1 are rejected; the check
			// runs outside the try, so a null db never reaches the logger.
			if (db == null || certificates == null ||
				directoryID < -1 ||
				environmentGuid == Guid.Empty)
			{
				return false;
			}

			try
			{
				SqlParameter paramEnvironmentGuid = new SqlParameter("@environmentGuid", environmentGuid.ToString());
				SqlParameter paramDirectoryID = new SqlParameter("@directoryID", directoryID);

				using (DataSet ds = new DataSet())
				{
					// The DataSet uses the invariant culture and is disposed by the using block
					// when the method leaves.
					ds.Locale = CultureInfo.InvariantCulture;

					if (!db.ExecuteStoredProcedure(ds, "sk_application_identifier_certificate_list_get", paramEnvironmentGuid, paramDirectoryID))
					{
						return false;
					}

					// Unlike GetCertificateListByStore, a result with no table returns false here.
					if (ds.Tables.Count == 0 || ds.Tables[0].Rows == null)
					{
						return false;
					}

					// The list is cleared only after a successful call, so every earlier false
					// return leaves it untouched, while an exception in the loop leaves it partly
					// filled.
					certificates.Clear();
					foreach (DataRow r in ds.Tables[0].Rows)
					{
						certificates.Add(new SKCertificate((long)r["index"], r["description"].ToString(), (byte[])r["data"]));
					}

					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <param name="db">Database client</param>
		public static bool AddCertificate(IDatabaseClient db, long storeID, string description, string thumbprint, byte[] data)
		{
			// Description, thumbprint and data are required; storeID is passed without a range
			// check.
			if (db == null || description == null || thumbprint == null || data == null)
			{
				return false;
			}

			try
			{
				DataSet ds = new DataSet();

				SqlParameter paramStoreIndex = new SqlParameter("@storeIndex", storeID);
				SqlParameter paramDescription = new SqlParameter("@description", description);
				SqlParameter paramThumbprint = new SqlParameter("@thumbprint", thumbprint);
				SqlParameter paramData = new SqlParameter("@data", data);

				return db.ExecuteStoredProcedure(ds, "sk_certificate_add", paramStoreIndex,
					paramDescription, paramThumbprint, paramData);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			return false;
		}

		/// <summary>
		/// Remove a certificate
		/// </summary>
		public static bool RemoveCertificate(IDatabaseClient db, long certID)
		{
			// certID is passed without a range check; whether a missing certificate counts as
			// failure is left to the procedure and the client.
			if (db == null)
			{
				return false;
			}

			try
			{
				SqlParameter paramCertID = new SqlParameter("@certId", certID);

				return db.ExecuteStoredProcedure("sk_certificate_remove", paramCertID);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			return false;
		}

		/// <summary>
		/// Update certificate description
		/// </summary>
		public static bool UpdateCertificateDescription(IDatabaseClient db, long certID, string newDescription)
		{
			// newDescription is not checked and may be sent as null.
			if (db == null)
			{
				return false;
			}

			try
			{
				SqlParameter paramCertID = new SqlParameter("@certId", certID);
				SqlParameter paramNewDescription = new SqlParameter("@newDescription", newDescription);

				return db.ExecuteStoredProcedure("sk_certificate_update", paramCertID, paramNewDescription);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			return false;
		}

		#endregion
		#region SKApplicationIdentifier

		/// <summary>
		/// Creates an application identifier record for an environment. Both guids must be
		/// non-empty and name must hold non-whitespace text; description is not checked and may be
		/// null, and identifierAttributes is passed through as a plain int.
		/// </summary>
		public static bool CreateApplicationIdentifier(IDatabaseClient db, Guid appIdentifierGuid,
													   Guid environmentGuid, string name, string description, int identifierAttributes)
		{
			try
			{
				if (db == null || appIdentifierGuid == Guid.Empty || environmentGuid == Guid.Empty || string.IsNullOrWhiteSpace(name))
				{
					return false;
				}

				SqlParameter paramAppIdentifierGuid = new SqlParameter("@applicationIdentifierGuid", appIdentifierGuid.ToString());
				SqlParameter paramEnvironmentGuid = new SqlParameter("@environmentGuid", environmentGuid.ToString());
				SqlParameter paramName = new SqlParameter("@name", name);
				SqlParameter paramDescription = new SqlParameter("@description", description);
				SqlParameter paramIdentifierAttributes = new SqlParameter("@identifierAttributes", identifierAttributes);

				return db.ExecuteStoredProcedure("sk_application_identifier_create", paramAppIdentifierGuid, paramEnvironmentGuid, paramDescription, paramName, paramIdentifierAttributes) ? true : false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		public static bool UpdateApplicationIdentifier(IDatabaseClient db, Guid appIdentifierGuid, string name, string description, byte[] diffBuffer)
		{
			try
			{
				if (db == null || appIdentifierGuid == Guid.Empty || string.IsNullOrWhiteSpace(name))
				{
					return false;
				}

				SqlParameter paramAppIdentifierGuid = new SqlParameter("@applicationIdentifierGuid", appIdentifierGuid.ToString());
				SqlParameter paramName = new SqlParameter("@name", name);
				SqlParameter paramDescription = new SqlParameter("@description", description);
				SqlParameter paramDiffBuffer = null;

				if (diffBuffer != null)
				{
					paramDiffBuffer = new SqlParameter("@diffBuffer", SqlDbType.Image, diffBuffer.Length) { Value = diffBuffer };
				}

				return db.ExecuteStoredProcedure("sk_application_identifier_update", paramAppIdentifierGuid, paramName, paramDescription, paramDiffBuffer) ? true : false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Deletes an identifier by its guid, sent in string form; Guid.Empty is rejected before
		/// any call.
		/// </summary>
		public static bool DeleteApplicationIdentifier(IDatabaseClient db, Guid appIdentifierGuid)
		{
			try
			{
				if (db == null || appIdentifierGuid == Guid.Empty)
				{
					return false;
				}

				SqlParameter paramAppIdentifierGuid = new SqlParameter("@applicationIdentifierGuid", appIdentifierGuid.ToString());

				return db.ExecuteStoredProcedure("sk_application_identifier_delete", paramAppIdentifierGuid) ? true : false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Checkout an application identifier.
		/// </summary>
		public static bool CheckOutApplicationIdentifier(IDatabaseClient db, Guid appIdentifierGuid)
		{
			// Locks the identifier through the checkout procedure, returning the client's result
			// unchanged; CheckInApplicationIdentifier is the matching call.
			try
			{
				if (db == null || appIdentifierGuid == Guid.Empty)
				{
					return false;
				}

				SqlParameter paramAppIdentifierGuid = new SqlParameter("@applicationIdentifierGuid", appIdentifierGuid.ToString());

				return db.ExecuteStoredProcedure("sk_application_identifier_checkout", paramAppIdentifierGuid);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Checkin an application identifier.
		/// </summary>
		public static bool CheckInApplicationIdentifier(IDatabaseClient db, Guid appIdentifierGuid)
		{
			try
			{
				if (db == null || appIdentifierGuid == Guid.Empty)
				{
					return false;
				}

				SqlParameter paramAppIdentifierGuid = new SqlParameter("@applicationIdentifierGuid", appIdentifierGuid.ToString());

				return db.ExecuteStoredProcedure("sk_application_identifier_checkin", paramAppIdentifierGuid);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}
		}

		/// <summary>
		/// Inserts every hash entry for one application identifier entry in a single procedure
		/// call, passing the entries as one XML string.
		/// </summary>
		public static bool InsertMultipleHash(IDatabaseClient db,
											  IEnumerable<ApplicationIdentifierHashEntryDatabaseInfo> hashList,
											  long applicationIdentifierEntryId)
		{
			if (db == null || hashList == null)
			{
				return false;
			}

			// An empty sequence returns true without touching the database, so callers can pass
			// empty lists freely.
			if (!hashList.GetEnumerator().MoveNext())
			{
				return true;
			}

			try
			{
				// The table name "data" and the column names become the XML element names, so
				// renaming any of them changes the XML the procedure receives. The columns are
				// created without a type, which makes them string columns that store each value as
				// text.
				DataTable dataTable = new DataTable("data");
				dataTable.Columns.Add("type");
				dataTable.Columns.Add("value");
				dataTable.Columns.Add("description");

				foreach (var hash in hashList)
				{
					// The argument order must match the column order above: type, value,
					// description.
					dataTable.Rows.Add(hash.HashType, hash.Value, hash.Description);
				}

				string xmlHashList;
				using (var sw = new StringWriter())
				{
					// WriteXml writes each row as a "data" element under a root element, with one
					// child element per column.
					dataTable.WriteXml(sw);
					xmlHashList = sw.ToString();
				}

				SqlParameter hashListParam = new SqlParameter("@xmlHashList", xmlHashList);
				SqlParameter applicationIdentifierEntryIdParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);

				return db.ExecuteStoredProcedure("sk_application_identifier_hash_list_insert_xml", hashListParam, applicationIdentifierEntryIdParam);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Sends all hash updates for one application identifier entry in a single call, using the
		/// same XML layout as InsertMultipleHash plus an index column.
		/// </summary>
		public static bool UpdateMultipleHash(IDatabaseClient db,
											  IEnumerable<ApplicationIdentifierHashEntryDatabaseInfo> hashList,
											  long applicationIdentifierEntryId)
		{
			if (db == null || hashList == null)
			{
				return false;
			}

			if (!hashList.GetEnumerator().MoveNext())
			{
				return true;
			}

			try
			{
				DataTable dataTable = new DataTable("data");
				dataTable.Columns.Add("type");
				dataTable.Columns.Add("value");
				// The index column identifies each existing entry; the Rows.Add arguments below
				// must stay in this same column order of type, value, index, description.
				dataTable.Columns.Add("index");
				dataTable.Columns.Add("description");

				foreach (var hash in hashList)
				{
					dataTable.Rows.Add(hash.HashType, hash.Value, hash.Index, hash.Description);
				}

				string xmlHashList;
				using (var sw = new StringWriter())
				{
					dataTable.WriteXml(sw);
					xmlHashList = sw.ToString();
				}
				SqlParameter hashListParam = new SqlParameter("@xmlHashList", xmlHashList);
				SqlParameter applicationIdentifierEntryIdParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);

				return db.ExecuteStoredProcedure("sk_application_identifier_hash_list_update_xml", hashListParam, applicationIdentifierEntryIdParam);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		/// <summary>
		/// Deletes hash entries for one application identifier entry in a single call, sending only
		/// their indexes as XML.
		/// </summary>
		public static bool DeleteMultipleHash(IDatabaseClient db,
											  IEnumerable<ApplicationIdentifierHashEntryDatabaseInfo> hashList,
											  long applicationIdentifierEntryId)
		{
			if (db == null || hashList == null)
			{
				return false;
			}

			if (!hashList.GetEnumerator().MoveNext())
			{
				return true;
			}

			try
			{
				DataTable dataTable = new DataTable("data");
				// Only the index of each entry is written, so the other fields of the passed
				// entries are ignored.
				dataTable.Columns.Add("index");

				foreach (ApplicationIdentifierHashEntryDatabaseInfo hash in hashList)
				{
					dataTable.Rows.Add(hash.Index);
				}

				string xmlHashList;
				using (var sw = new StringWriter())
				{
					dataTable.WriteXml(sw);
					xmlHashList = sw.ToString();
				}
				SqlParameter hashListParam = new SqlParameter("@xmlHashList", xmlHashList);
				SqlParameter applicationIdentifierEntryIdParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);

				return db.ExecuteStoredProcedure("sk_application_identifier_hash_list_delete_xml", hashListParam, applicationIdentifierEntryIdParam);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return false;
		}

		#endregion
	}
}
