namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Proxy usage state.
	/// </summary>
	public enum EProxyState
	{
		/// <summary>
		/// Disabled is 0, the default for an unset field.
		/// </summary>
		Disabled,
		Enabled,
		System
	}
}
