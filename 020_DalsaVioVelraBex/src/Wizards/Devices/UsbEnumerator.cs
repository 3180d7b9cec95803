/*
 * Builds a managed list of USB devices from a native library whose functions are imported by
 * ordinal. Enumerate first asks the library for an int handle, then reads the device count. For
 * each index below that count it queries six attributes and keeps the device only if every string
 * is non-empty and both ids are non-zero. It then releases the handle. The getters take the handle
 * and an index, so they are only meaningful between EnumerateUSBDevices and DisposeUSBDevices.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DalsaVio.VelraBex.Wizards.Devices
{
    // Wrapper of USBEnumerator
    public static class UsbEnumerator
    {
        // Get the list of available USB device
        public static List<UsbDevice> Enumerate()
        {
            // Stays empty if the count is zero or every device is filtered out.
            List<UsbDevice> devices = new List<UsbDevice>();
            // The handle identifies the native enumeration result; every later call receives it.
            int handle = NativeMethods.EnumerateUSBDevices();
            // Bounds the loop; valid indexes run from 0 to deviceCount - 1.
            int deviceCount = NativeMethods.GetUsbDeviceCount(handle);
            for(int i = 0; i < deviceCount; ++i)
            {
                string vendorName = NativeMethods.GetUsbDeviceVendorName(handle, i);
                string productName = NativeMethods.GetUsbDeviceProductName(handle, i);
                string serialId = NativeMethods.GetUsbDeviceSerialId(handle, i);
                int productId = NativeMethods.GetUsbDeviceProductId(handle, i);
                int vendorId = NativeMethods.GetUsbDeviceVendorId(handle, i);
                string pnpId = NativeMethods.GetUsbDevicePnpId(handle, i);

                // Some devices give empty information
                if(!string.IsNullOrEmpty(vendorName) &&
                    !string.IsNullOrEmpty(productName) &&
                    !string.IsNullOrEmpty(serialId) &&
                    vendorId != 0 &&
                    productId != 0 &&
                    !string.IsNullOrEmpty(pnpId))
                {
                    // Reached only when all six values pass the filter above. A device with
                    // vendorId 0 or an empty serial, for example, is dropped without notice, so
                    // the list can hold fewer than deviceCount entries.
                    UsbDevice device = new UsbDevice();
                    device.VendorName = vendorName;
                    device.ProductName = productName;
                    device.SerialId = serialId;
                    device.VendorId = vendorId;
                    device.ProductId = productId;
                    device.PNPDeviceId = pnpId;
                    devices.Add(device);
                }
            }

            // By now every value has been copied into managed UsbDevice objects, so the returned
            // list does not depend on the released handle.
            NativeMethods.DisposeUSBDevices(handle);

            return devices;
        }

        // Internal usage
        private static class NativeMethods
        {
            /// <summary>
            /// EntryPoint "#n" binds by export ordinal, not by name, so these numbers must match
            /// the DLL's export table.
            /// </summary>
            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention=CallingConvention.StdCall, EntryPoint = "#1")]
            public static extern int EnumerateUSBDevices();

            /// <summary>
            /// After this call the handle must not be passed to any getter.
            /// </summary>
            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#2")]
            public static extern void DisposeUSBDevices(int handle);

            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#10")]
            public static extern int GetUsbDeviceCount(int handle);

            /// <summary>
            /// The interop marshaler turns the returned wide string into a managed string; an empty
            /// or null result makes Enumerate skip the device.
            /// </summary>
            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#20")]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceVendorName(int handle, int index);

            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#21")]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceProductName(int handle, int index);

            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#22")]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceSerialId(int handle, int index);

            /// <summary>
            /// A result of 0 is treated by Enumerate as missing information.
            /// </summary>
            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#23")]
            public static extern int GetUsbDeviceProductId(int handle, int index);

            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#24")]
            public static extern int GetUsbDeviceVendorId(int handle, int index);

            [DllImport("USBEnumerator.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "#25")]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDevicePnpId(int handle, int index);
        }
    }
}
