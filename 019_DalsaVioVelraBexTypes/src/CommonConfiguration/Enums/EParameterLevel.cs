namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Defines general parameter levels
	/// </summary>
	public enum EParameterLevel
	{
		/// <summary>
		/// Levels are ordered by implicit value from 0 to 4, so comparisons between levels follow
		/// declaration order.
		/// </summary>
		VeryLow,
		Low,
		Medium,
		High,
		VeryHigh
	}
}
