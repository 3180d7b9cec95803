namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Port position relative to a range
	/// </summary>
	public enum EPortPosition
	{
		/// Port positon is inside the start and end value
		Inside               = 0,
		/// Port position is before the start value
		Before               = -1,
		/// Port position is after the end value
		After                = 1,
		/// Invalid port positin
		InvalidPortPosition  = 2
	}

}
