/*
 * The read-only identity and path members that IGpoLinksTarget also has, without the link list.
 */
using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public interface IServerLinksTarget
    {
        Guid Guid { get; }

        string Name { get; }

        string FullPath { get; }

        string DisplayPath { get; }
    }
}
