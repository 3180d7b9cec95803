using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Port validity asserted by <c>EPort.IsPortSet()</c>.
	/// </summary>
	/// <see cref="EPort.IsPortSet()"/>
	public enum EPortValidity
	{
		/// <summary>
		/// InvalidRange is 0, so an unset validity reads as invalid, never as Valid.
		/// </summary>
		InvalidRange,
		/// <summary>
		/// First port is invalid.
		/// </summary>
		InvalidPort1,
		/// <summary>
		/// Second port is invalid.
		/// </summary>
		InvalidPort2,
		/// <summary>
		/// Port or range are correctly set and are valid port values.
		/// </summary>
		Valid,
		NoPorts
	};
}
