using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Information Reply code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpInformationReply
	{
		/// <summary>
		/// Information reply has only code 0.
		/// </summary>
		NoCode = 0
	}
}
