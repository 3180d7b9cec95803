using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Time Exceeded code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpTimeExceeded
	{
		/// <summary>
		/// Values 0 and 1 are positional codes.
		/// </summary>
		TimeToLiveExceededInTransit,
		FragmentReassemblyTimeExceeded
	}
}
