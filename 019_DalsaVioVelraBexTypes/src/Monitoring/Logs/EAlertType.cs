using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
	/// <summary>
	/// Alert Type
	/// </summary>
	public enum EAlertType
	{
		/// <summary>
		/// There is no alert
		/// </summary>
		None,

		/// <summary>
		///  Application control
		/// </summary>
		Software,

		/// <summary>
		///  Local DataProtection
		/// </summary>
		System,

		/// <summary>
		///  Network Device
		/// </summary>
		Network,

		/// <summary>
		///   Device control
		/// </summary>
		Device,
		Database
	}
}
