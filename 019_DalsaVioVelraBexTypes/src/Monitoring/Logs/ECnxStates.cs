using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
	/// <summary>
	/// Bits mask telling agent network state
	/// </summary>
	[Flags]
	public enum ECnxStates:int
	{
		/// <summary>
		/// Transparent - any connection is allowed
		/// To the cost of reports it might induce
		/// </summary>
		Normal = 0x01,

		/// <summary>
		/// FIFO policy, excess in connections will be silently dropped
		/// </summary>
		Warning = 0x02,

		/// <summary>
		/// Lower priority connetion are moved to dormant state
		/// </summary>
		Standby = 0x04,

		/// <summary>
		/// No more rule is available or rule in state were temporarily reduced so that nomatach rule can be satisfied
		/// </summary>
		RuleWarning = 0x08,
	}
}
