/*
 * Photuris codes: BadSpi is set to 0 explicitly and each later member adds one, ending at
 * NeedAuthorization 5.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Photoris code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Photuris" )]
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpPhoturis
	{
		/// <summary>
		/// The attribute only silences a spelling warning on Spi and does not affect the value.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Spi" )]
		BadSpi=0,
		AuthenticationFailed,
		DecompressionFailed,
		DecryptionFailed,
		NeedAuthentication,
		NeedAuthorization
	}
}
