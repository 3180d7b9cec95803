/*
 * Lists attached USB devices through a native library whose exports are reached by ordinal.
 * Enumerate opens a native handle, reads the device count, fetches six fields for each index,
 * keeps only devices whose fields are all present, and then releases the handle. Any exception,
 * including a missing library or entry point, is swallowed, and whatever was collected up to that
 * point is returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel
{
    /// <summary>
    /// Plain record filled only by Enumerate, which never stores an empty string or a zero id in
    /// it.
    /// </summary>
    class UsbDevice
    {
        public string VendorName { get; set; }
        public string ProductName { get; set; }
        public string SerialId { get; set; }

        public int VendorId { get; set; }
        public int ProductId { get; set; }

        public string PNPDeviceId { get; set; }
        
    }

    static class UsbEnumerator
    {
        public static List<UsbDevice> Enumerate()
        {
            var result=new List<UsbDevice>();
            // 0 means no open handle; the finally block relies on this to decide whether a release
            // is still pending.
            int handle = 0;
            try
            {
                handle = NativeMethods.EnumerateUSBDevices();
                // A zero handle is treated as nothing to enumerate, so an empty list comes back
                // and nothing is released.
                if (handle == 0)
                    return result;
                var deviceCont = NativeMethods.GetUsbDeviceCount(handle);
                for (int i = 0; i < deviceCont; i++)
                {
                    var vendorName = NativeMethods.GetUsbDeviceVendorName(handle, i);
                    var productName = NativeMethods.GetUsbDeviceProductName(handle, i);
                    var serialId = NativeMethods.GetUsbDeviceSerialId(handle, i);
                    var productId = NativeMethods.GetUsbDeviceProductId(handle, i);
                    var vendroId = NativeMethods.GetUsbDeviceVendorId(handle, i);
                    var pnpId = NativeMethods.GetUsbDevicePnpId(handle, i);
                    // A device with any empty text field or a zero vendor or product id is dropped
                    // rather than added with gaps.
                    if (!string.IsNullOrEmpty(vendorName)&&!string.IsNullOrEmpty(productName)&&!string.IsNullOrEmpty(serialId)&&vendroId!=0&&productId!=0&&!string.IsNullOrEmpty(pnpId))
                        result.Add(new UsbDevice()
                        {
                            VendorName = vendorName,
                            ProductName = productName,
                            SerialId = serialId,
                            VendorId = vendroId,
                            ProductId = productId,
                            PNPDeviceId = pnpId
                        });
                }
                NativeMethods.DisposeUSBDevices(handle);
                // Clearing the handle after the explicit release stops the finally block from
                // releasing it a second time; if a call throws before this point, the finally
                // block does the release instead.
                handle = 0;
            }
            catch (Exception)
            {
            }
            finally
            {
                if(handle!=0)
                    NativeMethods.DisposeUSBDevices(handle);
            }
            return result;
        }

        /// <summary>
        /// Entry points are bound by export ordinal rather than by name, so these numbers must
        /// match the library's ordinal table.
        /// </summary>
        static class NativeMethods
        {
            [DllImport("USBEnumerator.dll",  EntryPoint = "#1", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            public static extern Int32 EnumerateUSBDevices();


            [DllImport("USBEnumerator.dll",  EntryPoint = "#2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            public static extern void DisposeUSBDevices(Int32 handle);
            

            [DllImport("USBEnumerator.dll", EntryPoint = "#10", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            public static extern Int32 GetUsbDeviceCount(Int32 handle);


            /// <summary>
            /// For a string return marked LPWStr, the interop marshaler copies the text and frees
            /// the native buffer with CoTaskMemFree, so the library must allocate these strings
            /// that way.
            /// </summary>
            [DllImport("USBEnumerator.dll", EntryPoint = "#20", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceVendorName(Int32 handle,Int32 index);


            [DllImport("USBEnumerator.dll", EntryPoint = "#21", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceProductName(Int32 handle, Int32 index);


            [DllImport("USBEnumerator.dll", EntryPoint = "#22", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDeviceSerialId(Int32 handle, Int32 index);

            [DllImport("USBEnumerator.dll", EntryPoint = "#23", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            public static extern Int32 GetUsbDeviceProductId(Int32 handle, Int32 index);

            [DllImport("USBEnumerator.dll", EntryPoint = "#24", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            public static extern Int32 GetUsbDeviceVendorId(Int32 handle, Int32 index);

            [DllImport("USBEnumerator.dll", EntryPoint = "#25", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.LPWStr)]
            public static extern string GetUsbDevicePnpId(Int32 handle, Int32 index);
        }

    }
}
