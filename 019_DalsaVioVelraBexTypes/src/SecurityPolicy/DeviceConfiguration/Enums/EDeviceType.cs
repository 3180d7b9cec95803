using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum EDeviceType : int
    {
        /// <summary>
        /// Values are explicit and skip 5; they are ordinals, not bits.
        /// </summary>
        Usb = 1,
        Firewire = 2,
        UsbOther = 3,
        ActiveSync = 4,
        Pcmcia = 6,
        CDDvd = 7,
        // names the device detection uses (MMC: memory cards, which enrollment leaves out)
        USB = Usb, USB_storage = Usb, MMC = 8
    };
}
