using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Firewall actions
	/// </summary>
	public enum EFirewallAction
	{
		/// <summary>
		/// Accept is 0, so an unset action accepts.
		/// </summary>
		Accept,
		Block
	}
}
