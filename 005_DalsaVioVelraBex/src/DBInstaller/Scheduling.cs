namespace DalsaVio.VelraBex.DbInstaller
{
	public delegate void GroupBoxTextCallBack( string str );

	/// <summary>
	/// Frequency of a scheduled job
	/// </summary>
	public enum Freq_Type
	{
		/// <summary>
		/// Values are bit flags; weekly days can be combined with bitwise OR, for example Monday |
		/// Friday = 34.
		/// </summary>
		Daily = 4,
		Weekly = 8,
		Monthly = 16
	}

	/// <summary>
	/// Days of the week a weekly job runs on
	/// </summary>
	public enum Weekly_Interval
	{
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64
	}
}
