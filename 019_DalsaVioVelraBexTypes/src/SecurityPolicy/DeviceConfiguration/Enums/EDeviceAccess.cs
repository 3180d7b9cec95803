namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Device access reporting levels
	/// </summary>
	/// <see cref="EAuditLevelEx"/>
	/// <see cref="EEncryptionLevel"/>
	/// <see cref="ETrustLevel"/>
	public enum EDeviceAccess
	{	
		/// <summary>
		/// Block device usage (or plugs on already authorized device) and log a failed access attempt.
		/// </summary>
		Denied,
		/// <summary>
		/// Let user read any file on the device. 
		/// </summary>
		Read,
		/// <summary>
		/// Let user do anything on the device.
		/// </summary>
		Write
	};

}
