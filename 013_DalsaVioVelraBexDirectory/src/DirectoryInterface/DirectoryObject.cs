using System;
using System.Collections.ObjectModel;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.DirectoryInterface.Entities
{
    /// <summary>
    /// One entry read from the directory (domain, OU, container, computer, user or group).
    /// </summary>
    public class DirectoryObject
    {
        public string DN { get; set; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public string CanonicalName { get; set; }
        public ELinkTargetKind Kind { get; set; }
        public string SAmAccountName { get; set; }
        public string DnsHostName { get; set; }
        public string DomainShortName { get; set; }
        public Collection<AdGroup> ParentGroups { get; set; }

        public DirectoryObject()
        {
        }

        public DirectoryObject(DirectoryObject other)
        {
            this.DN = other.DN;
            this.Name = other.Name;
            this.Guid = other.Guid;
            this.CanonicalName = other.CanonicalName;
            this.Kind = other.Kind;
            this.SAmAccountName = other.SAmAccountName;
            this.DnsHostName = other.DnsHostName;
            this.DomainShortName = other.DomainShortName;
            this.ParentGroups = other.ParentGroups;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// A directory group with its members and the groups it belongs to.
    /// </summary>
    public class AdGroup : DirectoryObject
    {
        public Collection<AdGroup> GroupMembers { get; set; }

        /// <summary>
        /// The same directory group (by Guid): a search returns fresh instances of the groups tracked.
        /// </summary>
        public override bool Equals(object obj)
        {
            AdGroup other = obj as AdGroup;
            return other != null && other.Guid == this.Guid;
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }
    }

    public sealed class User
    {
        public string Id { get; set; }
        public string Display { get; set; }
        public string Name { get; set; }
        public string Mail { get; set; }
    }

    public sealed class UserFilter
    {
        public string Name { get; set; }
        public string Department { get; set; }
    }
}
