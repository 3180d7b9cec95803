using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Security.Tests.Programs
{
    public class UpdaterTests
    {
        static readonly bool Mono = Type.GetType("Mono.Runtime") != null;

        static Process Start(string dir, string exe, string args)
        {
            var path = Path.Combine(dir, exe);
            // The output is read here so that the program never waits on the test host's own pipe.
            var process = Process.Start(new ProcessStartInfo(Mono ? "mono" : path, (Mono ? "\"" + path + "\" " : "") + args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        [Fact]
        public void UpdaterRunsUpdaterExeThenRestartsTheConsole()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            foreach (var file in new[] { "csupdater.exe", "DalsaVio.dll", "updater.exe" })
                File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));
            // The console is not built here: the updater.exe stand-in takes its place and logs its start as well.
            File.Copy(Path.Combine(bin, "updater.exe"), Path.Combine(dir, "srConsole.exe"));
            if (Mono) // Mono starts a program by its bare name only when the file is executable.
                Process.Start(new ProcessStartInfo("chmod", "+x updater.exe srConsole.exe") { WorkingDirectory = dir, UseShellExecute = false }).WaitForExit();
            // Without arguments the updater returns at once: its process id stands for the console that has exited.
            var console = Start(dir, "csupdater.exe", "");
            console.WaitForExit();
            Assert.False(File.Exists(Path.Combine(dir, "update.txt")));

            using (var updater = Start(dir, "csupdater.exe", console.Id + " \"a b\" \"C:\\dir\\\\\""))
                Assert.True(updater.WaitForExit(60000));

            var log = File.ReadAllText(Path.Combine(dir, "update.txt"));
            Assert.Contains("Launching : Updater.exe \"a b\" \"C:\\dir\\\\\" ", log);
            Assert.EndsWith("Exiting ..." + Environment.NewLine, log);
            var launched = Path.Combine(dir, "updater.log");
            for (int i = 0; i < 50 && !(File.Exists(launched) && File.ReadAllText(launched).Contains("srConsole.exe")); i++)
                Thread.Sleep(200);
            Assert.Equal(new[] { "updater.exe", "a b", "C:\\dir\\", "srConsole.exe" }, File.ReadAllLines(launched));
        }
    }
}
