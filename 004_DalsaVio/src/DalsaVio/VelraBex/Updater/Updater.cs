/*
 * Runs as a helper process that waits for another process to exit, checks that every DLL and EXE
 * under the current directory can be opened for writing, runs updater.exe with the remaining
 * arguments, rewrites matching desktop shortcuts and starts srConsole.exe again. Main drives these
 * steps in that order. Log writes each step to update.txt and to the console. The static progress
 * form is shown or closed from short-lived background threads, and the log writer exists only
 * inside Main's using block.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Updater
{
  internal class Updater
  {//Main
    [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String)")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)")]
    [STAThread]
    private static void Main(string[] args)
    {
      // With no arguments there is no process ID to wait on, so the program exits before it
      // creates the form or the log.
      if (args.Length == 0)
      {
        return; // no need to trace...
      }
      progressForm = new ProgressForm();
      ThreadDisplayWaitMsg(true);

      // Opens update.txt in the current directory in append mode, so each run adds to the earlier
      // log.
      using (logWriter = new StreamWriter("update.txt", true))
      {
        if (logWriter == null)
          return; 

        Log("Waiting for process : {0}", args[0]);
        try
        {
          // args[0] must be the decimal ID of the process to wait for. A non-numeric value, or an
          // ID with no running process, throws; the catch below only logs this and carries on.
          // After 30000 ms the wait gives up and logs an error, and the update still continues.
          Process process = Process.GetProcessById(int.Parse(args[0], CultureInfo.InvariantCulture));
          if (process != null && !process.WaitForExit(30000))
          {
            Log("Error while launching Updater Process, Contact Velrabex Endpoint Security Support");
          }
        }
        catch (Exception ex)
        { // race condition : process may already be gone
          Log("Caught and ignored exception : {0}", ex.Message);
        }

        Log("Ok");

        // Blocks until every file can be opened for writing or the user cancels; on cancel or
        // error nothing is launched.
        if (!CheckFilesBeforeUpdate())
        {
          return; // Cannot update MSSP after files check, aborts
        }

        try
        {
          string cmdLine = string.Empty;
          // Worked example: args {"1234", "C:\dir\", "x"} give cmdLine "C:\dir\\" "x" with a
          // trailing space; args[0] is not forwarded.
          for (int i = 1; i < args.Length; i++)
          {
            // A trailing backslash would escape the closing quote,
            // so it is doubled before the quote is appended.
            if (args[i].EndsWith("\\", StringComparison.Ordinal))
              cmdLine += "\"" + args[i] + "\\\" ";
            else
              cmdLine += "\"" + args[i] + "\" ";
          }

          Log("Launching : Updater.exe {0}", cmdLine);
          using (Process updater = new Process())
          {
            // updater.exe runs without a console window, and WaitForExit has no timeout, so Main
            // goes on only after it ends.
            updater.StartInfo = new ProcessStartInfo("updater.exe", cmdLine);
            updater.StartInfo.UseShellExecute = false;
            updater.StartInfo.CreateNoWindow = true;
            updater.Start();
            Log("Ok");
            updater.WaitForExit();
          }

          Log("Updating Desktop icons...");
          // Both names are relative, so they resolve against the current directory, the same tree
          // the file check scanned.
          DalsaVio._Utils.Shell.ShellUtils.FixDesktopLink("srconsole.exe", "logo.ico");

          Log("Restarting ...");
          Console.WriteLine("Restarting ...");
          ThreadDisplayWaitMsg(false);
          
          Process appProcess = Process.Start(new ProcessStartInfo("srConsole.exe"));
          Log("Wait for input idle...");
          // Waits at most 10000 ms for the new process to reach an idle message loop; a timeout is
          // only logged.
          var started = appProcess.WaitForInputIdle(10000);
          if (!started)
            Log("WaitForInputIdle timed out");

          Log("Exiting ...");
          return;
        }
        catch (Exception ex)
        {
          // Any failure from launching, fixing shortcuts or restarting lands here: the wait form
          // is closed while the modal message box is up, and it is requested again before Main
          // returns.
          ThreadDisplayWaitMsg(false);
          MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "An error has occurred while launching the updater : {0}", ex.Message));
          ThreadDisplayWaitMsg(true);
          return;
        }
      }
    }

    /// <summary>
    /// Static so that Log, called from Main and from the wait-form threads, reaches the file Main
    /// opened.
    /// </summary>
    private static StreamWriter logWriter = null;
    /// <summary>
    /// Serializes Log calls, since DisplayWaitMsg logs from background threads while Main logs from
    /// its own thread.
    /// </summary>
    private static Object logSyncRoot = new Object();

    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
    private static void Log(string formatString, params object[] args)
    {
      lock (logSyncRoot)
      {
        // Each line is prefixed with the local time in round-trip ("o") format.
        string fullString = string.Format("[{0:o}] {1}", DateTime.Now, string.Format(formatString, args));
        // Null before the log file is opened, and without a stream once Main's using block disposes
        // it; then output goes to the console only.
        if (logWriter != null && logWriter.BaseStream != null)
          logWriter.WriteLine(fullString);
        Console.WriteLine(fullString);
      }
    }

    #region manage file update
    [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DbInstaller")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private static bool CheckFilesBeforeUpdate()
    {
      try
      {
        // A fresh list on each call keeps a repeated check from collecting the same files twice.
        s_files = new ArrayList();
        // Get all DLL & EXE files we need to update
        GetAllFiles(Environment.CurrentDirectory);
        // Check all files can be opened before updating
        while (!CheckFiles(s_files))
        {
          ThreadDisplayWaitMsg(false);
          DialogResult rep = MessageBox.Show("Some files are in use and could not be updated.\n\nPlease check that the Management Console and the DbInstaller are not running on any session on this computer.\n\n",
              "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          if (rep == DialogResult.Cancel)
            return false;
          ThreadDisplayWaitMsg(true);
          Thread.Sleep(1000);
        }
      }
      catch (Exception exc)
      {
        Log("CheckFilesBeforeUpdate : caught and ignored exception {0}", exc.Message);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Detects a lock by opening the file for writing and closing it at once. OpenWrite uses
    /// OpenOrCreate, so contents are not truncated. Only IOException counts as "in use";
    /// UnauthorizedAccessException escapes to CheckFilesBeforeUpdate, which returns false.
    /// </summary>
    private static bool FileIsUsedByAnotherProcess(string file)
    {
      try
      {
        using (File.OpenWrite(file)) { }
      }
      catch (IOException)
      {
        // Seems we did catch the correct exception but to be safe we take
        // all our IOException
        return true;
      }
      return false;
    }

    /// <summary>
    /// Stops at the first locked file, so the result says only whether all files are free, not
    /// which ones are locked.
    /// </summary>
    private static bool CheckFiles(ArrayList files)
    {
      foreach (string file in files)
      {
        if (FileIsUsedByAnotherProcess(file))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Depth-first: each directory's DLLs are added, then its EXEs, then its subdirectories are
    /// walked, all into s_files.
    /// </summary>
    private static void GetAllFiles(string root)
    {
      foreach (string file in Directory.GetFiles(root, "*.dll"))
      {
        s_files.Add(file);
      }
      foreach (string file in Directory.GetFiles(root, "*.exe"))
      {
        s_files.Add(file);
      }
      foreach (string directory in Directory.GetDirectories(root))
      {
        GetAllFiles(directory);
      }
    }
    #endregion

    #region Display Wait message while checking files
    static private ProgressForm progressForm;
    static private ArrayList s_files;

    /// <summary>
    /// Has the same shape as ParameterizedThreadStart, so DisplayWaitMsg can be re-invoked on the
    /// form's own thread.
    /// </summary>
    private delegate void ProgressFormDelegate(Object show);

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private static void DisplayWaitMsg(Object show)
    {
      try
      {
        // Once ShowDialog has created the form's handle on an earlier worker thread, requests from
        // other threads are forwarded to that thread through Invoke. On the first request no
        // handle exists yet, so the call runs directly.
        if (progressForm.InvokeRequired)
        {
          progressForm.Invoke(new ProgressFormDelegate(DisplayWaitMsg), show);
        }
        else
        {
          // ShowDialog blocks this worker thread in the dialog's message loop until a later false
          // request closes the form.
          if ((bool)show)
            progressForm.ShowDialog();
          else
            progressForm.Close();
        }
      }
      catch (Exception exc)
      {
        Log("[DisplayWaitMsg] Caught and ignored exception {0}", exc.Message);
      }
    }

    private static void ThreadDisplayWaitMsg(bool value)
    {
      ParameterizedThreadStart pts = new ParameterizedThreadStart(DisplayWaitMsg);
      Thread progressFormThread = new Thread(pts);
      // Background threads do not keep the process alive, so a dialog still open when Main returns
      // does not block exit.
      progressFormThread.IsBackground = true;
      progressFormThread.Start(value);
    }
    #endregion
  }
}
