using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Device categories from various classification schemas used in different levels of code.
	/// </summary>
	/// <remarks>
	/// List is not in sync with <see cref="EDeviceType"/>
	/// </remarks>
	public enum EDeviceRID
	{
		/// <summary>
		/// Values are positional from 0; this list does not match EDeviceType values.
		/// </summary>
		ECnp,
		EModem,
		EBluetooth,
		EIrda,
		ELpt,
		ECom,
		EUsbSmartcard,
		EFloppy,
		ECDrom,
		EWriteCD,
		EPcmcia,
		EUsbAudio,
		EUsbHid,
		EUsbImaging,
		EUsbPrinter,
		EU3,
		EUsbStorage
	};
}
