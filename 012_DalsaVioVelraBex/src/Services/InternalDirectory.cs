using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.InternalDirectory;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The internal directories of the current environment, read from and written to the
    /// database (sk_internal_directory_*), kept in a cache.
    /// </summary>
    public static class InternalDirectory
    {
        private static readonly List<SKInternalDirectory> _directories = new List<SKInternalDirectory>();

        public static int Count
        {
            get { return _directories.Count; }
        }

        public static bool LoadInternalDirectoriesFromDatabase(SKEnvironment environment, bool loadInactive = false)
        {
            var infos = new List<SKInternalDirectoryDatabaseInfo>();
            if (!StoredProcedures.GetInternalDirectoryListByEnvironment(Core.Instance.DatabaseConnection, environment, infos))
            {
                return false;
            }

            _directories.Clear();
            foreach (SKInternalDirectoryDatabaseInfo info in infos)
            {
                _directories.Add(FromDatabaseInfo(info));
            }
            return true;
        }

        private static SKInternalDirectory FromDatabaseInfo(SKInternalDirectoryDatabaseInfo info)
        {
            var directory = new SKInternalDirectory(info.Environment) { Id = info.Id, Guid = info.Guid, Name = info.Name };
            SetLockOwner(directory, info.LockOwner);
            return directory;
        }

        /// <summary>
        /// Checked out by the current login, locked by another, or free.
        /// </summary>
        private static void SetLockOwner(SKInternalDirectory directory, string lockOwner)
        {
            directory.LockOwner = lockOwner;
            directory.DBState = string.IsNullOrEmpty(lockOwner) ? EDBState.None
                : (string.Equals(lockOwner, Core.Instance.CurrentSqlLogin, StringComparison.OrdinalIgnoreCase) ? EDBState.CheckedOut : EDBState.Locked);
        }

        public static IEnumerable<SKInternalDirectory> GetInternalDirectoryList(SKEnvironment environment)
        {
            return _directories.Where(d => d.Environment == environment).ToList();
        }

        public static SKInternalDirectory GetInternalDirectory(Guid guid)
        {
            return _directories.FirstOrDefault(d => d.Guid == guid);
        }

        public static SKInternalDirectory GetFirstInternalDirectory()
        {
            return _directories.FirstOrDefault();
        }

        public static int GetInternalDirectoryId(Guid guid)
        {
            SKInternalDirectory directory = GetInternalDirectory(guid);
            return directory == null ? -1 : directory.Id;
        }

        /// <summary>
        /// Creates the directory in the database, checked out by the current login. A null name
        /// gives it the environment's name. Null on failure.
        /// </summary>
        public static SKInternalDirectory Create(SKEnvironment environment, string name)
        {
            if (environment == null)
            {
                return null;
            }

            var directory = new SKInternalDirectory(environment) { Guid = Guid.NewGuid(), Name = name ?? environment.Name };
            int? id;
            if (!StoredProcedures.CreateInternalDirectory(Core.Instance.DatabaseConnection, environment.Guid, directory.Name, directory.Guid, out id) || !id.HasValue)
            {
                return null;
            }

            directory.Id = id.Value;
            SetLockOwner(directory, Core.Instance.CurrentSqlLogin);
            _directories.Add(directory);
            return directory;
        }

        public static bool CheckOut(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.CheckOutInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return false;
            }

            SetLockOwner(directory, Core.Instance.CurrentSqlLogin);
            return true;
        }

        public static bool CheckIn(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.CheckInInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return false;
            }

            SetLockOwner(directory, null);
            return true;
        }

        public static bool CheckIn(IEnumerable<SKInternalDirectory> directories)
        {
            bool result = true;
            foreach (SKInternalDirectory directory in directories)
            {
                result &= CheckIn(directory);
            }
            return result;
        }

        public static bool Rename(SKInternalDirectory directory, string newName)
        {
            if (directory == null || !StoredProcedures.UpdateInternalDirectory(Core.Instance.DatabaseConnection, directory.Id, newName))
            {
                return false;
            }

            directory.Name = newName;
            return true;
        }

        public static bool Delete(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.DeleteInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return false;
            }

            _directories.Remove(directory);
            return true;
        }
    }
}
