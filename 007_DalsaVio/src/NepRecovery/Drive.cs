/*
 * Holds one physical disk as reported by the native enumeration: identity strings, size, flags,
 * disk GUID and any drive letters mapped to it. ToString builds the line shown for the disk. Match
 * pairs the disk with another disk or a recovery record by comparing GUID strings without regard
 * to case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NepRecovery.Helpers;

namespace NepRecovery
{
    internal class Drive
    {
        public int lid;                 // logical drive
        public string vendorId;         // vendor
        public string productId;        // product
        public string serialNumber;     // serial
        public UInt64 size;             // disk size
        public NepDriveFlags flags;     // flags
        public string diskGuid;         // disk guid
        public List<string> letters;    // dos drive letters

        public bool IsSystem
        {
            get { return flags.HasFlag(NepDriveFlags.System); }
        }

        public override string ToString()
        {
            string legendLetters = string.Empty;
            if (letters != null)
                legendLetters = string.Format(CultureInfo.InvariantCulture, " [{0}]", string.Join(" ", letters));

            string legendFlags = string.Empty;
            if (flags != NepDriveFlags.None)
                legendFlags = string.Format(CultureInfo.InvariantCulture, " [{0}]", flags.ToString());

            // Letter and flag sections are dropped when empty. Example: letters C: and D: with the
            // System flag give "vendor / product / serial / [size] [System] [C: D:]", where the
            // size text comes from FileSize.Format.
            return string.Format(CultureInfo.InvariantCulture, "{0} / {1} / {2} / [{3}]{4}{5}", vendorId, productId, serialNumber, FileSize.Format(size), legendFlags, legendLetters);
        }

        public bool Match(object o)
        {
            Drive drive = o as Drive;
            if (drive != null)
                return string.Compare(diskGuid, drive.diskGuid, StringComparison.OrdinalIgnoreCase) == 0;

            RecoveryInfo boot = o as RecoveryInfo;
            if (boot != null)
                return string.Compare(diskGuid, boot.DiskGuid, StringComparison.OrdinalIgnoreCase) == 0;

            // Any other type, including null, gives false.
            return false;
        }
    }
}
