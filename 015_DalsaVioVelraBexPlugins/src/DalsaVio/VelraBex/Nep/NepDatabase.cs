/*
 * Builds a recovery file through a native library that works on an opaque handle. Create opens the
 * file and stores the handle, and the Add methods write hosts, disks, restore points and sessions
 * into it. Close releases the handle when the object is disposed or finalized. Each Add call turns
 * a non-success result code into an InvalidOperationException named after that code.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Nep
{
  class NepDatabase : IDisposable
  {
    /// <summary>
    /// Result codes returned by the native imports. Members after ESuccess = 0 take consecutive
    /// values, so inserting or reordering a member changes the number each name maps to.
    /// </summary>
    internal enum ERecoveryFileResult : uint
    {
      ESuccess = 0,
      EAbortedByUser,
      EAdminFixMBR,
      EAlteredFile,
      EBadColumnType,
      EBadMagicFileInfo,
      EBadRecoveryInfoVersion,
      ECannotAllocateInternalBuffer,
      ECannotComputeSha256,
      ECannotCreateAesKey,
      ECannotCreateProcessInDesktop,
      ECannotEnumerateVolumes,
      ECannotGetFilesize,
      ECannotGetSystemFunctions,
      ECannotOpenDatabase,
      ECannotOpenFile,
      ECannotOpenOrCreateDesktop,
      ECannotPrepareQuery,
      ECannotReadExactSizeFile,
      ECannotReadFile,
      ECannotRegisterDbVfs,
      ECannotRetrieveDesktop,
      ECannotRetrieveDesktopName,
      ECannotRetrievingMountPoints,
      ECannotSetFilePointer,
      ECannotSwitchToDesktop,
      ECannotWriteFile,
      ECheckSectorMismatch,
      ECheckSectorReadFail,
      EDriveIsNotAnHarddiskVolume,
      EEmptyRestoreInfo,
      EErrorWhileInitializingLib,
      EErrorWhileWaitingChildProcess,
      EExecutingInAnotherDesktop,
      EFailToInitCipher,
      EFailToUnmountVolume,
      EIncompatibleFlags,
      EInternalErrorWhileRetrievingUOI,
      EInvalidFileInfoVersion,
      EInvalidParameters,
      EInvalidPassword,
      EInvalidRestoreInfo,
      EIOCTLError,
      EMismatchBetweenSQLFileSizeAndEffectiveFileSize,
      EMismatchDiskEstimatedAndRetrievedPropertiesSize,
      EMismatchDiskGuid,
      EMismatchDiskProperties,
      EMismatchingFileInfoSize,
      ENullRestorePointOrKey,
      ESystemDriveIsARamDrive,
      ETooSmallFile,
      ETooSmallFileInfoSize,
      EUnableToDetermineIfDiskIsCiphered,
      EUnableToDetermineSystemDrive,
      EUnableToDetermineSystemDriveLetter,
      EUnableToDetermineToQueryObjectDirectory,
      EUnableToDismountVolume,
      EUnableToGetDiskSectorSize,
      EUnableToLockVolume,
      EUnableToOpenSelectedDrive,
      EUnableToRefreshVolume,
      EUnableToRetrieveSystemHarddisk,
      EUnableToRetrieveVolumeDeviceFromSystemDrive,
      EUnableToUnlockVolume,
      EUnexpectedErrorWhileRetrievingMountPoints,
      EUnexpectedQueryObjectDirectoryError,
      EUnexpectedValueName,
      EUserTokenNotFound,
      EUnableToInitSCM,
      EUnableToInitRandom,
      ECannotGenerateSalt1,
      ECannotGenerateSalt2,
      ECannotGenerateWrappingKey,
      ENoInternalDB,
      ECannotInsertLineInDB,
      EUnableToGenerateXmlFile,
      EcannotParseXmlData,
      EUnableToInitBZlib,
      ECannotFindMatchingEntry,
      EUnableToFindSoftwareHive,
      EUnableToLoadSoftwareHive,
      EUnableToOpenSoftwareHive,
      EUnableToFindSesRegistryKey,
      EUnableToCreateRecoverySuccessMarkup,
      EUnableToGetLogicalDrives,
      EUnableToGetPrivilege,
      EFailToUpdateProperties,
      EPasswordStrengthTooWeak
    };

    /// <summary>
    /// Imports use the cdecl convention and marshal strings as ANSI. Each byte array is passed
    /// together with its length as a separate argument.
    /// </summary>
    static class NativeMethods
    {
      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult CreateRecoveryFile(
        out IntPtr handle,
        [MarshalAs(UnmanagedType.LPStr)]
        string filename,
        [MarshalAs(UnmanagedType.LPStr)]
        string password,
        Types.CipherConfiguration.Enums.EPasswordMinimumStrength passwordMinimumStrength);

      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult CloseRecoveryFile(
        IntPtr handle);

      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult AddHost(IntPtr handle, Int64 index, string hostId, string hostName);

      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult AddDisk(IntPtr handle, Int64 index, string vendor, string product,
        string serial);

      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult AddRestorePoint(IntPtr handle, Int64 index, byte[] restorePoint,
                                                                 int restorePointSize, string datetime);

      [DllImport("NepRecoveryTools.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
      internal static extern ERecoveryFileResult AddSession(IntPtr handle, Int64 restoreId, Int64 hostId, Int64 diskId,
        byte[] backupPwd, int backupPwdSize, byte[] key, int keySize, string guid);
    }

    /// <summary>
    /// Native handle of the open recovery file. IntPtr.Zero means no file is open, and both Create
    /// and Close test this under a lock on this instance.
    /// </summary>
    private IntPtr m_handle = IntPtr.Zero;

    public NepDatabase()
    {
    }

    internal const string c_recoveryExtension = ".srr";

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Explicit disposal and the finalizer both close the native handle. The disposing flag is not
    /// consulted, so the handle is released even when only the finalizer runs.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      Close();
    }

    ~NepDatabase()
    {
      Dispose(false);
    }

    /// <summary>
    /// Returns false without calling the library when a file is already open on this instance. The
    /// native call runs inside the lock, so two threads cannot both create a handle. A too-weak
    /// password result raises PasswordTooWeakException instead of returning false, and any other
    /// failure returns false.
    /// </summary>
    public bool Create(string filename, string password)
    {
      ERecoveryFileResult result;
      lock (this)
      {
        if (m_handle != IntPtr.Zero)
        {
          return false;
        }
        result = NativeMethods.CreateRecoveryFile(out m_handle, filename, password,
                                                  Types.CipherConfiguration.Enums.EPasswordMinimumStrength.High);
      }
      if (result == ERecoveryFileResult.EPasswordStrengthTooWeak)
      {
        throw new Plugins.m_Nep.NepExceptions.PasswordTooWeakException();
      }
      return result == ERecoveryFileResult.ESuccess;
    }

    /// <summary>
    /// Closes each open handle once and resets it, so repeated Dispose calls do nothing further.
    /// The native result is ignored.
    /// </summary>
    private void Close()
    {
      lock (this)
      {
        if (m_handle == IntPtr.Zero)
        {
          return;
        }
        NativeMethods.CloseRecoveryFile(m_handle);
        m_handle = IntPtr.Zero;
      }
    }

    /// <summary>
    /// The exception message is the enum name, for example ECannotInsertLineInDB, so the native
    /// failure can be read from the message.
    /// </summary>
    private static void CheckResult(ERecoveryFileResult result)
    {
      if (result != ERecoveryFileResult.ESuccess)
      {
        throw new InvalidOperationException(result.ToString());
      }
    }

    public void AddHost(Int64 index, string hostid, string hostname)
    {
      CheckResult(NativeMethods.AddHost(m_handle, index, hostid, hostname));
    }

    /// <summary>
    /// Invariant timestamp text for the native library, with a space between date and time. FFFFFFF
    /// prints up to seven fractional-second digits and drops trailing zeros, so a whole second has
    /// no fraction and no dot.
    /// </summary>
    const string DATE_FMT = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

    public void AddDisk(Int64 index, string vendor, string model, string serial)
    {
      CheckResult(NativeMethods.AddDisk(m_handle, index, vendor, model, serial));
    }

    /// <summary>
    /// The byte count comes from restore_point.Length, so a null restore point throws
    /// NullReferenceException before the native call.
    /// </summary>
    public void AddRestorePoint(Int64 index, byte[] restore_point, DateTime time)
    {
      CheckResult(NativeMethods.AddRestorePoint(m_handle, index, restore_point, restore_point.Length, time.ToString(DATE_FMT, CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Both lengths are read from the arrays, so a null password or key throws before the native
    /// call.
    /// </summary>
    public void AddSession(Int64 restore_id, Int64 host_id, Int64 disk_id, byte[] backupppwd, byte[] key, string guid)
    {
      CheckResult(NativeMethods.AddSession(m_handle, restore_id, host_id, disk_id, backupppwd, backupppwd.Length, key, key.Length,
                               guid));
    }
  }
}
