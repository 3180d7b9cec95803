namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of encryption levels.
	/// </summary>
	public static class EncryptionLevel
	{
		/// <summary>
		/// OnlyNewFiles has no matching EEncryptionLevel member.
		/// </summary>
		public const string Disabled     = "__enum_disabled__";
		public const string OnlyNewFiles = "__enum_onlynewfiles__";
		public const string EntireKey    = "__enum_entirekey__";
	}
}
