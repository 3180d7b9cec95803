/*
 * Makes sure the program runs on a named desktop, relaunching itself there when needed. The native
 * check has three outcomes. If the program is already on that desktop, it returns
 * ExecutingInDesktop. If it is on another desktop, it starts a copy on the target desktop with the
 * same command line and working directory. Any other result is treated as an error.
 * ChildExecutedInDesktop tells the caller that a second process now carries on.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NepRecovery
{
    static class NativeDesktop
    {
        [Flags]
        internal enum DestopResult
        {
            Error = 0,
            ExecutingInDesktop = 1,
            ChildExecutedInDesktop = 2,
        }

        public static DestopResult RestartSelfIfNotInDesktop(string desktopName)
        {
            switch (NativeMethods.IsExecutingInDesktop(desktopName))
            {
                case NepRecoveryFile.ERecoveryFileResult.ESuccess: // ok
                    return DestopResult.ExecutingInDesktop;

                default:
                    return DestopResult.Error;

                case NepRecoveryFile.ERecoveryFileResult.EExecutingInAnotherDesktop: // create process with specified desktop
                    // Any nonzero native result counts as failure to start the child; the current
                    // process keeps running either way.
                    if (NativeMethods.ExecuteInDesktop(Environment.CommandLine, Directory.GetCurrentDirectory(), desktopName) != 0)
                        return DestopResult.Error;
                    else
                        return DestopResult.ChildExecutedInDesktop;
            }
        }

        private static class NativeMethods
        {
            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsExecutingInDesktop")]
            internal static extern NepRecoveryFile.ERecoveryFileResult IsExecutingInDesktop(string desktopName);

            [DllImport("NepRecoveryTools.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExecuteInDesktop")]
            internal static extern NepRecoveryFile.ERecoveryFileResult ExecuteInDesktop(string commandLine, string workingDirectory, string desktopName);
        }
    }
}
