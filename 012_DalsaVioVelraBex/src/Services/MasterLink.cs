using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The links between the management servers and the directory entries they serve
    /// (sk_server_link_*), kept in a cache that LoadMasterLinksFromDatabase fills.
    /// </summary>
    public static class MasterLink
    {
        /// <summary>
        /// The cache is replaced whole on a successful load. A failed load leaves the previous list
        /// in place.
        /// </summary>
        private static List<MasterLinkDatabaseInfo> _links = new List<MasterLinkDatabaseInfo>();

        public static bool LoadMasterLinksFromDatabase()
        {
            List<MasterLinkDatabaseInfo> links;
            if (!StoredProcedures.GetServerLinkList(Core.Instance.DatabaseConnection, out links))
            {
                return false;
            }
            _links = links;
            return true;
        }

        public static List<MasterLinkDatabaseInfo> GetMasterLinkListFromServerGuid(Guid serverGuid)
        {
            // LinkOrder sorts the links. OrderBy is stable, so equal orders keep the database
            // order.
            return _links.Where(link => link.ServerGuid == serverGuid).OrderBy(link => link.LinkOrder).ToList();
        }

        public static List<MasterLinkDatabaseInfo> GetMasterLinkListFromTarget(IServerLinksTarget target)
        {
            // A null target gives an empty list.
            return _links.Where(link => target != null && link.TargetGuid == target.Guid).OrderBy(link => link.LinkOrder).ToList();
        }

        /// <summary>
        /// The environment, the agent group or the Active Directory entry of that Guid (null for
        /// another entry).
        /// </summary>
        public static IServerLinksTarget FindLinkTarget(Guid guid)
        {
            // The Guid is looked up in order: environment, then agent groups, then the directory
            // connection.
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            if (environment != null && environment.Guid == guid)
            {
                return environment;
            }
            IServerLinksTarget agentGroup = InternalDirectory.GetInternalDirectoryList(environment)
                .SelectMany(directory => directory.AgentGroups)
                .FirstOrDefault(group => group.Guid == guid) as IServerLinksTarget;
            // Without a directory connection, an unknown Guid ends here as null.
            if (agentGroup != null || Core.Instance.DirectoryConnection == null)
            {
                return agentGroup;
            }
            try
            {
                var entry = Core.Instance.DirectoryConnection.SearchSingleElementByGuid(guid);
                return entry == null ? null : SKActiveDirectoryEntry.Create(environment, entry.DN, entry.Name, entry.Kind, entry.Guid);
            }
            catch (System.DirectoryServices.Protocols.DirectoryException)
            {
                // A directory error is treated like an entry that isn't found.
                return null;
            }
        }

        public static bool CreateMasterLink(IServerLinksTarget target, Guid serverGuid, int linkOrder)
        {
            return target != null
                && StoredProcedures.CreateServerLink(Core.Instance.DatabaseConnection, serverGuid, target.Guid, (short)linkOrder, target.FullPath)
                && LoadMasterLinksFromDatabase();
        }

        public static bool UpdateMasterLink(Guid targetGuid, Guid serverGuid, string targetName, short linkOrder)
        {
            // The cache is not reloaded here, so the Get methods return the old link until the
            // next load.
            return StoredProcedures.UpdateServerLink(Core.Instance.DatabaseConnection, serverGuid, targetGuid, targetName, linkOrder);
        }

        public static bool DeleteMasterLink(IServerLinksTarget target, Guid serverGuid)
        {
            return target != null
                && StoredProcedures.DeleteServerLink(Core.Instance.DatabaseConnection, target.Guid, serverGuid, target.FullPath)
                && LoadMasterLinksFromDatabase();
        }

        public static bool DeleteMasterLinksFromServer(Guid serverGuid)
        {
            return StoredProcedures.DeleteServerLinksFromServer(Core.Instance.DatabaseConnection, serverGuid)
                && LoadMasterLinksFromDatabase();
        }

        /// <summary>
        /// The environment keeps at least one server: the last one linked to it can't be deleted.
        /// </summary>
        public static bool IsServerDeletable(Guid serverGuid)
        {
            // The cache is reloaded first so the check sees the database as it is now. A failed
            // reload keeps the old cache.
            LoadMasterLinksFromDatabase();
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            List<MasterLinkDatabaseInfo> environmentLinks = GetMasterLinkListFromTarget(environment);
            // Deletable when the environment has no link, several links, or its single link
            // belongs to another server.
            return !(environmentLinks.Count == 1 && environmentLinks[0].ServerGuid == serverGuid);
        }

        /// <summary>
        /// The servers of the list linked to a target, in link order, as the index lists them.
        /// </summary>
        private static List<VelraBexServer> GetIndexServers(IList<SyncServerObject> servers, Guid targetGuid)
        {
            // Links whose server is not in the given list are dropped. The address is the server's
            // AgentIPSync, not its console address.
            return _links.Where(link => link.TargetGuid == targetGuid)
                .Select(link => new { link, server = servers.FirstOrDefault(s => s.Guid == link.ServerGuid) })
                .Where(x => x.server != null)
                .OrderBy(x => x.link.LinkOrder)
                .Select(x => new VelraBexServer(x.link) { IPAddress = x.server.AgentIPSync })
                .ToList();
        }

        /// <summary>
        /// The Active Directory entries (the environment included) the servers are linked to, each
        /// with its servers.
        /// </summary>
        public static List<OrganizationalUnit> GenerateActiveDirectoryIndex(IList<SyncServerObject> servers)
        {
            var units = new List<OrganizationalUnit>();
            // Each target is handled once, whatever the number of its links.
            foreach (Guid targetGuid in _links.Select(link => link.TargetGuid).Distinct())
            {
                IServerLinksTarget target = FindLinkTarget(targetGuid);
                List<VelraBexServer> targetServers = GetIndexServers(servers, targetGuid);
                // Agent groups belong to the internal directory index. A target that can't be
                // found is kept with an empty name and DN.
                if (target is SKAgentGroup || targetServers.Count == 0)
                {
                    continue;
                }
                units.Add(new OrganizationalUnit(targetServers) { OUGuid = targetGuid, OUName = target == null ? string.Empty : target.Name, DN = target == null ? string.Empty : target.FullPath });
            }
            return units;
        }

        /// <summary>
        /// The agent groups of the internal directory, each with the servers linked to it; a group
        /// without its own link takes the environment's servers when inheritEnvironmentLinks is set.
        /// </summary>
        public static List<AgentGroupContainer> GenerateInternalDirectoryIndex(IList<SyncServerObject> servers, int internalDirectoryId, bool inheritEnvironmentLinks)
        {
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            SKInternalDirectory directory = InternalDirectory.GetInternalDirectoryList(environment).FirstOrDefault(d => d.Id == internalDirectoryId);
            if (directory == null)
            {
                // An unknown directory id gives null, not an empty list.
                return null;
            }

            var containers = new List<AgentGroupContainer>();
            foreach (SKAgentGroup agentGroup in directory.AgentGroups)
            {
                List<VelraBexServer> groupServers = GetIndexServers(servers, agentGroup.Guid);
                // Inheritance applies only when none of the listed servers is linked to the group
                // itself.
                if (groupServers.Count == 0 && inheritEnvironmentLinks && environment != null)
                {
                    groupServers = GetIndexServers(servers, environment.Guid);
                }
                // Groups left without any server are not indexed.
                if (groupServers.Count > 0)
                {
                    containers.Add(new AgentGroupContainer(groupServers) { Guid = agentGroup.Guid, Rank = agentGroup.Rank });
                }
            }
            return containers;
        }
    }
}
