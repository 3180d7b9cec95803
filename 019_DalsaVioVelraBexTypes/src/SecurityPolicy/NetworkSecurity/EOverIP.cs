using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// The "protocol" field in the IPv4 header of every datagram specifies
	/// the type of payload carried within the IP datagram.
	/// </summary>
	public enum EOverIP
	{
		/// <summary>
		/// Transmission Control
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TCP" )]
		TCP     = 0x06,
		/// <summary>
		/// User datagram
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "UDP" )]
		UDP     = 0x11,
		/// <summary>
		/// Values are the IPv4 protocol numbers: ICMP is 1, TCP is 6, UDP is 17.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ICMP" )]
		ICMP    = 0x01,
		/// <summary>
		/// Other is 0 and is not a real protocol number here; EFirewallProtocol.All maps to it.
		/// </summary>
		Other   = 0x0
	}
}
