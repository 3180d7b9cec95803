using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Service pack bit mask.
	/// </summary>
	[Flags]
	public enum EServicePack
	{
		/// <summary>
		/// SP0 is zero, so it cannot be tested with HasFlag and means no bit set.
		/// </summary>
		SP0 = 0,
		SP1 = (1 << 0),
		SP2 = (1 << 1),
		SP3 = (1 << 2),
		SP4 = (1 << 3)
	}
}
