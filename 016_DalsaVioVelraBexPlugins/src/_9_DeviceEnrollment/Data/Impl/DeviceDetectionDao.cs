/*
 * Lists removable storage devices in two passes and returns only USB storage devices that map to
 * at least one drive letter. The first pass loads a USB enumerator type by reflection and records
 * each enumerated device, keyed by the instance part of its PNP device id. The second pass walks
 * every WMI Win32_PnPEntity, links USBSTOR disks back to the recorded devices, builds MMC entries
 * from SBP2 ids, and follows WMI associations down to logical disks. Each pass fails on its own:
 * an exception stops that pass but keeps what it already collected.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using DalsaVio._Utils;
using System.Reflection;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl
{
    internal sealed class DeviceDetectionDao : IDeviceDetectionDao
    {
        /// <summary>
        /// MMC entries, and USB devices whose disk was never linked to a logical disk, are built
        /// during detection but dropped here, because only USB_storage entries with a non-empty
        /// Drives map are returned.
        /// </summary>
        public IList<DeviceIdentification> DetectDevices()
        {
            DeviceIdentificationCollection _Result = new DeviceIdentificationCollection();

            DetectDevices(_Result);

            // Delete all totally unusable devices
            List<DeviceIdentification> _Return = new List<DeviceIdentification>(_Result.Count);
            foreach (DeviceIdentification oDevice in _Result)
            {
                if (oDevice.DeviceType == Types.SecurityPolicy.DeviceConfiguration.Enums.EDeviceType.USB_storage
                    && oDevice.Drives != null && oDevice.Drives.Count > 0)
                {
                    _Return.Add(oDevice);
                }
            }

            return _Return;
        }



        private static void DetectDevices(DeviceIdentificationCollection collection)
        {
            // Dictionary<drive_letter,device>
            Dictionary<string, DeviceIdentification> _Drives = new Dictionary<string, DeviceIdentification>();

            // List all USB devices using traditionnal setupAPI device manager
            try
            {
                // Groups are vendor id, product id and instance id. For
                // USB\VID_1234&PID_5678\ABC123 they are 1234, 5678 and ABC123, and the instance id
                // becomes the _Drives key.
                const string RegularExpression = @"USB\\VID_([^&\\]*)&PID_([^&\\]*)\\([^&\\]*).*";
                Regex regex = new Regex(RegularExpression, RegexOptions.IgnoreCase);

                // Use reflection in order to avoid the dependancy velrabex.pluginsarea ↔ velrabex.pluginsdataaccess
                // Those is both for lisibility and plugin construction simplicity
                Assembly armSystemAssembly = Assembly.Load("DalsaVio.VelraBex.PluginArea");
                // DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.UsbEnumerator
                Type pUsbEnumeratorType = armSystemAssembly.GetType("DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.UsbEnumerator");
                // DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.UsbDevice
                Type pUsbDeviceType = armSystemAssembly.GetType("DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.UsbDevice");
                // UsbDevice.VendorName
                PropertyInfo VendorName = pUsbDeviceType.GetProperty("VendorName");
                // UsbDevice.ProductName
                PropertyInfo ProductName = pUsbDeviceType.GetProperty("ProductName");
                // UsbDevice.SerialId
                PropertyInfo SerialId = pUsbDeviceType.GetProperty("SerialId");
                // UsbDevice.VendorId
                PropertyInfo VendorId = pUsbDeviceType.GetProperty("VendorId");
                // UsbDevice.ProductId
                PropertyInfo ProductId = pUsbDeviceType.GetProperty("ProductId");
                // Load throws for a missing assembly, and a missing type yields null that throws
                // at its first GetProperty; either way the catch below ends the USB pass before
                // any device is added.
                PropertyInfo PNPDeviceId = pUsbDeviceType.GetProperty("PNPDeviceId");

                // UsbEnumerator.Enumerate( )
                foreach (Object _UsbDevice in pUsbEnumeratorType.GetMethod("Enumerate").Invoke(null, null) as IEnumerable<Object>)
                {
                    // Each item from the static, parameterless Enumerate, read as
                    // IEnumerable<Object>, becomes one USB_storage entry.
                    DeviceIdentification o = new DeviceIdentification();
                    o.DeviceType = Types.SecurityPolicy.DeviceConfiguration.Enums.EDeviceType.USB_storage;
                    o.VendorName = VendorName.GetValue(_UsbDevice, null) as string;
                    o.ProductName = ProductName.GetValue(_UsbDevice, null) as string;
                    Int32? VendId = VendorId.GetValue(_UsbDevice, null) as Nullable<Int32>;
                    Int32? ProdId = ProductId.GetValue(_UsbDevice, null) as Nullable<Int32>;
                    // Value throws when the property gives no Int32, which ends the loop through
                    // the catch; devices added before that point are kept.
                    o.VendorID = (uint)VendId.Value;
                    o.ProductID = (uint)ProdId.Value;
                    o.SerialID = SerialId.GetValue(_UsbDevice, null) as string;
                    collection.Add(o);

                    Match match = regex.Match(PNPDeviceId.GetValue(_UsbDevice, null) as string);
                    if (match.Success)
                    {
                        string _DriveBIOSNumber = match.Groups[3].ToString().ToUpperInvariant();
                        // This is an indexer assignment, so a repeated instance id keeps the last
                        // device. The second pass uses this map to attach drives.
                        _Drives[_DriveBIOSNumber] = o;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.nolog, false);
            }


            // List all MMC media (flash media only)
            try
            {
                // Group 3 is the last path segment up to its first &. For example,
                // USBSTOR\DISK&VEN_X&PROD_Y&REV_1\ABC123&0 gives ABC123, which is matched against
                // the instance ids recorded above.
                const string RegularExpressionUSB = @"USBSTOR\\DISK&VEN_([^&\\]*)&PROD_([^&\\]*).*\\([^&\\]*).*";
                Regex regexUSB = new Regex(RegularExpressionUSB, RegexOptions.IgnoreCase);

                // The last segment is cut into fixed widths: 8 characters of serial, then 4 hex
                // digits of vendor id and 4 of product id. For 0011223344556677 that gives serial
                // 00112233, vendor 4455 and product 6677.
                const string RegularExpressionMMC = @"SBP2\\([^&\\]*)&([^&\\]*).*\\([^&\\]{8})([^&\\]{4})([^&\\]{4}).*";
                Regex regexMMC = new Regex(RegularExpressionMMC, RegexOptions.IgnoreCase);

                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("select PNPDeviceID from Win32_PnPEntity"))
                {
                    using (ManagementObjectCollection moc = mos.Get())
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            string PNPDeviceID = mo["PNPDeviceID"] as string;

                            // USB stick
                            Match match = regexUSB.Match(PNPDeviceID);
                            DeviceIdentification o = null;

                            if (match.Success)
                            {
                                // Exist yet ?
                                string _DriveBIOSNumber = match.Groups[3].ToString();

                                // USB disks with no matching device from the first pass are
                                // skipped, so they get neither a collection entry nor drives.
                                if (!_Drives.TryGetValue(_DriveBIOSNumber, out o))
                                    continue;
                            }
                            else
                            {
                                // MMC stick ?
                                match = regexMMC.Match(PNPDeviceID);

                                if (match.Success)
                                {
                                    o = new DeviceIdentification();
                                    o.DeviceType = Types.SecurityPolicy.DeviceConfiguration.Enums.EDeviceType.MMC;
                                    o.VendorID = HexRegEx2Decimal(match.Groups[4]);
                                    o.ProductID = HexRegEx2Decimal(match.Groups[5]);
                                    o.SerialID = match.Groups[3].ToString();

                                    // This two additional regex groups could be right or ... wrong, giving incorrect vendor/product name
                                    o.VendorName = match.Groups[1].ToString();
                                    o.ProductName = match.Groups[2].ToString();
                                }
                            }

                            if (o != null)
                            {
                                collection.Add(o);

                                // For a linked USB disk, the drives are filled on the same object
                                // the first pass created, which is what lets that device pass the
                                // filter in the public method.
                                DetectLogicalDisks(PNPDeviceID, o);
                            }
                        }
                    }
                }
            }
            catch (ManagementException e)
            {
                // A WMI failure is logged as a user error and ends the pass; any other exception
                // is only logged.
                DalsaVio._Utils.Logger.Instance.LogUserMessage(e.Message, DalsaVio._Utils.eMessageSeverity.Error);
                return;
            }
            catch (Exception e)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.nolog, false);
            }
        }



        /// <summary>
        /// Follows Win32_DiskDrive to Win32_DiskPartition to Win32_LogicalDisk for one PNP id and
        /// records each logical disk Name, such as E:, as both key and value of device.Drives.
        /// Drives is created only when a logical disk is found, so a disk with no volume leaves it
        /// null. Exceptions are not caught here and reach the caller's catch.
        /// </summary>
        private static void DetectLogicalDisks(string pnpDeviceId, DeviceIdentification device)
        {
            // Convert into valid WMI query syntax
            string pnpDeviceId2 = pnpDeviceId.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");

            // The id was escaped just above, with backslashes, single quotes and double quotes
            // escaped, so that it can sit inside this double-quoted WQL literal; USBSTOR\DISK
            // becomes USBSTOR\\DISK.
            using (ManagementObjectSearcher mos1 = new ManagementObjectSearcher("SELECT * from Win32_DiskDrive WHERE PNPDeviceId=\"" + pnpDeviceId2 + "\""))
            {
                using (ManagementObjectCollection moc1 = mos1.Get())
                {
                    foreach (ManagementObject mo1 in moc1)
                    {
                        using (ManagementObjectCollection moc2 = mo1.GetRelated("Win32_DiskPartition"))
                        {
                            foreach (ManagementObject mo2 in moc2)
                            {
                                using (ManagementObjectCollection moc3 = mo2.GetRelated("Win32_LogicalDisk"))
                                {
                                    foreach (ManagementObject mo3 in moc3)
                                    {
                                        if (device.Drives == null)
                                            device.Drives = new Dictionary<string, string>();

                                        string DriveName = (string)mo3["Name"];
                                        device.Drives[DriveName] = DriveName;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Parses the group text as hexadecimal, so 4455 gives 17493. Text that does not parse, or
        /// that overflows uint, gives 0.
        /// </summary>
        private static uint HexRegEx2Decimal(Group val)
        {
            try
            {
                return uint.Parse(val.ToString(), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                return 0;
            }
        }
    }
}
