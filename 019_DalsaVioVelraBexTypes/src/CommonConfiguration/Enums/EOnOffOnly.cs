using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <remarks>
	/// This Enum is generic and used to represent States in :
	///		HIPS Level : <c>Off/On/Only</c>
	///		AntiVirus Exclusions : <c>On/Off</c>
	/// </remarks>
	// To avoid naming rule
	[SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EOn" )]
	public enum EOnOffOnly
	{
		/// <summary>
		/// Members take implicit values from zero in declaration order, so On is 0 and Off is 1;
		/// reordering changes stored values.
		/// </summary>
		On,
		Off,

		// Generic Only
		Only
	};
}
