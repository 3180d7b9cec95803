using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Eap authentication actions defining rights to use Eap protocol.
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eap" )]
	public enum EapAction
	{
		/// <summary>
		/// Any connection using at least one authentication method is accepted
		/// </summary>
		Accept,
		/// <summary>
		/// Only Wpa2 or Wpa authentication is accepted
		/// </summary>
		Drop
	}
}
