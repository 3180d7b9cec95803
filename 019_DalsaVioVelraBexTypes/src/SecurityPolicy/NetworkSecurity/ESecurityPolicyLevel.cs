using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Security policy levels
	/// </summary>
	public enum ESecurityPolicyLevel
	{
		/// <summary>
		/// Computer is able to see any other computer, cannot be seen and is largely apparent
		/// to the underlying network to an unaware attacker.
		/// Network services of <b>COMMON</b> group are activated.
		/// </summary>
		Normal,
		/// <summary>
		/// Computer is now limited as it is not speaking anymore and chooses the still invisible
		/// option. Only certain stations <see cref="ETransparency" /> will be able to see the computer
		/// Network services of <b>COMMON</b> and <b>NORMAL</b> group are activated.
		/// </summary>
		High,
		/// <summary>
		/// Computer is no longer transparent to the network and just lets
		/// certain critical network services to go
		/// Network services of <b>COMMON</b>, <b>NORMAL</b> and <b>HIGH</b> group are activated.
		/// </summary>
		Critical
	};

}
