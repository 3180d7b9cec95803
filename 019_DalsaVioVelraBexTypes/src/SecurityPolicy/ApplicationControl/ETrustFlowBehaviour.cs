/*
 * Two ways trust domains accumulate: continue to later rules (0) or stop (1).
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// Trust flow behaviour
	/// </summary>
	public enum ETrustFlowBehaviour
	{
		AccumulateTrustDomainsAndContinue,
		AccumulateTrustDomainsAndBreak
	}
}
