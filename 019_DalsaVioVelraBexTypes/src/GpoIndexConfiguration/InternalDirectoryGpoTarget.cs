/*
 * A GPO target identified only by its GUID, with no name or DN beyond what GpoTarget holds.
 */
using System;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public sealed class InternalDirectoryGpoTarget : GpoTarget
    {
        public InternalDirectoryGpoTarget()
        {
        }

        public InternalDirectoryGpoTarget(Guid gpoTargetId)
            : base(gpoTargetId)
        {
        }
    }
}
