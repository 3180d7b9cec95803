using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.ActiveDirectory;

namespace DalsaVio.VelraBex.DirectoryInterface
{
    /// <summary>
    /// Access to the directory the console is connected to (DirectoryDao for LDAP).
    /// </summary>
    public interface IDirectoryDao : IDisposable
    {
        bool IsReady { get; }
        void WaitForReady();
        Guid UniqueIdentifier { get; }
        string Name { get; }
        string RootDomainDn { get; }
        SKActiveDirectoryEntry DefaultGroup { get; }

        Collection<DirectoryObject> GetBaseDirectoryObjectList();
        DirectoryObject SearchSingleElementByDN(string dn);
        DirectoryObject SearchSingleElementByGuid(Guid element);
        IList<DirectoryObject> SearchEntries(string distinguishedName, string name, bool recursive, int sizeLimit, EDirectoryKindFilters kindFilters);
        DirectoryObject SearchComputer(string hostNameOrAddress);
        bool IsValidDistinguishedName(string distinguishedName);

        IList<User> AutoCompleteUsers(string name);
        IList<User> SearchUsers(UserFilter filter);
        User SearchAdministrator(string domain, string name);

        ICollection<AdGroup> GetGroups(string searchDN, string name, int sizeLimit);
        /// <summary>
        /// The group is passed by ref, so the implementation may fill it in place or assign another
        /// instance. Callers should read the variable afterwards, not an earlier copy of it.
        /// </summary>
        void GetGroupHierarchy(ref AdGroup groupToFeed);
        IEnumerable<AdGroup> GetAllSubgroupHierarchy(AdGroup groupToFeed);
    }
}
