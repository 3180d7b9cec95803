/*
 * Wraps named SQL Server stored procedures for GPO records, their identifier links, their links to
 * targets and server links, all reached through an IDatabaseClient passed into each call. Each
 * method checks its inputs, builds SqlParameter objects and calls db.ExecuteStoredProcedure. Reads
 * use the overload that fills a DataSet and map the rows of its first table into info objects;
 * writes use the overload without one and return its success flag. Failure is reported as false or
 * Guid.Empty, and most exceptions are logged through Logger.Instance.ShowException rather than
 * rethrown. The methods share no state, so each call stands alone.
 */
namespace DalsaVio.VelraBex._Utils
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Windows.Forms;
    using DalsaVio._Resources;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex.Types;
    using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
    using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
    using DalsaVio.VelraBex.Types.Links;

    public static partial class StoredProcedures
    {
        #region GPO
        /// <summary>
        /// Loads every GPO tied to an application identifier into a new list of SKGpoDatabaseInfo.
        /// Returns false on a null db, an empty guid, a failed call, an exception or a result with
        /// no tables. Returns true with an empty list when the identifier has no GPOs.
        /// </summary>
        public static bool GetGpoListFromIdentifier(IDatabaseClient db, Guid guid, out List<SKGpoDatabaseInfo> dbPonoList)
        {
            // The out list is created before any check, so callers always get a non-null list,
            // even when false is returned. If an exception is thrown partway through the loop, the
            // list keeps the rows already added.
            dbPonoList = new List<SKGpoDatabaseInfo>();

            try
            {
                // An empty guid is treated as "no identifier" and returns false without going to
                // the database.
                if (db == null || guid == Guid.Empty)
                {
                    return false;
                }

                // The invariant culture keeps the data set's locale-dependent operations the same
                // on every machine.
                var ds = new DataSet
                {
                    Locale = CultureInfo.InvariantCulture
                };
                var parGuid = new SqlParameter("@identifierGuid", guid);

                // Short-circuit order matters: Tables.Count is read only after the call succeeded.
                // Only the first table is mapped, and any further tables are ignored.
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_from_identifier", new[] { parGuid }) || ds.Tables.Count == 0)
                {
                    return false;
                }

                // Columns are read by name, so a renamed column throws an ArgumentException, which
                // is caught below and turns the result into false.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // SpecifyKind marks the stored times as UTC without shifting them.
                    // Convert.ToByte throws OverflowException for values above 255, which also
                    // lands in the catch.
                    var gpoInfo = new SKGpoDatabaseInfo
                    {
                        GpoGuid = (Guid) dr["Guid"],
                        GpoType = (GpoType) Convert.ToByte(dr["gpoType"]),
                        Name = dr["name"].ToString().Trim(),
                        LockOwner = dr["LockOwner"].ToString(),
                        Version = Convert.ToInt16(dr["Version"]),
                        AccessState = (EAccessState) Convert.ToByte(dr["accessState"]),
                        Owner = dr["Owner"].ToString(),
                        CreateDate = DateTime.SpecifyKind((DateTime) dr["CreateDate"], DateTimeKind.Utc),
                        UpdateDate = DateTime.SpecifyKind((DateTime) dr["UpdateDate"], DateTimeKind.Utc),
                        SendVersion = Convert.ToInt16(dr["sendVersion"]),
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr["gpoAttributes"])
                    };

                    // The send date is read only for GPOs sent at least once. With SendVersion 0
                    // it stays at its default, and the sendDate column is never touched, so it may
                    // be DBNull for such rows.
                    if (gpoInfo.SendVersion > 0)
                    {
                        gpoInfo.SendDate = DateTime.SpecifyKind((DateTime) dr["sendDate"], DateTimeKind.Utc);
                    }

                    dbPonoList.Add(gpoInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a cast or conversion error on one row, is logged and
                // reported as false.
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Reads the number of GPOs linked to an identifier into Count. Count is changed only on
        /// success and stays as the caller set it when false is returned. This method has no
        /// try/catch, so database and conversion exceptions reach the caller.
        /// </summary>
        public static bool GetGpoCountFromIdentifier(IDatabaseClient db, Guid guid, ref int Count)
        {
            if (db == null || guid == Guid.Empty)
            {
                return false;
            }

            // The data set is disposed when the block ends; the count has already been copied out
            // by then.
            using (var ds = new DataSet())
            {
                ds.Locale = CultureInfo.InvariantCulture;
                var parGuid = new SqlParameter("@identifierGuid", guid);

                // The result must have exactly one row. Zero rows or several rows both count as
                // failure rather than as a count of zero.
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_count_from_identifier", new[] { parGuid }) || ds.Tables.Count == 0 || ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count != 1)
                {
                    return false;
                }

                // Convert.ToInt32 accepts any numeric column type for "amount" but throws on
                // DBNull.
                Count = Convert.ToInt32(ds.Tables[0].Rows[0]["amount"]);
            }

            return true;
        }

        /// <summary>
        /// Asks the database to record the RID range from currentRid to currentRid +
        /// idReservedCount for the given GPO. Returns only whether the call succeeded.
        /// </summary>
        public static bool FillRidCorrespondenceTable(IDatabaseClient db, Guid guid, long currentRid, int idReservedCount)
        {
            try
            {
                if (db == null || guid == Guid.Empty)
                {
                    return false;
                }

                var ds = new DataSet();
                var parGuid = new SqlParameter("@guidParam", guid);
                var parStartRid = new SqlParameter("@startingRid", currentRid);
                // The end of the range is computed in long arithmetic. For example, currentRid
                // 1000 with idReservedCount 50 sends startingRid 1000 and finishingRid 1050.
                var parFinishRid = new SqlParameter("@finishingRid", currentRid + idReservedCount);

                // No rows are read back; the outcome depends only on the call's return value.
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_fill_rid_corresp_table", new[] { parGuid, parStartRid, parFinishRid }))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Returns the GPO guid stored for a RID, or Guid.Empty when no row matches or anything
        /// fails. Callers must treat Guid.Empty as "not found or error".
        /// </summary>
        public static Guid GetGpoGuidByRid(IDatabaseClient db, long currentRid)
        {
            try
            {
                if (db == null)
                {
                    // The throw sits inside the try, so it is caught and logged below, and the
                    // caller receives Guid.Empty instead of the exception.
                    throw new ArgumentNullException("db");
                }

                var ds = new DataSet();
                var parRid = new SqlParameter("@Rid", currentRid);

                if (!db.ExecuteStoredProcedure(ds, "sk_get_gpoguid_by_rid", new[] { parRid }))
                {
                    return Guid.Empty;
                }

                if (ds.Tables.Count == 0)
                {
                    return Guid.Empty;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return Guid.Empty;
                }

                // Takes the first column of the first row by position; extra rows are ignored. A
                // DBNull value there fails the cast and ends in the catch.
                return (Guid) ds.Tables[0].Rows[0].ItemArray[0];
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Resolves the GPO that a link belongs to. It follows the same contract as
        /// GetGpoGuidByRid: Guid.Empty means no match, a null db or an error.
        /// </summary>
        public static Guid GetGpoGuidFromGpoLinkGuid(IDatabaseClient db, Guid gpoLinkGuid)
        {
            try
            {
                if (db == null)
                {
                    throw new ArgumentNullException("db");
                }

                var ds = new DataSet();
                var parGpoGuid = new SqlParameter("@gpoLinkGuid", gpoLinkGuid);

                if (!db.ExecuteStoredProcedure(ds, "sk_get_gpo_guid_from_gpo_link_guid", new[] { parGpoGuid }))
                {
                    return Guid.Empty;
                }

                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    return Guid.Empty;
                }

                // Reads the first column of the first row by position, so the procedure must
                // return the GPO guid as its leading column.
                return (Guid) ds.Tables[0].Rows[0].ItemArray[0];
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Removes all identifier links of one GPO. Returns false for a null db or an empty GPO
        /// guid; otherwise it returns the call's own success flag.
        /// </summary>
        public static bool ClearGpoIdentifierLinks(IDatabaseClient db, Guid gpoGuid)
        {
            if (db == null || gpoGuid == Guid.Empty)
            {
                return false;
            }

            try
            {
                var parGpoGuid = new SqlParameter("@gpoGuid", gpoGuid);
                // This overload takes no DataSet, because the procedure's result rows are not
                // needed.
                return db.ExecuteStoredProcedure("sk_gpo_clear_identifier_links", new[] { parGpoGuid });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Adds one identifier link to a GPO through a single procedure call.
        /// </summary>
        public static bool GpoIdentifierLinksAdd(IDatabaseClient db, Guid gpoGuid, Guid applicationIdentifierGuid)
        {
            // Only gpoGuid is checked against Guid.Empty; applicationIdentifierGuid is sent as
            // given.
            if (db == null || gpoGuid == Guid.Empty)
            {
                return false;
            }

            try
            {
                var parGpoGuid = new SqlParameter("@gpoGuid", gpoGuid);
                var parAppId = new SqlParameter("@identifierGuid", applicationIdentifierGuid);

                return db.ExecuteStoredProcedure("sk_gpo_identifier_link_create", new[] { parGpoGuid, parAppId });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Replaces a GPO's whole set of identifier links in one call by sending all identifiers as
        /// a table-valued parameter. A null db or a null list throws ArgumentNullException to the
        /// caller, because those checks sit outside the try. An empty GPO guid returns false.
        /// </summary>
        public static bool GpoIdentifierLinksReplace(IDatabaseClient db, Guid gpoGuid, IEnumerable<Guid> appIdentifierGuidList)
        {
            // These argument checks are not caught, which differs from the methods in this file
            // that test db inside their try block.
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }

            if (appIdentifierGuidList == null)
            {
                throw new ArgumentNullException("applicationIdentifierGuidList");
            }

            if (gpoGuid == Guid.Empty)
            {
                return false;
            }

            try
            {
                // Builds a one-column table whose column name and type must match the dbo.GuidList
                // table type. The sequence is enumerated once, and duplicates are copied as they
                // are. An empty sequence sends an empty table.
                using (var tableResult = new DataTable())
                {
                    tableResult.Columns.Add("guid", typeof(Guid));
                    foreach (var i in appIdentifierGuidList)
                    {
                        tableResult.Rows.Add(i);
                    }

                    var pargpoGuid = new SqlParameter("@gpoGuid", gpoGuid);
                    // Structured with a TypeName sends the whole DataTable as one table-valued
                    // parameter, so every identifier reaches the procedure in one round trip.
                    var par2 = new SqlParameter("@identifierGuidList", SqlDbType.Structured)
                    {
                        TypeName = "dbo.GuidList",
                        Value = tableResult
                    };

                    return db.ExecuteStoredProcedure("sk_gpo_identifier_link_replace_existing", new[] { pargpoGuid, par2 });
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }
        #endregion

        #region GPO types - link
        /// <summary>
        /// Creates a link between a GPO and a target, carrying a condition, a state, an order and
        /// attribute flags. Returns false for a null db or on error, otherwise the call's result.
        /// The guids are not checked against Guid.Empty.
        /// </summary>
        public static bool CreateSKGpoLink(IDatabaseClient db, Guid gpoLinkGuid, Guid targetGuid, Guid gpoGuid, Guid conditionId, byte linkState, short linkOrder, EGpoSpecialAttributes specialAttributes, string directoryName, string gpoName)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                // Guid parameters in this region are sent as their string form, so the procedure
                // receives them as text rather than as uniqueidentifier values.
                var par1 = new SqlParameter("@gpoLinkGuid", gpoLinkGuid.ToString());
                var par2 = new SqlParameter("@targetGuid", targetGuid.ToString());
                var par3 = new SqlParameter("@guid", gpoGuid.ToString());
                var par4 = new SqlParameter("@condGuid", conditionId.ToString());
                var par5 = new SqlParameter("@linkState", linkState);
                var par6 = new SqlParameter("@linkOrder", linkOrder);
                var par7 = new SqlParameter("@linkAttributes", specialAttributes);
                // The history label joins the two names. gpoName "Base" with directoryName "Sales"
                // gives "Base -> Sales", and a null name interpolates as an empty string.
                var par8 = new SqlParameter("@historyName", $"{gpoName} -> {directoryName}");

                return db.ExecuteStoredProcedure("sk_gpo_create_link", new[] { par1, par2, par3, par4, par5, par6, par7, par8 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Updates the GPO, target name, condition and order of an existing link identified by
        /// linkGuid. The result is the procedure call's success flag.
        /// </summary>
        public static bool UpdateSKGpoLink(IDatabaseClient db, Guid linkGuid, Guid gpoGuid, string targetName, Guid conditionGuid, int linkOrder)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                // linkOrder arrives here as an int, while CreateSKGpoLink sends a short, so the
                // parameter's inferred SQL type differs between the two calls.
                var par1 = new SqlParameter("@gpoLinkGuid", linkGuid.ToString());
                var par2 = new SqlParameter("@gpoGuid", gpoGuid.ToString());
                var par3 = new SqlParameter("@targetName", targetName);
                var par4 = new SqlParameter("@condGuid", conditionGuid.ToString());
                var par5 = new SqlParameter("@linkOrder", linkOrder);

                return db.ExecuteStoredProcedure("sk_gpo_update_link", new[] { par1, par2, par3, par4, par5 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Deletes one link by its guid. The GPO and directory names are used only to build the
        /// same "gpo -&gt; directory" history label as on creation.
        /// </summary>
        public static bool DeleteSKGpoLink(IDatabaseClient db, Guid gpoLinkGuid, string directoryName, string gpoName)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@gpoLinkGuid", gpoLinkGuid.ToString());
                // The label uses the same format as in CreateSKGpoLink, so history entries for a
                // link's creation and its deletion read alike.
                var par2 = new SqlParameter("@historyName", $"{gpoName} -> {directoryName}");

                return db.ExecuteStoredProcedure("sk_gpo_link_delete", new[] { par1, par2 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Removes the default links held for one target entry. Returns false for a null db or on
        /// error.
        /// </summary>
        public static bool DeleteEntryDefaultGpoLinks(IDatabaseClient db, Guid targetGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@targetLinkGuid", targetGuid.ToString());
                return db.ExecuteStoredProcedure("sk_gpo_default_link_delete_for_entry", new[] { par1 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Removes the links held for one target entry through a different procedure from
        /// DeleteEntryDefaultGpoLinks, which handles default links only.
        /// </summary>
        public static bool DeleteEntryGpoLinks(IDatabaseClient db, Guid targetGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@targetLinkGuid", targetGuid.ToString());
                return db.ExecuteStoredProcedure("sk_gpo_link_delete_for_entry", new[] { par1 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Appends the links of one directory to a list supplied by the caller. The list is not
        /// cleared first, so repeated calls accumulate entries.
        /// </summary>
        public static bool GetGpoLinkList(IDatabaseClient db, Guid dirGuid, List<SKGpoLinkDatabaseInfo> gpoPonoList)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var parGuid = new SqlParameter("@dirGuid", dirGuid.ToString());
                var ds = new DataSet();

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_link_get_list", new[] { parGuid }))
                {
                    return false;
                }

                // A result with no tables counts as success with nothing added, leaving the
                // caller's list unchanged.
                if (ds.Tables.Count == 0)
                {
                    return true;
                }

                // A null gpoPonoList throws only once a row exists; that exception is caught and
                // returns false.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Columns are read by position, so the procedure must return them in this
                    // exact order: link guid, target, GPO, condition, state, order, attributes,
                    // type and name.
                    var gpoInfo = new SKGpoLinkDatabaseInfo
                    {
                        GpoLinkGuid = (Guid) dr.ItemArray[0],
                        TargetGuid = (Guid) dr.ItemArray[1],
                        GpoGuid = (Guid) dr.ItemArray[2],
                        ConditionId = (Guid) dr.ItemArray[3],
                        LinkState = (ELinkState) Convert.ToByte(dr.ItemArray[4]),
                        LinkOrder = Convert.ToInt16(dr.ItemArray[5]),
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr.ItemArray[6]),
                        GpoType = (GpoType) Convert.ToByte(dr.ItemArray[7]),
                        GpoName = dr.ItemArray[8].ToString().Trim()
                    };

                    gpoPonoList.Add(gpoInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Lists every link that points at one GPO. The result goes into a fresh out list, which is
        /// non-null even when false is returned.
        /// </summary>
        public static bool GetLinkedGpoListFromGpo(IDatabaseClient db, Guid gpoGuid, out List<SKGpoLinkDatabaseInfo> gpoLinkponoList)
        {
            gpoLinkponoList = new List<SKGpoLinkDatabaseInfo>();

            try
            {
                if (db == null)
                {
                    return false;
                }

                var ds = new DataSet();
                // Guid parameters are sent as their string form, as elsewhere in this file.
                var parGpoGuid = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_list_gpo_link_from_gpo", new[] { parGpoGuid }))
                {
                    return false;
                }

                // Zero rows returns true with an empty list; the loop below would give the same
                // result.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // GpoGuid comes from the argument rather than from the row. The unboxing cast
                    // (short) requires the linkOrder column to arrive exactly as a 16-bit value;
                    // any other type throws InvalidCastException, which is caught.
                    var gpoInfo = new SKGpoLinkDatabaseInfo
                    {
                        GpoGuid = gpoGuid,
                        GpoLinkGuid = (Guid) dr.ItemArray[0],
                        TargetGuid = (Guid) dr.ItemArray[1],
                        ConditionId = (Guid) dr.ItemArray[2],
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr.ItemArray[3]),
                        LinkOrder = (short) dr.ItemArray[4]
                    };

                    gpoLinkponoList.Add(gpoInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Lists every link whose target is the given guid, using the same out-list contract as
        /// GetLinkedGpoListFromGpo.
        /// </summary>
        public static bool GetLinkedGpoListFromAdGuid(IDatabaseClient db, Guid targetGuid, out List<SKGpoLinkDatabaseInfo> gpoLinkponoList)
        {
            gpoLinkponoList = new List<SKGpoLinkDatabaseInfo>();

            try
            {
                if (db == null)
                {
                    return false;
                }

                var ds = new DataSet();
                var parGpoGuid = new SqlParameter("@targetGuid", targetGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_list_gpo_link_from_targetGuid", new[] { parGpoGuid }))
                {
                    return false;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Unlike GetLinkedGpoListFromGpo, columns here are read by name, so their
                    // order in the result does not matter. LinkOrder still uses an unboxing cast
                    // that needs a 16-bit column.
                    var gpoInfo = new SKGpoLinkDatabaseInfo
                    {
                        GpoLinkGuid = (Guid) dr["gpoLinkGuid"],
                        TargetGuid = (Guid) dr["targetGuid"],
                        GpoGuid = (Guid) dr["gpoGuid"],
                        ConditionId = (Guid) dr["conditionID"],
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr["linkAttributes"]),
                        LinkOrder = (short) dr["linkOrder"]
                    };

                    gpoLinkponoList.Add(gpoInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Appends the whole link index into the caller's collection. Each entry combines a link,
        /// its GPO's name, type and version, and its condition version.
        /// </summary>
        public static bool GetFullIndex(IDatabaseClient db, ICollection<GpoIndexDatabaseInfo> indexLinksList)
        {
            // A null collection throws to the caller, because this check comes before the try.
            if (indexLinksList == null)
            {
                throw new ArgumentNullException("indexLinksList");
            }

            try
            {
                if (db == null)
                {
                    return false;
                }

                var ds = new DataSet();
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_link_get_index_list"))
                {
                    return false;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Enum.ToObject converts any boxed integral value for gpoType. The (long)
                    // unboxing casts require 64-bit version columns, while Convert.ToInt32 accepts
                    // any numeric linkOrder column.
                    var gpoIndexInfo = new GpoIndexDatabaseInfo
                    {
                        TargetGuid = (Guid) dr["targetGuid"],
                        GpoGuid = (Guid) dr["gpoGuid"],
                        ConditionGuid = (Guid) dr["conditionID"],
                        GpoType = (GpoType) Enum.ToObject(typeof(GpoType), dr["gpoType"]),
                        Name = dr["name"].ToString().Trim(),
                        Version = (long) dr["version"],
                        ConditionVersion = (long) dr["conditionVersion"],
                        GpoLinkId = (Guid) dr["gpoLinkGuid"],
                        LinkOrder = Convert.ToInt32(dr["linkOrder"])
                    };

                    indexLinksList.Add(gpoIndexInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Appends the index entries of a single directory, picked by its internal id. The row
        /// mapping matches GetFullIndex, so a change to one should be made in both.
        /// </summary>
        public static bool GetIndexFromDirectory(IDatabaseClient db, ICollection<GpoIndexDatabaseInfo> indexLinksList, int internalDirectoryId)
        {
            if (indexLinksList == null)
            {
                throw new ArgumentNullException("indexLinksList");
            }

            try
            {
                if (db == null)
                {
                    return false;
                }

                var ds = new DataSet();

                // The integer id is sent as text through ToString.
                var parInternalDirectoryId = new SqlParameter("@internalDirectoryId", internalDirectoryId.ToString());
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_link_get_directory_index_list", new[] { parInternalDirectoryId }))
                {
                    return false;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The row mapping is the same as in GetFullIndex, so the columns must have the
                    // same names and the same types.
                    var gpoIndexInfo = new GpoIndexDatabaseInfo
                    {
                        TargetGuid = (Guid) dr["targetGuid"],
                        GpoGuid = (Guid) dr["gpoGuid"],
                        ConditionGuid = (Guid) dr["conditionID"],
                        GpoType = (GpoType) Enum.ToObject(typeof(GpoType), dr["gpoType"]),
                        Name = dr["name"].ToString().Trim(),
                        Version = (long) dr["version"],
                        ConditionVersion = (long) dr["conditionVersion"],
                        GpoLinkId = (Guid) dr["gpoLinkGuid"],
                        LinkOrder = Convert.ToInt32(dr["linkOrder"])
                    };

                    indexLinksList.Add(gpoIndexInfo);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }
        #endregion

        #region GPO types - master
        /// <summary>
        /// Creates a link between a server and a target, with an order and the target's name.
        /// Returns false for a null db or on error, otherwise the call's result.
        /// </summary>
        public static bool CreateServerLink(IDatabaseClient db, Guid serverGuid, Guid targetGuid, short linkOrder, string targetName)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@serverGuid", serverGuid.ToString());
                var par2 = new SqlParameter("@targetGuid", targetGuid.ToString());
                var par3 = new SqlParameter("@linkOrder", linkOrder);
                var par4 = new SqlParameter("@targetName", targetName);

                return db.ExecuteStoredProcedure("sk_link_master_create", new[] { par1, par2, par3, par4 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Loads every server link into a fresh out list that is non-null even on failure. A result
        /// with no tables returns true with the list empty.
        /// </summary>
        public static bool GetServerLinkList(IDatabaseClient db, out List<MasterLinkDatabaseInfo> masterLinkDatabaseInfoList)
        {
            masterLinkDatabaseInfoList = new List<MasterLinkDatabaseInfo>();

            try
            {
                if (db == null)
                {
                    return false;
                }

                var ds = new DataSet();
                if (!db.ExecuteStoredProcedure(ds, "sk_link_master_get_list"))
                {
                    return false;
                }

                if (ds.Tables.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row carries the server, target, order and GPO, plus trimmed GPO and
                    // server names. Convert.ToInt16 throws OverflowException for orders outside
                    // the short range, which is caught.
                    var mli = new MasterLinkDatabaseInfo
                    {
                        ServerGuid = (Guid) dr["serverGuid"],
                        TargetGuid = (Guid) dr["targetGuid"],
                        LinkOrder = Convert.ToInt16(dr["linkOrder"]),
                        GpoGuid = (Guid) dr["gpoGuid"],
                        PolicyName = dr["gpoName"].ToString().Trim(),
                        ServerName = dr["serverName"].ToString().Trim()
                    };

                    masterLinkDatabaseInfoList.Add(mli);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Sets a new order and target name on the link between one server and one target. Both
        /// guids together identify the link.
        /// </summary>
        public static bool UpdateServerLink(IDatabaseClient db, Guid serverGuid, Guid targetGuid, string targetName, short newLinkOrder)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@serverGuid", serverGuid.ToString());
                var par2 = new SqlParameter("@targetGuid", targetGuid.ToString());
                var par3 = new SqlParameter("@targetName", targetName);
                var par4 = new SqlParameter("@linkOrder", newLinkOrder);

                return db.ExecuteStoredProcedure("sk_link_master_update", new[] { par1, par2, par3, par4 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Removes every server link pointing at one target. This complements
        /// DeleteServerLinksFromServer, which removes by server instead.
        /// </summary>
        public static bool DeleteServerLinksFromTarget(IDatabaseClient db, Guid targetGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@targetGuid", targetGuid.ToString());
                return db.ExecuteStoredProcedure("sk_link_master_delete_for_target", new[] { par1 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Removes every link held by one server, whatever its target.
        /// </summary>
        public static bool DeleteServerLinksFromServer(IDatabaseClient db, Guid serverGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@serverGuid", serverGuid.ToString());
                return db.ExecuteStoredProcedure("sk_link_master_delete_for_server", new[] { par1 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }

        /// <summary>
        /// Deletes the single link between one target and one server. targetName is passed through
        /// alongside the two guids.
        /// </summary>
        public static bool DeleteServerLink(IDatabaseClient db, Guid targetGuid, Guid serverGuid, string targetName)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                var par1 = new SqlParameter("@targetGuid", targetGuid.ToString());
                var par2 = new SqlParameter("@serverGuid", serverGuid.ToString());
                var par3 = new SqlParameter("@targetName", targetName);

                // The array lists the server parameter before the target parameter; each
                // SqlParameter carries its own name.
                return db.ExecuteStoredProcedure("sk_link_master_delete", new[] { par2, par1, par3 });
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both);
                return false;
            }
        }
        #endregion
    }
}
