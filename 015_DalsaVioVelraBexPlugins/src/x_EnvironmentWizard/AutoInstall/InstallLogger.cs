/*
 * Writes time-stamped lines to a log file in an AutoInstall folder on the current user's desktop.
 * The first write in a process truncates the file, and later writes append.
 */
using System;
using System.IO;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  internal sealed class InstallLogger
  {
    static bool _first = true;
    private static string log_file = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +
                                     "\\AutoInstall\\consolesetup.log";

    private InstallLogger()
    {
    }

    public static void Log(string message)
    {
      // Empty messages return before _first is touched, so they neither write nor use up the
      // truncating first write.
      if (String.IsNullOrEmpty(message))
        return;
      try
      {
        // _first is cleared before the file is opened, so even a failed first open leaves later
        // calls appending.
        FileMode fMode = _first ? FileMode.Create : FileMode.Append;
        _first = false;
        using (FileStream fs = new FileStream(log_file, fMode, FileAccess.Write))
        using (StreamWriter w = new StreamWriter(fs))
        {
          w.WriteLine(DateTime.Now + " - " + message);
          w.Flush();
          w.Close();
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message);
      }
    }
  }
}
