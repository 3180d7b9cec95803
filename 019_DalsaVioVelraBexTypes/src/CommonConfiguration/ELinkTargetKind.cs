/*
 * Only nine distinct kinds exist, Domain 0 through Environment 8. Every later name is an alias for
 * one of those numbers, so AD_Group, GroupOfEntries and ActiveDirectoryGroup all equal Group, 3.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public enum ELinkTargetKind
    {
        Domain = 0,
        OrganizationalUnit,
        Computer,
        Group,
        User,
        Container,
        AgentGroup,
        DefaultActiveDirectoryGroup,
        Environment,
        /// <summary>
        /// Because aliases share values, they compare equal, and ToString on such a value may
        /// return any name that shares it.
        /// </summary>
        OrganizationUnit = OrganizationalUnit, AdGroup = Group, ActiveDirectory = DefaultActiveDirectoryGroup,
        Entry = Computer, eAgent = Computer, AD_Computer = Computer, EntryDomain = Domain, ActiveDirectoryDomain = Domain,
        EntryOrganizationalUnit = OrganizationalUnit, GroupOfEntries = Group, GroupOfEntriesSgm = Group, AD_Group = Group, ActiveDirectoryGroup = Group,
        ComputerGroup = AgentGroup, MachineGroup = AgentGroup, OrganizationalPerson = User, InternalDirectory = Container, ActiveDirectoryState = DefaultActiveDirectoryGroup
    }
}
