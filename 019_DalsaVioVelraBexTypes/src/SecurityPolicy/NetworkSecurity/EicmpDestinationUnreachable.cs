/*
 * ICMP Destination Unreachable codes numbered by position from 0 to 15, in the order the ICMP
 * standard assigns them, so NetUnreachable is 0 and PortUnreachable is 3; inserting or moving a
 * member shifts every code after it.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Icmp Destination Unreachable code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpDestinationUnreachable
	{
		NetUnreachable,
		HostUnreachable,
		ProtocolUnreachable,
		PortUnreachable,
		/// <summary>
		/// The attributes only silence spelling warnings and do not affect numbering; the member
		/// they decorate keeps value 4.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Neededand" )]
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fragmentwas" )]
		FragmentationNeededAndDoNotFragmentWasSet,
		SourceRouteFailed,
		DestinationNetworkUnknown,
		DestinationHostUnknown,
		SourceHostIsolated,
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Networkis" )]
		CommunicationWithDestinationNetworkisAdministrativelyProhibited,
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hostis" )]
		CommunicationWithDestinationHostisAdministrativelyProhibited,
		DestinationNetworkUnreachableForTypeOfService,
		DestinationHostUnreachableForTypeOfService,
		/// <summary>
		/// Position value 13; the two members above are 11 and 12.
		/// </summary>
		CommunicationAdministrativelyProhibited,
		HostPrecedenceViolation,
		/// <summary>
		/// The attribute does not change the value; PrecedenceCutOffInEffect is 15, the last code.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="CutOff" )]
		PrecedenceCutOffInEffect
	}
}
