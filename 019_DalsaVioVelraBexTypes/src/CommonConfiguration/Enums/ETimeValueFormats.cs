using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Bit mask of time units used to format a time value.
	/// </summary>
	[Flags]
	public enum ETimeValueFormats
	{
		/// <summary>
		/// None is 0 and means no unit is shown.
		/// </summary>
		None    = 0,
		Days    = (1 << 0),
		Hours   = (1 << 1),
		Minutes = (1 << 2),
		Seconds = (1 << 3),

		/// <summary>
		/// Combined values are unions of the unit bits, e.g. DHM is 1|2|4 = 7 and HMS is 2|4|8 =
		/// 14.
		/// </summary>
		DH   = (Days | Hours),
		DHM  = (Days | Hours | Minutes),
		DHMS = (Days | Hours | Minutes | Seconds),
		HM   = (Hours | Minutes),
		HMS  = (Hours | Minutes | Seconds),
		MS   = (Minutes | Seconds)
	}
}
