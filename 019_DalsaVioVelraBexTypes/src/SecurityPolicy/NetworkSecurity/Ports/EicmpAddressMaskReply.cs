using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Address Mask Reply code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpAddressMaskReply
	{
		/// <summary>
		/// Address mask reply has only code 0.
		/// </summary>
		NoCode = 0
	}
}
