using System;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    /// Batch properties and the agent collection mode of the older console generation.
    /// </summary>
    public sealed partial class CtxStoredProcedures
    {
        /// <summary>
        /// Returns null for a null db, a failed call, no row, or a logged exception. Only the first
        /// row is read.
        /// </summary>
        public static EntityProperties GetBatchProperties(IDatabaseClient db, Guid guid, eBatchType type)
        {
            try
            {
                DataSet ds = new DataSet();
                if (db == null || !db.ExecuteStoredProcedure(ds, "sk_batch_getproperties", new SqlParameter("@guid", guid), new SqlParameter("@type", (int)type)))
                {
                    return null;
                }
                return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? StoredProcedures.ReadProperties(ds.Tables[0].Rows[0]) : null;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return null;
        }

        /// <summary>
        /// Stores whether the environment uses the advanced agent collection.
        /// </summary>
        public static int switchAgentsMode(IDatabaseClient db, Guid environmentGuid, bool advanced)
        {
            // The result is a DBErrorCode from ExecuteBatch.
            return ExecuteBatch(db, "sk_environment_setagentsmode", new SqlParameter("@guid", environmentGuid), new SqlParameter("@advanced", advanced));
        }
    }
}
