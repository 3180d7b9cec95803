namespace DalsaVio.VelraBex.Types.CommonConfiguration.Network
{
	/// <summary>
	/// Transport protocol type.
	/// </summary>
	public enum ETransportProtocolType
	{
		/// <summary>
		/// Tcp is 0 and Udp is 1; these are positional, not IP protocol numbers.
		/// </summary>
		Tcp,
		Udp
	}
}
