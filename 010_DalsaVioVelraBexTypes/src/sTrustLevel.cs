namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for sTrustLevel.
	/// </summary>
	public struct sTrustLevel
	{
		/// <summary>
		/// Resource keys for the two trust states.
		/// </summary>
		public const string disabled = "__enum_trust_disabled__";
		public const string enabled = "__enum_trust_enabled__";
	}
}
