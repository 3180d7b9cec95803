/*
 * Reads and writes device enrollment records through stored procedures on the injected
 * DatabaseClient, and reads enrollment logs from a separate monitoring connection. Result rows
 * become entities through ReadDeviceEnrollment, which relies on GetValue to turn DBNull into the
 * type's default. Revoke, Enroll and PreEnroll go through RunWithTransaction, so each either joins
 * a caller's transaction or runs in one of its own. The auto-enrollment batch methods share an
 * instance Guid: AutoEnrollmentBatchStart creates and returns it, and AutoEnrollmentBatchAlive and
 * AutoEnrollmentBatchFinished take it back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Types;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl
{
    public sealed class DeviceEnrollmentDao : IDeviceEnrollmentDao
    {
        #region API

        /// <summary>
        /// Must be set before any member other than GetEnrollementLogs is used; every other member
        /// dereferences it without a null check.
        /// </summary>
        public IDatabaseClient DatabaseClient { get; set; }

        #endregion

        #region Private
        /// <summary>
        /// Any DBNull column becomes null or the type default, so a null date reads as
        /// DateTime.MinValue and a null state as the enum value for 0. The date is tagged as UTC
        /// without conversion, so the stored value has to be UTC already.
        /// </summary>
        private DeviceEnrollment ReadDeviceEnrollment(DataRow row)
        {
            return new DeviceEnrollment
            {
                KeyId = GetValue<string>(row, "device_id"),
                OwnerId = GetValue<string>(row, "owner_id"),
                Date = DateTime.SpecifyKind(GetValue<DateTime>(row, "date"), DateTimeKind.Utc),
                State = (DeviceEnrollmentStates)GetValue<byte>(row, "state"),
                AdministratorId = GetValue<string>(row, "administrator_id"),
                OwnerDisplayName = GetValue<string>(row, "owner_fn"),
                AdministratorDisplayName = GetValue<string>(row, "administrator_fn"),
                Comment = GetValue<string>(row, "comment")
            };
        }
        #endregion Private

        #region IDeviceEnrollmentDao impl
        /// <summary>
        /// Unset text filters go to the procedure as DBNull, while the four flags are always sent.
        /// A failed call or a result with no tables yields an empty list, not null, unlike
        /// GetCurrentPreEnrolledDevices and GetCurrentRevokedDevices.
        /// </summary>
        public IList<DeviceEnrollment> Search(DeviceEnrollmentFilter filter)
        {
            using (var dataSet = new DataSet())
            {
                if (!this.DatabaseClient.ExecuteStoredProcedure(dataSet, "sk_device_getDevices",
                        new SqlParameter("@device_id", filter.KeyId ?? (object)DBNull.Value),
                        new SqlParameter("@owner_fn", filter.OwnerName ?? (object)DBNull.Value),
                        new SqlParameter("@administrator_fn", filter.AdministratorName ?? (object)DBNull.Value),
                        new SqlParameter("@enrolled", filter.Enrolled),
                        new SqlParameter("@revoked", filter.Revoked),
                        new SqlParameter("@preenrolled", filter.PreEnrolled),
                        new SqlParameter("@history", filter.History)
                        ) ||
                    dataSet.Tables.Count == 0)
                {
                    return new List<DeviceEnrollment>();
                }

                // Only the first table is read; any further result sets are ignored.
                return dataSet.Tables[0].Rows
                    .Cast<DataRow>()
                    .Select(ReadDeviceEnrollment)
                    .ToList();
            }
        }

        /// <summary>
        /// Unboxes the column straight to T, so T must match the boxed column type exactly (a
        /// tinyint column read as byte, not int) or an InvalidCastException follows; DBNull gives
        /// default(T), such as null for string or 0 for byte.
        /// </summary>
        private static T GetValue<T>(DataRow row, string column)
        {
            object value = row[column];

            return value is DBNull ? default(T) : (T)value;
        }

        /// <summary>
        /// Unlike GetValue, DBNull becomes null instead of 0, which lets the log's VendorID and
        /// ProductID tell a missing id apart from id 0.
        /// </summary>
        private static T? GetNullableValue<T>(DataRow row, string column)
            where T : struct
        {
            object value = row[column];

            return value is DBNull ? default(T?) : (T?)value;
        }


        /// <summary>
        /// Lets a caller open one transaction and pass it to Revoke, Enroll or PreEnroll so several
        /// writes commit or roll back together.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            return this.DatabaseClient.BeginTransaction();
        }

        /// <summary>
        /// With a caller's transaction, runs the function in it and leaves commit and rollback to
        /// the caller. With null, opens its own transaction, commits when the function returns
        /// true, rolls back when it returns false or throws, and rethrows after rolling back.
        /// </summary>
        private bool RunWithTransaction(IDbTransaction trans, Func<IDbTransaction, bool> function)
        {
            if (trans == null)
            {
                using (var t = this.DatabaseClient.BeginTransaction())
                {
                    try
                    {
                        var result = function(t);

                        if (result)
                        {
                            t.Commit();
                        }
                        else
                        {
                            t.Rollback();
                        }

                        return result;
                    }
                    catch
                    {
                        t.Rollback();
                        throw;
                    }
                }
            }

            return function(trans);
        }

        /// <summary>
        /// Sends every identity field, nulls as DBNull, but no date, unlike Enroll and PreEnroll.
        /// The result is the procedure call's success flag, after the commit or rollback described
        /// in RunWithTransaction.
        /// </summary>
        public bool Revoke(DeviceEnrollment enrollment, IDbTransaction trans = null)
        {
            return this.RunWithTransaction(trans,
                t => this.DatabaseClient.ExecuteStoredProcedure(t, "sk_device_revoke",
                new SqlParameter("@device_id", enrollment.KeyId ?? (object)DBNull.Value),
                new SqlParameter("@owner_id", enrollment.OwnerId ?? (object)DBNull.Value),
                new SqlParameter("@administrator_id", enrollment.AdministratorId ?? (object)DBNull.Value),
                new SqlParameter("@owner_fn", enrollment.OwnerDisplayName ?? (object)DBNull.Value),
                new SqlParameter("@administrator_fn", enrollment.AdministratorDisplayName ?? (object)DBNull.Value),
                new SqlParameter("@comment", enrollment.Comment ?? (object)DBNull.Value)
                ));
        }

        /// <summary>
        /// An unset Date (default(DateTime)) goes to the procedure as DBNull rather than as
        /// DateTime.MinValue.
        /// </summary>
        public bool Enroll(DeviceEnrollment enrollment, IDbTransaction trans = null)
        {
            return this.RunWithTransaction(trans,
                t => this.DatabaseClient.ExecuteStoredProcedure(t, "sk_device_enroll",
                    new SqlParameter("@device_id", enrollment.KeyId ?? (object)DBNull.Value),
                    new SqlParameter("@owner_id", enrollment.OwnerId ?? (object)DBNull.Value),
                    new SqlParameter("@enrollment_date", enrollment.Date != default(DateTime) ? enrollment.Date : (object)DBNull.Value),
                    new SqlParameter("@administrator_id", enrollment.AdministratorId ?? (object)DBNull.Value),
                    new SqlParameter("@owner_fn", enrollment.OwnerDisplayName ?? (object)DBNull.Value),
                    new SqlParameter("@administrator_fn", enrollment.AdministratorDisplayName ?? (object)DBNull.Value),
                    new SqlParameter("@comment", enrollment.Comment ?? (object)DBNull.Value)
                ));
        }

        /// <summary>
        /// Same parameters and Date rule as Enroll, sent to the pre-enrollment procedure instead.
        /// </summary>
        public bool PreEnroll(DeviceEnrollment enrollment, IDbTransaction trans = null)
        {
            return this.RunWithTransaction(trans, 
                t => this.DatabaseClient.ExecuteStoredProcedure(t, "sk_device_preenroll",
                    new SqlParameter("@device_id", enrollment.KeyId ?? (object)DBNull.Value),
                    new SqlParameter("@owner_id", enrollment.OwnerId ?? (object)DBNull.Value),
                    new SqlParameter("@enrollment_date", enrollment.Date != default(DateTime) ? enrollment.Date : (object)DBNull.Value),
                    new SqlParameter("@administrator_id", enrollment.AdministratorId ?? (object)DBNull.Value),
                    new SqlParameter("@owner_fn", enrollment.OwnerDisplayName ?? (object)DBNull.Value),
                    new SqlParameter("@administrator_fn", enrollment.AdministratorDisplayName ?? (object)DBNull.Value),
                    new SqlParameter("@comment", enrollment.Comment ?? (object)DBNull.Value)
                    ));
        }

        /// <summary>
        /// Reads through the monitoring database manager on Instance instead of DatabaseClient, so
        /// it does not depend on DatabaseClient being set. Each failure returns false: no
        /// monitoring connection, a failed procedure call, or a result that is not exactly one
        /// table.
        /// </summary>
        public Result<IList<DeviceEnrollementLog>, bool> GetEnrollementLogs(long afterLogId)
        {
            var monitoring = Instance.MonitoringDbManager;
            if (monitoring?.Connection == null)
            {
                Logger.OutputRelease("DeviceEnrollmentDao.GetEnrollementLogs: monitoring?.Connection == null");
                return false;
            }

            using (DataSet logsDataSet = new DataSet())
            {
                if (!monitoring.Connection.ExecuteStoredProcedure(logsDataSet
                                                            , "sk_get_enroll_logs_after"
                                                            , new SqlParameter("@afterId", afterLogId)))
                {
                    return false;
                }

                if (logsDataSet.Tables.Count != 1)
                {
                    Logger.OutputRelease("DeviceEnrollmentDao.GetEnrollementLogs: logsDataSet.Tables.Count != 1");
                    return false;
                }

                // id and ltimestamp are cast directly, so a DBNull in either throws
                // InvalidCastException; ltimestamp is turned from a Unix timestamp into a UTC
                // DateTime. The other columns go through GetValue or GetNullableValue and tolerate
                // DBNull.
                return logsDataSet.Tables[0].Rows
                                  .Cast<DataRow>()
                                  .Select(r => new DeviceEnrollementLog
                                  {
                                      Id = (long)r["id"],
                                      UtcTimestamp = DateUtils.UnixTimestampToDateTimeUtc((long)r["ltimestamp"]),
                                      Action = GetValue<string>(r, "Action"),
                                      OwnerName = GetValue<string>(r, "ownername"),
                                      VendorId = GetNullableValue<long>(r, "VendorID"),
                                      ProductId = GetNullableValue<long>(r, "ProductID"),
                                      SerialId = GetValue<string>(r, "SerialID")
                                  })
                                  .ToList();
            }
        }

        /// <summary>
        /// A fresh Guid is made on every call and is handed back even when the procedure call
        /// fails. On failure canStart is false and maxLogIdProcessed is 0; on success both come
        /// from the output parameters.
        /// </summary>
        public bool AutoEnrollmentBatchStart(out Guid instanceGuid, out bool canStart, out long maxLogIdProcessed)
        {
            instanceGuid = Guid.NewGuid();

            // Outputs
            var batchCanStartParam = new SqlParameter("@batchCanStart", SqlDbType.Bit) { Direction = ParameterDirection.Output };
            var maxLogIdProcessedParam = new SqlParameter("@maxLogIdProcessed", SqlDbType.BigInt) { Direction = ParameterDirection.Output };

            // Call
            if (!this.DatabaseClient.ExecuteStoredProcedure("sk_device_autoenroll_batch_start",
                    new SqlParameter("@instanceGuid", instanceGuid),
                    batchCanStartParam,
                    maxLogIdProcessedParam))
            {
                canStart = false;
                maxLogIdProcessed = 0;
                return false;
            }

            // Outputs
            canStart = (bool)batchCanStartParam.Value;
            // Both casts assume the procedure set its outputs; a NULL output arrives as DBNull and
            // the cast throws InvalidCastException.
            maxLogIdProcessed = (long)maxLogIdProcessedParam.Value;

            return true;
        }

        /// <summary>
        /// Takes the instance Guid returned by AutoEnrollmentBatchStart together with the new log
        /// id; the procedure's success flag is not passed back.
        /// </summary>
        public void AutoEnrollmentBatchFinished(Guid instanceGuid, long newMaxLogIdProcessed)
        {
            this.DatabaseClient.ExecuteStoredProcedure("sk_device_autoenroll_batch_finished",
                new SqlParameter("@instanceGuid", instanceGuid),
                new SqlParameter("@newMaxLogIdProcessed", newMaxLogIdProcessed)
                );
        }

        /// <summary>
        /// Sends only the instance Guid, and like AutoEnrollmentBatchFinished does not report
        /// whether the call succeeded.
        /// </summary>
        public void AutoEnrollmentBatchAlive(Guid instanceGuid)
        {
            this.DatabaseClient.ExecuteStoredProcedure("sk_device_autoenroll_batch_is_alive",
                new SqlParameter("@instanceGuid", instanceGuid)
                );
        }

        /// <summary>
        /// Returns null when the key is null or empty, when the call fails, or when the result is
        /// not exactly one row, so an unknown key and duplicate rows both give null rather than a
        /// state.
        /// </summary>
        public DeviceEnrollmentStates? GetKeyCurrentEnrollementState(string keyId)
        {
            if (String.IsNullOrEmpty(keyId)) return null;

            using (var dataSet = new DataSet())
            {
                if (!this.DatabaseClient.ExecuteStoredProcedure(dataSet, "sk_device_get_enroll_state",
                        new SqlParameter("@device_id", keyId ?? (object)DBNull.Value)
                        ))
                {
                    return null;
                }

                if (dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count != 1)
                {
                    return null;
                }

                return (DeviceEnrollmentStates)GetValue<byte>(dataSet.Tables[0].Rows[0], "state");
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the call fails or yields no table, so callers have
        /// to check for null.
        /// </summary>
        public IList<DeviceEnrollment> GetCurrentPreEnrolledDevices()
        {
            using (DataSet dataSet = new DataSet())
            {
                if (!this.DatabaseClient.ExecuteStoredProcedure(dataSet, "sk_device_get_all_preenrolled")
                    || dataSet.Tables.Count == 0)
                {
                    return null;
                }
                return dataSet.Tables[0].Rows.Cast<DataRow>().Select(ReadDeviceEnrollment).ToList();
            }
        }

        /// <summary>
        /// Same null-on-failure rule as GetCurrentPreEnrolledDevices, using the revoked-device
        /// procedure.
        /// </summary>
        public IList<DeviceEnrollment> GetCurrentRevokedDevices()
        {
            using (DataSet dataSet = new DataSet())
            {
                if(!this.DatabaseClient.ExecuteStoredProcedure(dataSet, "sk_device_get_all_revoked") 
                    || dataSet.Tables.Count == 0)
                {
                    return null;
                }
                return dataSet.Tables[0].Rows.Cast<DataRow>().Select(ReadDeviceEnrollment).ToList();
            }
        }
        #endregion IDeviceEnrollmentDao impl
    }
}
