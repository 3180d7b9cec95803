/*
 * Calls named stored procedures through IDatabaseClient to read and write application identifiers,
 * their entries and hashes, and agent license counts. Each public method checks its arguments,
 * builds an array of SqlParameter, calls ExecuteStoredProcedure (with a DataSet when rows come
 * back) and maps the rows of the first table into values returned through out parameters, with the
 * bool result reporting success. GetHashList is the shared fetch behind the two hash-list readers,
 * while GetApplicationIdentifierInfoFromRow and GetApplicationIdentifierEntriesInfo are shared by
 * the three identifier readers. Every out parameter is set before the first early return, so
 * callers always get a defined value even on failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex._Utils
{
   public static partial class StoredProcedures
   {
      /// <summary>
      /// Returns false with hashCount 0 on a null client, an empty environment Guid, a failed call,
      /// or a result with no table; a logged exception also gives false.
      /// </summary>
      public static bool GetHashCountPerDirectory(IDatabaseClient db, Guid environmentGuid, bool activeDirectory, int internalDirectoryID, out long hashCount)
      {
         hashCount = 0;

         if(db == null || environmentGuid == Guid.Empty)
         {
            return false;
         }

         try
         {
            DataSet dsHashList = new DataSet();
            // Invariant locale keeps the DataSet's culture-sensitive behaviour independent of the
            // thread culture.
            dsHashList.Locale = CultureInfo.InvariantCulture;

            // The Guid is sent as its string form, as most procedures in this file expect.
            SqlParameter environmentGuidParam = new SqlParameter("@environmentGuid", environmentGuid.ToString());
            SqlParameter activeDirectoryParam = new SqlParameter("@activeDirectory", activeDirectory);
            SqlParameter internaldirectoryIDParam = new SqlParameter("@internaldirectoryID", internalDirectoryID);

            bool success = db.ExecuteStoredProcedure(dsHashList, "sk_application_identifier_hash_list_get_count",
               new SqlParameter[] { environmentGuidParam, activeDirectoryParam, internaldirectoryIDParam });

            if(!success || dsHashList.Tables.Count == 0)
            {
               return false;
            }

            foreach(DataRow row in dsHashList.Tables[0].Rows)
            {
               // Each row overwrites hashCount, so with several rows the last one wins; an empty
               // table leaves 0 and still returns true.
               hashCount = Convert.ToInt64(row["hashValueCount"]);
            }

            return true;

         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Maps each hashIndex to a group number, where only consecutive rows with the same hashValue
      /// share a group. For example, values A, A, B, A at indexes 10, 11, 12, 13 give 10→0, 11→0,
      /// 12→1, 13→2, because equal values separated by another row start a new group.
      /// </summary>
      public static bool GetHashDatabaseIndexes(IDatabaseClient db, Guid environmentGuid, bool activeDirectory, int internalDirectoryID, out Dictionary<long, long> hashList)
      {
         hashList = new Dictionary<long, long>();

         DataSet dsHashList = new DataSet();
         dsHashList.Locale = CultureInfo.InvariantCulture;

         // On false the out dictionary is left empty; on true GetHashList guarantees Tables[0]
         // exists for the next line.
         if(!GetHashList(db, environmentGuid, activeDirectory, internalDirectoryID, dsHashList))
         {
            return false;
         }

         DataRowCollection rows = dsHashList.Tables[0].Rows;
         long groupIndex = 0;
         for(int i = 0; i < rows.Count; i++)
         {
            string hash = rows[i]["hashValue"].ToString();
            // Dictionary.Add throws on a repeated hashIndex, and the unboxing cast needs the
            // column to be Int64; neither is caught here, so such exceptions reach the caller.
            hashList.Add((long) rows[i]["hashIndex"], groupIndex);
            // Comparison is ordinal, so hashes differing only in letter case fall into different
            // groups.
            while(i + 1 < rows.Count && string.Compare(rows[i + 1]["hashValue"].ToString(), hash, StringComparison.Ordinal) == 0)
            {
               // Advancing i here consumes the matching row, so the for loop's own increment then
               // lands on the first row of the next group.
               i++;
               hashList.Add((long) rows[i]["hashIndex"], groupIndex);
            }
            groupIndex++;
         }

         return true;
      }

      /// <summary>
      /// Builds a lookup from hash string to its hashType; when the same hash string appears in
      /// several rows, the first row's type is kept and later ones are skipped.
      /// </summary>
      public static bool GetHashStringList(IDatabaseClient db, Guid environmentGuid, bool activeDirectory, int internalDirectoryID, out Dictionary<string, int> hashList)
      {
         hashList = new Dictionary<string, int>();
         DataSet dsHashList = new DataSet();
         dsHashList.Locale = CultureInfo.InvariantCulture;

         if(!GetHashList(db, environmentGuid, activeDirectory, internalDirectoryID, dsHashList))
         {
            return false;
         }

         foreach(DataRow row in dsHashList.Tables[0].Rows)
         {
            string hash = row["hashValue"].ToString();
            if(!hashList.ContainsKey(hash))
            {
               hashList.Add(hash, Convert.ToInt32(row["hashType"]));
            }
         }

         return true;
      }

      /// <summary>
      /// Fills the caller's DataSet rather than returning one, so both hash readers can share it.
      /// An internalDirectoryID of -1 is accepted, and only values below it are rejected. True
      /// means at least one table was returned.
      /// </summary>
      private static bool GetHashList(IDatabaseClient db, Guid environmentGuid, bool activeDirectory, int internalDirectoryID, DataSet dataSet)
      {
         if(db == null || internalDirectoryID < -1 || environmentGuid == Guid.Empty || dataSet == null)
         {
            return false;
         }

         try
         {
            SqlParameter environmentGuidParam = new SqlParameter("@environmentGuid", environmentGuid.ToString());
            SqlParameter activeDirectoryParam = new SqlParameter("@activeDirectory", activeDirectory);
            SqlParameter internaldirectoryIDParam = new SqlParameter("@internaldirectoryID", internalDirectoryID);

            bool success = db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_hash_list_get",
               new SqlParameter[] { environmentGuidParam, activeDirectoryParam, internaldirectoryIDParam });

            if(!success || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows == null)
            {
               return false;
            }
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }

         return true;
      }

      public static bool InsertApplicationIdentifierEntry(IDatabaseClient db, Guid applicationIdentifierGuid,
         string path, long certificateId, string description, out long databaseIndex)
      {
         databaseIndex = -1;

         if(db == null || applicationIdentifierGuid == Guid.Empty)
         {
            return false;
         }

         try
         {
            SqlParameter databaseIndexParam = new SqlParameter("@id", SqlDbType.BigInt)
            {
               Direction = ParameterDirection.Output
            };

            SqlParameter guidParam = new SqlParameter("@applicationIdentifierGuid", applicationIdentifierGuid);

            SqlParameter pathParam;
            // Blank or whitespace-only path and description, and any negative certificateId, are
            // stored as NULL. GetApplicationIdentifierEntriesInfo maps those NULLs back to an
            // empty string and -1.
            if(string.IsNullOrWhiteSpace(path))
            {
               pathParam = new SqlParameter("@path", DBNull.Value);
            }
            else
            {
               pathParam = new SqlParameter("@path", path);
            }

            SqlParameter descriptionParam;
            if(string.IsNullOrWhiteSpace(description))
            {
               descriptionParam = new SqlParameter("@description", DBNull.Value);
            }
            else
            {
               descriptionParam = new SqlParameter("@description", description);
            }

            SqlParameter certificateIdParam;
            if(certificateId < 0)
            {
               certificateIdParam = new SqlParameter("@certificateId", DBNull.Value);
            }
            else
            {
               certificateIdParam = new SqlParameter("@certificateId", certificateId);
            }

            bool success = db.ExecuteStoredProcedure("sk_application_identifier_entry_insert",
               new SqlParameter[] { guidParam, pathParam, certificateIdParam, descriptionParam, databaseIndexParam });

            if(!success)
            {
               return false;
            }

            // A NULL output arrives as DBNull.Value rather than null, so it passes this check. The
            // cast below then throws InvalidCastException, which the catch logs before returning
            // false.
            if(databaseIndexParam == null || databaseIndexParam.Value == null)
            {
               return false;
            }

            databaseIndex = (long) databaseIndexParam.Value;
            return true;

         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Uses the same NULL mapping as the insert for path, description and certificateId; a
      /// negative entry id is rejected before any call. The result is the procedure call's own
      /// success flag.
      /// </summary>
      public static bool UpdateApplicationIdentifierEntry(IDatabaseClient db, long applicationIdentifierEntryId,
         string path, long certificateId, string description)
      {
         if(db == null || applicationIdentifierEntryId < 0)
         {
            return false;
         }

         try
         {
            SqlParameter applicationIdentifierEntryIdParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);

            SqlParameter pathParam;
            if(string.IsNullOrWhiteSpace(path))
            {
               pathParam = new SqlParameter("@path", DBNull.Value);
            }
            else
            {
               pathParam = new SqlParameter("@path", path);
            }

            SqlParameter descriptionParam;
            if(string.IsNullOrWhiteSpace(description))
            {
               descriptionParam = new SqlParameter("@description", DBNull.Value);
            }
            else
            {
               descriptionParam = new SqlParameter("@description", description);
            }

            SqlParameter certificateIdParam;
            if(certificateId < 0)
            {
               certificateIdParam = new SqlParameter("@certificateId", DBNull.Value);
            }
            else
            {
               certificateIdParam = new SqlParameter("@certificateId", certificateId);
            }

            return db.ExecuteStoredProcedure("sk_application_identifier_entry_update",
               new SqlParameter[] { applicationIdentifierEntryIdParam, pathParam, certificateIdParam, descriptionParam });
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Removes one entry by id; negative ids and a null client give false without touching the
      /// database.
      /// </summary>
      public static bool DeleteApplicationIdentifierEntry(IDatabaseClient db, long applicationIdentifierEntryId)
      {
         try
         {
            if(db == null || applicationIdentifierEntryId < 0)
            {
               return false;
            }

            SqlParameter applicationIdentifierEntryIdParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);

            return db.ExecuteStoredProcedure("sk_application_identifier_entry_delete",
               new SqlParameter[] { applicationIdentifierEntryIdParam });
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Lists every identifier of an environment; no rows is a success with an empty list. With
      /// getEntries, each identifier costs one more procedure call. If that call fails, the
      /// identifier is still added with Entries left unset, and the method still returns true.
      /// </summary>
      public static bool GetApplicationIdentifiers(IDatabaseClient db, Guid environmentGuid, bool getEntries, bool getHash,
         out List<SKApplicationIdentifierDatabaseInfo> databaseInfo)
      {
         databaseInfo = new List<SKApplicationIdentifierDatabaseInfo>();

         try
         {
            if(db == null || environmentGuid == Guid.Empty)
            {
               return false;
            }

            DataSet dataSet = new DataSet();
            SqlParameter environmentGuidParam = new SqlParameter("@environmentGuid", environmentGuid.ToString());

            // A failed call gives false, while an empty result on the following lines gives true,
            // so callers can tell an error from "nothing found".
            if(!db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_get_list", new SqlParameter[] { environmentGuidParam }))
            {
               return false;
            }

            if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
            {
               return true;
            }

            foreach(DataRow row in dataSet.Tables[0].Rows)
            {
               SKApplicationIdentifierDatabaseInfo nextInfo = new SKApplicationIdentifierDatabaseInfo();
               nextInfo = GetApplicationIdentifierInfoFromRow(row);

               if(getEntries)
               {
                  List<ApplicationIdentifierEntryDatabaseInfo> entriesInfo = null;
                  if(GetApplicationIdentifierEntriesInfo(db, nextInfo.Guid, getHash, out entriesInfo))
                  {
                     nextInfo.Entries = new Collection<ApplicationIdentifierEntryDatabaseInfo>(entriesInfo);
                  }
               }

               databaseInfo.Add(nextInfo);
            }

            return true;

         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      public static bool GetApplicationIdentifiersForGpo(IDatabaseClient db, Guid gpoGuid, bool getEntries, bool getHash,
         out List<SKApplicationIdentifierDatabaseInfo> databaseInfo)
      {
         databaseInfo = new List<SKApplicationIdentifierDatabaseInfo>();

         try
         {
            if(db == null || gpoGuid == Guid.Empty)
            {
               return false;
            }

            DataSet dataSet = new DataSet();
            SqlParameter gpoGuidParam = new SqlParameter("@gpoGuid", gpoGuid.ToString());

            if(!db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_get_list_for_gpo", new SqlParameter[] { gpoGuidParam }))
            {
               return false;
            }

            if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
            {
               return true;
            }

            foreach(DataRow row in dataSet.Tables[0].Rows)
            {
               SKApplicationIdentifierDatabaseInfo nextInfo = new SKApplicationIdentifierDatabaseInfo();
               nextInfo = GetApplicationIdentifierInfoFromRow(row);

               if(getEntries)
               {
                  List<ApplicationIdentifierEntryDatabaseInfo> entriesInfo = null;
                  if(GetApplicationIdentifierEntriesInfo(db, nextInfo.Guid, getHash, out entriesInfo))
                  {
                     nextInfo.Entries = new Collection<ApplicationIdentifierEntryDatabaseInfo>(entriesInfo);
                  }
               }

               databaseInfo.Add(nextInfo);
            }
            return true;

         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// databaseInfo is never null on return. A missing identifier gives true with Found false,
      /// and only the first row is used when several come back. Unlike the list readers, a failed
      /// entry fetch makes the whole call return false.
      /// </summary>
      public static bool GetApplicationIdentifier(IDatabaseClient db, Guid applicationIdentifierGuid, bool getEntries, bool getHash,
         out SKApplicationIdentifierDatabaseInfo databaseInfo)
      {
         databaseInfo = new SKApplicationIdentifierDatabaseInfo();

         try
         {
            if(db == null || applicationIdentifierGuid == Guid.Empty)
            {
               return false;
            }

            DataSet dataSet = new DataSet();
            SqlParameter guidParam = new SqlParameter("@applicationIdentifierGuid", applicationIdentifierGuid.ToString());

            if(!db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_get", new SqlParameter[] { guidParam }))
            {
               return false;
            }

            if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
            {
               databaseInfo.Found = false;
               return true;
            }

            DataRow row = dataSet.Tables[0].Rows[0];
            // Replaces the placeholder object, so Found becomes true via
            // GetApplicationIdentifierInfoFromRow.
            databaseInfo = GetApplicationIdentifierInfoFromRow(row);

            if(!getEntries)
            {
               return true;
            }

            List<ApplicationIdentifierEntryDatabaseInfo> entriesInfo = null;
            if(!GetApplicationIdentifierEntriesInfo(db, applicationIdentifierGuid, getHash, out entriesInfo))
            {
               return false;
            }

            databaseInfo.Entries = new Collection<ApplicationIdentifierEntryDatabaseInfo>(entriesInfo);

            return true;
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Builds one identifier from a row. Dates are tagged as UTC without any conversion of their
      /// value. Guid and date columns are cast directly, so a DBNull there throws; text columns go
      /// through ToString, which turns DBNull into an empty string. identifierAttributes is read as
      /// an unsigned 32-bit value and then cast to the flags enum.
      /// </summary>
      private static SKApplicationIdentifierDatabaseInfo GetApplicationIdentifierInfoFromRow(DataRow row)
      {
         return new SKApplicationIdentifierDatabaseInfo()
         {
            Found = true,
            Guid = (Guid) row["guid"],
            Name = row["name"].ToString(),
            Description = row["description"].ToString(),
            CreateDate = DateTime.SpecifyKind((DateTime) row["createDate"], DateTimeKind.Utc),
            UpdateDate = DateTime.SpecifyKind((DateTime) row["updateDate"], DateTimeKind.Utc),
            LockOwner = row["lockOwner"].ToString(),
            IdentifierAttributes = (EIdentifierAttributes) Convert.ToUInt32(row["identifierAttributes"]),
            GpoCount = Convert.ToUInt32(row["gpoCount"])
         };
      }

      /// <summary>
      /// Lists the hashes of one entry; there is no null check and no catch, so a null client or a
      /// database exception surfaces to the caller instead of a false result. No rows returns true
      /// with an empty list.
      /// </summary>
      public static bool GetApplicationIdentifierEntrieHashes(IDatabaseClient db,
         long applicationIdentifierEntryId,
         out List<ApplicationIdentifierHashEntryDatabaseInfo> hashEntryInfos)
      {
         hashEntryInfos = new List<ApplicationIdentifierHashEntryDatabaseInfo>();

         DataSet dataSet = new DataSet();
         SqlParameter idParam = new SqlParameter("@applicationIdentifierEntryId", applicationIdentifierEntryId);
         if(!db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_single_entrie_hash_get", new SqlParameter[] { idParam }))
         {
            return false;
         }

         if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
         {
            return true;
         }

         foreach(DataRow row in dataSet.Tables[0].Rows)
         {
            ApplicationIdentifierHashEntryDatabaseInfo nextInfo = new ApplicationIdentifierHashEntryDatabaseInfo();

            nextInfo.Index = Convert.ToInt64(row["hashIndex"]);
            nextInfo.Description = row["hashDescription"].ToString();
            nextInfo.HashType = Convert.ToInt32(row["hashType"]);
            nextInfo.Value = row["hashValue"].ToString();
            hashEntryInfos.Add(nextInfo);
         }

         return true;
      }

      /// <summary>
      /// Only the hash string is filled into each HashEntry. Whether the values are distinct is
      /// left to the procedure. Exceptions are not caught here.
      /// </summary>
      public static bool GetApplicationIdentifierHashes(IDatabaseClient db, Guid applicationIdentifierGuid,
         out List<HashEntry> hashEntryInfos)
      {
         hashEntryInfos = new List<HashEntry>();

         DataSet dataSet = new DataSet();
         // Unlike most calls here, this passes the Guid object itself rather than its string form.
         SqlParameter idParam = new SqlParameter("@applicationidentifierGuid", applicationIdentifierGuid);
         if(!db.ExecuteStoredProcedure(dataSet, "sk_application_identifier_distinct_hash_get", new SqlParameter[] { idParam }))
         {
            return false;
         }

         if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
         {
            return true;
         }

         foreach(DataRow row in dataSet.Tables[0].Rows)
         {
            HashEntry nextInfo = new HashEntry();
            nextInfo.Value = row["hashValue"].ToString();
            hashEntryInfos.Add(nextInfo);
         }

         return true;
      }

      /// <summary>
      /// Works in two modes chosen by getHash. Without hashes, each row is one entry carrying its
      /// MD5 and SHA1 counts. With hashes, each row pairs an entry with at most one hash, and rows
      /// sharing an entryIndex are merged. For example, rows (7, hash 1), (7, hash 2), (9, no hash)
      /// yield entry 7 with two hashes and entry 9 with none. Callers run it inside their own try
      /// block.
      /// </summary>
      private static bool GetApplicationIdentifierEntriesInfo(IDatabaseClient db, Guid applicationIdentifierGuid, bool getHash,
         out List<ApplicationIdentifierEntryDatabaseInfo> entriesInfos)
      {
         entriesInfos = new List<ApplicationIdentifierEntryDatabaseInfo>();

         DataSet dataSet = new DataSet();
         SqlParameter guidParam = new SqlParameter("@applicationIdentifierGuid", applicationIdentifierGuid.ToString());

         string procedureName = getHash ? "sk_application_identifier_entries_get_with_hash" : "sk_application_identifier_entries_get";

         if(!db.ExecuteStoredProcedure(dataSet, procedureName, new SqlParameter[] { guidParam }))
         {
            return false;
         }

         if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
         {
            return true;
         }

         foreach(DataRow row in dataSet.Tables[0].Rows)
         {
            ApplicationIdentifierEntryDatabaseInfo entryInfo = new ApplicationIdentifierEntryDatabaseInfo();
            // NULL description and path become an empty string, and a NULL certificateId becomes
            // -1, matching the insert and update conventions.
            entryInfo.Description = row["description"] is DBNull ? string.Empty : row["description"].ToString();
            entryInfo.CertificateId = row["certificateId"] is DBNull ? -1 : Convert.ToInt64(row["certificateId"]);
            entryInfo.Index = Convert.ToInt64(row["entryIndex"]);
            entryInfo.Path = row["path"] is DBNull ? string.Empty : row["path"].ToString();

            if(!getHash)
            {
               entryInfo.MD5Count = Convert.ToInt32(row["hashMd5Count"]);
               entryInfo.SHA1Count = Convert.ToInt32(row["hashSha1Count"]);

               entriesInfos.Add(entryInfo);
            }
            else
            {
               // A DBNull hashIndex marks an entry that has no hashes; the entry is still kept,
               // just with nothing added to its list.
               if(row["hashIndex"] != DBNull.Value)
               {
                  ApplicationIdentifierHashEntryDatabaseInfo hashInfo = new ApplicationIdentifierHashEntryDatabaseInfo();
                  hashInfo.Index = Convert.ToInt64(row["hashIndex"]);
                  hashInfo.Description = row["hashDescription"].ToString();
                  hashInfo.HashType = Convert.ToInt32(row["hashType"]);
                  hashInfo.Value = row["hashValue"].ToString();
                  entryInfo.HashList.Add(hashInfo);
               }

               // Find scans the whole list linearly on every row, so the merge cost grows with the
               // square of the entry count.
               ApplicationIdentifierEntryDatabaseInfo fetchedEntry = entriesInfos.Find(entry => (entry.Index == entryInfo.Index));
               if(fetchedEntry != null)// entry already exists add hash to entry
               {
                  // The row's hash is copied into the entry seen first, and this row's own entry
                  // object is dropped.
                  foreach(ApplicationIdentifierHashEntryDatabaseInfo nextHash in entryInfo.HashList)
                  {
                     fetchedEntry.HashList.Add(nextHash);
                  }
               }
               else//new entry
               {
                  entriesInfos.Add(entryInfo);
               }
            }
         }

         return true;
      }

      /// <summary>
      /// Deletes all entries of one identifier in a single procedure call; a null client or empty
      /// Guid gives false with no call made.
      /// </summary>
      public static bool DeleteApplicationIdentifierEntries(IDatabaseClient db, Guid applicationIdentifierGuid)
      {
         if(db == null || applicationIdentifierGuid == Guid.Empty)
         {
            return false;
         }

         try
         {
            SqlParameter guidParam = new SqlParameter("@applicationIdentifierGuid", applicationIdentifierGuid);

            return db.ExecuteStoredProcedure("sk_application_identifier_entries_delete",
               new SqlParameter[] { guidParam });

         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// Records one snapshot of the secure, server and professional agent counts; a null client or
      /// value gives false.
      /// </summary>
      public static bool AddAgentsLicCount(IDatabaseClient db, AgentsLicenseCount value)
      {
         if(db == null || value == null)
         {
            return false;
         }

         try
         {
            SqlParameter secureParam = new SqlParameter("@secure", value.Secure);
            SqlParameter serverParam = new SqlParameter("@server", value.Server);
            SqlParameter professionalParam = new SqlParameter("@professional", value.Professional);

            return db.ExecuteStoredProcedure("sk_agents_lic_count_add", new SqlParameter[] { secureParam, serverParam, professionalParam });
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }
      }

      /// <summary>
      /// value stays null and the result is false both on failure and when no row exists, unlike
      /// the other readers where empty is a success. A null client throws inside the try and is
      /// logged as false. Row decoding below is outside the try, so a cast failure there surfaces
      /// to the caller.
      /// </summary>
      public static bool GetLastAgentsLicenseCount(IDatabaseClient db, out AgentsLicenseCount value)
      {
         value = null;
         DataSet dataSet = new DataSet();

         try
         {
            if(!db.ExecuteStoredProcedure(dataSet, "sk_agents_lic_count_get_last"))
            {
               return false;
            }
         }
         catch(Exception ex)
         {
            Logger.Instance.ShowException(ex);
            return false;
         }

         if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
         {
            return false;
         }

         DataRow row = dataSet.Tables[0].Rows[0];

         // minutesElapsed must unbox as Int32 and becomes a TimeSpan, so 90 gives 1 h 30 min. The
         // date is only tagged as UTC, not converted.
         value = new AgentsLicenseCount(DateTime.SpecifyKind((DateTime) row["date"], DateTimeKind.Utc), TimeSpan.FromMinutes((int) row["minutesElapsed"]));

         value.Professional = (int) row["professional"];
         value.Secure = (int) row["secure"];
         value.Server = (int) row["server"];

         return true;
      }

      private static readonly PermissionCollection _emptyPermissions = new PermissionCollection();
   }
}
