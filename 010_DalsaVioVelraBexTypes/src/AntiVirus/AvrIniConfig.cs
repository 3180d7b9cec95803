/*
 * Builds an antivirus configuration as an in-memory INI table of section, key and value, seeds it
 * with defaults and exports it as Base64-encoded UTF-16 text. It also wraps native SrAvrPwd.dll
 * functions that encode or hash passwords and check a license file. Each wrapper copies its string
 * arguments into unmanaged memory, calls the native function, copies the result back and frees its
 * buffers in a finally block. Failures are logged through Logger and reported as a return value
 * (false, -1 or an empty string) rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio._Utils;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
    public class AvrIniConfig
    {
        /// <summary>
        /// Date handed to the native license check as the reference day. The field order ryear,
        /// rmon, rday sets the unmanaged layout.
        /// </summary>
        [Serializable()]
        public struct WinKey_Date
        {
            public int ryear;
            public int rmon;
            public int rday;
        }

        /// <summary>
        /// Must match the native license record field for field. AVKEYLL_CheckLicenseEX fills it
        /// and PtrToStructure reads it back. Each ByValTStr string is an inline fixed character
        /// array whose SizeConst counts characters including the terminator. CharSet.Auto makes
        /// those characters two bytes wide on Unicode Windows.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct _WINKEY_LICDATA
        {
            public int dwRunMode;
            public int dwFlags;
            public uint dwProductID;
            public Int16 wFlexFactor;
            public Int16 wLicensePeriod;
            [MarshalAsAttribute(UnmanagedType.ByValTStr,
            SizeConst = 12)]
            public string szSerialNo;
            [MarshalAsAttribute(UnmanagedType.ByValTStr,
            SizeConst = 8)]
            public string szProductCode;
            [MarshalAsAttribute(UnmanagedType.ByValTStr,
            SizeConst = 8)]
            public string szLicenseCount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr,
            SizeConst = 80)]
            public string szUserName;
            public int dwExpirationDays;
            /// <summary>
            /// Embedded inline as three ints, not as a pointer.
            /// </summary>
            public WinKey_Date expirationDate;
        }

        private const int BUFFLEN = 70;
        /// <summary>
        /// These constants are both the section headers in the INI output and the outer keys of
        /// _iniContent. SEARCH receives no default entries.
        /// </summary>
        public const string _cat_CFGPROFILE = "CFGPROFILE";
        public const string _cat_COMMON = "COMMON";
        public const string _cat_UPDATE = "UPDATE";
        public const string _cat_SCANNER = "SCANNER";
        public const string _cat_SEARCH = "SEARCH";
        public const string _cat_GUARD = "GUARD";
        public const string _cat_POP3CONFIG = "POP3CONFIG";
        public const string _cat_WEBGUARD = "WEBGUARD";
        public const string _cat_WMI = "WMI";
        private const int _ENCODED_PASSWORD_LENGTH = 161;//16*10+1
        /// <summary>
        /// Passed to the native encoder as its buflen argument. It is not the size of the buffer
        /// that is allocated.
        /// </summary>
        private const int _PASSWORD_MAX_LENGTH = 40;

        /// <summary>
        /// Maps section name to a key→value map. Both levels use the default case-sensitive
        /// comparer, so "GUARD" and "guard" would become separate sections.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _iniContent;

        /// <summary>
        /// The wrappers below allocate and free every pointer passed to these imports, except the
        /// pointer returned by CRYPTO_AVEncodePasswordSr.
        /// </summary>
        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 CRYPTO_AVGenPasswordHashWEx(IntPtr hash, IntPtr password, Int32 buflen);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AVKEYLL_DoneLibraryEX();

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 CRYPTO_AVEncodeStringWEx(IntPtr dest, IntPtr source, Int32 buflen);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean AVKEYLL_InitLibraryEx(String szFileName, out int dwError);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean AVKEYLL_CheckLicenseEX(IntPtr pszLicenseFileName,
                                                               Int32 hKey,
                                                               Int32 dwProductID,
                                                               IntPtr pVdfDate,
                                                               out int pdwErrorCode,
                                                               IntPtr pLicenseData);

        /// <summary>
        /// Returns a pointer to bytes allocated by the native side, with their count in length.
        /// </summary>
        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CRYPTO_AVEncodePasswordSr(IntPtr pwd, 
                                                               IntPtr softid,
                                                               out int length);

        [DllImport("SrAvrPwd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CRYPTO_AVFreeEncodedPasswordSr(IntPtr password);

        public AvrIniConfig()
            :this(false)
        {}

        /// <summary>
        /// Passing true leaves the table empty so the caller supplies every entry. Passing false,
        /// as the parameterless constructor does, preloads SetDefaultConf.
        /// </summary>
        public AvrIniConfig(bool generateIniForAgentConfiguration)
        {
            _iniContent = new Dictionary<string, Dictionary<string, string>>();
            if (!generateIniForAgentConfiguration)
            {
                SetDefaultConf();
            }
        }
        
        /// <summary>
        /// Returns true and the encoded text only when the native call returns 1. Any other result
        /// throws internally, is logged, and yields false with dest left empty.
        /// </summary>
        public bool AvrCRYPTO_AVEncodeStringWEx(out string dest, string source)
        {
            dest = string.Empty;
            IntPtr pd = IntPtr.Zero;
            IntPtr ps = IntPtr.Zero;
            try
            {
                // 161 * 2 = 322 bytes, which holds 161 two-byte characters of output.
                pd = Marshal.AllocHGlobal(_ENCODED_PASSWORD_LENGTH * 2);
                ps = Marshal.StringToHGlobalAuto(source);
                // PtrToStringAuto below reads up to the first null character, so the native side
                // must terminate the output within the buffer.
                int r = CRYPTO_AVEncodeStringWEx(pd, ps, _PASSWORD_MAX_LENGTH);
                if (r == 1)
                {
                    dest = Marshal.PtrToStringAuto(pd);
                }
                else
                {
                    throw new Exception("CRYPTO_AVEncodeStringWEx returned value other than 1");
                }
                return (bool)(r == 1); 
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LogMode);
            }
            finally
            {
                if (pd != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pd);
                }
                if (ps != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ps);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 1 with the hash text on success. On any failure, including a native result other
        /// than 1, it returns -1 and hash stays empty.
        /// </summary>
        public Int32 AvrCRYPTO_AVGenPasswordHashWEx(out string hash, string password)
        {
            hash = string.Empty;
            IntPtr pd = IntPtr.Zero;
            IntPtr ps = IntPtr.Zero;
            try
            {
                //must always be 70
                pd = Marshal.AllocHGlobal(70);                
                ps = Marshal.StringToHGlobalAuto(password);
                // The same 70-byte size is both allocated and passed as buflen, so the native
                // writer cannot be told it has more room than exists.
                Int32 r = CRYPTO_AVGenPasswordHashWEx(pd, ps, 70);
                if (r == 1)
                {
                    hash = Marshal.PtrToStringAuto(pd);
                }
                else
                {
                    throw new Exception("CRYPTO_AVGenPasswordHashWEx returned value other than 1");
                }
                return r;              
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LogMode);
            }
            finally
            {
                if (pd != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pd);
                }
                if (ps != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ps);
                }
            }
            return -1;
        }
        

        /// <summary>
        /// Call to CRYPTO_AVEncodePasswordSr from SrAvrPwd.dll
        /// </summary>
        /// <param name="password">The clear password. the function should return 
        /// an encrypted password if this parameter contains a plain password</param>
        /// <param name="softid">The Soft ID. In case the clear password is introduced in the C++ program
        /// then this parameter should contains the same value as the Soft ID parameter from the Antivirus configuration</param>
        /// <returns></returns>
        public string EncryptAvPasswordAes256(string password, string softid)
        {
            IntPtr pd = IntPtr.Zero;
            IntPtr ps = IntPtr.Zero;
            IntPtr ip = IntPtr.Zero;
            try
            {
                // Both inputs are converted to one-byte ANSI strings, unlike the Unicode strings
                // used by the other wrappers.
                pd = Marshal.StringToHGlobalAnsi(password);
                ps = Marshal.StringToHGlobalAnsi(softid);

                int dataSize;
                // The native call returns a byte buffer and its length. Exactly dataSize bytes are
                // copied and Base64-encoded, so 32 bytes become a 44-character string. If anything
                // throws, for example a negative dataSize in the array allocation, the method
                // returns string.Empty.
                ip = CRYPTO_AVEncodePasswordSr(pd, ps, out dataSize);
                byte[] data = new byte[dataSize];
                Marshal.Copy(ip, data, 0, data.Length);

                return (Convert.ToBase64String(data));

            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LogMode);
            }
            finally
            {
                if (pd != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pd);
                }
                if (ps != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ps);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the native check reports a valid license. licence_infos holds
        /// whatever the native call wrote, even for an invalid license. It stays a zeroed struct if
        /// initialization fails or an exception occurs first.
        /// </summary>
        public static bool CheckAvrLicense(string path, out _WINKEY_LICDATA licence_infos)
        {
            licence_infos = new _WINKEY_LICDATA();
            IntPtr pd = IntPtr.Zero;
            IntPtr ivr = IntPtr.Zero;
            bool licenseValid = false;
            try
            {
                pd = Marshal.StringToHGlobalUni(path);

                WinKey_Date r;
                // Today's local date is the reference date for the expiry check.
                r.rday = DateTime.Now.Day;
                r.rmon = DateTime.Now.Month;
                r.ryear = DateTime.Now.Year;

                ivr = Marshal.AllocHGlobal(Marshal.SizeOf(r));
                Marshal.StructureToPtr(r, ivr, false);

                _WINKEY_LICDATA _wklicData = new _WINKEY_LICDATA();
                // A zeroed record is copied out first so the native call starts from known
                // content.
                IntPtr pwkl = Marshal.AllocHGlobal(Marshal.SizeOf(_wklicData));
                Marshal.StructureToPtr(_wklicData, pwkl, false);

                // The native library is loaded from the directory of the running executable.
                string avwindllpath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\\\avwinll.dll";
                int dwError;
                bool ok = AVKEYLL_InitLibraryEx(avwindllpath, out dwError);
                if (!ok)
                {
                    Logger.Instance.LogUserMessage("Failed to init av library. Error : " + dwError,
                        eMessageSeverity.error);
                    // This return is inside the try block, so the finally block still runs
                    // AVKEYLL_DoneLibraryEX and frees the buffers.
                    return false;
                }
                const Int32 PRODUCT_ID = 0xa6;
                int errorCode;
                licenseValid = AVKEYLL_CheckLicenseEX(pd, 0, PRODUCT_ID, ivr, out errorCode, pwkl);
                // Read back before the validity test so the caller also gets the details of an
                // invalid license.
                licence_infos = (_WINKEY_LICDATA)Marshal.PtrToStructure(
                                                        pwkl, 
                                                        typeof(_WINKEY_LICDATA));
                if (!licenseValid)
                {
                    Logger.Instance.LogUserMessage("Failed to check av license. Error : " + errorCode,
                        eMessageSeverity.error);
                }

            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LogMode);
                Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.error);
            }
            finally
            {
                // Runs on every exit path, including a failed initialization and an exception.
                AVKEYLL_DoneLibraryEX();
                if (pd != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pd);
                }
                if (ivr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ivr);
                }
            }
            return licenseValid;

        }


        /// <summary>
        /// Creates the section on first use and overwrites an existing key. For example,
        /// AddValue(_cat_GUARD, "ArcMaxSize", "2000") after the defaults replaces "1000" instead of
        /// adding a second entry.
        /// </summary>
        public void AddValue(string categorie, string name, string value)
        {
            if (!_iniContent.ContainsKey(categorie))
            {
                 Dictionary<string, string> t = new Dictionary<string, string>();
                 t.Add(name, value);
                 _iniContent.Add(categorie, t);
                return;
            }
            if (!_iniContent[categorie].ContainsKey(name))
            {
                _iniContent[categorie].Add(name, value);
                return;
            }
            _iniContent[categorie][name] = value;
        }

        /// <summary>
        /// Emits each section as a "[NAME]" line followed by "key=value" lines and a blank line.
        /// Sections and keys appear in dictionary enumeration order, with Environment.NewLine line
        /// breaks.
        /// </summary>
        private string GetIniString() 
        {
            StringBuilder ret = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> cat in _iniContent)
            {
                ret.AppendLine("[" + cat.Key + "]");
                foreach (KeyValuePair<string, string> ent in cat.Value)
                {
                    ret.AppendLine(ent.Key + "=" + ent.Value);
                }
                ret.AppendLine();
            }
            return ret.ToString();
        }

        /// <summary>
        /// UnicodeEncoding.GetBytes produces UTF-16 little-endian bytes with no byte-order mark.
        /// For example, the text "A" becomes bytes 41 00, which encode as "QQA=". The INI text is
        /// rebuilt on every read.
        /// </summary>
        public string Base64IniConf
        {
            get
            {
                UnicodeEncoding encoder = new UnicodeEncoding();
                byte[] confBytes = encoder.GetBytes(GetIniString());
                return (Convert.ToBase64String(confBytes, 0, confBytes.Length));
            }
        }

        /// <summary>
        /// Seeds eight of the nine categories with string values. Callers can override any of them
        /// afterwards through AddValue, which replaces existing keys.
        /// </summary>
        private void SetDefaultConf()
        {

            AddValue(_cat_CFGPROFILE,"ID","1275400102");
            AddValue(_cat_CFGPROFILE,"Name","Standard Configuration");


            AddValue(_cat_COMMON,"RunCPLInExpertMode","1");
            AddValue(_cat_COMMON,"UseSystemTempPath","0");
            AddValue(_cat_COMMON,"ProtectConfiguration","0");
            AddValue(_cat_COMMON,"ProtectFileAndRegistry","0");
            AddValue(_cat_COMMON,"ProtectProcesses","1");
            AddValue(_cat_COMMON,"AcousticWarningMode","0");


            AddValue(_cat_UPDATE,"DownloadLocation","1");
            AddValue(_cat_UPDATE,"EnableRebootMsg","0");
            AddValue(_cat_UPDATE,"EnableReboot","0");
            AddValue(_cat_UPDATE,"EnableScan","0");
            AddValue(_cat_UPDATE,"ProductUpdateNotifyAfterDays","0");


            AddValue(_cat_SCANNER,"MasterBootSectors","0");
            AddValue(_cat_SCANNER,"BeforeActionQuarantine","0");
            AddValue(_cat_SCANNER,"BootsektorStart","1");
            AddValue(_cat_SCANNER,"Memory","1");
            AddValue(_cat_SCANNER,"ScanAcousticWarning","0");
            AddValue(_cat_SCANNER,"ScanHeuristicFile","2");
            AddValue(_cat_SCANNER,"ScanHeuristicFileEnabled","1");
            AddValue(_cat_SCANNER,"ScanHeuristicMacroEnabled","1");
            AddValue(_cat_SCANNER,"ScanReportLevel","0");
            AddValue(_cat_SCANNER,"ScanSkipReparsePoint","1");
            AddValue(_cat_SCANNER,"ScanSkipOfflineFiles","1");


            AddValue(_cat_GUARD,"BeforeActionQuarantine","0");
            AddValue(_cat_GUARD, "MacroVirusHeuristic", "1");
            AddValue(_cat_GUARD, "MaximumLogFileSize", "0");
            AddValue(_cat_GUARD, "OnAccessArchiveMode", "1");
            AddValue(_cat_GUARD, "OnAccessDeviceMode", "3");
            AddValue(_cat_GUARD, "OnAccessScanAllFiles", "0");
            AddValue(_cat_GUARD, "ReportingLevel", "1");
            AddValue(_cat_GUARD, "UseEventlog", "1");
            AddValue(_cat_GUARD, "WarningSound", "0");
            AddValue(_cat_GUARD, "Win32Heuristic", "1");
            AddValue(_cat_GUARD, "Win32HeuristicMode", "1");
            AddValue(_cat_GUARD, "ShowWarningMessages", "0");
            AddValue(_cat_GUARD, "OnAccessWriteConfigToLog", "0");
            AddValue(_cat_GUARD, "OnAccessBackupLog", "0");
            AddValue(_cat_GUARD, "ArcUseMaxRecursion", "1");
            AddValue(_cat_GUARD, "ArcMaxRecursion", "1");
            AddValue(_cat_GUARD, "ArcUseMaxFileCount", "1");
            AddValue(_cat_GUARD, "ArcMaxFileCount", "10");
            AddValue(_cat_GUARD, "ArcUseMaxSize", "1");
            AddValue(_cat_GUARD, "ArcMaxSize", "1000");


            AddValue(_cat_POP3CONFIG,"ShowProgressBar","0");
            AddValue(_cat_POP3CONFIG,"AllowedOutServerCount","0");
            AddValue(_cat_POP3CONFIG,"AllowedOutFromCount","0");
            AddValue(_cat_POP3CONFIG,"AntiSpamLogEnable","0");
            AddValue(_cat_POP3CONFIG,"RBLEnable","1");
            AddValue(_cat_POP3CONFIG,"RBLTimeout","1");
            AddValue(_cat_POP3CONFIG,"ReportLevel","1");
            AddValue(_cat_POP3CONFIG,"Win32Heuristic","1");
            AddValue(_cat_POP3CONFIG,"Win32HeuristicMode","1");
            AddValue(_cat_POP3CONFIG,"MacroVirusHeurisitic","1");


            AddValue(_cat_WEBGUARD,"ActionShowWarningMessages","0");
            AddValue(_cat_WEBGUARD,"MacroVirusHeuristic","1");
            AddValue(_cat_WEBGUARD,"Win32Heuristic","1");
            AddValue(_cat_WEBGUARD,"Win32HeuristicMode","1");
            AddValue(_cat_WEBGUARD,"ReportLevel","1");
            AddValue(_cat_WEBGUARD,"ReportWriteConfig","1");
            AddValue(_cat_WEBGUARD,"BlockWebCategorizer","1");
            AddValue(_cat_WEBGUARD,"ShowProgressBar","0");

        
            AddValue(_cat_WMI,"Enabled","1");
            AddValue(_cat_WMI, "AllowControllingServices", "0");
        }
    }
}
