/*
 * Keeps an INI-style configuration as sections of key/value pairs and publishes it as Base64 text;
 * it also wraps native exports for encoding a string, hashing a password and checking a license
 * file. Callers write sections through AddValue, for example WebProtectionSettings.FillIniConfig
 * writing WEBGUARD keys, and then read Base64InitConf, which serializes whatever the dictionary
 * holds at that moment. Unless the constructor is told to build for agent configuration, the
 * dictionary is first seeded by SetDefaultConf, so later AddValue calls overwrite those defaults
 * key by key. The native wrappers copy managed strings and structs into unmanaged memory, call the
 * export, read the result back, and free every buffer in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    #pragma warning disable SA1502
    [ImageIndex(StaticImageList.eImages.AV)]
    #pragma warning restore SA1502
    public class AntivirusIniConfig
    {
        /// <summary>
        /// Size in bytes of the unmanaged hash buffer in AntivirusCryptoGenPasswordHashWex; the
        /// same number is also passed as the native buflen argument.
        /// </summary>
        private const int BUFFLEN = 70;
        /// <summary>
        /// Section names; each is an outer key of _iniContent and is written as a "[NAME]" header
        /// by GetIniString.
        /// </summary>
        private const string ConfigProfile = "CFGPROFILE";
        internal const string Common = "COMMON";
        internal const string Update = "UPDATE";
        internal const string Scanner = "SCANNER";
        internal const string Search = "SEARCH";
        internal const string Guard = "GUARD";
        internal const string Pop3Config = "POP3CONFIG";
        public const string WebGuard = "WEBGUARD";
        private const string Wmi = "WMI";
        internal const string SkipFiles = "SKIPFILES";
        /// <summary>
        /// Outer key is the section name and inner key the setting name, both compared with the
        /// default case-sensitive comparer, so "WEBGUARD" and "WebGuard" would become two separate
        /// sections.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _iniContent;
        /// <summary>
        /// Counted in UTF-16 characters; the encode wrapper allocates 161 * 2 = 322 bytes from it.
        /// </summary>
        private const int _ENCODED_PASSWORD_LENGTH = 161;
        /// <summary>
        /// Passed as the buflen argument of CRYPTO_AVEncodeStringWEx.
        /// </summary>
        private const int _PASSWORD_MAX_LENGTH = 40;
        /// <summary>
        /// The native exports are resolved from SrAvrPwd.dll on first call; string arguments are
        /// pointers to unmanaged memory that the wrappers below allocate and free.
        /// </summary>
        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CRYPTO_AVGenPasswordHashWEx(IntPtr hash, IntPtr password, int buflen);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int AVKEYLL_DoneLibraryEX();

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CRYPTO_AVEncodeStringWEx(IntPtr dest, IntPtr source, int buflen);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool AVKEYLL_InitLibraryEx(string fileName, out int error);

        /// <summary>
        /// The check's outcome is reported through errorCode, and the license details are written
        /// into the buffer behind licenseData.
        /// </summary>
        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool AVKEYLL_CheckLicenseEX(IntPtr licenseFileName, int key, int productId, IntPtr date, out int errorCode, IntPtr licenseData);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CRYPTO_AVEncodePasswordSr(IntPtr password, IntPtr softId, out int length);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CRYPTO_AVFreeEncodedPasswordSr(IntPtr password);

        /// <summary>
        /// Three ints in declared order; CheckAvrLicense fills this with today's date and copies it
        /// to unmanaged memory with StructureToPtr.
        /// </summary>
        [Serializable]
        public struct WinKey_Date
        {
            private int _year;
            private int _month;
            private int _day;

            public int Year
            {
                get { return _year; }
                set { _year = value; }
            }

            public int Month
            {
                get { return _month; }
                set { _month = value; }
            }

            public int Day
            {
                get { return _day; }
                set { _day = value; }
            }
        }

        /// <summary>
        /// Sequential layout with inline fixed-size strings, so Marshal.SizeOf gives the exact
        /// buffer CheckAvrLicense allocates for the native call. The readonly fields are filled
        /// only by PtrToStructure, and only runMode, expirationDays and expirationDate are readable
        /// outside the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        [Serializable]
        public struct WinKeyLicData
        {
            public readonly int runMode;
            private readonly int flags;
            private readonly uint productId;
            private readonly short flexFactor;
            private readonly short licensePeriod;
            /// <summary>
            /// ByValTStr SizeConst counts characters including the terminating null, so at most 11
            /// visible characters fit here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            private readonly string serialNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            private readonly string productCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            private readonly string licenseCount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            private readonly string userName;
            public readonly int expirationDays;
            public readonly WinKey_Date expirationDate;
        }

        /// <summary>
        /// Seeds every default section.
        /// </summary>
        public AntivirusIniConfig() : this(false)
        {
        }

        /// <summary>
        /// When true, the dictionary starts empty and the caller must supply every section through
        /// AddValue.
        /// </summary>
        public AntivirusIniConfig(bool generateInitForAgentConfiguration)
        {
            _iniContent = new Dictionary<string, Dictionary<string, string>>();

            if (!generateInitForAgentConfiguration)
            {
                SetDefaultConf();
            }
        }

        /// <summary>
        /// Rebuilt on each get from the current contents; UnicodeEncoding writes UTF-16
        /// little-endian without a byte order mark, two bytes per character, so "[A]" plus a CRLF
        /// line end becomes 10 bytes and 16 Base64 characters.
        /// </summary>
        public string Base64InitConf
        {
            get
            {
                byte[] confBytes = new UnicodeEncoding().GetBytes(GetIniString());
                return Convert.ToBase64String(confBytes, 0, confBytes.Length);
            }
        }

        /// <summary>
        /// Returns true and sets destination only when the native call returns 1; any other return
        /// is logged and yields false with an empty destination. A null source throws before any
        /// memory is allocated, and an out-of-memory failure from the allocations is logged and
        /// also yields false.
        /// </summary>
        public bool AntivirusCryptoEncodeStringW(out string destination, string source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            destination = string.Empty;
            IntPtr dest = IntPtr.Zero;
            IntPtr sourcePtr = IntPtr.Zero;

            try
            {
                // 161 UTF-16 characters at two bytes each gives 322 bytes.
                dest = Marshal.AllocHGlobal(_ENCODED_PASSWORD_LENGTH * 2);
                // Copies the string with a terminating null; on Windows this is UTF-16, matching
                // the Unicode CharSet of the import.
                sourcePtr = Marshal.StringToHGlobalAuto(source);

                int ret = CRYPTO_AVEncodeStringWEx(dest, sourcePtr, _PASSWORD_MAX_LENGTH);

                if (ret == 1)
                {
                    // Reads characters up to the first null the native code wrote.
                    destination = Marshal.PtrToStringAuto(dest);
                }
                else
                {
                    Logger.Instance.ShowException(new DalsaVioException("CRYPTO_AVEncodeStringWEx returned value other than 1"), Logger.eLogMode.KnownFile, false);
                }

                // The finally block still runs after this return, so both buffers are released
                // before the caller sees the result.
                return ret == 1;
            }
            catch (OutOfMemoryException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.KnownFile, false);
            }
            finally
            {
                if (dest != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(dest);
                }

                if (sourcePtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(sourcePtr);
                }
            }

            // Reached only after the OutOfMemoryException handler.
            return false;
        }

        /// <summary>
        /// Returns the native code unchanged, where 1 means the hash was read into hash, or -1 when
        /// allocation failed; a null or empty password throws, and hash stays empty for any result
        /// other than 1.
        /// </summary>
        public int AntivirusCryptoGenPasswordHashWex(out string hash, string password)
        {
            hash = string.Empty;
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("password");
            }

            IntPtr hashPtr = IntPtr.Zero;
            IntPtr passwordPtr = IntPtr.Zero;

            try
            {
                // 70 bytes, which holds 35 UTF-16 characters including the terminator.
                hashPtr = Marshal.AllocHGlobal(BUFFLEN);
                passwordPtr = Marshal.StringToHGlobalAuto(password);

                int ret = CRYPTO_AVGenPasswordHashWEx(hashPtr, passwordPtr, BUFFLEN);

                if (ret == 1)
                {
                    hash = Marshal.PtrToStringAuto(hashPtr);
                }
                else
                {
                    Logger.Instance.ShowException(new ArgumentException("CRYPTO_AVGenPasswordHashWEx returned value other than 1"), Logger.eLogMode.KnownFile, false);
                }

                return ret;
            }
            catch (OutOfMemoryException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.KnownFile, false);
            }
            finally
            {
                if (hashPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(hashPtr);
                }

                if (passwordPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(passwordPtr);
                }
            }

            return -1;
        }

        /// <summary>
        /// Loads the native library from the executable's folder, passes the license path, today's
        /// date and a zeroed WinKeyLicData buffer, then copies the filled buffer back into
        /// licenceInfos. Returns true only when the native error code is 0; an init failure or a
        /// caught argument or memory exception is logged and returns false, leaving licenceInfos as
        /// a default struct.
        /// </summary>
        public static bool CheckAvrLicense(string path, out WinKeyLicData licenceInfos)
        {
            licenceInfos = new WinKeyLicData();
            IntPtr licenceFileName = IntPtr.Zero;
            IntPtr date = IntPtr.Zero;
            IntPtr licenceData = IntPtr.Zero;

            try
            {
                // Explicit UTF-16 copy of the path, with a terminating null.
                licenceFileName = Marshal.StringToHGlobalUni(path);
                WinKey_Date sDate = new WinKey_Date();
                // Today's local date is what the native check receives.
                sDate.Day = DateTime.Now.Day;
                sDate.Month = DateTime.Now.Month;
                sDate.Year = DateTime.Now.Year;

                date = Marshal.AllocHGlobal(Marshal.SizeOf(sDate));
                Marshal.StructureToPtr(sDate, date, false);
                WinKeyLicData licData = new WinKeyLicData();
                licenceData = Marshal.AllocHGlobal(Marshal.SizeOf(licData));
                // Copies a zeroed struct so the unmanaged buffer starts initialized before the
                // native code writes into it.
                Marshal.StructureToPtr(licData, licenceData, false);

                int errorInit;

                if (!AVKEYLL_InitLibraryEx(Path.GetDirectoryName(Application.ExecutablePath) + "\\\\avwinll.dll", out errorInit))
                {
                    Logger.Instance.LogUserMessage("Failed to init av library. Error : " + errorInit, eMessageSeverity.Error);
                    return false;
                }

                int error;
                // The result is judged by error, not by this call's return value.
                AVKEYLL_CheckLicenseEX(licenceFileName, 0, 166, date, out error, licenceData);

                // Copied back even when error is nonzero, so the caller receives whatever the
                // native code wrote.
                licenceInfos = (WinKeyLicData)Marshal.PtrToStructure(licenceData, typeof(WinKeyLicData));
                return error == 0;
            }
            catch (ArgumentNullException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.KnownFile, false);
                Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
            }
            catch (ArgumentException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.KnownFile, false);
                Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
            }
            catch (OutOfMemoryException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.KnownFile, false);
                Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
            }
            finally
            {
                // Runs on every path, including after a failed init or a caught exception.
                AVKEYLL_DoneLibraryEX();
                if (licenceFileName != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(licenceFileName);
                }

                if (date != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(date);
                }

                if (licenceData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(licenceData);
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the section on first use, then adds the key or replaces its value, so the last
        /// write wins. For example, SetDefaultConf sets WEBGUARD BlockWebCategorizer to "1", and a
        /// later FillIniConfig with CategoryFilter not Enabled replaces it with "0".
        /// </summary>
        public void AddValue(string category, string name, string value)
        {
            if (!_iniContent.ContainsKey(category))
            {
                Dictionary<string, string> newDict = new Dictionary<string, string>
                                                         {
                                                             { name, value }
                                                         };
                _iniContent.Add(category, newDict);
            }
            else
            {
                if (!_iniContent[category].ContainsKey(name))
                {
                    _iniContent[category].Add(name, value);
                }
                else
                {
                    _iniContent[category][name] = value;
                }
            }
        }

        #region private methods

        /// <summary>
        /// Writes each section as a "[NAME]" line, then one "key=value" line per entry, then a
        /// blank line; values are not escaped, and an empty dictionary yields an empty string.
        /// </summary>
        private string GetIniString()
        {
            StringBuilder builder = new StringBuilder();

            foreach (KeyValuePair<string, Dictionary<string, string>> section in _iniContent)
            {
                builder.AppendLine("[" + section.Key + "]");
                
                foreach (KeyValuePair<string, string> keyVal in section.Value)
                {
                    builder.AppendLine(keyVal.Key + "=" + keyVal.Value);
                }

                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Called only from the constructor when the agent flag is false; it fills the CFGPROFILE,
        /// COMMON, UPDATE, SCANNER, GUARD, POP3CONFIG, WEBGUARD and WMI sections, and any of these
        /// values can later be replaced through AddValue.
        /// </summary>
        private void SetDefaultConf()
        {
            AddValue(ConfigProfile, "ID", "1275400102");
            AddValue(ConfigProfile, "Name", "Standard Configuration");

            AddValue(Common, "RunCPLInExpertMode", "1");
            AddValue(Common, "UseSystemTempPath", "0");
            AddValue(Common, "ProtectConfiguration", "0");
            AddValue(Common, "ProtectFileAndRegistry", "0");
            AddValue(Common, "ProtectProcesses", "1");
            AddValue(Common, "AcousticWarningMode", "0");

            AddValue(Update, "DownloadLocation", "1");
            AddValue(Update, "EnableRebootMsg", "0");
            AddValue(Update, "EnableReboot", "0");
            AddValue(Update, "EnableScan", "0");
            AddValue(Update, "ProductUpdateNotifyAfterDays", "0");

            AddValue(Scanner, "MasterBootSectors", "0");
            AddValue(Scanner, "BeforeActionQuarantine", "0");
            AddValue(Scanner, "BootsektorStart", "1");
            AddValue(Scanner, "Memory", "1");
            AddValue(Scanner, "ScanAcousticWarning", "0");
            AddValue(Scanner, "ScanHeuristicFile", "2");
            AddValue(Scanner, "ScanHeuristicFileEnabled", "1");
            AddValue(Scanner, "ScanHeuristicMacroEnabled", "1");
            AddValue(Scanner, "ScanReportLevel", "0");
            AddValue(Scanner, "ScanSkipReparsePoint", "1");
            AddValue(Scanner, "ScanSkipOfflineFiles", "1");
            AddValue(Scanner, "UserAccountScanAllowed", "1");

            AddValue(Guard, "BeforeActionQuarantine", "0");
            AddValue(Guard, "MacroVirusHeuristic", "1");
            AddValue(Guard, "MaximumLogFileSize", "0");
            AddValue(Guard, "OnAccessArchiveMode", "1");
            AddValue(Guard, "OnAccessDeviceMode", "3");
            AddValue(Guard, "OnAccessScanAllFiles", "0");
            AddValue(Guard, "ReportingLevel", "1");
            AddValue(Guard, "UseEventlog", "1");
            AddValue(Guard, "WarningSound", "0");
            AddValue(Guard, "Win32Heuristic", "1");
            AddValue(Guard, "Win32HeuristicMode", "1");
            AddValue(Guard, "OnAccessWriteConfigToLog", "0");
            AddValue(Guard, "OnAccessBackupLog", "0");
            AddValue(Guard, "ArcUseMaxRecursion", "1");
            AddValue(Guard, "ArcMaxRecursion", "1");
            AddValue(Guard, "ArcUseMaxFileCount", "1");
            AddValue(Guard, "ArcMaxFileCount", "10");
            AddValue(Guard, "ArcUseMaxSize", "1");
            AddValue(Guard, "ArcMaxSize", "1000");

            AddValue(Pop3Config, "ShowProgressBar", "0");
            AddValue(Pop3Config, "AllowedOutServerCount", "0");
            AddValue(Pop3Config, "AllowedOutFromCount", "0");
            AddValue(Pop3Config, "AntiSpamLogEnable", "0");
            AddValue(Pop3Config, "RBLEnable", "1");
            AddValue(Pop3Config, "RBLTimeout", "1");
            AddValue(Pop3Config, "ReportLevel", "1");
            AddValue(Pop3Config, "Win32Heuristic", "1");
            AddValue(Pop3Config, "Win32HeuristicMode", "1");
            AddValue(Pop3Config, "MacroVirusHeuristic", "1");

            AddValue(WebGuard, "MacroVirusHeuristic", "1");
            AddValue(WebGuard, "Win32Heuristic", "1");
            AddValue(WebGuard, "Win32HeuristicMode", "1");
            AddValue(WebGuard, "ReportLevel", "1");
            AddValue(WebGuard, "ReportWriteConfig", "1");
            AddValue(WebGuard, "BlockWebCategorizer", "1");
            AddValue(WebGuard, "ShowProgressBar", "0");

            AddValue(Wmi, "Enabled", "1");
            AddValue(Wmi, "AllowControllingServices", "0");
            AddValue(Wmi, "ReadAccessEnabled", "1");
            AddValue(Wmi, "WriteAccessEnabled", "1");
        }
        #endregion
    }
}
