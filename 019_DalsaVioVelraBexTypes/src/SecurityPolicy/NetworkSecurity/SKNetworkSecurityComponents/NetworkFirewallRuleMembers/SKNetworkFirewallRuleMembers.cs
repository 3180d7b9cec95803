/*
 * Declares callback signatures for showing a single rule or network service; each handler receives
 * that object and returns nothing.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
   using System.Diagnostics.CodeAnalysis;
   using System.Windows.Forms;

   using DalsaVio.VelraBex.Types.RuleUtilities;

   public delegate void DisplayRuleEventHandler( Rule rule );

   public delegate void DisplayServiceEventHandler( NetworkService service );

}
