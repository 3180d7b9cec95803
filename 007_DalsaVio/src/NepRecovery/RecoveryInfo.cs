/*
 * One recovery record read from the recovery file, holding host, disk identity, disk GUID and
 * creation time. Match pairs it with a disk or another record by comparing GUID strings without
 * regard to case.
 */
using System;

namespace NepRecovery
{

    internal class RecoveryInfo
    {
        public int ID { get; set; }
        public string Hostname { get; set; }
        public string VendorId { get; set; }
        public string ProductId { get; set; }
        public string SerialNumber { get; set; }
        public string DiskGuid { get; set; }
        public DateTime CreationDatetime { get; set; }

        public bool Match(object o)
        {
            Drive drive = o as Drive;
            if (drive != null)
                return string.Compare(DiskGuid, drive.diskGuid, StringComparison.OrdinalIgnoreCase) == 0;

            RecoveryInfo boot = o as RecoveryInfo;
            if (boot != null)
                return string.Compare(DiskGuid, boot.DiskGuid, StringComparison.OrdinalIgnoreCase) == 0;

            return false;
        }
    }
}
