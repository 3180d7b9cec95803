using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The internal directories of the current environment, read from and written to the
    /// database (sk_internal_directory_*), kept in a cache.
    /// </summary>
    public static class InternalDirectory
    {
        /// <summary>
        /// This cache is replaced as a whole by LoadInternalDirectoriesFromDatabase, grows with
        /// Create and shrinks with Delete. Lookups below search only this cache, never the
        /// database.
        /// </summary>
        private static readonly List<SKInternalDirectory> _directories = new List<SKInternalDirectory>();

        /// <summary>
        /// Only Fail sets this. A later success does not clear it, so it holds the most recent
        /// failure.
        /// </summary>
        public static string LastErrorMessage { get; private set; }

        public static eMessageSeverity LastErrorSeverity { get; private set; }

        /// <summary>
        /// It always returns false, so callers can end with "return Fail(...)" or "ok ||
        /// Fail(...)".
        /// </summary>
        private static bool Fail(string key, SKInternalDirectory directory)
        {
            LastErrorMessage = Messages.FormatString(key, directory == null ? string.Empty : directory.Name);
            LastErrorSeverity = eMessageSeverity.Error;
            return false;
        }

        public static int Count
        {
            get { return _directories.Count; }
        }

        public static bool LoadInternalDirectoriesFromDatabase(SKEnvironment environment, bool loadInactive = false)
        {
            var infos = new List<SKInternalDirectoryDatabaseInfo>();
            // When the read fails, the cache keeps its previous contents.
            if (!StoredProcedures.GetInternalDirectoryListByEnvironment(Core.Instance.DatabaseConnection, environment, infos))
            {
                return false;
            }

            // The cache is cleared only after a successful read. Directories of other environments
            // added earlier are dropped too.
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
            EntityLock.SetLockOwner(directory, info.LockOwner);
            return directory;
        }

        public static IEnumerable<SKInternalDirectory> GetInternalDirectoryList(SKEnvironment environment)
        {
            // Returning a copy lets callers go on enumerating while Delete or Create change the
            // cache.
            return _directories.Where(d => d.Environment == environment).ToList();
        }

        public static SKInternalDirectory GetInternalDirectory(Guid guid)
        {
            return _directories.FirstOrDefault(d => d.Guid == guid);
        }

        public static SKInternalDirectory GetInternalDirectory(SKAgentGroup agentGroup)
        {
            // This only matches directories whose AgentGroups are already loaded.
            return agentGroup == null ? null : _directories.FirstOrDefault(d => d.AgentGroups.Any(g => g.Guid == agentGroup.Guid));
        }

        public static IEnumerable<SKInternalDirectory> GetCheckedOutInternalDirectories(SKEnvironment environment)
        {
            return _directories.Where(d => d.Environment == environment && d.DBState == EDBState.CheckedOut).ToList();
        }

        public static IEnumerable<SKAgentGroup> GetCheckedOutAgentGroups(SKInternalDirectory directory)
        {
            return directory == null ? new List<SKAgentGroup>() : directory.AgentGroups.Where(g => g.DBState == EDBState.CheckedOut).ToList();
        }

        public static IEnumerable<SKAgentGroup> GetCheckedOutAgentGroups(SKEnvironment environment)
        {
            return GetInternalDirectoryList(environment).SelectMany(d => GetCheckedOutAgentGroups(d)).ToList();
        }

        /// <summary>
        /// Replaces the directory's agent groups with those of the database (without their data).
        /// </summary>
        public static bool LoadAgentGroupsFromDatabase(SKInternalDirectory directory)
        {
            var infos = new List<SKAgentGroupDatabaseInfo>();
            if (directory == null || !StoredProcedures.GetAgentGroupListByInternalDirectory(Core.Instance.DatabaseConnection, directory.Id, infos))
            {
                return false;
            }

            // The groups are cleared only after the read succeeds, so a failure keeps the old
            // groups.
            directory.AgentGroups.Clear();
            foreach (SKAgentGroupDatabaseInfo info in infos)
            {
                var agentGroup = new SKAgentGroup { Guid = info.Guid, Name = info.Name, Rank = info.Rank, SpecialAttributes = info.SpecialAttributes, DirectoryName = directory.Name, Version = info.Version };
                EntityLock.SetLockOwner(agentGroup, info.LockOwner);
                AgentGroup.LoadData(agentGroup);
                directory.AgentGroups.Add(agentGroup);
            }
            return true;
        }

        /// <summary>
        /// Reads the directory's name and lock again; NotFound when it is gone.
        /// </summary>
        public static bool RefreshStateFromDatabase(SKInternalDirectory directory)
        {
            SKInternalDirectoryDatabaseInfo info;
            if (directory == null || !StoredProcedures.GetSingleInternalDirectory(Core.Instance.DatabaseConnection, directory.Environment, directory.Id, out info))
            {
                return false;
            }

            // A missing row still counts as a successful read. The caller learns of it through
            // DBState, as IsAvailable does.
            if (!info.Found)
            {
                directory.DBState = EDBState.NotFound;
                return true;
            }

            directory.Name = info.Name;
            EntityLock.SetLockOwner(directory, info.LockOwner);
            return true;
        }

        public static bool IsAvailable(SKInternalDirectory directory, bool refresh = true)
        {
            // With refresh false, the state already in memory is checked without going to the
            // database.
            if (directory == null || (refresh && !RefreshStateFromDatabase(directory)))
            {
                return Fail("__err_internal_directory_load__", directory);
            }
            // Fail runs only when the directory is NotFound, and its false becomes the result.
            return directory.DBState != EDBState.NotFound || Fail("__err_internal_directory_not_found__", directory);
        }

        public static bool CanCheckOut(SKInternalDirectory directory)
        {
            // Only a directory in state None can be checked out. Check-in, rename and delete all
            // need CheckedOut.
            return directory != null && directory.DBState == EDBState.None;
        }

        public static bool CanCheckIn(SKInternalDirectory directory)
        {
            return directory != null && directory.DBState == EDBState.CheckedOut;
        }

        public static bool CanRename(SKInternalDirectory directory)
        {
            return CanCheckIn(directory);
        }

        public static bool CanDelete(SKInternalDirectory directory)
        {
            return CanCheckIn(directory);
        }

        /// <summary>
        /// Reads the permissions again; editing directories needs DirectoryUpdate.
        /// </summary>
        public static bool RefreshAndGetIsUpdatePermitted()
        {
            // The cache is invalidated first so the answer reflects the current database rights,
            // not ones read earlier.
            Core.Instance.InvalidatePermissionsCache();
            PermissionCollection permissions = Core.Instance.Permissions;
            return permissions != null && permissions.IsPermitted(EPermission.DirectoryUpdate);
        }

        public static SKInternalDirectory GetFirstInternalDirectory()
        {
            return _directories.FirstOrDefault();
        }

        public static int GetInternalDirectoryId(Guid guid)
        {
            SKInternalDirectory directory = GetInternalDirectory(guid);
            // -1 means the Guid isn't in the cache.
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
            // A false return and a missing id both count as failure. In either case the directory
            // is not cached.
            if (!StoredProcedures.CreateInternalDirectory(Core.Instance.DatabaseConnection, environment.Guid, directory.Name, directory.Guid, out id) || !id.HasValue)
            {
                return null;
            }

            directory.Id = id.Value;
            // The creator holds the lock from the start, without a separate CheckOut.
            EntityLock.SetLockOwner(directory, Core.Instance.CurrentSqlLogin);
            _directories.Add(directory);
            return directory;
        }

        public static bool CheckOut(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.CheckOutInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return Fail("__err_internal_directory_checkout__", directory);
            }

            EntityLock.SetLockOwner(directory, Core.Instance.CurrentSqlLogin);
            return true;
        }

        public static bool CheckIn(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.CheckInInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return Fail("__err_internal_directory_checkin__", directory);
            }

            EntityLock.SetLockOwner(directory, null);
            return true;
        }

        public static bool CheckIn(IEnumerable<SKInternalDirectory> directories)
        {
            bool result = true;
            foreach (SKInternalDirectory directory in directories)
            {
                // &= doesn't short-circuit, so every directory is checked in even after one fails.
                // LastErrorMessage then names the last failure.
                result &= CheckIn(directory);
            }
            return result;
        }

        /// <summary>
        /// Releases the directory and takes back its stored name.
        /// </summary>
        public static bool RollBack(SKInternalDirectory directory)
        {
            // The name is read back only when the check-in succeeded.
            return CheckIn(directory) && RefreshStateFromDatabase(directory);
        }

        public static bool Rename(SKInternalDirectory directory, string newName)
        {
            if (directory == null || !StoredProcedures.UpdateInternalDirectory(Core.Instance.DatabaseConnection, directory.Id, newName))
            {
                return Fail("__err_internal_directory_rename__", directory);
            }

            // The name in memory changes only after the database accepted it.
            directory.Name = newName;
            return true;
        }

        public static bool Delete(SKInternalDirectory directory)
        {
            if (directory == null || !StoredProcedures.DeleteInternalDirectory(Core.Instance.DatabaseConnection, directory.Id))
            {
                return Fail("__err_internal_directory_delete__", directory);
            }

            _directories.Remove(directory);
            return true;
        }

        /// <summary>
        /// One entry per agent group of the directory for the servers' index: its Guid, rank and
        /// the file of its configuration (gpoPath + Guid + gpoExt); null when the groups can't be read.
        /// </summary>
        public static IList<AgentGroupIndexInfo> GenerateIndexForDirectory(SKEnvironment environment, int internalDirectoryId, string gpoPath, string gpoExt)
        {
            // The directory is looked up in the cache, but its agent groups are reloaded from the
            // database.
            SKInternalDirectory directory = GetInternalDirectoryList(environment).FirstOrDefault(d => d.Id == internalDirectoryId);
            if (directory == null || !LoadAgentGroupsFromDatabase(directory))
            {
                // When no cached directory matches, the message gets an empty name.
                Fail("__err_internal_directory_load__", directory);
                return null;
            }

            // Path joins the parts with no separator, e.g. gpoPath "idx/" and gpoExt ".cfg" give
            // "idx/" + Guid + ".cfg", so gpoPath must already end with its separator.
            return directory.AgentGroups.Cast<SKAgentGroup>()
                .Select(agentGroup => new AgentGroupIndexInfo { Guid = agentGroup.Guid, Rank = agentGroup.Rank, Path = gpoPath + agentGroup.Guid + gpoExt })
                .ToList();
        }
    }
}
