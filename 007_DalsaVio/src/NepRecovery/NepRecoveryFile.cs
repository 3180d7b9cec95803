/*
 * Wraps the native NepRecoveryTools library for reading a password-protected recovery file and
 * applying its records to disks. An instance opens the file to get a native handle and lists the
 * recovery records in it. It then runs a disk recovery or user password change for one record on
 * one physical drive, reporting progress through a callback; Close or Dispose releases the handle.
 * Static helpers enumerate physical drives and DOS drive letters, joining letters to drives by
 * logical drive id. Enumeration failures are shown in a message box, while the two operations hand
 * their native result code back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NepRecovery.Helpers;
using DalsaVio._Localization;

namespace NepRecovery
{
    internal class NepRecoveryFile : IDisposable
    {
        #region types
        /// <summary>
        /// Passed to the native password change as the required minimum strength;
        /// PerformUserPasswordChange always passes Standard.
        /// </summary>
        public enum EPasswordMinimumStrength
        {
            Low = 1,
            Standard = 2,
            High = 3
        }

        /// <summary>
        /// Mirrors the native library's result codes as a uint, so each member must keep its
        /// number. ESuccess (0) is the only value tested for, and the name and number are what
        /// error message boxes show.
        /// </summary>
        internal enum ERecoveryFileResult : uint
        {
            ESuccess = 0,
            EAbortedByUser = 1,
            EAdminFixMBR = 2,
            EAlteredFile = 3,
            EBadColumnType = 4,
            EBadMagicFileInfo = 5,
            EBadRecoveryInfoVersion = 6,
            ECannotAllocateInternalBuffer = 7,
            ECannotComputeSha256 = 8,
            ECannotCreateAesKey = 9,
            ECannotCreateProcessInDesktop = 10,
            ECannotEnumerateVolumes = 11,
            ECannotGetFilesize = 12,
            ECannotGetSystemFunctions = 13,
            ECannotOpenDatabase = 14,
            ECannotOpenFile = 15,
            ECannotOpenOrCreateDesktop = 16,
            ECannotPrepareQuery = 17,
            ECannotReadExactSizeFile = 18,
            ECannotReadFile = 19,
            ECannotRegisterDbVfs = 20,
            ECannotRetrieveDesktop = 21,
            ECannotRetrieveDesktopName = 22,
            ECannotRetrievingMountPoints = 23,
            ECannotSetFilePointer = 24,
            ECannotSwitchToDesktop = 25,
            ECannotWriteFile = 26,
            ECheckSectorMismatch = 27,
            ECheckSectorReadFail = 28,
            EDriveIsNotAnHarddiskVolume = 29,
            EEmptyRestoreInfo = 30,
            EErrorWhileInitializingLib = 31,
            EErrorWhileWaitingChildProcess = 32,
            EExecutingInAnotherDesktop = 33,
            EFailToInitCipher = 34,
            EFailToUnmountVolume = 35,
            EIncompatibleFlags = 36,
            EInternalErrorWhileRetrievingUOI = 37,
            EInvalidFileInfoVersion = 38,
            EInvalidParameters = 39,
            EInvalidPassword = 40,
            EInvalidRestoreInfo = 41,
            EIOCTLError = 42,
            EMismatchBetweenSQLFileSizeAndEffectiveFileSize = 43,
            EMismatchDiskEstimatedAndRetrievedPropertiesSize = 44,
            EMismatchDiskGuid = 45,
            EMismatchDiskProperties = 46,
            EMismatchingFileInfoSize = 47,
            ENullRestorePointOrKey = 48,
            ESystemDriveIsARamDrive = 49,
            ETooSmallFile = 50,
            ETooSmallFileInfoSize = 51,
            EUnableToDetermineIfDiskIsCiphered = 52,
            EUnableToDetermineSystemDrive = 53,
            EUnableToDetermineSystemDriveLetter = 54,
            EUnableToDetermineToQueryObjectDirectory = 55,
            EUnableToDismountVolume = 56,
            EUnableToGetDiskSectorSize = 57,
            EUnableToLockVolume = 58,
            EUnableToOpenSelectedDrive = 59,
            EUnableToRefreshVolume = 60,
            EUnableToRetrieveSystemHarddisk = 61,
            EUnableToRetrieveVolumeDeviceFromSystemDrive = 62,
            EUnableToUnlockVolume = 63,
            EUnexpectedErrorWhileRetrievingMountPoints = 64,
            EUnexpectedQueryObjectDirectoryError = 65,
            EUnexpectedValueName = 66,
            EUserTokenNotFound = 67,
            EUnableToInitSCM = 68,
            EUnableToInitRandom = 69,
            ECannotGenerateSalt1 = 70,
            ECannotGenerateSalt2 = 71,
            ECannotGenerateWrappingKey = 72,
            ENoInternalDB = 73,
            ECannotInsertLineInDB = 74,
            EUnableToGenerateXmlFile = 75,
            EcannotParseXmlData = 76,
            EUnableToInitBZlib = 77,
            ECannotFindMatchingEntry = 78,
            EUnableToFindSoftwareHive = 79,
            EUnableToLoadSoftwareHive = 80,
            EUnableToOpenSoftwareHive = 81,
            EUnableToFindSesRegistryKey = 82,
            EUnableToCreateRecoverySuccessMarkup = 83,
            EUnableToGetLogicalDrives = 84,
            EUnableToGetPrivilege = 85,
            EFailToUpdateProperties = 86,             
            EPasswordStrengthTooWeak = 87
        }
        #endregion

        #region fields
        private string m_filename;
        /// <summary>
        /// Native handle from OpenRecoveryFile; IntPtr.Zero means no file is open, and Open and
        /// Close lock on this instance while changing it.
        /// </summary>
        private IntPtr m_handle = IntPtr.Zero;
        #endregion

        #region properties
        /// <summary>
        /// Static, so one setting is shared by all instances; it is sent to the native library at
        /// the start of every recovery and password change.
        /// </summary>
        public static NepGlobalFlags GlobalFlags { get; set; }

        public string FileName
        {
            get { return m_filename; }
        }
        #endregion

        #region ctor
        public NepRecoveryFile()
        {}
        #endregion

        #region methods
        /// <summary>
        /// Opens the file with the password and keeps the native handle. It returns false without
        /// touching the current file if one is already open, so Close must come first. fileExist is
        /// true only on success, so a wrong password, a missing file and other native errors all
        /// look the same to the caller.
        /// </summary>
        public bool Open(string filename, string password, out bool fileExist)
        {
            ERecoveryFileResult err;
            lock (this)
            {
                if (m_handle != IntPtr.Zero)
                {
                    fileExist = false;
                    return false;
                }

                err = NativeMethods.OpenRecoveryFile(out m_handle, filename, password);
            }

            if (err == ERecoveryFileResult.ESuccess)
            {
                fileExist = true;
                // Set only after success, so after a failed open FileName still names the earlier
                // file or is null.
                m_filename = filename;
                return true;
            }

            fileExist = false;
            return false;
        }

        /// <summary>
        /// Does nothing when no file is open, so repeated calls are harmless; the native close
        /// result is ignored and the handle is cleared regardless.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                if (m_handle == IntPtr.Zero)
                    return;

                NativeMethods.CloseRecoveryFile(m_handle);
                m_handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Collects drive letters first, then builds one Drive per disk the native enumerator
        /// reports, attaching the letter list whose logical drive id matches. A disk without
        /// letters gets null rather than an empty list. After a native error, the drives gathered
        /// so far are still returned once the message box closes.
        /// </summary>
        public static List<Drive> GetPhysicalDrives()
        {
            List<Drive> drives = new List<Drive>();

            var letters = GetDosDriveLetters();

            ERecoveryFileResult err = NativeMethods.EnumeratePhysicalDrives(delegate(int lid, string vendor, string product, string serial, UInt64 size, NepDriveFlags flags, byte[] diskGuid)
                {
                    List<string> l;
                    if (!letters.TryGetValue(lid, out l))
                        l = null;

                    drives.Add(new Drive()
                           {
                               lid = lid,
                               vendorId = vendor,
                               productId = product,
                               serialNumber = serial,
                               size = size,
                               flags = flags,
                               diskGuid = HexConvert.ToString(diskGuid),
                               letters = l
                           });

                    return true;
                });

            if (err != ERecoveryFileResult.ESuccess)
                MessageBox.Show(Messages.FormatString("__g_nep_error_message__", err.ToString(), (int)err), Messages.FormatString("an error occurred :"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            return drives;
        }

        /// <summary>
        /// Groups letters by logical drive id, creating each list the first time an id appears.
        /// Example: callbacks (C:, 0), (D:, 0) and (E:, 1) give {0: [C:, D:], 1: [E:]}.
        /// </summary>
        public static Dictionary<int, List<string>> GetDosDriveLetters()
        {
            Dictionary<int, List<string>> letters = new Dictionary<int, List<string>>();
            ERecoveryFileResult err = NativeMethods.EnumerateDosDriveLetters(delegate(string letter, int lid)
            {
                List<string> l;
                if (!letters.TryGetValue(lid, out l))
                {
                    l = new List<string>();
                    letters.Add(lid, l);
                }

                l.Add(letter);

                return true;
            });

            if (err != ERecoveryFileResult.ESuccess)
                MessageBox.Show(Messages.FormatString("__g_nep_error_message__", err.ToString(), (int)err), Messages.FormatString("an error occurred :"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            
            return letters;
        }

        /// <summary>
        /// Reads the records stored in the open file through the handle. A creation time that
        /// DateTime.TryParse cannot read under the current culture becomes DateTime(1900, 1, 1), so
        /// the record is still listed.
        /// </summary>
        public List<RecoveryInfo> GetRecoveryInfos()
        {
            List<RecoveryInfo> recoveryInfos = new List<RecoveryInfo>();
            ERecoveryFileResult err = NativeMethods.EnumerateRecoveryInfos(m_handle, delegate(int id, string hostname, string vendor, string product, string serial, string datetime, string guid)
            {
                DateTime d;
                if (!DateTime.TryParse(datetime,out d))
                    d=new DateTime(1900,1,1);
                recoveryInfos.Add(new RecoveryInfo()
                                  {
                                      ID = id,
                                      Hostname = hostname,
                                      VendorId = vendor,
                                      ProductId = product,
                                      SerialNumber = serial,
                                      DiskGuid = guid,
                                      CreationDatetime = d
                                  });

                return true;
            });

            if (err != ERecoveryFileResult.ESuccess)
                MessageBox.Show(Messages.FormatString("__g_nep_error_message__", err.ToString(), (int)err), Messages.FormatString("an error occurred :"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            return recoveryInfos;
        }
        
        /// <summary>
        /// Sends GlobalFlags to the library first; if that fails, no recovery is attempted and
        /// errorCode carries the flag error. Otherwise the record's ID and the drive's logical id
        /// go to the native recovery, and each progress value is forwarded to callback. The
        /// callback is invoked without a null check, so callers pass a non-null one.
        /// </summary>
        public bool PerformDiskRecovery(RecoveryInfo recoveryInfo, Drive drive, out ERecoveryFileResult errorCode, OnActionStepPerformedHandler callback)
        {
            ERecoveryFileResult err = NativeMethods.SetGlobalFlags(GlobalFlags);
            if (err != ERecoveryFileResult.ESuccess)
            {
                errorCode = err;
                return false;
            }
            err = NativeMethods.PerformRecovery(m_handle, recoveryInfo.ID, drive.lid, delegate(int perTenThousant)
            {
                callback(perTenThousant);
            });

            errorCode = err;
            if (err != ERecoveryFileResult.ESuccess)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same order as PerformDiskRecovery: set GlobalFlags, then run the native change for the
        /// record and drive with the new password and the Standard minimum strength; errorCode
        /// holds whichever native result ended the call.
        /// </summary>
        public bool PerformUserPasswordChange(RecoveryInfo recoveryInfo, Drive drive, string newPassword, out ERecoveryFileResult errorCode, OnActionStepPerformedHandler callback)
        {
            ERecoveryFileResult err = NativeMethods.SetGlobalFlags(GlobalFlags);
            if (err != ERecoveryFileResult.ESuccess)
            {
                errorCode = err;
                return false;
            }
            err = NativeMethods.PerformUserPasswordChange(m_handle, recoveryInfo.ID, drive.lid, newPassword, delegate(int perTenThousant)
            {
                callback(perTenThousant);
            },EPasswordMinimumStrength.Standard);
            errorCode = err;
            if (err != ERecoveryFileResult.ESuccess)
            {
                return false;
            }

            return true;

        }
        #endregion

        #region native functions wrapper
        /// <summary>
        /// P/Invoke declarations for the native library, all cdecl. Parameters marked LPStr, the
        /// passwords, are marshaled as ANSI strings in the system code page even where CharSet is
        /// Unicode.
        /// </summary>
        private static class NativeMethods
        {
            #region callbacks
            /// <summary>
            /// The disk GUID arrives as a fixed 16-byte array.
            /// </summary>
            internal delegate bool EnumeratePhysicalDrivesCallback(int lid, string vendor, string product, string serial, UInt64 size, NepDriveFlags flags, [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] diskGuid);
            internal delegate bool EnumerateDosDriveLettersCallback([MarshalAs(UnmanagedType.LPWStr)] string letter, int lid);
            internal delegate bool EnumerateRecoveryInfosCallback(int id,string hostname, string vendor, string product, string serial, string datetime, string guid);
            internal delegate void PerformRecoveryStepCallback(int perTenThousand);
            internal delegate void PerformUserPasswordChangeStepCallback(int perTenThousand);
            #endregion

            #region PInvoke
            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "OpenRecoveryFile")]
            internal static extern ERecoveryFileResult OpenRecoveryFile(out IntPtr handle, string filename, [MarshalAs(UnmanagedType.LPStr)] string password);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CloseRecoveryFile")]
            internal static extern ERecoveryFileResult CloseRecoveryFile(IntPtr handle);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "EnumeratePhysicalDrives")]
            internal static extern ERecoveryFileResult EnumeratePhysicalDrives(EnumeratePhysicalDrivesCallback callback);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "EnumerateDosDriveLetters")]
            internal static extern ERecoveryFileResult EnumerateDosDriveLetters(EnumerateDosDriveLettersCallback callback);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "EnumerateRecoveryInfos")]
            internal static extern ERecoveryFileResult EnumerateRecoveryInfos(IntPtr handle, EnumerateRecoveryInfosCallback callback);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PerformRecovery")]
            internal static extern ERecoveryFileResult PerformRecovery(IntPtr handle, int recoveryId, int lid, PerformRecoveryStepCallback callback);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PerformUserPasswordChange")]
            internal static extern ERecoveryFileResult PerformUserPasswordChange(IntPtr handle, int recoveryId, int lid, [MarshalAs(UnmanagedType.LPStr)]string newPassword, PerformUserPasswordChangeStepCallback callback, EPasswordMinimumStrength passwordMinimumStrength);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetGlobalFlags")]
            internal static extern ERecoveryFileResult SetGlobalFlags(NepGlobalFlags flag);
            #endregion
        }
        #endregion

        #region IDisposable implementation

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both Dispose and the finalizer close the native handle because it is unmanaged; the
        /// disposed flag turns later calls into no-ops.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposed)
                return;

            Close();

            disposed = true;
        }

        ~NepRecoveryFile()
        {
            Dispose(false);
        }

        #endregion
    }
}
