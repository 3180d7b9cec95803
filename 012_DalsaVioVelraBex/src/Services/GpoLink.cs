using System;
using System.Collections.Generic;
using DalsaVio.VelraBex._Utils;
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
    }
}
