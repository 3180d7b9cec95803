/*
 * Predefined time spans numbered 0 to 7 by position; the last line adds alias names that share
 * those values.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Predefined time spans.
	/// </summary>
	public enum ETimeSpan
	{
		LastHour,
		Last12Hours,
		Today,
		LastDay,
		ThisWeek,
		ThisMonth,
		ThisYear,
		Custom,
		Hour = LastHour, LastTwelveHours = Last12Hours, Yesterday = LastDay
	}
}
