/*
 * Plain data for one policy link row: target, server and policy identifiers, their names, and the
 * link order.
 */
using System;

namespace DalsaVio.VelraBex.Types.Links
{
    public class MasterLinkDatabaseInfo
    {
        public Guid TargetGuid { get; set; }
        public Guid ServerGuid { get; set; }
        public Guid GpoGuid { get; set; }
        public string ServerName { get; set; }
        public string PolicyName { get; set; }
        public short LinkOrder { get; set; }
    }
}
