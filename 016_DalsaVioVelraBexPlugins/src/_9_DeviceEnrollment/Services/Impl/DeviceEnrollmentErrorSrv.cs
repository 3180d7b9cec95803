/*
 * Wraps another IDeviceEnrollmentSrv and forwards every call to it. Exceptions are turned into a
 * localized user message plus an exception display instead of propagating. Composite must be set
 * before use; if it is not, the resulting null reference is caught like any other error. Failure
 * results differ by method: detection and autocomplete give empty arrays, while enrollment search,
 * user search and administrator lookup give null. Revoke and Enroll just return, so callers cannot
 * tell a failed call from a successful one.
 */
using System;
using System.Collections.Generic;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl
{
    internal sealed class DeviceEnrollmentErrorSrv : IDeviceEnrollmentSrv
    {
        private IDeviceEnrollmentSrv _composite;
        public IDeviceEnrollmentSrv Composite
        {
            // The getter is private, so callers outside can set the wrapped service but not read
            // it.
            private get { return _composite; }
            set { _composite = value; }
        }

        public IList<DeviceIdentification> DetectDevices()
        {
            try
            {
                return Composite.DetectDevices();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                // Returns empty rather than null, so callers can iterate without a check.
                return new DeviceIdentification[0];
            }
        }

        public IList<User> AutoCompleteUsers(string name)
        {
            try
            {
                return Composite.AutoCompleteUsers(name);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return new User[0];
            }
        }

        public IList<DeviceEnrollment> SearchEnrollments(DeviceEnrollmentFilter filter)
        {
            try
            {
                return Composite.SearchEnrollments(filter);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                // Returns null here, unlike the empty arrays above, so callers must check.
                return null;
            }
        }

        public void Revoke(DeviceEnrollment enrollment)
        {
            try
            {
                Composite.Revoke(enrollment);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void Enroll(DeviceEnrollment enrollment)
        {
            try
            {
                Composite.Enroll(enrollment);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public User GetAdministrator()
        {
            try
            {
                return Composite.GetAdministrator();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return null;
            }
        }

        public IList<User> SearchUsers(UserFilter filter)
        {
            try
            {
                return Composite.SearchUsers(filter);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return null;
            }
        }

        private static void HandleException(Exception ex)
        {
            // The exception's Message text is the key passed to Messages.GetString for the user
            // message; the full exception is then shown.
            Logger.Instance.LogUserMessage(Messages.GetString(ex.Message), eMessageSeverity.Error);
            Logger.Instance.ShowException(ex);
        }
    }
}
