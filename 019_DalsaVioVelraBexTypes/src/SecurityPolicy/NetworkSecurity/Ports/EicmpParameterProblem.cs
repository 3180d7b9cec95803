using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Parameter Problem Reply code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpParameterProblem
	{
		/// <summary>
		/// Values 0 to 2 are positional codes.
		/// </summary>
		PointerIndicatesTheError,
		MissingRequiredOption,
		BadLength
	}
}
