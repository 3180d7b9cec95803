using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.HostConfiguration.Enums
{
	/// <summary>
	/// Represents every type of host (and for each export type).
	/// </summary>
	public enum EHostType
	{
		/// <summary>
		/// Export all tables data.
		/// </summary>
		All,
		/// <summary>
		/// Export ip table data.
		/// </summary>
		IP,
		/// <summary>
		/// Export Mac table data.
		/// </summary>
		MAC,
		/// <summary>
		/// Export name table data.
		/// </summary>
		Name,
		/// <summary>
		/// Export LDAP table data.
		/// </summary>
		LDAP,
		/// <summary>
		/// Export subnet table data.
		/// </summary>
		Subnet,

		//FakeAll is not supported
	}
}
