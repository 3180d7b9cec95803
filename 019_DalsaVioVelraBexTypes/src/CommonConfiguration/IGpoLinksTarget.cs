/*
 * Contract for objects that GPO links attach to: identity and path members, the link collection,
 * and methods to add and remove links, with equality against other targets. SKActiveDirectoryEntry
 * implements it.
 */
using System;
using System.Collections.ObjectModel;
using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public interface IGpoLinksTarget : IEquatable<IGpoLinksTarget>
    {
        ELinkTargetKind Kind { get; }

        string FullPath { get; }

        string DisplayPath { get; }

        string Name { get; }

        Guid Guid { get; }

        Collection<SKGpoLink> GpoLinks { get; }

        void AddGpoLink(SKGpoLink link);

        void RemoveGpoLink(SKGpoLink link);
    }
}
