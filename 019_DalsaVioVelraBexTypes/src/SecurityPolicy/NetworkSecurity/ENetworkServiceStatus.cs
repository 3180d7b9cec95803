namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Network service working policy status
	/// </summary>
	public enum ENetworkServiceStatus
	{
		/// Service usage is directly set 
		Normal,
		/// Meaning are inverted for the service
		Negate
	}
}
