/*
 * Firewall directions have no zero member: Input is 1 and Output is 2, so the default value names
 * neither.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Firewall rule direction
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue" )]
	public enum EFirewallDirection
	{
		Input=1,
		Output=2
	}
}
