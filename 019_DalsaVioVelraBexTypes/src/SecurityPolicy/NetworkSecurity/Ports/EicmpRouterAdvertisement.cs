/*
 * Router advertisement codes with explicit values 0 and 0x10 (16), so they are not consecutive;
 * the enum is a plain list of values, not a bit mask.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Router Advertisement code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	[SuppressMessage( "Microsoft.Design", "CA1027:MarkEnumsWithFlags" )]
	public enum EicmpRouterAdvertisement
	{
		NormalRouterAdvertisement       = 0,
		DoesNotRouteCommonTraffic       = 0x10
	}
}
