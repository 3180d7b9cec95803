namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of device access rights.
	/// </summary>
	public static class DeviceAccess
	{
		/// <summary>
		/// Keys must match the resource entries exactly.
		/// </summary>
		public const string Denied     = "__enum_denied__";
		public const string Read       = "__enum_read__";
		public const string Write      = "__enum_write__";
		public const string Authorized = "__enum_authorized__";
	}
}
