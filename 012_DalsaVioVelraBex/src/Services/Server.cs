using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The management servers of the environment (sk_velrabex_server_*), kept in a cache that
    /// LoadServersFromDatabase fills.
    /// </summary>
    public static class Server
    {
        /// <summary>
        /// The list is cleared and refilled in place, so references to it stay valid across loads.
        /// </summary>
        private static readonly List<SKServerObject> _servers = new List<SKServerObject>();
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
        /// Always returns false, so callers can return it directly. A null server gives an empty
        /// name in the message.
        /// </summary>
        private static bool Fail(string key, SKServerObject server)
        {
            _LastErrorMessage = Messages.FormatString(key, server == null ? string.Empty : server.Name);
            _LastErrorSeverity = eMessageSeverity.Error;
            return false;
        }

        public static IEnumerable<SKServerObject> LoadServersFromDatabase(SKEnvironment environment)
        {
            List<SKServerObject> servers;
            if (!StoredProcedures.GetServersList(Core.Instance.DatabaseConnection, Core.Instance.CurrentSqlLogin, environment, out servers))
            {
                Fail("__err_server_list__", null);
            }

            _servers.Clear();
            _servers.AddRange(servers);
            return servers;
        }

        /// <summary>
        /// The servers with the policy each one is given (null when none).
        /// </summary>
        public static IEnumerable<SyncServerObject> LoadServersWithGpoFromDatabase(SKEnvironment environment)
        {
            return LoadServersFromDatabase(environment)
                .Select(server => new SyncServerObject(server) { Gpo = server.GpoGuid == Guid.Empty ? null : Gpo.LoadGpoFromDatabase(server.GpoGuid, true) })
                .ToList();
        }

        public static IEnumerable<SKServerObject> GetList(SKEnvironment environment, EDBState state)
        {
            return _servers.Where(server => server.Environment == environment && server.DBState == state).ToList();
        }

        public static SKServerObject GetByGuid(Guid guid)
        {
            return _servers.FirstOrDefault(server => server.Guid == guid);
        }

        /// <summary>
        /// Creates the server, checked out by the current login.
        /// </summary>
        public static bool Create(SKServerObject server, SKEnvironment environment)
        {
            // The cache is touched only after the database create succeeds.
            if (server == null || environment == null
                || !StoredProcedures.CreateSKServerObject(Core.Instance.DatabaseConnection, server.Guid, server.Name, server.ConsoleIPSync, server.AgentIPSync, server.GpoGuid, environment.Guid))
            {
                return Fail("__err_server_create__", server);
            }

            // These values mirror the checked-out state the create leaves for the current login.
            server.Environment = environment;
            server.LockOwner = Core.Instance.CurrentSqlLogin;
            server.DBState = EDBState.CheckedOut;
            _servers.Add(server);
            return true;
        }

        public static bool Delete(SKServerObject server)
        {
            if (server == null || !StoredProcedures.DeleteSKServerObject(Core.Instance.DatabaseConnection, server.Guid))
            {
                return Fail("__err_server_delete__", server);
            }

            _servers.Remove(server);
            return true;
        }

        public static bool Checkout(SKServerObject server)
        {
            if (server == null || !StoredProcedures.CheckoutServerObject(Core.Instance.DatabaseConnection, server.Guid))
            {
                return Fail("__err_server_checkout__", server);
            }

            server.LockOwner = Core.Instance.CurrentSqlLogin;
            server.DBState = EDBState.CheckedOut;
            return true;
        }

        /// <summary>
        /// Releases the server; with commitChanges its address, policy and directories are written
        /// first, else the stored values are read back.
        /// </summary>
        public static bool Checkin(SKServerObject server, bool commitChanges = true)
        {
            if (server == null)
            {
                return Fail("__err_server_checkin__", server);
            }

            IDatabaseClient db = Core.Instance.DatabaseConnection;
            if (commitChanges)
            {
                // The chain stops at the first failure, so later writes are skipped. A Guid.Empty
                // directory deletes the binding instead of updating it.
                bool written = StoredProcedures.UpdateServerObject(db, server.Guid, server.ConsoleIPSync, server.GpoGuid, server.GetDiffBuffer())
                    && (server.ActiveDirectoryGuid == Guid.Empty
                        ? StoredProcedures.DeleteServerActiveDirectory(db, server.Guid)
                        : StoredProcedures.UpdateServerActiveDirectory(db, server.Guid, server.ActiveDirectoryGuid))
                    && (server.InternalDirectoryGuid == Guid.Empty
                        ? StoredProcedures.DeleteServerInternalDirectory(db, server.Guid)
                        : StoredProcedures.UpdateServerInternalDirectory(db, server.Guid, server.InternalDirectoryGuid));
                if (!written)
                {
                    return Fail("__err_server_update__", server);
                }
                // DBGpoGuid follows the stored policy only once it is written.
                server.DBGpoGuid = server.GpoGuid;
            }

            // A failed check-in after a successful commit leaves the written values in the
            // database but the object still checked out.
            if (!StoredProcedures.CheckinObjectServer(db, server.Guid))
            {
                return Fail("__err_server_checkin__", server);
            }

            // A released server gets a one-space owner, not null or empty.
            server.LockOwner = " ";
            server.DBState = EDBState.None;
            // On discard the stored values are read back after the check-in. If reading fails or
            // the server is missing, the local edits remain on the object.
            if (!commitChanges && server.Environment != null)
            {
                List<SKServerObject> stored;
                if (StoredProcedures.GetServersList(db, Core.Instance.CurrentSqlLogin, server.Environment, out stored))
                {
                    SKServerObject copy = stored.FirstOrDefault(s => s.Guid == server.Guid);
                    if (copy != null)
                    {
                        server.Name = copy.Name;
                        server.ConsoleIPSync = copy.ConsoleIPSync;
                        server.AgentIPSync = copy.AgentIPSync;
                        server.GpoGuid = server.DBGpoGuid = copy.GpoGuid;
                        server.ActiveDirectoryGuid = copy.ActiveDirectoryGuid;
                        server.InternalDirectoryGuid = copy.InternalDirectoryGuid;
                    }
                }
            }
            return true;
        }

        public static bool Checkin(IEnumerable<SKServerObject> servers, bool commitChanges)
        {
            // &= runs every check-in even after a failure. LastErrorMessage holds only the last
            // failure.
            bool result = true;
            foreach (SKServerObject server in servers)
            {
                result &= Checkin(server, commitChanges);
            }
            return result;
        }

        /// <summary>
        /// A server serves one directory of each kind: it can be linked to the given directory
        /// unless it is bound to another one of the same kind (the Active Directory is the
        /// console's directory connection).
        /// </summary>
        public static bool CanLinkToDirectory(SKServerObject server, Guid directoryGuid)
        {
            // The kind is decided by matching the console's directory connection; any other Guid
            // is checked against the internal directory binding.
            bool activeDirectory = Core.Instance.DirectoryConnection != null && Core.Instance.DirectoryConnection.UniqueIdentifier == directoryGuid;
            Guid bound = activeDirectory ? server.ActiveDirectoryGuid : server.InternalDirectoryGuid;
            // Linking again to the directory already bound is allowed.
            return bound == Guid.Empty || bound == directoryGuid;
        }

        /// <summary>
        /// Marks every server of the current environment as holding an outdated configuration
        /// (its resources changed): the next synchronization sends them again.
        /// </summary>
        public static void NotifyServerRessourcesChange()
        {
            // The cache is reloaded on each call, and the flag is set both in the database and on
            // the objects.
            foreach (SKServerObject server in LoadServersFromDatabase(Core.Instance.CurrentEnvironment))
            {
                StoredProcedures.SetServerConfOutdated(Core.Instance.DatabaseConnection, true, server.Guid);
                server.Outdated = true;
            }
        }

        /// <summary>
        /// A policy link changed: the servers given that policy are outdated.
        /// </summary>
        public static void NotifyServerRessourcesChange(SKGpoLink gpoLink)
        {
            foreach (SKServerObject server in LoadServersFromDatabase(Core.Instance.CurrentEnvironment))
            {
                // A null link or a link without a policy marks every server as outdated.
                if (gpoLink == null || gpoLink.Gpo == null || server.GpoGuid == gpoLink.Gpo.Guid)
                {
                    StoredProcedures.SetServerConfOutdated(Core.Instance.DatabaseConnection, true, server.Guid);
                    server.Outdated = true;
                }
            }
        }

        /// <summary>
        /// Reads each server's outdated flag again and tells the user which ones need a
        /// synchronization.
        /// </summary>
        public static void CheckAndNotifyServersResourcesState()
        {
            foreach (SKServerObject server in LoadServersFromDatabase(Core.Instance.CurrentEnvironment))
            {
                bool outdated;
                // A failed read counts as not outdated and is not reported.
                if (StoredProcedures.GetServerConfOutdated(Core.Instance.DatabaseConnection, server.Guid, out outdated) && outdated)
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_server_configuration_outdated__", server.FullName), eMessageSeverity.Warning);
                }
            }
        }
    }
}
