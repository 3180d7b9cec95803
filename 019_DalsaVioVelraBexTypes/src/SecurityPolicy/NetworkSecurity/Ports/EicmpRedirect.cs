/*
 * Redirect codes 0 to 3 by position: network, host, type of service with network, then type of
 * service with host.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Redirect code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpRedirect
	{
		RedirectDatagramForTheNetworkOrSubnet,
		RedirectDatagramForTheHost,
		RedirectDatagramForTheTypeOfServiceAndNetwork,
		RedirectDatagramFortTheTypeOfServiceAndHost
	}

}
