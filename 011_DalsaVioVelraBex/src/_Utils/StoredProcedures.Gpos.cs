/*
 * Wraps the stored procedures that read and write GPO records, their parent and child
 * dependencies, check-out state, send versions and link lists. Each method returns false when the
 * database client is null, builds SqlParameter objects, and hands them to
 * db.ExecuteStoredProcedure. It then reads the first table of the returned DataSet into out values
 * or into a caller-supplied info object. Any exception is caught and logged through
 * Logger.Instance.ShowException, and the method then returns false. Out values are set to a
 * sentinel or an empty collection before the try block, so callers get them assigned on every
 * path. ListChildGpoReferencies hands the default action-on-detection GPO to a private helper,
 * which calls GetGpoSendVersion once for each GPO guid it gets back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex._Utils
{
    public static partial class StoredProcedures
    {
        #region AGENT

        /// <summary>
        /// Reads the agent zip version for one environment from the first cell of the first row. On
        /// any failure, version stays -1 and the method returns false.
        /// </summary>
        public static bool GetAgentZipVersion(IDatabaseClient db, Guid envGuid, out int version)
        {
            // Assigned before the try block so the out parameter has a value on every return path,
            // including the null-client and exception paths.
            version = -1;

            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                // The Guid goes to the procedure as its default string form, 36 characters with
                // hyphens, not as a uniqueidentifier value.
                SqlParameter parameterEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_get_agent_zip_version", parameterEnvGuid))
                {
                    return false;
                }

                // An empty result set makes this indexing throw, and a DBNull cell makes
                // Convert.ToInt32 throw. Both are caught below, so the method returns false with
                // version still -1.
                version = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[0]);

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion

        #region GPO

        /// <summary>
        /// Inserts a GPO row from the five given values. The result is exactly the executor's bool,
        /// so false can mean a null client, a failed call or a logged exception.
        /// </summary>
        public static bool CreateSKGpo(IDatabaseClient db, Guid gpoGuid, Int32 gpoType, string gpoName, Guid envGuid,
            EGpoSpecialAttributes specialAttributes)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                SqlParameter guidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());
                SqlParameter typeParameter = new SqlParameter("@gpoType", gpoType);
                SqlParameter nameParameter = new SqlParameter("@gpoName", gpoName);
                SqlParameter envParameter = new SqlParameter("@environmentGuid", envGuid.ToString());
                // The enum is passed as is, while GetGpoCount casts its type argument to int
                // before building the parameter.
                SqlParameter attributesParameter = new SqlParameter("@gpoAttributes", specialAttributes);

                return db.ExecuteStoredProcedure("sk_gpo_create", guidParameter, typeParameter, nameParameter,
                    envParameter, attributesParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Removes the GPO with the given guid. It reports only whether the call succeeded, not
        /// whether a row existed.
        /// </summary>
        public static bool DeleteSKGpo(IDatabaseClient db, Guid gpoGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                SqlParameter guidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                return db.ExecuteStoredProcedure("sk_gpo_delete", guidParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Counts GPOs of one type. rowCount stays -1 whenever false is returned.
        /// </summary>
        public static bool GetGpoCount(IDatabaseClient db, GpoType gpoType, out int rowCount)
        {
            rowCount = -1;

            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();
                // The cast to int means the parameter carries the numeric value of the enum.
                SqlParameter typeParameter = new SqlParameter("@gpoType", (int) gpoType);
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_count", typeParameter))
                {
                    return false;
                }

                rowCount = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[0]);
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// The returned bool is only the executor's result. Whether the name exists is signalled
        /// through gpoGuid, which stays Guid.Empty when no matching guid comes back. The guid is
        /// read even when the executor returned false, provided a table with a row is present.
        /// </summary>
        public static bool DoesGpoNameExist(IDatabaseClient db, string name, Guid guid, out Guid gpoGuid)
        {
            gpoGuid = Guid.Empty;

            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter nameParameter = new SqlParameter("@gpoName", name);
                SqlParameter guidParameter = null;
                // A non-empty guid is sent as a string, and Guid.Empty is sent as DBNull. The
                // two-argument overload below always takes the DBNull path.
                if (guid != Guid.Empty)
                {
                    guidParameter = new SqlParameter("@gpoGuid", guid.ToString());
                }
                else
                {
                    guidParameter = new SqlParameter("@gpoGuid", DBNull.Value);
                }

                bool cr = db.ExecuteStoredProcedure(ds, "sk_gpo_check_name_exists", nameParameter, guidParameter);

                // These checks come before any indexing, so an empty result leaves gpoGuid empty
                // and returns cr instead of throwing.
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0) &&
                    (ds.Tables[0].Rows[0].ItemArray.Length > 0))
                {
                    // The type test skips DBNull and any non-Guid value, for example a string
                    // column, so those also leave Guid.Empty.
                    if (ds.Tables[0].Rows[0].ItemArray[0] is Guid)
                    {
                        gpoGuid = (Guid) ds.Tables[0].Rows[0].ItemArray[0];
                    }
                }

                return cr;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        public static bool DoesGpoNameExist(IDatabaseClient db, string name, out Guid gpoGuid)
        {
            return DoesGpoNameExist(db, name, Guid.Empty, out gpoGuid);
        }

        /// <summary>
        /// Fills the caller's info object by column name, without Version, GpoData or GpoDataMD5. A
        /// missing GPO still returns true with GpoFound set to false, so callers must check
        /// GpoFound and not only the return value.
        /// </summary>
        public static bool GetGpoWithoutData(IDatabaseClient db, Guid gpoGuid, SKGpoDatabaseInfo gpoDatabaseInfo)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter guidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_without_data", guidParameter))
                {
                    return false;
                }

                // Both an absent table and an empty table count as a successful lookup that found
                // nothing.
                if ((ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0))
                {
                    gpoDatabaseInfo.GpoFound = false;
                    return true;
                }

                DataRow dr = ds.Tables[0].Rows[0];

                gpoDatabaseInfo.GpoFound = true;
                gpoDatabaseInfo.GpoGuid = (Guid) dr["guid"];
                // Convert.ToByte throws OverflowException for values above 255, for example 300.
                // That exception is caught, and the method returns false with the object partly
                // filled.
                gpoDatabaseInfo.GpoType = (GpoType) Convert.ToByte(dr["gpoType"]);
                // Trim strips leading and trailing whitespace, so a stored "Alpha   " becomes
                // "Alpha".
                gpoDatabaseInfo.Name = dr["name"].ToString().Trim();
                gpoDatabaseInfo.LockOwner = dr["lockOwner"].ToString();
                gpoDatabaseInfo.AccessState = (EAccessState) Convert.ToByte(dr["accessState"]);
                gpoDatabaseInfo.Owner = dr["owner"].ToString();
                // The two dates below are marked Utc here, as GetSingleGpoFromDatabase and
                // the list method mark the same columns, so values from these paths share
                // the same Kind.
                gpoDatabaseInfo.CreateDate = DateTime.SpecifyKind((DateTime) dr["CreateDate"], DateTimeKind.Utc);
                gpoDatabaseInfo.UpdateDate = DateTime.SpecifyKind((DateTime) dr["UpdateDate"], DateTimeKind.Utc);

                // Convert.ToInt16 overflows above 32767. The failure is caught like other read
                // errors, and the fields set before it keep their new values.
                gpoDatabaseInfo.SendVersion = Convert.ToInt16(dr["sendVersion"]);
                gpoDatabaseInfo.SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr["gpoAttributes"]);

                // SendDate is read only for a positive SendVersion. For 0 the object's existing
                // SendDate is left as it was, and the sendDate column is never touched.
                if (gpoDatabaseInfo.SendVersion > 0)
                {
                    gpoDatabaseInfo.SendDate = DateTime.SpecifyKind((DateTime) dr["sendDate"], DateTimeKind.Utc);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Reads the full GPO row by position, so the procedure's columns must stay in this order:
        /// guid, type, name, lock owner, version, access state, owner, two dates, attributes, data,
        /// MD5. Unlike GetGpoWithoutData, it indexes Tables[0] without checking the table count, so
        /// a missing table throws and ends in false.
        /// </summary>
        public static bool GetSingleGpoFromDatabase(IDatabaseClient db, Guid gpoGuid, SKGpoDatabaseInfo gpoDatabaseInfo)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter gpoGuidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_single_gpo", gpoGuidParameter))
                {
                    return false;
                }

                // An empty first table means the GPO is absent. This is reported as success with
                // GpoFound false.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    gpoDatabaseInfo.GpoFound = false;
                    return true;
                }

                DataRow dr = ds.Tables[0].Rows[0];

                gpoDatabaseInfo.GpoFound = true;
                gpoDatabaseInfo.GpoGuid = (Guid) dr.ItemArray[0];
                gpoDatabaseInfo.GpoType = (GpoType) Convert.ToByte(dr.ItemArray[1]);
                gpoDatabaseInfo.Name = dr.ItemArray[2].ToString().Trim();
                gpoDatabaseInfo.LockOwner = dr.ItemArray[3].ToString();
                gpoDatabaseInfo.Version = Convert.ToInt16(dr.ItemArray[4]);
                gpoDatabaseInfo.AccessState = (EAccessState) Convert.ToByte(dr.ItemArray[5]);
                gpoDatabaseInfo.Owner = dr.ItemArray[6].ToString();
                gpoDatabaseInfo.CreateDate = DateTime.SpecifyKind((DateTime) dr.ItemArray[7], DateTimeKind.Utc);
                gpoDatabaseInfo.UpdateDate = DateTime.SpecifyKind((DateTime) dr.ItemArray[8], DateTimeKind.Utc);

                gpoDatabaseInfo.SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr.ItemArray[9]);

                // The "as" casts give null for DBNull or any non-byte[] cell instead of throwing.
                gpoDatabaseInfo.GpoData = dr.ItemArray[10] as byte[];
                gpoDatabaseInfo.GpoDataMD5 = dr.ItemArray[11] as byte[];
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Has three outcomes: false for a null client, a failed call or an exception; true with
        /// the bytes when a row is returned; and true with gpoData null when no row comes back.
        /// </summary>
        public static bool GetGpoDataFromGpoGuid(IDatabaseClient db, Guid gpoGuid, out byte[] gpoData)
        {
            gpoData = null;

            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter gpoGuidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_data_from_guid", gpoGuidParameter))
                {
                    return false;
                }

                if (ds.Tables[0].Rows.Count != 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];

                    // A DBNull data cell also yields null here, so a null result does not tell a
                    // missing row from an empty column.
                    gpoData = dr.ItemArray[0] as byte[];
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
                // Needed because the fall-through after the try block returns true. Without this
                // line, an exception would be reported as success.
                return false;
            }

            // Reached when the call succeeded but returned no row, with gpoData still null.
            return true;
        }

        /// <summary>
        /// Writes name, version and, when the data changed, the MD5, data and diff buffer. After a
        /// successful call it clears gpo.Data and the diff buffer. When the executor returns false
        /// without throwing, both are kept. When an exception is caught, only Data is cleared.
        /// </summary>
        public static bool UpdateSKGpo(IDatabaseClient db, SKGpo gpo, bool incVersion = false)
        {
            try
            {
                if ((db == null) || (gpo == null))
                {
                    return false;
                }

                // Unlike most methods here, the guid is passed as a Guid value, not as a string.
                SqlParameter idParameter = new SqlParameter("@gpoGuid", gpo.Guid);
                SqlParameter nameParameter = new SqlParameter("@gpoName", gpo.Name);

                long version;

                // With incVersion, gpo.Version is bumped in place before the call, for example
                // from 4 to 5, and the MD5 is recomputed. The object keeps 5 even if the update
                // then fails. Otherwise the value returned by GetAndUpdateVersion is sent.
                if (incVersion)
                {
                    version = ++gpo.Version;
                    gpo.UpdateMD5();
                }
                else
                {
                    version = gpo.GetAndUpdateVersion();
                }

                SqlParameter versionParameter = new SqlParameter("@gpoVersion", version);

                SqlParameter md5Parameter = null;
                SqlParameter dataParameter = null;
                SqlParameter diffBufferParameter = null;
                // The MD5, data and diff buffer parameters are built only when the GPO reports
                // data modifications. Otherwise all three stay null and go to the executor as null
                // entries.
                if (gpo.HasDataModifications())
                {
                    // The fixed size of 16 matches the length of an MD5 digest, which is 128 bits.
                    md5Parameter = new SqlParameter("@gpoMd5", SqlDbType.Binary, 16) {Value = gpo.GetMD5()};
                    // The declared size is the data length, so the whole buffer is sent as one
                    // Image value.
                    dataParameter = new SqlParameter("@gpoData", SqlDbType.Image, gpo.Data.Length) { Value = gpo.Data };

                    var bytes = gpo.GetDiffBuffer();
                    // The diff buffer is optional. A null buffer leaves its parameter null while
                    // data and MD5 are still sent.
                    if (bytes != null)
                    {
                        diffBufferParameter = new SqlParameter("@gpoDiffBuffer", SqlDbType.Image, bytes.Length) { Value = bytes };
                    }
                }

                if (db.ExecuteStoredProcedure("sk_gpo_update",
                    idParameter,
                    nameParameter,
                    versionParameter,
                    md5Parameter,
                    dataParameter,
                    diffBufferParameter))
                {
                    // The data and diff buffer are cleared only after the procedure succeeded, so
                    // a later call without new modifications sends no stale data.
                    gpo.Data = null;
                    gpo.SetDiffBuffer(null);
                    return true;
                }
            }
            catch (Exception e)
            {
                // The null check matters because this handler also runs for exceptions raised
                // before any use of gpo is certain.
                if (gpo != null) gpo.Data = null;
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion

        #region GPODEP

        /// <summary>
        /// Records one parent-to-child link. Both guids are passed as Guid values.
        /// </summary>
        public static bool CreateGpoDependency(IDatabaseClient db, Guid parentGpoGuid, Guid childGpoGuid)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                SqlParameter parentParameter = new SqlParameter("@parentGuid", parentGpoGuid);
                SqlParameter childParameter = new SqlParameter("@childGuid", childGpoGuid);

                return db.ExecuteStoredProcedure("sk_gpo_dep_create", parentParameter, childParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Removes every dependency of one parent. An empty parent guid is rejected with false
        /// before any database call.
        /// </summary>
        public static bool ClearGpoDependencies(IDatabaseClient db, Guid parentGpoGuid)
        {
            try
            {
                if ((db == null) || (parentGpoGuid == Guid.Empty))
                {
                    return false;
                }

                SqlParameter parentParameter = new SqlParameter("@parentGuid", parentGpoGuid);

                return db.ExecuteStoredProcedure("sk_gpo_dep_clear", parentParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Lists the parents that reference a child GPO, each with its type. parentGpos is never
        /// null, but if a row fails partway through, it holds the entries added before the failure.
        /// </summary>
        public static bool ListUpperGpoReferencies(IDatabaseClient db, Guid childGpoGuid,
            out ICollection<StatementDependency> parentGpos)
        {
            parentGpos = new Collection<StatementDependency>();
            try
            {
                if ((db == null) || (childGpoGuid == Guid.Empty))
                {
                    return false;
                }

                SqlParameter childParameter = new SqlParameter("@childGuid", childGpoGuid);

                DataSet ds = new DataSet();

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_dep_list_parents", childParameter))
                {
                    return false;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Guid guid = (Guid) dr["parent_guid"];
                    // Enum.ToObject accepts the boxed integral value whatever its width, but it
                    // throws for DBNull. That exception is caught and the method returns false.
                    GpoType type = (GpoType) Enum.ToObject(typeof(GpoType), dr["GpoType"]);

                    parentGpos.Add(new StatementDependency(guid, type));
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        public static bool ListLinkTestReferencies(IDatabaseClient db, Guid testGpoGuid, out ICollection<Guid> linksGuid)
        {
            linksGuid = new Collection<Guid>();
            try
            {
                if ((db == null) || (testGpoGuid == Guid.Empty))
                {
                    return false;
                }

                SqlParameter childParameter = new SqlParameter("@testdGuid", testGpoGuid);

                DataSet ds = new DataSet();

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_dep_list_test", childParameter))
                {
                    return false;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The unboxing cast requires the gpoLinkGuid column to hold a Guid. Any other
                    // value throws and ends in false with a partial list.
                    linksGuid.Add((Guid) dr["gpoLinkGuid"]);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Builds the child list of the default action-on-detection GPO from the script guids
        /// returned by CtxStoredProcedures.ListScriptGuidActionOnDetection. The bool result of that
        /// call is ignored, and only a null collection is treated as failure.
        /// </summary>
        private static bool GetActionOnDetetionGpoReferencied(IDatabaseClient db,
            ICollection<SKGpoGuidVersionDatabaseInfo> childGposGuid)
        {
            if ((db == null) || (childGposGuid == null))
            {
                return false;
            }

            Collection<Guid> gpos;
            CtxStoredProcedures.ListScriptGuidActionOnDetection(db, out gpos);

            if (gpos == null)
            {
                return false;
            }

            // Each guid needs a send version. The first lookup that fails returns false at once,
            // leaving the entries already added in childGposGuid.
            foreach (Guid g in gpos)
            {
                // The initial 0 never survives, because GetGpoSendVersion assigns its out value on
                // every path, using -1 on failure.
                long version = 0;
                if (GetGpoSendVersion(db, g, out version))
                {
                    childGposGuid.Add(new SKGpoGuidVersionDatabaseInfo(g, version));
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lists the child GPOs of a parent, each with a version. The collection is created before
        /// the try block, so it is non-null even when false is returned.
        /// </summary>
        public static bool ListChildGpoReferencies(IDatabaseClient db, Guid parentGpoGuid, out ICollection<SKGpoGuidVersionDatabaseInfo> childGposGuid)
        {
            childGposGuid = new Collection<SKGpoGuidVersionDatabaseInfo>();

            try
            {
                if (db == null)
                {
                    return false;
                }

                // Specific case for default action on detection
                if(Object.Equals(parentGpoGuid, SKDefinedGuids.DefaultActionOnDetectionGpo))
                {
                    // The default GPO never reaches sk_gpo_dep_list_children. Its children come
                    // only from the helper, which fills the same collection.
                    return GetActionOnDetetionGpoReferencied(db, childGposGuid);
                }

                SqlParameter parentParameter = new SqlParameter("@parentGuid", parentGpoGuid);

                DataSet ds = new DataSet();
                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_dep_list_children", parentParameter))
                {
                    return false;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Unboxing with (long) succeeds only if the version column is exactly a 64-bit
                    // integer. Any other numeric type throws InvalidCastException, which is caught
                    // and gives false.
                    childGposGuid.Add(new SKGpoGuidVersionDatabaseInfo((Guid)dr["child_guid"], (long)dr["version"]));
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion

        #region CHECKOUT

        /// <summary>
        /// Checks a GPO out by its guid alone. The result is the executor's bool.
        /// </summary>
        public static bool CheckOutGpo(IDatabaseClient db, SKGpo gpo)
        {
            try
            {
                if ((db == null) || (gpo == null))
                {
                    return false;
                }

                // This parameter name has no leading @, unlike the parameters of most other
                // methods here. CheckInGpo builds its parameter the same way.
                SqlParameter gpoGuidParameter = new SqlParameter("gpoGuid", gpo.Guid.ToString());

                return db.ExecuteStoredProcedure("sk_gpo_checkout", gpoGuidParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Mirror of CheckOutGpo for the check-in procedure, with the same parameter and the same
        /// return rules.
        /// </summary>
        public static bool CheckInGpo(IDatabaseClient db, SKGpo gpo)
        {
            try
            {
                if ((db == null) || (gpo == null))
                {
                    return false;
                }

                SqlParameter gpoGuidParameter = new SqlParameter("gpoGuid", gpo.Guid.ToString());

                return db.ExecuteStoredProcedure("sk_gpo_checkin", gpoGuidParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion

        #region SENDING

        /// <summary>
        /// Reads one GPO's send version. An empty result returns false, unlike
        /// GetGpoDataFromGpoGuid, so a missing GPO makes the default action-on-detection listing
        /// above fail.
        /// </summary>
        public static bool GetGpoSendVersion(IDatabaseClient db, Guid gpoGuid, out long sendVersion)
        {
            sendVersion = -1;

            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter gpoGuidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_get_send_version", gpoGuidParameter))
                {
                    return false;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return false;
                }

                // Convert.ToInt64 accepts any numeric column, but DBNull throws and is caught,
                // leaving sendVersion at -1.
                sendVersion = Convert.ToInt64(ds.Tables[0].Rows[0].ItemArray[0]);

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        public static bool SetGpoSendVersion(IDatabaseClient db, Guid gpoGuid, long sendVersion, string adName)
        {
            try
            {
                if (db == null)
                {
                    return false;
                }

                SqlParameter gpoGuidParameter = new SqlParameter("@gpoGuid", gpoGuid.ToString());

                SqlParameter sendVersionParameter = new SqlParameter("@gpoSendVersion", sendVersion);

                SqlParameter masterNameParameter = new SqlParameter("@masterName", adName);

                return db.ExecuteStoredProcedure("sk_gpo_set_send_version", gpoGuidParameter, sendVersionParameter,
                    masterNameParameter);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        /// <summary>
        /// Lists the links of every GPO of one type. The link's own attributes column fills
        /// SpecialAttributes.
        /// </summary>
        public static bool GetLinkedGpoListFromGpoType(IDatabaseClient db, GpoType gpoType,
            out List<SKGpoLinkDatabaseInfo> linkList)
        {
            linkList = new List<SKGpoLinkDatabaseInfo>();
            try
            {
                if (db == null)
                {
                    return false;
                }

                DataSet ds = new DataSet();

                SqlParameter gpoTypeParameter = new SqlParameter("@gpoType", (int) gpoType);

                if (!db.ExecuteStoredProcedure(ds, "sk_list_gpo_link_guid_from_gpo_type", gpoTypeParameter))
                {
                    return false;
                }

                // A missing table is treated as failure here, whereas
                // GetGpoListFromTypeByEnvironment returns true with an empty list in the same
                // case.
                if (ds.Tables.Count == 0)
                {
                    return false;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var linkData = new SKGpoLinkDatabaseInfo()
                    {
                        GpoLinkGuid = (Guid) dr["gpoLinkGuid"],
                        GpoGuid = (Guid) dr["gpoGuid"],
                        TargetGuid = (Guid) dr["targetGuid"],
                        GpoName = dr["name"].ToString().Trim(),
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr["linkAttributes"]),
                        GpoType = (GpoType) Enum.ToObject(typeof(GpoType), dr["gpoType"])
                    };

                    linkList.Add(linkData);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Passes a null type, which the method below sends as DBNull.
        /// </summary>
        public static bool GetGpoListByEnvironment(IDatabaseClient db, SKEnvironment environment,
            out List<SKGpoDatabaseInfo> gpoPonoList)
        {
            return GetGpoListFromTypeByEnvironment(db, null, environment, out gpoPonoList);
        }

        /// <summary>
        /// Lists GPO records of one environment, optionally filtered by type. Each row is mapped by
        /// column name into a new info object.
        /// </summary>
        public static bool GetGpoListFromTypeByEnvironment(IDatabaseClient db, GpoType? gpoType, SKEnvironment environment,
            out List<SKGpoDatabaseInfo> gpoPonoList)
        {
            gpoPonoList = new List<SKGpoDatabaseInfo>();
            try
            {
                if ((db == null) || (environment == null))
                {
                    return false;
                }

                DataSet ds = new DataSet();

                // DBNull is the default, and it is replaced only when a type is given. A given
                // type is sent as a byte, which matches the Convert.ToByte used when reading
                // gpoType back.
                SqlParameter gpoTypeParameter = new SqlParameter("@gpoType", DBNull.Value);
                if (gpoType != null)
                {
                    gpoTypeParameter = new SqlParameter("@gpoType", (byte) (int)gpoType.Value);
                }
                SqlParameter envParameter = new SqlParameter("@environmentGuid", environment.Guid.ToString());

                if (!db.ExecuteStoredProcedure(ds, "sk_gpo_list_by_type", gpoTypeParameter, envParameter))
                {
                    return false;
                }

                // No result table counts as success with an empty list.
                if (ds.Tables.Count == 0)
                {
                    return true;
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Every entry holds a reference to the same environment argument, and no
                    // environment is read from the row.
                    var gpoData = new SKGpoDatabaseInfo()
                    {
                        GpoGuid = (Guid) dr["Guid"],
                        GpoType = (GpoType) (int) Convert.ToByte(dr["gpoType"]),
                        Name = dr["name"].ToString().Trim(),
                        LockOwner = dr["LockOwner"].ToString(),
                        Version = Convert.ToInt16(dr["Version"]),
                        AccessState = (EAccessState) Convert.ToByte(dr["accessState"]),
                        Owner = dr["Owner"].ToString(),
                        CreateDate = DateTime.SpecifyKind((DateTime) dr["CreateDate"], DateTimeKind.Utc),
                        UpdateDate = DateTime.SpecifyKind((DateTime) dr["UpdateDate"], DateTimeKind.Utc),
                        SendVersion = Convert.ToInt16(dr["sendVersion"]),
                        SpecialAttributes = (EGpoSpecialAttributes) Convert.ToInt16(dr["gpoAttributes"]),
                        Environment = environment
                    };
                    // The same rule as in GetGpoWithoutData applies: sendDate is read only when
                    // the send version is positive, so an unsent GPO keeps a default SendDate.
                    if (gpoData.SendVersion > 0)
                    {
                        gpoData.SendDate = DateTime.SpecifyKind((DateTime) dr["sendDate"], DateTimeKind.Utc);
                    }

                    // An exception on any row stops the loop, and the list keeps the rows already
                    // added while the method returns false.
                    gpoPonoList.Add(gpoData);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return false;
        }

        #endregion
    }
}
