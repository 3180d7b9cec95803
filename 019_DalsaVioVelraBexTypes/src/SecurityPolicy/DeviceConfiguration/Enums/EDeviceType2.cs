/*
 * Narrow device type set that copies its values from EDeviceType, so Usb stays 1 and Firewire 2
 * and casts between the two enums keep these values.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	///<summary>
	///Device types.
	///</summary>
	///<see cref="EDeviceFamily"/>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue" )]
	public enum EDeviceType2
	{
		Usb      = (int)EDeviceType.Usb,
		Firewire = (int)EDeviceType.Firewire
	};
}
