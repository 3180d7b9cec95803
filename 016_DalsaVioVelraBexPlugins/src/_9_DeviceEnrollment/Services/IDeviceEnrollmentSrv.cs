using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services
{
    /// <summary>
    /// The outcome of UpdateAutoEnrolledDevices; AlreadyRunning is a result of its own, kept apart
    /// from Failure.
    /// </summary>
    public enum AutoEnrollmentUpdateResult
    {
        Success,
        Failure,
        AlreadyRunning,
    }

    public interface IDeviceEnrollmentSrv
    {
        IList<DeviceIdentification> DetectDevices();
        IList<User> AutoCompleteUsers(string name);
        IList<User> SearchUsers(UserFilter filter);
        IList<DeviceEnrollment> SearchEnrollments(DeviceEnrollmentFilter filter);
        void Revoke(DeviceEnrollment enrollment);
        void Enroll(DeviceEnrollment enrollment);
        User GetAdministrator();
        AutoEnrollmentUpdateResult UpdateAutoEnrolledDevices();
        /// <summary>
        /// Progress comes as a pair of a number and a text, and each import message goes to
        /// messageCallback; cancelToken lets the caller stop the read.
        /// </summary>
        IList<DeviceEnrollment> ReadPreEnrollmentFile(FileInfo file, Action<ImportMessage> messageCallback, IProgress<Tuple<double, string>> progress, CancellationToken cancelToken);
        bool PreEnroll(IList<DeviceEnrollment> enrollments, IProgress<int> progress, CancellationToken cancelToken);
    }
}
