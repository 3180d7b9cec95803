using Microsoft.Win32;

namespace NepRecovery
{
    internal static class WinPEDetector
    {
        /// <summary>
        /// Windows PE marks itself with the MiniNT key under the control set.
        /// </summary>
        public static bool IsRunningOnWinPE()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MiniNT"))
            {
                return key != null;
            }
        }
    }
}
