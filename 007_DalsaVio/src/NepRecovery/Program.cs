/*
 * Parses the command line, checks that the required libraries and at least one localization
 * assembly are present, and then opens the recovery-file selection window. Switches are turned
 * into a NepGlobalFlags value that is stored in the static NepRecoveryFile.GlobalFlags before any
 * form is created, plus three local options: forced language, manual mode and no-desktop. The list
 * of found language files, optionally narrowed to one culture, flows into SelectFileForm. Under
 * WinPE the window runs only after NativeDesktop reports it is executing in the target desktop,
 * unless -nodesktop is given. In every case a SingletonApp check limits the program to one running
 * instance.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace NepRecovery
{
    internal static class Program
    {
        /// <summary>
        /// Each of these names must be found by CheckForFiles.HaveAllNecessaryFiles; if any is
        /// absent, Main lists the missing ones in a message naming the executable's folder and
        /// exits.
        /// </summary>
        static string[] s_necessaryFiles = new string[] { "libscm.dll", "libiconv2.dll", "libxml2.dll",  "NepRecoveryTools.dll", "DalsaVio.dll", "DalsaVio._Resources.dll", "DalsaVio._Localization.dll" };
        /// <summary>
        /// Each entry is a relative path "&lt;culture&gt;\&lt;assembly&gt;"; the leading folder is
        /// the culture name that -lng matches against and that SelectFileForm turns into the UI
        /// culture.
        /// </summary>
        static string[] s_languageFiles = new string[] { @"de\DalsaVio._Localization.resources.dll",
                                                         @"en\DalsaVio._Localization.resources.dll",
                                                         @"es\DalsaVio._Localization.resources.dll",
                                                         @"fr\DalsaVio._Localization.resources.dll",
                                                         @"pt-BR\DalsaVio._Localization.resources.dll",
                                                         };

        /// <summary>
        /// Shared by the WinPE and normal start paths so that both apply the same single-instance
        /// check before showing SelectFileForm.
        /// </summary>
        static private void RunInstance(IEnumerable<string> languageFiles, bool allowManual)
        {
            using (var application = new SingletonApp())
            {
                if (!application.IsUnique())
                {
                    MessageBox.Show("The application is already running.", "The application is already running.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // Application.Run blocks until the form closes, so the SingletonApp stays alive
                // and undisposed for the whole session.
                Application.Run(new SelectFileForm(languageFiles, allowManual));
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must come before any control or form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            NepGlobalFlags globalFlags = NepGlobalFlags.None;
            bool noDesktop = false;
            var allowManual = false;
            var forceLanguage = String.Empty;
            // Unknown arguments are skipped silently, and if a switch repeats, the flags simply OR
            // together again while a later -lng value replaces an earlier one.
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    // The bounds test makes a trailing "-lng" with no value do nothing; otherwise
                    // the value is consumed by advancing i past it.
                    if (args[i] == "-lng" && (i + 1) < args.Length)
                    {
                        forceLanguage = args[++i];
                    }
                    else if (args[i] == "-manual")
                    {
                        allowManual = true;
                    }
                    else if (args[i] == "-nodesktop")
                    {
                        noDesktop = true;
                    }
                    else if (args[i] == "-simulation")
                    {
                        globalFlags |= NepGlobalFlags.Simulation;
                    }
                    else if (args[i] == "-check")
                    {
                        globalFlags |= NepGlobalFlags.CheckSectors;
                    }
                    else if (args[i] == "-logwrites")
                    {
                        globalFlags |= NepGlobalFlags.LogWrites;
                    }
                    else if (args[i] == "-faulttolerant")
                    {
                        globalFlags |= NepGlobalFlags.FaultTolerant;
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    /* nothing to do ... */
                }
            }
            // Set before any NepRecoveryFile exists so that every file opened later sees the same
            // flags.
            NepRecoveryFile.GlobalFlags = globalFlags;

            var missingFiles = new List<string>();
            if (!CheckForFiles.HaveAllNecessaryFiles(missingFiles, s_necessaryFiles))
            {
                MessageBox.Show(String.Format(CultureInfo.InvariantCulture, "Following files must exist in the folder of {0} :\n{1}",
                                                                              Path.GetFileName(Assembly.GetExecutingAssembly().Location),
                                                                              String.Join("\n", missingFiles)),
                                "somes files are missing ...", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            var languageFiles = new List<string>();
            // On success languageFiles holds the found entries, which are the paths passed on to
            // the form.
            if (!CheckForFiles.HaveAtLeastOneLanguageFile(languageFiles, s_languageFiles))
            {
                MessageBox.Show(String.Format(CultureInfo.InvariantCulture, "At least one of those files must exists in the folder of {0} :\n{1}",
                                                                        Path.GetFileName(Assembly.GetExecutingAssembly().Location),
                                                                        String.Join("\n", languageFiles)),
                                "somes files are missing ...", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            Config.TryToSetProductVersion();

            // Example: "-lng DE" builds the prefix "DE\" and keeps
            // "de\DalsaVio._Localization.resources.dll" because the match ignores case; "-lng pt"
            // matches nothing, since the entry starts with "pt-BR\".
            if (!String.IsNullOrEmpty(forceLanguage))
            {
                var languageFilesResult = new List<string>();
                foreach (var item in languageFiles)
                {
                    if (item.StartsWith(String.Format(CultureInfo.InvariantCulture, "{0}\\", forceLanguage), StringComparison.OrdinalIgnoreCase))
                    {
                        languageFilesResult.Add(item);
                    }
                }

                // When nothing matches, the full found list is kept and the form chooses the
                // culture itself.
                if (languageFilesResult.Count > 0)
                {
                    languageFiles = languageFilesResult;
                }
                else
                {
                    MessageBox.Show(String.Format(CultureInfo.InvariantCulture, "Cannot find desired language, the language will be selected automatically."),
                                                "Expected language resource not found ...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // -nodesktop bypasses the desktop switch even on WinPE.
            if (!noDesktop && WinPEDetector.IsRunningOnWinPE())
            {
                // Only ExecutingInDesktop shows the form; any other result besides Error ends Main
                // without showing it.
                switch (NativeDesktop.RestartSelfIfNotInDesktop("VelrabexNep"))
                {
                    case NativeDesktop.DestopResult.ExecutingInDesktop:
                        {
                            RunInstance(languageFiles, allowManual);
                        }
                        break;

                    case NativeDesktop.DestopResult.Error:
                        {
                            MessageBox.Show("error");
                        }
                        break;
                }
            }
            else
            {
                RunInstance(languageFiles, allowManual);
            }
        }
    }
}
