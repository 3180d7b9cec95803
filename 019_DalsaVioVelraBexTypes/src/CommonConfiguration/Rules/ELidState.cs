namespace DalsaVio.VelraBex.Types.CommonConfiguration.Rules
{
	/// <summary>
	/// Lid state.
	/// </summary>
	public enum ELidState
	{
		/// <summary>
		/// Inherited is 0, so an unset lid state defaults to it.
		/// </summary>
		Inherited,
		Enabled,
		Disabled
	}
}
