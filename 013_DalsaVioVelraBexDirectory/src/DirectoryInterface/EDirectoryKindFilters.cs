using System;

namespace DalsaVio.VelraBex.DirectoryInterface
{
    /// <summary>
    /// Kinds of directory entries a search returns; DirectoryDao.SearchEntries ORs the LDAP filter
    /// of each kind set.
    /// </summary>
    [Flags]
    public enum EDirectoryKindFilters
    {
        None = 0,
        Computer = 1,
        OrganizationalUnit = 2,
        Group = 4,
        Person = 8,
        Container = 16,
        Domain = 32,
        ENTRIES_WITH_DN = 64,

        Locations = OrganizationalUnit | Container | Domain,
        Everything = Computer | OrganizationalUnit | Group | Person | Container | Domain,

        COMPUTER = Computer,
        COMPUTERS = Computer,
        Computers = Computer,
        OrganizationUnit = OrganizationalUnit,
        ORGANIZATIONAL_UNIT = OrganizationalUnit,
        ORGANIZATION_UNIT = OrganizationalUnit,
        OUS = OrganizationalUnit,
        GROUPS = Group,
        User = Person,
        USERS = Person,
        DOMAIN = Domain
    }
}
