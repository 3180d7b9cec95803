using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    /// Batches (statements stored in the context tables) of the older console generation, by
    /// batch type: sk_batch_&lt;verb&gt; with @type. Results are DBErrorCode values.
    /// </summary>
    public sealed partial class CtxStoredProcedures
    {
        /// <summary>
        /// Raised by UpdateBatchs before a statement is saved; false cancels the save.
        /// </summary>
        public static event DatabaseUpdateEntityEventHandler<skStatement> BeforeDatabaseUpdate;

        /// <summary>
        /// A null db or a refused call gives ERR_ECHEC. A thrown exception is logged and gives
        /// ERR_SERVEREXCEPTION, so callers can tell the two apart.
        /// </summary>
        private static int ExecuteBatch(IDatabaseClient db, string procedure, params SqlParameter[] parameters)
        {
            try
            {
                if (db == null)
                {
                    return DBErrorCode.ERR_ECHEC;
                }
                return db.ExecuteStoredProcedure(procedure, parameters) ? DBErrorCode.ERR_SUCCESS : DBErrorCode.ERR_ECHEC;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// Adds to the collection one entity of entityType, without data, per batch of the type in
        /// the environment.
        /// </summary>
        public static int GetBatchs(IDatabaseClient db, DalsaVioCollectionBase collection, Type entityType, eBatchType type, Guid environmentGuid)
        {
            // Entities are appended and the collection is never cleared, so a second call adds the
            // batches again.
            try
            {
                DataSet ds = new DataSet();
                if (db == null || collection == null || !db.ExecuteStoredProcedure(ds, "sk_batch_list", new SqlParameter("@type", (int)type), new SqlParameter("@environmentGuid", environmentGuid)))
                {
                    return DBErrorCode.ERR_ECHEC;
                }

                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // entityType needs a parameterless constructor and must derive from
                        // skEntity. Otherwise this throws, rows already added stay in the
                        // collection, and the result is ERR_SERVEREXCEPTION.
                        skEntity entity = (skEntity)Activator.CreateInstance(entityType);
                        entity.Name = dr["name"].ToString();
                        entity.Guid = new Guid(dr["guid"].ToString());
                        // The unboxing casts need the columns to be exactly bigint and smallint. A
                        // DBNull in either of them throws.
                        entity.Version = (Int64)dr["version"];
                        entity.DBState = (skEntity.eDBState)((Int16)dr["dbState"]);
                        // A NULL lockOwner gives a null Owner.
                        entity.Owner = dr["lockOwner"] as string;
                        collection.Add(entity);
                    }
                }
                return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// Creates an empty batch and returns its Guid, or Guid.Empty.
        /// </summary>
        public static Guid createBatch(IDatabaseClient db, string name, eBatchType type, Guid environmentGuid)
        {
            // The Guid is created here, so it can be returned without reading any result set back.
            Guid guid = Guid.NewGuid();
            return ExecuteBatch(db, "sk_batch_create", new SqlParameter("@guid", guid), new SqlParameter("@name", name), new SqlParameter("@type", (int)type), new SqlParameter("@environmentGuid", environmentGuid)) == DBErrorCode.ERR_SUCCESS ? guid : Guid.Empty;
        }

        public static int removeBatch(IDatabaseClient db, Guid guid, eBatchType type)
        {
            return ExecuteBatch(db, "sk_batch_remove", new SqlParameter("@guid", guid), new SqlParameter("@type", (int)type));
        }

        public static int CheckOutBatchs(IDatabaseClient db, skEntity batch, eBatchType type)
        {
            // A null batch is refused without calling the database.
            return batch == null ? DBErrorCode.ERR_ECHEC : ExecuteBatch(db, "sk_batch_checkout", new SqlParameter("@guid", batch.Guid), new SqlParameter("@type", (int)type));
        }

        public static int CheckInBatchs(IDatabaseClient db, skEntity batch, eBatchType type)
        {
            return batch == null ? DBErrorCode.ERR_ECHEC : ExecuteBatch(db, "sk_batch_checkin", new SqlParameter("@guid", batch.Guid), new SqlParameter("@type", (int)type));
        }

        /// <summary>
        /// Saves the batch's XML with its MD5.
        /// </summary>
        public static int UpdateBatchs(IDatabaseClient db, skEntity batch, eBatchType type)
        {
            if (batch == null)
            {
                return DBErrorCode.ERR_ECHEC;
            }
            // Only skStatement batches are checked. With several handlers attached, only the last
            // handler's return value decides.
            if ((BeforeDatabaseUpdate != null) && (batch is skStatement) && (!BeforeDatabaseUpdate((skStatement)batch, new EventArgs())))
            {
                return DBErrorCode.ERR_ECHEC;
            }

            // This runs outside any try, so a serialization exception reaches the caller instead
            // of becoming ERR_SERVEREXCEPTION.
            byte[] data = XmlUtils.SaveConfigurationToByteArray(batch);
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                // The hash covers the same bytes sent as @data, so the stored MD5 matches the
                // stored XML.
                return ExecuteBatch(db, "sk_batch_update", new SqlParameter("@guid", batch.Guid), new SqlParameter("@type", (int)type), new SqlParameter("@name", batch.Name), new SqlParameter("@data", data), new SqlParameter("@md5", md5.ComputeHash(data)));
            }
        }

        /// <summary>
        /// Fills the batch from its saved XML.
        /// </summary>
        public static int GetDataBatchs(IDatabaseClient db, skEntity batch, eBatchType type)
        {
            try
            {
                DataSet ds = new DataSet();
                if (db == null || batch == null || !db.ExecuteStoredProcedure(ds, "sk_batch_getdata", new SqlParameter("@guid", batch.Guid), new SqlParameter("@type", (int)type)))
                {
                    return DBErrorCode.ERR_ECHEC;
                }

                // No row means ERR_ECHEC.
                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    return DBErrorCode.ERR_ECHEC;
                }

                byte[] data = ds.Tables[0].Rows[0]["data"] as byte[];
                // A NULL data column counts as success and leaves the batch unchanged. Only a
                // failed load gives ERR_ECHEC.
                return (data == null || XmlUtils.LoadConfiguration(batch, data)) ? DBErrorCode.ERR_SUCCESS : DBErrorCode.ERR_ECHEC;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }
    }
}
