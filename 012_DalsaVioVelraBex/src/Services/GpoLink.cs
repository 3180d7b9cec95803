using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Links between policies and directory entries, read from the database.
    /// </summary>
    public static class GpoLink
    {
        /// <summary>
        /// The links whose target is the given entry; empty when the database can't be read.
        /// </summary>
        public static List<SKGpoLink> GetGpoLinkListForTarget(Guid targetGuid)
        {
            // Links built here carry only Guids, condition, attributes and order, with no policy,
            // target object or state. They keep the order the database returns.
            var links = new List<SKGpoLink>();
            List<SKGpoLinkDatabaseInfo> infos;
            if (StoredProcedures.GetLinkedGpoListFromAdGuid(Core.Instance.DatabaseConnection, targetGuid, out infos))
            {
                foreach (SKGpoLinkDatabaseInfo info in infos)
                {
                    links.Add(new SKGpoLink
                    {
                        Guid = info.GpoLinkGuid,
                        TargetGuid = info.TargetGuid,
                        ConditionGuid = info.ConditionId,
                        SpecialAttributes = info.SpecialAttributes,
                        LinkOrder = info.LinkOrder
                    });
                }
            }
            return links;
        }

        /// <summary>
        /// Link permissions follow the policy type, so this only forwards to Gpo.
        /// </summary>
        public static EPermission GpoTypeToPermission(GpoType gpoType)
        {
            return Gpo.GpoTypeToPermission(gpoType);
        }

        /// <summary>
        /// A link read from the database, with its policy (name and type, without content).
        /// </summary>
        private static SKGpoLink FromDatabaseInfo(SKGpoLinkDatabaseInfo info, IGpoLinksTarget target)
        {
            // When CreateEmptyGpo gives null, a plain SKGpo is used instead, so every link has a
            // policy holding at least its Guid and name.
            SKGpo gpo = Gpo.CreateEmptyGpo(info.GpoType) ?? new SKGpo();
            gpo.Guid = info.GpoGuid;
            gpo.Name = info.GpoName;
            return new SKGpoLink
            {
                Guid = info.GpoLinkGuid,
                TargetGuid = info.TargetGuid,
                LinkTarget = target,
                Gpo = gpo,
                ConditionGuid = info.ConditionId,
                LinkState = info.LinkState,
                SpecialAttributes = info.SpecialAttributes,
                LinkOrder = info.LinkOrder
            };
        }

        /// <summary>
        /// The links of the entry, in their order; the entry holds them (GpoLinks) afterwards.
        /// </summary>
        public static IList<SKGpoLink> GetGpoLinkList(IGpoLinksTarget target)
        {
            var infos = new List<SKGpoLinkDatabaseInfo>();
            var links = new List<SKGpoLink>();
            // A null target or a failed read returns an empty list and leaves the target's current
            // links untouched.
            if (target != null && StoredProcedures.GetGpoLinkList(Core.Instance.DatabaseConnection, target.Guid, infos))
            {
                // OrderBy is stable, so links with the same LinkOrder keep the database order.
                links.AddRange(infos.Select(info => FromDatabaseInfo(info, target)).OrderBy(link => link.LinkOrder));
                // This loops over a copy because RemoveGpoLink changes GpoLinks while it is being
                // walked. Old links go first so the target ends up holding exactly the database
                // list.
                foreach (SKGpoLink link in target.GpoLinks.ToList())
                {
                    target.RemoveGpoLink(link);
                }
                links.ForEach(target.AddGpoLink);
            }
            return links;
        }

        /// <summary>
        /// Same read as GetGpoLinkList, but the links get no target and no entry's cached links are
        /// changed.
        /// </summary>
        public static List<SKGpoLink> LoadGpoLinkFromDatabase(Guid targetGuid)
        {
            var infos = new List<SKGpoLinkDatabaseInfo>();
            return StoredProcedures.GetGpoLinkList(Core.Instance.DatabaseConnection, targetGuid, infos)
                ? infos.Select(info => FromDatabaseInfo(info, null)).OrderBy(link => link.LinkOrder).ToList()
                : new List<SKGpoLink>();
        }

        /// <summary>
        /// The entries the policy is linked to.
        /// </summary>
        public static List<SKGpoLink> GetGpoLinkListForGpo(SKGpo gpo)
        {
            // These links have no LinkTarget and are not sorted.
            List<SKGpoLinkDatabaseInfo> infos;
            return gpo != null && StoredProcedures.GetLinkedGpoListFromGpo(Core.Instance.DatabaseConnection, gpo.Guid, out infos)
                ? infos.Select(info => FromDatabaseInfo(info, null)).ToList()
                : new List<SKGpoLink>();
        }

        public static bool CreateGpoLink(IGpoLinksTarget target, SKGpo gpo, int linkOrder, Guid conditionGuid, EGpoSpecialAttributes attributes = EGpoSpecialAttributes.None)
        {
            if (target == null || gpo == null)
            {
                return false;
            }

            // The link's Guid is made here. A new link always starts as Linked.
            var link = new SKGpoLink { Guid = Guid.NewGuid(), TargetGuid = target.Guid, LinkTarget = target, Gpo = gpo, ConditionGuid = conditionGuid, LinkState = ELinkState.Linked, SpecialAttributes = attributes, LinkOrder = linkOrder };
            // The database row comes first. The target only gets the link once the row is stored,
            // so a failure leaves the target as it was.
            if (!StoredProcedures.CreateSKGpoLink(Core.Instance.DatabaseConnection, link.Guid, target.Guid, gpo.Guid, conditionGuid, (byte)link.LinkState, (short)linkOrder, attributes, target.FullPath, gpo.Name))
            {
                return false;
            }
            target.AddGpoLink(link);
            return true;
        }

        public static bool UpdateGpoLink(SKGpoLink link)
        {
            // A null link or one without a policy returns false without calling the database. A
            // link without a target sends an empty path.
            return link != null && link.Gpo != null
                && StoredProcedures.UpdateSKGpoLink(Core.Instance.DatabaseConnection, link.Guid, link.Gpo.Guid, link.LinkTarget == null ? string.Empty : link.LinkTarget.FullPath, link.ConditionGuid, link.LinkOrder);
        }

        public static bool DeleteGpoLink(SKGpoLink link)
        {
            // The link leaves its target's list only after the database delete succeeds.
            if (link == null || !StoredProcedures.DeleteSKGpoLink(Core.Instance.DatabaseConnection, link.Guid, link.LinkTarget == null ? string.Empty : link.LinkTarget.FullPath, link.Gpo == null ? string.Empty : link.Gpo.Name))
            {
                return false;
            }
            if (link.LinkTarget != null)
            {
                link.LinkTarget.RemoveGpoLink(link);
            }
            return true;
        }

        /// <summary>
        /// This changes only the database. Links already held by an entry object stay there.
        /// </summary>
        public static bool DeleteAllGpoLinksFromEntry(Guid targetGuid)
        {
            return StoredProcedures.DeleteEntryGpoLinks(Core.Instance.DatabaseConnection, targetGuid);
        }

        /// <summary>
        /// All the links of the Active Directory side, grouped by target; null when they can't be read.
        /// </summary>
        public static Dictionary<Guid, List<GpoIndexDatabaseInfo>> GenerateActiveDirectoryFullIndex(System.Windows.Forms.IWin32Window parentWindow)
        {
            var links = new List<GpoIndexDatabaseInfo>();
            // Null means the read failed. An empty dictionary means there are no links.
            return StoredProcedures.GetFullIndex(Core.Instance.DatabaseConnection, links) ? GroupByTarget(links) : null;
        }

        /// <summary>
        /// All the links of one internal directory, grouped by target; null when they can't be read.
        /// </summary>
        public static Dictionary<Guid, List<GpoIndexDatabaseInfo>> GenerateInternalDirectoryFullIndex(int internalDirectoryId)
        {
            var links = new List<GpoIndexDatabaseInfo>();
            return StoredProcedures.GetIndexFromDirectory(Core.Instance.DatabaseConnection, links, internalDirectoryId) ? GroupByTarget(links) : null;
        }

        private static Dictionary<Guid, List<GpoIndexDatabaseInfo>> GroupByTarget(IEnumerable<GpoIndexDatabaseInfo> links)
        {
            // Each target's list is sorted by LinkOrder. Targets without links get no key.
            return links.GroupBy(link => link.TargetGuid).ToDictionary(group => group.Key, group => group.OrderBy(link => link.LinkOrder).ToList());
        }
    }
}
