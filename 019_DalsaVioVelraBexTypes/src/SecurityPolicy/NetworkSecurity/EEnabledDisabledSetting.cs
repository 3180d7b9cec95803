namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Enabled or disabled setting.
	/// </summary>
	public enum EEnabledDisabledSetting
	{
		/// <summary>
		/// Enabled is 0, the default.
		/// </summary>
		Enabled,
		Disabled
	}
}
