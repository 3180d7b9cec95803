using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The links between the management servers and the directory entries they serve
    /// (sk_server_link_*), kept in a cache that LoadMasterLinksFromDatabase fills.
    /// </summary>
    public static class MasterLink
    {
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
            return _links.Where(link => link.ServerGuid == serverGuid).OrderBy(link => link.LinkOrder).ToList();
        }

        public static List<MasterLinkDatabaseInfo> GetMasterLinkListFromTarget(IServerLinksTarget target)
        {
            return _links.Where(link => target != null && link.TargetGuid == target.Guid).OrderBy(link => link.LinkOrder).ToList();
        }

        /// <summary>
        /// The environment or the agent group of that Guid (null for another entry).
        /// </summary>
        public static IServerLinksTarget FindLinkTarget(Guid guid)
        {
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            if (environment != null && environment.Guid == guid)
            {
                return environment;
            }
            return InternalDirectory.GetInternalDirectoryList(environment)
                .SelectMany(directory => directory.AgentGroups)
                .FirstOrDefault(agentGroup => agentGroup.Guid == guid) as IServerLinksTarget;
        }

        public static bool CreateMasterLink(IServerLinksTarget target, Guid serverGuid, int linkOrder)
        {
            return target != null
                && StoredProcedures.CreateServerLink(Core.Instance.DatabaseConnection, serverGuid, target.Guid, (short)linkOrder, target.FullPath)
                && LoadMasterLinksFromDatabase();
        }

        public static bool UpdateMasterLink(Guid targetGuid, Guid serverGuid, string targetName, short linkOrder)
        {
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
            LoadMasterLinksFromDatabase();
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            List<MasterLinkDatabaseInfo> environmentLinks = GetMasterLinkListFromTarget(environment);
            return !(environmentLinks.Count == 1 && environmentLinks[0].ServerGuid == serverGuid);
        }
    }
}
