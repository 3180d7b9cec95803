/*
 * These methods wrap named stored procedures behind an IDatabaseClient. Each one builds
 * SqlParameters, with GUIDs mostly sent as text, and calls ExecuteStoredProcedure, either
 * fire-and-forget or with a DataSet whose first table is mapped into out parameters or a returned
 * list. Exceptions are logged through Logger.Instance.ShowException in GUI mode and turned into
 * false or an empty list, so callers see failure only as a return value. Server objects carry a
 * lock owner column, and GetServersList turns it into a DBState by comparing it with the caller's
 * LockId; the checkout, update and checkin procedures work on that same record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex._Utils
{
    public static partial class StoredProcedures
    {
        #region Ad Group

        /// <summary>
        /// Returns true only when the procedure call succeeds. A successful call that returns no
        /// table still yields true with groups left null, so callers must null-check groups even on
        /// success.
        /// </summary>
        public static bool GetAdGroups(IDatabaseClient db, Guid envGuid, out Collection<AdGroupDBPono> groups)
        {
            // Rows are gathered in a local collection and published to groups only after every row
            // converts, so a bad row leaves groups null rather than half-filled.
            var result = new Collection<AdGroupDBPono>();
            groups = null;
            try
            {
                // A null client or an empty environment GUID is rejected before any parameter is
                // built or the database is touched.
                if(db == null || envGuid == Guid.Empty)
                    return false;
                var paramEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());
                var ds  = new DataSet();
                if (db.ExecuteStoredProcedure(ds, "sk_get_group_list_by_env", paramEnvGuid))
                {
                    if (ds.Tables.Count <= 0)
                        return true;
                    foreach(DataRow row in ds.Tables[0].Rows)
                    {
                        // The direct Guid cast requires groupGuid to be a non-null
                        // uniqueidentifier. A DBNull there throws InvalidCastException, which the
                        // catch below turns into false.
                        var grp = new AdGroupDBPono((Guid)row["groupGuid"], row["name"].ToString(), row["dn"].ToString());
                        result.Add(grp);
                    }
                    groups = result;
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Only db and envGuid are validated; an empty groupGuid or a null name or DN is passed
        /// straight to the procedure. The result is whatever ExecuteStoredProcedure reports.
        /// </summary>
        public static bool AddAdGroup(IDatabaseClient db, Guid groupGuid, string groupName, string groupDN, Guid envGuid)
        {
            try
            {
                if (db == null || envGuid == Guid.Empty)
                    return false;
                SqlParameter sqlGroupGuid = new SqlParameter("@groupGuid", groupGuid.ToString());
                SqlParameter sqlGroupName = new SqlParameter("@groupName", groupName);
                SqlParameter sqlGroupDn = new SqlParameter("@groupDn", groupDN);
                SqlParameter sqlEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());
                return db.ExecuteStoredProcedure("sk_add_ad_group", sqlGroupGuid, sqlGroupName, sqlGroupDn, sqlEnvGuid);
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// The group is identified by the pair of group GUID and environment GUID, with both sent
        /// as text.
        /// </summary>
        public static bool RemoveAdGroup(IDatabaseClient db, Guid groupGuid, Guid envGuid)
        {
            try
            {
                if (db == null || envGuid == Guid.Empty)
                    return false;
                SqlParameter sqlGroupGuid = new SqlParameter("@groupGuid", groupGuid.ToString());
                SqlParameter sqlEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());
                return db.ExecuteStoredProcedure("sk_remove_ad_group", sqlGroupGuid, sqlEnvGuid);
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        #endregion


        #region external console object

        /// <summary>
        /// Create an external console object in DB
        /// </summary>
        public static bool CreateSKServerObject(IDatabaseClient db, Guid guid, string name, string ip, string secondaryIP, Guid gpoGuid, Guid environmentGuid)
        {
            // This check sits outside the try, so a null client returns false without logging
            // anything.
            if (db == null)
                return false;

            try
            {
                SqlParameter paramGuid = new SqlParameter("@guid", guid.ToString());
                SqlParameter paramName = new SqlParameter("@name", name);
                SqlParameter paramIP = new SqlParameter("@ip", ip);

                SqlParameter paramGpoGuid;
                // An empty gpoGuid is stored as SQL NULL. GetServersList maps a DBNull gpoGuid
                // back to Guid.Empty, so the empty value round-trips.
                if (gpoGuid == Guid.Empty)
                    paramGpoGuid = new SqlParameter("@gpoGuid", DBNull.Value);
                else
                    paramGpoGuid = new SqlParameter("@gpoGuid", gpoGuid);

                SqlParameter paramSecondaryIp = new SqlParameter("@secondaryIP", secondaryIP);
                // The environment GUID is passed as a Guid value here, while @guid above is passed
                // as its string form.
                SqlParameter paramEnvGuid = new SqlParameter("@environmentGuid", environmentGuid);

                return db.ExecuteStoredProcedure("sk_velrabex_server_create", paramGuid, paramName, paramIP, paramSecondaryIp, paramGpoGuid, paramEnvGuid);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }
        /// <summary>
        /// Delete an external console object in DB
        /// </summary>
        public static bool DeleteSKServerObject(IDatabaseClient db, Guid guid)
        {
            // Returns false without logging for a null client; otherwise returns the procedure's
            // success flag for deleting by GUID.
            if (db == null)
                return false;

            try
            {
                SqlParameter paramGuid = new SqlParameter("@guid", guid.ToString());
                return db.ExecuteStoredProcedure("sk_velrabex_server_delete", paramGuid);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Creates a list of external server from DB environment
        /// </summary>
        public static bool GetServersList(IDatabaseClient db, string LockId, SKEnvironment environment, out List<SKServerObject> externalServers)
        {
            // The list is created before any check, so callers always receive a non-null list. On
            // a false return caused by an exception, it may still hold the servers added before
            // the failing row.
            externalServers = new List<SKServerObject>();
            if (db == null)
                return false;
            try
            {
                DataSet ds = new DataSet();
                // A null environment throws here inside the try and ends up as a logged false.
                SqlParameter paramEnvGuid = new SqlParameter("@environmentGuid", environment.Guid.ToString());
                bool ret = db.ExecuteStoredProcedure(ds, "sk_velrabex_servers_list", paramEnvGuid);
                if (!ret)
                    return false;
                // Table 0 is read without checking Tables.Count; a result with no table throws
                // IndexOutOfRangeException, which is caught and returned as false.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Guid-typed columns that may be NULL are mapped to Guid.Empty. lastSync and
                    // configurationOutdated are cast directly, so a NULL in either makes the whole
                    // call fail. SpecifyKind labels lastSync as UTC without shifting its value.
                    SKServerObject srv = new SKServerObject {
                        Guid = (Guid)row["guid"],
                        Name = row["name"].ToString().Trim(),
                        ConsoleIPSync = row["primary_ip"].ToString().Trim(),
                        AgentIPSync = row["secondary_ip"].ToString().Trim(),
                        GpoGuid = row["gpoGuid"] is DBNull ? Guid.Empty : (Guid)row["gpoGuid"],
                        Environment = environment,
                        LastSyncDate = DateTime.SpecifyKind((DateTime)row["lastSync"], DateTimeKind.Utc),
                        Outdated = (bool)row["configurationOutdated"],
                        ActiveDirectoryGuid = (row["activeDirectoryGuid"] is DBNull ? Guid.Empty : (Guid)row["activeDirectoryGuid"]),
                        InternalDirectoryGuid = (row["internalDirectoryGuid"] is DBNull ? Guid.Empty : (Guid)row["internalDirectoryGuid"]),
                        DBGpoGuid = (row["gpoGuid"] is DBNull ? Guid.Empty : (Guid)row["gpoGuid"])
                    };

                    // ToString turns a DBNull lock owner into an empty string, which matches
                    // neither branch below except the last.
                    srv.LockOwner = row["lockID"].ToString();

                    // The comparison ignores case. For example, with LockId "abc": an owner "ABC"
                    // gives Checkout, an owner of exactly one space gives Checkin, and an owner of
                    // "" or any other id gives ReadOnly.
                    if (string.Compare(srv.LockOwner, LockId, true) == 0)
                        srv.DBState = EDBState.Checkout;
                    else if (srv.LockOwner == " ")
                        srv.DBState = EDBState.Checkin;
                    else
                        srv.DBState = EDBState.ReadOnly;

                    externalServers.Add(srv);
                }
                return ret;
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Returns true if success, false on error/failure. If the external console can not be found in database, will return false and LockOwner = Empty
        /// </summary>
        /// <returns></returns>
        public static bool GetServerObjectLockOwner(IDatabaseClient db, Guid serverGuid, out string LockOwner)
        {
            // Cleared first so that every false path, including a missing row, leaves LockOwner
            // empty.
            LockOwner = string.Empty;
            try
            {
                // db is not null-checked here; a null client throws on the call below and the
                // catch reports false.
                using (var ds = new DataSet())
                {
                    SqlParameter sqlServerGuid = new SqlParameter("@serverGuid", serverGuid.ToString());
                    bool ret = db.ExecuteStoredProcedure(ds, "sk_velrabex_server_get_lock_owner", sqlServerGuid);
                    if (!ret || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return false;
                    // Only the first row's LockOwner column is read. Its value uses the same
                    // convention GetServersList interprets, where a single space marks an unlocked
                    // object.
                    LockOwner = ds.Tables[0].Rows[0]["LockOwner"].ToString();
                    return ret;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// A null db is not rejected up front; it throws and is caught. The DataSet is filled but
        /// never read, so the result is only the procedure's success flag.
        /// </summary>
        public static bool CheckoutServerObject(IDatabaseClient db, Guid serverGuid)
        {
            try
            {
                var ds = new DataSet();
                SqlParameter sqlGuid = new SqlParameter("@serverGuid", serverGuid.ToString());
                return db.ExecuteStoredProcedure(ds, "sk_velrabex_server_checkout", sqlGuid);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Uses the same NULL mapping for an empty gpoGuid as CreateSKServerObject. diffBuffer is
        /// passed as a byte array parameter unchanged.
        /// </summary>
        public static bool UpdateServerObject(IDatabaseClient db, Guid guid, string ip, Guid gpoGuid, byte[] diffBuffer)
        {
       if (db == null)
                return false;

            try
            {
                SqlParameter sqlGuid = new SqlParameter("@guid", guid.ToString());
                SqlParameter sqlIP = new SqlParameter("@ip", ip);
                SqlParameter sqlGpoForceUpdate;
                if (gpoGuid == Guid.Empty)
                    sqlGpoForceUpdate = new SqlParameter("@gpoGuid", DBNull.Value);
                else
                    sqlGpoForceUpdate = new SqlParameter("@gpoGuid", gpoGuid);

                SqlParameter sqlDiffBuffer = new SqlParameter("@diffBuffer", diffBuffer);

                return db.ExecuteStoredProcedure("sk_velrabex_server_update", sqlGuid, sqlIP, sqlGpoForceUpdate, sqlDiffBuffer);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Mirrors CheckoutServerObject: it sends the server GUID as text, ignores the DataSet
        /// contents and returns only the success flag.
        /// </summary>
        public static bool CheckinObjectServer(IDatabaseClient db, Guid serverGuid)
        {
            try
            {
                var ds = new DataSet();
                SqlParameter sqlGuid = new SqlParameter("@serverGuid", serverGuid.ToString());
                return db.ExecuteStoredProcedure(ds, "sk_velrabex_server_checkin", sqlGuid);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        #endregion

        #region environment

        /// <summary>
        /// The return value says whether the lookup worked, and exists carries the answer. A null
        /// db throws ArgumentNullException inside the try, so it is logged and returns false rather
        /// than propagating.
        /// </summary>
        public static bool DoesDatabaseExist(IDatabaseClient db, string databaseName, out bool exists)
        {
            bool ret = false;
            exists = false;
            try
            {
                if (db == null)
                    throw new ArgumentNullException("db");
                using(var ds = new DataSet())
                {
                    // Uses the invariant culture so values loaded into the DataSet do not depend
                    // on the machine's regional settings.
                    ds.Locale = CultureInfo.InvariantCulture;
                    var dbname = new SqlParameter("@dbname", databaseName);
                    ret = db.ExecuteStoredProcedure(ds, "sk_database_exists", dbname);
                    // The first column of the first row is cast to bool. With no table, no row or
                    // no column, ret is forced to false even if the procedure succeeded, and
                    // exists stays false.
                    if (ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0 && (ds.Tables[0].Rows[0].ItemArray.Length != 0))
                        exists = (bool)ds.Tables[0].Rows[0].ItemArray[0];
                    else
                        ret = false;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns the procedure's success flag, so an empty environment table yields true with an
        /// empty dictionary. A duplicate guid makes Dictionary.Add throw; the catch returns false
        /// with the entries added so far left in place.
        /// </summary>
        public static bool GetAllEnvironmentsInfos(IDatabaseClient db, out Dictionary<Guid, string> environmentList)
        {
            bool ret = false;
            environmentList = new Dictionary<Guid, string>();
            try
            {
                if (db == null)
                    throw new ArgumentNullException("db");
                using (var ds = new DataSet())
                {
                    ds.Locale = CultureInfo.InvariantCulture;
                    ret = db.ExecuteStoredProcedure(ds, "sk_environment_list");
                    if (ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            var guid = (Guid)row["guid"];
                            var name = row["name"].ToString();
                            environmentList.Add(guid, name);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                ret = false;
            }
            return ret;
        }

        #endregion

        #region server_list
        /// <summary>
        /// retrieves all SS servers for a given database (even backup ones)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<String> GetServerList(IDatabaseClient db)
        {
            // Every failure path, including the caught exception, returns an empty list, so
            // callers cannot tell an error from a database with no servers. The procedure name is
            // qualified with the urd database and dbo schema, so it runs there regardless of the
            // connection's current database. Only the first column of each row is kept.
            try
            {
                if (db == null)
                    throw new ArgumentNullException("db");

                var ds = new DataSet();
                bool ret = db.ExecuteStoredProcedure(ds, "urd.dbo.sk_get_server_list");
                System.Collections.Generic.List<String> serverList = new System.Collections.Generic.List<String>();
                if (!ret)
                    return serverList;

                if (ds.Tables.Count == 0)
                    return serverList;

                if (ds.Tables[0].Rows.Count == 0)
                    return serverList;

                foreach (DataRow row in ds.Tables[0].Rows)
                    serverList.Add(row[0].ToString());

                return serverList;

            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return new System.Collections.Generic.List<String>();
            }
        }
        #endregion


        #region agent_list
        /// <summary>
        /// retrieves all SS Agents for a given database
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<string> GetAgentList(IDatabaseClient db)
        {
            // Works the same way as GetServerList but calls the agent list procedure; an empty
            // list means either no agents or a failure.
            try
            {
                if (db == null)
                    throw new ArgumentNullException("db");

                var ds = new DataSet();
                bool ret = db.ExecuteStoredProcedure(ds, "urd.dbo.sk_get_agent_list");
                System.Collections.Generic.List<String> agentList = new System.Collections.Generic.List<String>();
                if (!ret)
                    return agentList;

                if (ds.Tables.Count == 0)
                    return agentList;

                if (ds.Tables[0].Rows.Count == 0)
                    return agentList;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    agentList.Add(row[0].ToString());
                }

                return agentList;

            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return new System.Collections.Generic.List<String>();
            }
        }

        #endregion

        #region enrollment

        /// <summary>
        /// Returns true only when a non-empty enrollment GUID is found. An error, a missing row and
        /// a NULL column all give false with enrollmentGuid set to Guid.Empty.
        /// </summary>
        public static bool GetEnrollmentGuid(IDatabaseClient db, Guid envGuid, out Guid enrollmentGuid)
        {
            enrollmentGuid = Guid.Empty;
            try
            {
                using (var ds = new DataSet())
                {
                    if (db == null)
                        return false;

                    var paramEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());
                    if (!db.ExecuteStoredProcedure(ds, "sk_get_enrollment_guid", paramEnvGuid))
                        return false;

                    if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                        return false;


                    // Every row is visited but each one overwrites the result, so the last row
                    // wins. For example, with two rows where the second is NULL, the result is
                    // Guid.Empty and the method returns false.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        enrollmentGuid = row["enrollmentOrganizationGuid"] is DBNull ? Guid.Empty : (Guid)row["enrollmentOrganizationGuid"];
                    }

                    return (enrollmentGuid != Guid.Empty);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        #endregion

        #region active dirctory



        /// <summary>
        /// The out values default to empty string, Guid.Empty and 0 for every false path. As in
        /// GetEnrollmentGuid, the last row's values are the ones kept.
        /// </summary>
        public static bool GetActiveDirectoryInfo(IDatabaseClient db, Guid envGuid, out string directory, out Guid directoryGuid, out int directoryType)
        {
            directory = string.Empty;
            directoryGuid = Guid.Empty;
            directoryType = 0;
            try
            {
                using(var ds = new DataSet())
                {
                    if (db == null)
                        return false;

                    var paramEnvGuid = new SqlParameter("@environmentGuid", envGuid.ToString());
                    if (!db.ExecuteStoredProcedure(ds, "sk_active_directory_get_info", paramEnvGuid) ||
                        ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                        return false;


                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        directory = row["directory"].ToString();
                        directoryGuid = row["directoryGuid"] is DBNull ? Guid.Empty : (Guid)row["directoryGuid"];
                        // The column is unboxed as short and then widened to int, so it must be a
                        // smallint; any other stored type throws InvalidCastException and the call
                        // returns false.
                        directoryType = (short)row["directoryType"];
                    }

                    // Returns true even when directoryGuid was NULL, so callers may receive
                    // Guid.Empty on success.
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        public static bool SetActiveDirectoryInfo(IDatabaseClient db, Guid environmentGuid, string directory, Guid directoryGuid, int directoryType)
        {
            try
            {
                if (db == null)
                    return false;

                SqlParameter sqlEnvironmentGuid = new SqlParameter("@environmentGuid", environmentGuid.ToString());
                SqlParameter sqlDirectory = new SqlParameter("@directory", directory);
                SqlParameter sqlDirectoryGuid = new SqlParameter("@directoryGuid", directoryGuid.ToString());
                SqlParameter sqlDirectoryType = new SqlParameter("@directoryType", directoryType);
                return db.ExecuteStoredProcedure("sk_active_directory_set_info", sqlEnvironmentGuid, sqlDirectory, sqlDirectoryGuid, sqlDirectoryType);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        #endregion

        #region Internal directory

        /// <summary>
        /// Appends to the caller's list and never clears it, so repeated calls accumulate entries.
        /// A result with no table returns true with nothing added.
        /// </summary>
        public static bool GetInternalDirectoryListByEnvironment(IDatabaseClient db, SKEnvironment environment, List<SKInternalDirectoryDatabaseInfo> internalDirectoryList)
        {
            try
            {
                if (db == null || environment == null || internalDirectoryList == null)
                    return false;

                var ds = new DataSet();

                // The environment GUID is passed as a Guid value rather than as text.
                var paramEnvironmentGuid = new SqlParameter("@environmentGuid", environment.Guid);

                if (!db.ExecuteStoredProcedure(ds, "sk_internal_directory_list", paramEnvironmentGuid))
                    return false;

                if (ds.Tables.Count == 0)
                    return true;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The id is taken by position from the first column and unboxed as int, so it
                    // must be the first column in the result and of integer type.
                    var id = (int)row.ItemArray[0];
                    var lockOwner = row["lockOwner"].ToString();
                    var name = row["name"].ToString();
                    var guid = (row["guid"] is DBNull ? Guid.Empty : (Guid)row["guid"]);

                    var internalDirectoryInfo = new SKInternalDirectoryDatabaseInfo
                    {
                        Id = id,
                        LockOwner = lockOwner,
                        Environment = environment,
                        Name = name,
                        Guid = guid
                    };
                    internalDirectoryList.Add(internalDirectoryInfo);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }


        /// <summary>
        /// There are three outcomes: false means an error or invalid input; true with Found false
        /// means no matching row; true with Found true means internalDirectory is filled. A
        /// negative id is rejected, while zero is allowed.
        /// </summary>
        public static bool GetSingleInternalDirectory(IDatabaseClient db, SKEnvironment environment, int id, out SKInternalDirectoryDatabaseInfo internalDirectory)
        {
            // A non-null object is assigned up front so callers can read Found even on the
            // not-found path.
            internalDirectory = new SKInternalDirectoryDatabaseInfo();
            try
            {
                if (db == null || environment == null || id < 0)
                    return false;

                var ds = new DataSet();

                var paramEnvironmentGuid = new SqlParameter("@environmentGuid", environment.Guid);
                var paramInternalDirectoryId = new SqlParameter("@internalDirectoryId", id);

                if (!db.ExecuteStoredProcedure(ds, "sk_get_internal_directory", paramEnvironmentGuid, paramInternalDirectoryId))
                    return false;

                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    internalDirectory.Found = false;
                    return true;
                }

                var row = ds.Tables[0].Rows[0];
                var lockOwner = row["lockOwner"].ToString();
                var name = row["name"].ToString();
                var guid = (row["guid"] is DBNull ? Guid.Empty : (Guid)row["guid"]);

                // Id is copied from the argument, not from the row.
                internalDirectory = new SKInternalDirectoryDatabaseInfo
                {
                    Id = id,
                    LockOwner = lockOwner,
                    Environment = environment,
                    Name = name,
                    Guid = guid,
                    Found = true
                };

                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// id stays null unless the procedure returns exactly one table with exactly one row.
        /// Convert.ToInt32 accepts any numeric type in the first column, but a DBNull there throws
        /// InvalidCastException, which is caught and returned as false.
        /// </summary>
        public static bool CreateInternalDirectory(IDatabaseClient db, Guid environmentGuid, string name, Guid directoryGuid, out int? id)
        {
            id = null;
            try
            {
                if (db == null)
                    return false;

                var ds = new DataSet();

                var paramEnvironmentGuid = new SqlParameter("@environmentGuid", environmentGuid.ToString());
                var paramDirectoryGuid = new SqlParameter("@directoryGuid", directoryGuid.ToString());
                var paramName = new SqlParameter("@name", name);

                if (!db.ExecuteStoredProcedure(ds, "sk_internal_directory_create", paramEnvironmentGuid, paramDirectoryGuid, paramName))
                    return false;

                if (ds.Tables.Count != 1 || ds.Tables[0].Rows.Count != 1)
                    return false;
                id = Convert.ToInt32((ds.Tables[0].Rows[0])[0]);

                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        public static bool UpdateInternalDirectory(IDatabaseClient db, int id, string newName)
        {
            try
            {
                if (db == null)
                    return false;

                var paramID = new SqlParameter("@internalDirectoryIndex", id);
                var paramName = new SqlParameter("@name", newName);
                return db.ExecuteStoredProcedure("sk_internal_directory_update", paramID, paramName);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        public static bool DeleteInternalDirectory(IDatabaseClient db, int id)
        {
            try
            {
                if (db == null)
                    return false;

                var paramID = new SqlParameter("@internalDirectoryIndex", id);
                return db.ExecuteStoredProcedure("sk_internal_directory_delete", paramID);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        #endregion


        /// <summary>
        /// creates a Velrabex Agent Group object in database
        /// </summary>
        /// <param name="db"></param>
        /// <param name="guid"></param>
        /// <param name="name"></param>
        /// <param name="groupAttributes"></param>
        /// <param name="internalDirectoryId"></param>
        /// <returns></returns>
        public static bool CreateSKAgentGroup(IDatabaseClient db, Guid guid, string name, int groupAttributes, int internalDirectoryId)
        {
            // internalDirectoryId is sent as its string form and groupAttributes as an int. The
            // procedure's result flag is returned without reading any rows.
            try
            {
                if (db == null)
                    return false;

                var paramGuid = new SqlParameter("@guid", guid.ToString());
                var paramName = new SqlParameter("@name", name);
                var paramGroupAttributes = new SqlParameter("@groupAttributes", groupAttributes);
                var sqlId = new SqlParameter("@internalDirectoryID", internalDirectoryId.ToString());
                return db.ExecuteStoredProcedure("sk_agent_groups_create", paramGuid, sqlId, paramName, paramGroupAttributes);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// Removes the agent group identified by its GUID, sent as text.
        /// </summary>
        public static bool DeleteSKAgentGroup(IDatabaseClient db, Guid guid)
        {
            try
            {
                if (db == null)
                    return false;

                var paramGuid = new SqlParameter("@guid", guid.ToString());
                return db.ExecuteStoredProcedure("sk_agent_groups_delete", paramGuid);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.GUI);
                return false;
            }
        }

        /// <summary>
        /// rowCount stays -1 on every false path, so -1 signals that no count was read. Table 0 and
        /// its first row are read without checks; a missing table or row throws and is caught,
        /// leaving rowCount at -1.
        /// </summary>
        public static bool GetAgentGroupsCount(IDatabaseClient db, int internalDirectoryId, out int rowCount)
        {
            rowCount = -1;
            try
            {
                if (db == null)
                    return false;

                var ds = new DataSet();
                var sqlId = new SqlParameter("@internalDirectoryID", internalDirectoryId);

                if (!db.ExecuteStoredProcedure(ds, "sk_agent_groups_get_count", sqlId))
                    return false;

                rowCount = Convert.ToInt32((ds.Tables[0].Rows[0])[0]);
                return true;
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }

        }

        /// <summary>
        /// The return value is the procedure's success flag, so true with Guid.Empty means no GUID
        /// was found. The first cell is taken only if it is a Guid, so a DBNull or a value of
        /// another type also leaves it empty.
        /// </summary>
        public static bool GetAgentGroupGuidByName(IDatabaseClient db, int internalDirectoryId, string name, out Guid guid)
        {
            guid = Guid.Empty;
            try
            {
                if (db == null)
                    return false;

                var ds = new DataSet();
                var sqlId = new SqlParameter("@internalDirectoryID", internalDirectoryId.ToString());
                var paramName = new SqlParameter("@name", name);
                bool ret = db.ExecuteStoredProcedure(ds, "sk_agent_groups_get_guid", paramName, sqlId);
                // Each guard runs in order, so an empty result or a row with no columns
                // short-circuits before ItemArray[0] is touched.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && (ds.Tables[0].Rows[0].ItemArray.Length != 0)
                    && ds.Tables[0].Rows[0].ItemArray[0] is Guid)
                    guid = (Guid)ds.Tables[0].Rows[0].ItemArray[0];

                return ret;
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.GUI);
                return false;
            }
        }

    }
}
