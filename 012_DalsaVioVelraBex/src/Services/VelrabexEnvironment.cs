using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The environments of the configuration database (sk_environment_*); the stored procedures
    /// answer 0 on success.
    /// </summary>
    public static class VelrabexEnvironment
    {
        /// <summary>
        /// Set only when a call fails and never cleared on success, so it keeps the message of the
        /// latest failure.
        /// </summary>
        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        /// <summary>
        /// Code 0 is success and leaves the last error as it was. Any other code stores the message
        /// for key, formatted with the environment's name, or with an empty string when environment
        /// is null.
        /// </summary>
        private static bool Result(int code, string key, SKEnvironment environment)
        {
            if (code == 0)
            {
                return true;
            }
            _LastErrorMessage = Messages.FormatString(key, environment == null ? string.Empty : environment.Name);
            _LastErrorSeverity = eMessageSeverity.Error;
            return false;
        }

        public static List<SKEnvironment> GetEnvironments()
        {
            List<SKEnvironment> environments;
            // Returns null on failure, with the reason in LastErrorMessage.
            return Result(StoredProcedures.GetEnvironments(Core.Instance.DatabaseConnection, out environments), "__err_environment_list__", null) ? environments : null;
        }

        /// <summary>
        /// Reads the environments and makes them the console's (Core.Environments).
        /// </summary>
        public static bool LoadEnvironmentsFromDatabase(out ReadOnlyCollection<SKEnvironment> environments)
        {
            List<SKEnvironment> list = GetEnvironments();
            // On failure Core.Instance.Environments keeps its previous collection.
            environments = list == null ? null : new ReadOnlyCollection<SKEnvironment>(list);
            if (environments != null)
            {
                Core.Instance.Environments = environments;
            }
            return environments != null;
        }

        /// <summary>
        /// A new environment, checked out; the database gives its name.
        /// </summary>
        public static SKEnvironment CreateEnvironment()
        {
            // The Guid is made here and handed to the database, which keys the new environment by
            // it.
            var environment = new SKEnvironment { Guid = Guid.NewGuid() };
            string name;
            if (!Result(StoredProcedures.CreateEnvironment(Core.Instance.DatabaseConnection, environment.Guid, out name), "__err_environment_create__", null))
            {
                return null;
            }
            environment.Name = name;
            return environment;
        }

        public static bool UpdateEnvironment(SKEnvironment environment)
        {
            return Result(StoredProcedures.UpdateEnvironment(Core.Instance.DatabaseConnection, environment), "__err_environment_update__", environment);
        }

        public static bool CheckinEnvironment(SKEnvironment environment)
        {
            // environment must not be null, since its Guid is read before the call.
            return Result(StoredProcedures.CheckinEnvironment(Core.Instance.DatabaseConnection, environment.Guid), "__err_environment_checkin__", environment);
        }

        public static bool RemoveEnvironment(SKEnvironment environment)
        {
            return Result(StoredProcedures.RemoveEnvironment(Core.Instance.DatabaseConnection, environment.Guid), "__err_environment_remove__", environment);
        }

        /// <summary>
        /// Reads which directory (Active or internal) the environment's policies follow first.
        /// </summary>
        public static bool GetEnvironmentDirectoryPriority(SKEnvironment environment)
        {
            EDirectoryPriority priority;
            // This procedure answers a bool rather than a code. A null environment and a failed
            // read share one error, and Result(1, ...) forces the failure path.
            if (environment == null || !StoredProcedures.GetEnvironmentDirectoryPriority(Core.Instance.DatabaseConnection, environment.Guid, out priority))
            {
                return Result(1, "__err_environment_directory_priority__", environment);
            }
            environment.DirectoryPriority = priority;
            return true;
        }

        public static bool SetEnvironmentDirectoryPriority(SKEnvironment environment, EDirectoryPriority priority)
        {
            if (environment == null || !StoredProcedures.SetEnvironmentDirectoryPriority(Core.Instance.DatabaseConnection, priority, environment.Guid))
            {
                return Result(1, "__err_environment_directory_priority__", environment);
            }
            // The local value changes only after the database accepted it, so on failure the
            // object keeps its old priority.
            environment.DirectoryPriority = priority;
            return true;
        }
    }
}
