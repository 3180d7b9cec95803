/*
 * Two outcomes for an outbound trace-route packet; the forwarded outcome is value zero and so is
 * the default.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
   [SuppressMessage( "Microsoft.Naming" , "CA1704:IdentifiersShouldBeSpelledCorrectly" , MessageId = "Eicmp" )]
   public enum EicmpTraceRoute
   {
      OutboundPacketSuccessfullyForwarded,
      NoRouteForOutboundPacket
	}
}
