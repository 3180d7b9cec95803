namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Generic parameter setting to state for application network access rights
	/// </summary>
	public enum ENetworkRight
	{
		/// <summary>
		/// Allow is 0, so an unset right allows.
		/// </summary>
		Allow,
		Deny
	}
}
