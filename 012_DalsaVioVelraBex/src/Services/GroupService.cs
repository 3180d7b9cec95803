using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The Active Directory groups that the environment manages as directory entries
    /// (sk_*_ad_group), kept in a cache that GetAllGroupsFromBdd fills.
    /// </summary>
    public static class GroupService
    {
        private static readonly List<AdGroup> _groups = new List<AdGroup>();

        public static List<AdGroup> GetAllGroupsFromBdd(SKEnvironment environment)
        {
            Collection<AdGroupDBPono> groups;
            _groups.Clear();
            if (environment != null && StoredProcedures.GetAdGroups(Core.Instance.DatabaseConnection, environment.Guid, out groups) && groups != null)
            {
                _groups.AddRange(groups.Select(group => new AdGroup { Guid = group.GroupGuid, Name = group.GroupName, DN = group.GroupDN, Kind = ELinkTargetKind.AdGroup }));
            }
            return new List<AdGroup>(_groups);
        }

        /// <summary>
        /// The groups read last (read now when none were).
        /// </summary>
        public static List<AdGroup> GetAllGroups(SKEnvironment environment)
        {
            return _groups.Count == 0 ? GetAllGroupsFromBdd(environment) : new List<AdGroup>(_groups);
        }

        public static bool AddGroup(AdGroup group, SKEnvironment environment)
        {
            return StoredProcedures.AddAdGroup(Core.Instance.DatabaseConnection, group.Guid, group.Name, group.DN, environment.Guid);
        }

        public static bool RemoveGroup(AdGroup group, SKEnvironment environment)
        {
            return StoredProcedures.RemoveAdGroup(Core.Instance.DatabaseConnection, group.Guid, environment.Guid);
        }

        /// <summary>
        /// The groups as the configuration index sent to the servers lists them.
        /// </summary>
        public static VelraBexGroupList<ActiveDirectoryGroupIndexInfo> GenerateIndex(SKEnvironment environment)
        {
            return new VelraBexGroupList<ActiveDirectoryGroupIndexInfo>(
                GetAllGroupsFromBdd(environment).Select(group => new ActiveDirectoryGroupIndexInfo { Guid = group.Guid, DN = group.DN }).ToList());
        }
    }
}
