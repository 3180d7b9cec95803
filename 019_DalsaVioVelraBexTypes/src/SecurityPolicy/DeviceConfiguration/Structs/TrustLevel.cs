namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of trust levels.
	/// </summary>
	public static class TrustLevel
	{
		/// <summary>
		/// Keys must match the resource entries exactly.
		/// </summary>
		public const string Disabled = "__enum_trust_disabled__";
		public const string Enabled  = "__enum_trust_enabled__";
	}
}
