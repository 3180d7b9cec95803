using System;
using System.Collections.Generic;
using System.Data;
using DalsaVio._Types;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data
{
    public interface IDeviceDetectionDao
    {
        IList<DeviceIdentification> DetectDevices();
    }

    public interface IDeviceEnrollmentDao
    {
        IList<DeviceEnrollment> Search(DeviceEnrollmentFilter filter);
        IDbTransaction BeginTransaction();
        /// <summary>
        /// trans is optional. BeginTransaction supplies one that several calls can share.
        /// </summary>
        bool Revoke(DeviceEnrollment enrollment, IDbTransaction trans = null);
        bool Enroll(DeviceEnrollment enrollment, IDbTransaction trans = null);
        bool PreEnroll(DeviceEnrollment enrollment, IDbTransaction trans = null);
        /// <summary>
        /// Only logs with an id after afterLogId are asked for.
        /// </summary>
        Result<IList<DeviceEnrollementLog>, bool> GetEnrollementLogs(long afterLogId);
        bool AutoEnrollmentBatchStart(out Guid instanceGuid, out bool canStart, out long maxLogIdProcessed);
        /// <summary>
        /// Takes the instanceGuid given out by AutoEnrollmentBatchStart, as
        /// AutoEnrollmentBatchAlive does.
        /// </summary>
        void AutoEnrollmentBatchFinished(Guid instanceGuid, long newMaxLogIdProcessed);
        void AutoEnrollmentBatchAlive(Guid instanceGuid);
        /// <summary>
        /// Nullable, so a key with no state can yield null.
        /// </summary>
        DeviceEnrollmentStates? GetKeyCurrentEnrollementState(string keyId);
        IList<DeviceEnrollment> GetCurrentPreEnrolledDevices();
        IList<DeviceEnrollment> GetCurrentRevokedDevices();
    }

    /// <summary>
    /// The enrollment file written on (or removed from) the drives of a detected key.
    /// </summary>
    public interface IEnrollmentFileDao
    {
        void Enroll(DeviceEnrollment enrollment);
        void Revoke(DeviceEnrollment enrollment);
    }
}
