using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.HostConfiguration.Enums
{
	/// <summary>
	/// Host address types.
	/// </summary>
	/// <remarks>
	/// Bit mask allows host flags computation.
	/// </remarks>
	[SuppressMessage( "Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue" )]
	[System.Flags]
	public enum EHostAddressTypes
	{
		/// <remarks>
		/// bit 0
		/// </remarks>
		IP       = (1 << 0),
		/// <remarks>
		/// bit 1
		/// </remarks>
		MAC      = (1 << 1),
		/// <remarks>
		/// bit 2
		/// </remarks>
		Name     = (1 << 2),
		/// <remarks>
		/// bit 3
		/// </remarks>
		LDAP     = (1 << 3),
		/// <remarks>
		/// bit 4
		/// </remarks>
		Subnet   = (1 << 4),
		/// <remarks>
		/// bit 5
		/// </remarks>
		FakeAll  = (1 << 5),

		/// <summary>
		/// All bits, to check for valid input of host address types.
		/// </summary>
		All      = (IP | MAC | Name | LDAP | Subnet | FakeAll),
		/// <summary>
		/// Invalid value to represent no range.
		/// </summary>
		/// <remarks>
		/// bit 7
		/// </remarks>
		NoRange  = (1 << 7),
		/// <summary>
		/// Invalid value to represent no list.
		/// </summary>
		/// <remarks>
		/// bit 8
		/// </remarks>
		NoList   = (1 << 8),
		/// <summary>
		/// Invalid value, used in regular expressions so to represent a null value.
		/// </summary>
		/// <remarks>
		/// bit 9
		/// </remarks>
		Null     = (1 << 9),
	}
}
