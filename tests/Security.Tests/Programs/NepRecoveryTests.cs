/*
 * Loads the NepRecovery program assembly and drives its non-public types by reflection. The tests
 * cover matching a disk to a recovery record by GUID, picking the newest recovery file, and
 * parsing command-line switches into static flags. Calls that reach the native device tool are
 * expected to end in DllNotFoundException. Main is expected to show a message box, which the test
 * closes and reads.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Security.Tests.Programs
{
    public class NepRecoveryTests
    {
        /// <summary>
        /// Loaded once by name; each test resolves the types it needs from it by full name.
        /// </summary>
        static readonly Assembly Nep = Assembly.Load("NepRecovery");

        static bool Match(object a, object b)
        {
            // Match is looked up on the runtime type of whichever object comes first, so both
            // directions can be tested.
            return (bool)a.GetType().GetMethod("Match").Invoke(a, new[] { b });
        }

        [Fact]
        public void RecordsMatchDisksByGuid()
        {
            // The disk GUID comes from the device tool as 16 bytes, the record's as text.
            var bytes = new byte[] { 0x0a, 0xff, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
            // HexConvert.ToString writes each byte as two lowercase hex digits: 0x0a, 0xff, 1
            // start the text as 0aff01, and 14 ends it as 0e.
            var guid = (string)Nep.GetType("NepRecovery.Helpers.HexConvert").GetMethod("ToString", new[] { typeof(byte[]) }).Invoke(null, new object[] { bytes });
            var drive = Activator.CreateInstance(Nep.GetType("NepRecovery.Drive"), true);
            drive.GetType().GetField("diskGuid").SetValue(drive, guid);
            var info = Activator.CreateInstance(Nep.GetType("NepRecovery.RecoveryInfo"), true);
            var diskGuid = info.GetType().GetProperty("DiskGuid");
            diskGuid.SetValue(info, "0aff0102030405060708090a0b0c0d0e");
            Assert.True(Match(drive, info));
            Assert.True(Match(info, drive));
            // Only the last digit changes here, and the match fails, so the whole text takes part
            // in the comparison.
            diskGuid.SetValue(info, "0aff0102030405060708090a0b0c0d0f");
            Assert.False(Match(drive, info));
        }

        [Fact]
        public void NewestRecoveryFileIsOpenedThroughTheDeviceTool()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(dir, "old.srr"), "");
            // old.srr is dated a day back, so new.srr is the newest .srr file; newer.txt is
            // written later but does not match the pattern.
            File.SetLastWriteTimeUtc(Path.Combine(dir, "old.srr"), DateTime.UtcNow.AddDays(-1));
            File.WriteAllText(Path.Combine(dir, "new.srr"), "");
            File.WriteAllText(Path.Combine(dir, "newer.txt"), "");
            var select = Nep.GetType("NepRecovery.SelectFileForm").GetMethod("SelectLastWrittenSrrFile", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string), typeof(string) }, null);
            var file = (string)select.Invoke(null, new object[] { dir, "*.srr" });
            Assert.Equal(Path.Combine(dir, "new.srr"), file);

            // NepRecoveryTools.dll, the native device tool, is not on this machine: the open reaches it and stops.
            var recoveryFile = Activator.CreateInstance(Nep.GetType("NepRecovery.NepRecoveryFile"), true);
            var args = new object[] { file, "wrong password", null };
            // Invoke wraps the callee's exception in TargetInvocationException; the inner
            // exception shows that the call got as far as the native library.
            var e = Assert.Throws<TargetInvocationException>(() => recoveryFile.GetType().GetMethod("Open").Invoke(recoveryFile, args));
            Assert.IsType<DllNotFoundException>(e.InnerException);
        }
    
        [Fact]
        public void SwitchesSetTheGlobalFlagsBeforeTheFileCheck()
        {
            // The native libraries are missing next to the test's copy: Main shows their list and returns, the box is closed here.
            string message = OpenForms.CloseTheBoxOpenedBy(() => Nep.GetType("NepRecovery.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "-simulation", "-unknown", "-logwrites", "-lng" } }));
            // GlobalFlags is static, so it is read with a null target after Main has returned.
            var flags = Nep.GetType("NepRecovery.NepRecoveryFile").GetProperty("GlobalFlags").GetValue(null);
            Assert.Equal("Simulation, LogWrites", flags.ToString());
            Assert.Equal("somes files are missing ...", message);
        }
    }
}
