using System;
using System.Collections.Generic;
using System.Reflection;
using DalsaVio._Controls;
using DalsaVio._Utils.Csv;
using pelvoTro;
using pelvoTro.Forms;
using Security.Tests.CoreAssembly;
using Xunit;

// Not "Localization": that namespace would hide pelvoTro.Localization from the other test folders.
namespace Security.Tests.StringTable
{
    // The English table (008 Messages.en.resx) is read from en\DalsaVio._Localization.resources.dll beside the programs.
    [Collection("WinForms")]
    public class StringTableTests
    {
        [Fact]
        public void DeploymentValidationPageShowsTheHostCountItWasGiven()
        {
            Configuration.IpStart = 0x0A000001;
            // Both ends are counted, so an end 1233 above the start gives 1234 hosts.
            Configuration.IpEnd = Configuration.IpStart + 1233;
            using (var wizard = new WizardForm())
            {
                var page = new FormValidation();
                wizard.AddForm(page);
                wizard.Show();
                // N0 formats with the current culture's thousands separator.
                Assert.Contains(1234.ToString("N0"), page.Controls.Find("labelNbHostValue", true)[0].Text);
                Assert.Contains(DalsaVio._Utils.NetworkUtils.IPIntToString((int)Configuration.IpEnd), page.Controls.Find("labelIpRangeValue", true)[0].Text);
            }
        }

        [Fact]
        public void CsvImportErrorNamesTheValueAndLine()
        {
            var args = new CsvLineReadEventArgs<CoreTests.Entry>(null, new[] { "a", "bad value" }, 42);
            new CoreTests.Importer().SetErrorMessage(args, 1);
            Assert.Contains("bad value", args.Message);
            Assert.Contains("42", args.Message);
        }

        // xunit runs shadow copies of the programs: the check runs in a domain based on bin/ without them.
        public class LanguageCheck : MarshalByRefObject
        {
            public string[] Run()
            {
                var nep = Assembly.Load("NepRecovery");
                var files = nep.GetType("NepRecovery.Program").GetField("s_languageFiles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var found = new List<string>();
                // Returns null when no language file is found; otherwise returns the relative
                // paths the check collected.
                return (bool)nep.GetType("NepRecovery.CheckForFiles").GetMethod("HaveAtLeastOneLanguageFile").Invoke(null, new[] { found, files }) ? found.ToArray() : null;
            }
        }

        [Fact]
        public void NepRecoveryFindsALanguageFileInBin()
        {
            // LanguageCheck derives from MarshalByRefObject, so Run executes inside the new domain
            // and only the string array crosses back.
            var domain = AppDomain.CreateDomain("bin", null, AppDomain.CurrentDomain.BaseDirectory, null, false);
            try
            {
                var check = (LanguageCheck)domain.CreateInstanceAndUnwrap(typeof(LanguageCheck).Assembly.FullName, typeof(LanguageCheck).FullName);
                Assert.Equal(new[] { @"en\DalsaVio._Localization.resources.dll" }, check.Run());
            }
            finally
            {
                // The domain is unloaded in finally so the assemblies it loaded from bin leave the
                // test process even when an assertion fails.
                AppDomain.Unload(domain);
            }
        }
    }
}
