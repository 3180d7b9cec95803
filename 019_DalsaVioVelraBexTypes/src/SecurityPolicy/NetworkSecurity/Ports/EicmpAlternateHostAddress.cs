using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Alternate Host Address code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpAlternateHostAddress
	{
		/// <summary>
		/// The only code, value 0.
		/// </summary>
		AlternateAddressForHost = 0
	}
}
