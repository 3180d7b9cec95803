/*
 * Holds SkyDiffAgentGroupInfo items. GetByGuid scans linearly for the first equal guid and returns
 * null if none is found; Sort orders the items by their CompareTo, which is ascending rank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.InternalDirectory
{
    public class SkyDiffAgentGroupInfoCollection : XmlGenerableCollection, 
                                                   IGuidIdentifiableCollection
    {
        [Browsable(false)]
        public override Type Type { get { return typeof(SkyDiffAgentGroupInfo); } }

        public IGuidIdentifiable GetByGuid(Guid value)
        {
            foreach (IGuidIdentifiable one in List)
            {
                if (one.Guid == value)
                    return one;
            }
            return null;
        }

        public override void Sort()
        {
            List.Sort();
        }
    }
}
