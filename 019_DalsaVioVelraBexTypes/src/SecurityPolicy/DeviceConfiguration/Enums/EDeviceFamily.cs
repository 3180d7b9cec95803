namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Device groups.
	/// </summary>
	/// <remarks>
	/// <seealso cref="EDeviceType"/> is a subset of this.
	/// </remarks>
	/// <see cref="EDeviceType"/>
	public enum EDeviceFamily
	{
		/// <summary>
		/// Mass storage devices such as USB sticks.
		/// </summary>
		MassStorage,	//IN EDeviceType
		/// <summary>
		/// ActiveSync devices.
		/// </summary>
		UsbActiveSync, //IN EDeviceType
		/// <summary>
		/// Other usb devices (not supported).
		/// </summary>
		UsbOther,
		/// <summary>
		/// Pcmcia devices (not supported).
		/// </summary>
		Pcmcia,
		/// <summary>
		/// CD-DVD burners.
		/// </summary>
		CDDvd
	};
}
