using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;

namespace Lanberia.TraceManager
{
    /// <summary>
    /// Windows tools run by the trace session (psr, netsh, ipconfig, route, msinfo32) and the
    /// RunOnce entry that restarts this tool at next logon.
    /// </summary>
    static class Utils
    {
        private const string RunOnceRegistryKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string RunOnceRegistryValue = "Lanberia";

        public static bool IsAdmin()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// psr keeps running in the background until StopPsr; it writes the zip on stop.
        /// </summary>
        public static void StartPsr(string fileName)
        {
            using (Process.Start(new ProcessStartInfo("psr.exe", $"/start /output \"{fileName}\" /gui 0 /sc 1") { UseShellExecute = false, CreateNoWindow = true }))
            {
            }
        }

        public static void StopPsr()
        {
            Exec("psr.exe", "/stop", null);
        }

        /// <summary>
        /// netsh writes the .etl and, on stop, a .cab of the same name beside it.
        /// </summary>
        public static int StartNetshTrace(string outputFileName)
        {
            return Exec("netsh.exe", $"trace start capture=yes tracefile=\"{outputFileName}\" overwrite=yes", null);
        }

        public static int StopNetshTrace()
        {
            return Exec("netsh.exe", "trace stop", null);
        }

        public static void ExecIpConfig(string fileName)
        {
            Exec("ipconfig.exe", "/all", fileName);
        }

        public static void ExecRoutePrint(string fileName)
        {
            Exec("route.exe", "print", fileName);
        }

        public static void ExecMSinfo32(string fileName)
        {
            Exec("msinfo32.exe", $"/nfo \"{fileName}\"", null);
        }

        /// <summary>
        /// Runs a tool to its end and returns its exit code; with an output file its standard
        /// output is written there.
        /// </summary>
        private static int Exec(string tool, string arguments, string outputFileName)
        {
            var startInfo = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = outputFileName != null
            };
            using (var process = Process.Start(startInfo))
            {
                if (outputFileName != null)
                {
                    File.WriteAllText(outputFileName, process.StandardOutput.ReadToEnd());
                }
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Adds " (n)" before the extension until the name is free.
        /// </summary>
        public static string GetUniqueFileName(string fileName)
        {
            var uniqueFileName = fileName;
            for (int i = 1; File.Exists(uniqueFileName); i++)
            {
                uniqueFileName = Path.Combine(Path.GetDirectoryName(fileName),
                    $"{Path.GetFileNameWithoutExtension(fileName)} ({i}){Path.GetExtension(fileName)}");
            }
            return uniqueFileName;
        }

        /// <summary>
        /// Windows deletes the RunOnce value when it starts the tool at next logon.
        /// </summary>
        public static void RunOnceAtBoot()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RunOnceRegistryKey))
            {
                key.SetValue(RunOnceRegistryValue, $"\"{Assembly.GetEntryAssembly().Location}\"");
            }
        }

        public static void DeleteRunOnceAtBoot()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RunOnceRegistryKey, true))
            {
                key?.DeleteValue(RunOnceRegistryValue, false);
            }
        }

        public static bool LanberiaRunOnceRegKeyExists()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RunOnceRegistryKey, false))
            {
                return key?.GetValue(RunOnceRegistryValue) != null;
            }
        }
    }
}
