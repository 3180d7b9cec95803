using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <remarks>
	/// Following enum is for internal use only and is not mean to be displayed to user.
	/// </remarks>
	internal enum EDeviceClassID
	{
		/// <summary>
		/// Values are fixed explicitly and not sequential; floppy is 6 and u3 is 7.
		/// </summary>
		floppy = 6,
		u3 = 7,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_audio = 100,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_hid = 101,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_imaging = 102,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_printer = 103,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_storage = 104,
							/// <summary>
							/// PRIVATE USE ONLY, for internal test purpose only.
							/// Do not use or remove, may cause unexpected issues.
							/// </summary>
							usb_smatcard = 105
	}
}
