/*
 * Writes and removes an enrollment marker file on each drive of a connected removable device,
 * found by matching its vendor, product and serial ids against the enrollment's KeyId. Enroll
 * builds one byte payload with BuildEnrollmentFile and hands it to EnrollForDrive for every drive
 * of the device; Revoke deletes the marker and footprint files and ejects each volume. Deleting,
 * renaming and attribute changes go through kernel32 calls on \\?\-prefixed paths, and ejection
 * goes through winrecovery.dll. DeviceDetectionDao must be set before Enroll or Revoke, and
 * OrganizationGuid before Enroll.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl
{
    public sealed class EnrollmentFileDao : IEnrollmentFileDao
    {
        #region API
        private IDeviceDetectionDao _deviceDetectionDao;

        public IDeviceDetectionDao DeviceDetectionDao
        {
            private get { return _deviceDetectionDao; }
            set { _deviceDetectionDao = value; }
        }

        /// <summary>
        /// Holds the 16 raw bytes that BuildEnrollmentFile writes straight into the file; until
        /// OrganizationGuid is set it is null and that write throws.
        /// </summary>
        private byte[] _OrganizationGuid;

        public Guid OrganizationGuid
        {
            private get { return new Guid(_OrganizationGuid); }
            set { _OrganizationGuid = value.ToByteArray(); }
        }
        #endregion API

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MoveFile(string lpExistingFileName, string lpNewFileName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteFile(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetFileAttributes(string lpFileName, int dwFileAttributes);

        [DllImport("winrecovery.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int eject_volume(char drive);

        /// <summary>
        /// The trailing dot is part of each file name; only the \\?\-prefixed paths keep it,
        /// because ordinary Windows path handling strips trailing dots.
        /// </summary>
        private static string _enrollmentIdFileName = "sr_ssid.";
        private static string _footprintFileName = "sr_footprint.";
        /// <summary>
        /// Written as the first four bytes of the file, lowest byte first.
        /// </summary>
        private static uint _version = 1u;

        /// <summary>
        /// Does nothing when the device is not connected. For each drive, read-only is cleared
        /// first so DeleteFile can remove a protected file, and the results of these kernel32 calls
        /// are not checked. The volume is ejected by its drive letter, the first character of the
        /// root.
        /// </summary>
        public void Revoke(DeviceEnrollment enrollment)
        {
            string keyId = enrollment.KeyId;

            DeviceIdentification device = FindDevice(keyId);
            if (device == null || device.Drives == null)
            {
                return;
            }

            foreach (string root in device.Drives.Values)
            {
                string file = @"\\?\" + root + Path.DirectorySeparatorChar + _enrollmentIdFileName;
                SetFileAttributes(file, 0x2006); // Hidden, System, Not content indexed
                DeleteFile(file);
                string footprint = @"\\?\" + root + Path.DirectorySeparatorChar + _footprintFileName;
                SetFileAttributes(footprint, 0x2006); // Hidden, System, Not content indexed
                DeleteFile(footprint);

                eject_volume(root[0]);
            }
        }

        /// <summary>
        /// Unlike Revoke, a missing device or one with no drives is an error and throws
        /// ArgumentException with a localized message naming the key.
        /// </summary>
        public void Enroll(DeviceEnrollment enrollment)
        {
            string keyId = enrollment.KeyId;

            DeviceIdentification device = FindDevice(keyId);
            if (device == null ||
                device.Drives == null ||
                device.Drives.Count == 0)
            {
                throw new ArgumentException(String.Format(Messages.GetString("invalid value: {0}"),
                    String.Format(Messages.GetString("{0}={1}"), Messages.GetString("__g_label_enroll_device"), keyId)));
            }

            // Built once and written unchanged to every drive, so all drives of one device carry
            // the same random user Guid.
            byte[] content = BuildEnrollmentFile(enrollment);

            foreach (string root in device.Drives.Values)
            {
                EnrollForDrive(root, content);
            }
        }

        /// <summary>
        /// Removes any old footprint and marker first; the footprint is not rewritten here. The
        /// marker is written through the plain path, where the trailing dot is dropped, renamed
        /// through the \\?\ path, which keeps it, and then made read-only. A failure at any of
        /// these three steps throws the same UnauthorizedAccessException, and the write's own
        /// exception is discarded.
        /// </summary>
        private void EnrollForDrive(string drive, byte[] content)
        {
            string footprintPath = drive + Path.DirectorySeparatorChar + _footprintFileName;
            string footprintFilePath = @"\\?\" + footprintPath;

            RemoveProtectedFile(footprintFilePath);

            string filepath = drive + Path.DirectorySeparatorChar + _enrollmentIdFileName;
            string filePath = @"\\?\" + filepath;

            RemoveProtectedFile(filePath);

            try
            {
                File.WriteAllBytes(filepath, content);
            }
            catch
            {
                throw new UnauthorizedAccessException(Messages.GetString("__enrollment_file_denied__"));
            }
            if (!MoveFile(filepath, filePath))
            {
                throw new UnauthorizedAccessException(Messages.GetString("__enrollment_file_denied__"));
            }
            if (!SetFileAttributes(filePath, 0x2007)) // Read-only, Hidden, System, Not content indexed
            {
                throw new UnauthorizedAccessException(Messages.GetString("__enrollment_file_denied__"));
            }
        }

        /// <summary>
        /// A missing file or a failed call is ignored, since the kernel32 results are not checked
        /// and any exception is swallowed.
        /// </summary>
        private void RemoveProtectedFile(string filepath)
        {
            try
            {
                SetFileAttributes(filepath, 0x2006); // Hidden, System, Not content indexed
                DeleteFile(filepath);
            }
            catch { }
        }

        /// <summary>
        /// Calls DetectDevices on every lookup and returns the first device whose ids joined with
        /// hyphens equal keyId; for example VendorID 1234, ProductID 5678 and SerialID ABC match
        /// the key 1234-5678-ABC. Returns null when none match.
        /// </summary>
        private DeviceIdentification FindDevice(string keyId)
        {
            System.Collections.Generic.IList<DeviceIdentification> devices = this.DeviceDetectionDao.DetectDevices();
            foreach (DeviceIdentification device in devices)
            {
                if (device.VendorID + "-" + device.ProductID + "-" + device.SerialID == keyId)
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// Layout: 4-byte version, 16-byte random user Guid, 16-byte organization Guid, then the
        /// UTF-16 owner name and each hyphen-separated part of KeyId, each preceded by a 2-byte
        /// little-endian length, and last a 32-byte SHA-256 of all bytes before it.
        /// OwnerDisplayName and KeyId must not be null.
        /// </summary>
        private byte[] BuildEnrollmentFile(DeviceEnrollment enrollment)
        {
            // Only the initial capacity, and the stream grows if needed. It assumes three key
            // parts: 38 covers version, both Guids and the name length, 6 the three part lengths,
            // and KeyId.Length*2 - 4 the UTF-16 key without its two hyphens; for name Ann and key
            // 1234-5678-ABC that is 38 + 6 + 6 + 22 + 32 = 104.
            using (MemoryStream stream = new MemoryStream(38 + enrollment.OwnerDisplayName.Length * 2 +
                6 + (enrollment.KeyId.Length * 2 - 4) + 32))
            {
                stream.WriteByte((byte)(_version));
                stream.WriteByte((byte)(_version >> 8));
                stream.WriteByte((byte)(_version >> 16));
                stream.WriteByte((byte)(_version >> 24));

                Guid userGuid = Guid.NewGuid();
                byte[] userGuidBytes = userGuid.ToByteArray();
                stream.Write(userGuidBytes, 0, userGuidBytes.Length);

                stream.Write(_OrganizationGuid, 0, _OrganizationGuid.Length);
                byte[] userFrienlyName = Encoding.Unicode.GetBytes(enrollment.OwnerDisplayName);
                stream.WriteByte((byte)(userFrienlyName.Length));
                stream.WriteByte((byte)(userFrienlyName.Length >> 8));
                stream.Write(userFrienlyName, 0, userFrienlyName.Length);

                foreach (string keyPart in enrollment.KeyId.Split('-'))
                {
                    byte[] keyPartBytes = Encoding.Unicode.GetBytes(keyPart);
                    stream.WriteByte((byte)(keyPartBytes.Length));
                    stream.WriteByte((byte)(keyPartBytes.Length >> 8));
                    stream.Write(keyPartBytes, 0, keyPartBytes.Length);
                }

                // Reserves the 32 bytes that the hash later overwrites in place.
                for (int i = 0; i < 32; i++)
                {
                    stream.WriteByte(0);
                }

                byte[] content = stream.ToArray();

                // The hash covers every byte except the last 32 and is copied over those reserved
                // bytes.
                new SHA256Managed().ComputeHash(content, 0, content.Length - 32).CopyTo(content, content.Length - 32);

                // From offset 20, just past the version and user Guid, every byte including the
                // hash is XORed with the user Guid bytes in turn: byte 20 with Guid byte 0, byte
                // 36 with Guid byte 0 again. The user Guid itself is left as written, so a reader
                // can reverse this step.
                for (int i = 20; i < content.Length; i++)
                {
                    content[i] = (byte)(content[i] ^ userGuidBytes[(i - 20) % 16]);
                }

                return content;
            }
        }
    }
}
