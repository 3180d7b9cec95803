namespace DalsaVio._Controls
{
	public enum eGroupBoxState
	{
		/// <summary>
		/// Expanded is the first member, so it is the default value.
		/// </summary>
		Expanded,
		Collapsed
	}
}
