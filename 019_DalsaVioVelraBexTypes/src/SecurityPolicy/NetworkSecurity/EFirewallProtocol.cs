/*
 * Firewall protocols whose first four values reuse the EOverIP protocol numbers: All 0, Tcp 6, Udp
 * 17, Icmp 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <remarks>
	/// See EOverIP.
	/// </remarks>
	/// <seealso cref="EOverIP"/>
	public enum EFirewallProtocol
	{
		All=(int)Types.SecurityPolicy.NetworkSecurity.EOverIP.Other,
		Tcp=(int)Types.SecurityPolicy.NetworkSecurity.EOverIP.TCP,
		Udp=(int)Types.SecurityPolicy.NetworkSecurity.EOverIP.UDP,
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Icmp" )]
		Icmp=(int)Types.SecurityPolicy.NetworkSecurity.EOverIP.ICMP,
		/// <summary>
		/// The implicit value follows Icmp, so OverIP is 1 + 1 = 2 and OverEthernet is 3.
		/// </summary>
		OverIP,
		OverEthernet
	}

}
