/*
 * Table choices: All is 0, then IP through FakeAll are 1 to 6.
 */
namespace DalsaVio.VelraBex.Types.HostConfiguration.Enums
{
	public enum ECheckTable
	{
		All,

		IP,
		MAC,
		Name,
		LDAP,
		Subnet,
		FakeAll,
	}

}
