/*
 * Exports key database entries for chosen hosts into a password-protected recovery file and copies
 * the recovery tool next to it. Create builds an instance for a target folder, or returns null
 * when the database cannot be reached. GenerateDump runs one T-SQL batch and writes its four
 * result sets through NepDatabase in the order hosts, disks, restore points, sessions. It decrypts
 * each session's secrets with NepCrypto, which must already hold the database key. Stop sets a
 * flag that is polled between steps and rows, and any result other than OK deletes the partial
 * file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;
using Messages = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Nep
{
  /// <summary>
  /// This class manages Nep's dump of the key database into a recovery file.
  /// </summary>
  public class NepDump : ThreadMonitorKeyDB
  {
    private const string c_configProduct = "Product";

    private const string c_nepRecoveryExe = @"\NepRecovery.exe";
    private const string c_languageResourceFormat = @"\{0}\DalsaVio._Localization.resources.dll";

    /// <summary>
    /// Each entry starts with a backslash and is appended to a folder path that has no trailing
    /// separator. The list is checked in the assembly folder, then copied to the output folder.
    /// </summary>
    private static string[] c_neededResources = new[]
    {
      c_nepRecoveryExe, @"\libscm.dll", @"\libiconv2.dll", @"\libxml2.dll", @"\NepRecoveryTools.dll", @"\DalsaVio.dll",
      @"\DalsaVio._Resources.dll", @"\DalsaVio._Localization.dll"
    };

    /// <summary>
    /// Set only by Stop and never reset, so once stopped, every later GenerateDump call on this
    /// instance returns Cancel.
    /// </summary>
    public bool WantToStop { get; private set; }

    public void Stop()
    {
      WantToStop = true;
    }

    /// <summary>
    /// The first host creates #Ids through SELECT INTO, after dropping any #Ids and #SessionIds
    /// left in the connection, and each later host is inserted. Host ids are parsed as Int64 first,
    /// so a non-numeric id throws FormatException and only numbers enter the SQL text.
    /// </summary>
    private static string generateQuery(IEnumerable<HostInfo> hostList)
    {
      StringBuilder query = new StringBuilder();
      bool first = true;

      foreach (HostInfo hi in hostList)
      {
        if (first)
        {
          first = false;

          query.AppendFormat(CultureInfo.InvariantCulture,
            @"IF OBJECT_ID(N'tempdb..#Ids', N'U') IS NOT NULL
DROP TABLE #Ids
IF OBJECT_ID(N'tempdb..#SessionIds', N'U') IS NOT NULL
DROP TABLE #SessionIds
SELECT CONVERT(BIGINT, {0}) AS id INTO #Ids
", Convert.ToInt64(hi.HostId, CultureInfo.InvariantCulture));
        }
        else
        {
          query.AppendFormat(CultureInfo.InvariantCulture, @"INSERT INTO #Ids VALUES ({0})
", Convert.ToInt64(hi.HostId, CultureInfo.InvariantCulture));
        }
      }
      // Only the four plain SELECTs produce result sets, in this order: hosts grouped to one row
      // each, distinct disks, restore points sorted by creation date, then sessions.
      // GenerateDumpInternal reads them as tables 0 to 3 through these column aliases.
      query.Append(
        @"SELECT fk_restore_point_id as restoreId, fk_host_id as hostId, fk_disk_id as diskId, backuppwd as backupPwd, [key] as diskKey, guid as guid
INTO #SessionIds
FROM srkey.dbo.db_session s
INNER JOIN #Ids i
ON i.id = s.fk_host_id
SELECT h.id as id, name as name, hostname as hostname
FROM srkey.dbo.db_host h
INNER JOIN #SessionIds s
ON h.id = s.hostId
GROUP BY h.id, name, hostname
SELECT DISTINCT id as id, vendor as vendorId, model as productId, serial as serialId
FROM srkey.dbo.db_disk d
INNER JOIN #SessionIds s
ON d.id = s.diskId
SELECT id as id, restore_point as restoreInfo, createdate as createDate
FROM srkey.dbo.db_restore_point p
WHERE p.id IN (SELECT restoreId FROM #SessionIds)
ORDER BY createdate
SELECT restoreId, hostId, diskId, backupPwd, diskKey, guid
FROM #SessionIds
DROP TABLE #Ids
DROP TABLE #SessionIds
");

      return query.ToString();
    }
    /// <summary>
    /// This method generates a recovery file containing information from the key database.
    /// </summary>
    /// <param name="hostList">List of hosts to recover.</param>
    /// <param name="performStep">Callback for state informations.</param>
    /// <param name="fileNumber">Number to indicate the output file number. If this number is 0, it will be ignored</param>
    /// <returns>Results: OK if all went well, Cancel if a stop has been required or an error occurred, Abort for any other reason</returns>
    public DialogResult GenerateDump(IEnumerable<HostInfo> hostList, ProgressHandler performStep, int fileNumber)
    {
      // Any Cancel or Abort, including one after an exception, deletes the recovery file. By then
      // the using block has already closed the native handle.
      DialogResult result = GenerateDumpInternal(hostList, performStep, fileNumber);
      
      if (result != DialogResult.OK)
      {
        RemoveDBFileIfExists();
      }

      return result;
    }

    /// <summary>
    /// Deletion failures are logged as warnings instead of thrown, so the original result still
    /// reaches the caller.
    /// </summary>
    private void RemoveDBFileIfExists()
    {
      if (File.Exists(m_filename))
      {
        try
        {
          File.Delete(m_filename);
        }
        catch (IOException ex)
        {
          Logger.Instance.LogUserMessage(Messages.FormatString("__g_m_delete_file_failed__", m_filename, ex.Message), eMessageSeverity.Warning);
        }
        catch(UnauthorizedAccessException ex)
        {
          Logger.Instance.LogUserMessage(Messages.FormatString("__g_m_delete_file_failed__", m_filename, ex.Message), eMessageSeverity.Warning);
        }
      }
    }

    /// <summary>
    /// Checks that every needed file and the current culture's message resource exist beside the
    /// executing assembly before copying anything. It then creates the culture subfolder in the
    /// output folder and copies all files with overwrite. For culture fr-FR the resource path is
    /// \fr-FR\DalsaVio._Localization.resources.dll. An IO or access error is logged and returns
    /// false.
    /// </summary>
    private bool CopyNepRecoveryBinaries()
    {
      string executablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string messagesResource = string.Format(CultureInfo.InvariantCulture, c_languageResourceFormat, Messages.CultureInfo.Name);

      foreach (string filename in c_neededResources)
      {
        if (!File.Exists(executablePath + filename))
        {
          return false;
        }
      }
      if (!File.Exists(executablePath + messagesResource))
      {
        return false;
      }
      try 
      {
        if (!System.IO.Directory.CreateDirectory(Path.GetDirectoryName(m_path + messagesResource)).Exists)
        {
          return false;
        }
      }
      catch (IOException ex)
      {
        Logger.Instance.LogUserMessage(Messages.FormatString("__g_nep_creation_error_message__", ex.Message), eMessageSeverity.Warning);
        return false;
      }
      catch (UnauthorizedAccessException ex)
      {
        Logger.Instance.LogUserMessage(Messages.FormatString("__g_nep_creation_error_message__", ex.Message), eMessageSeverity.Warning);
        return false;
      }

      try 
      {
        foreach (string filename in c_neededResources)
        {
          File.Copy(executablePath + filename, m_path + filename, true);
        }
        File.Copy(executablePath + messagesResource, m_path + messagesResource, true);
      }
      catch (IOException ex)
      {
        Logger.Instance.LogUserMessage(Messages.FormatString("__g_nep_creation_error_message__", ex.Message), eMessageSeverity.Warning);
        return false;
      }
      catch (UnauthorizedAccessException ex)
      {
        Logger.Instance.LogUserMessage(Messages.FormatString("__g_nep_creation_error_message__", ex.Message), eMessageSeverity.Warning);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Opens the .config of the copied NepRecovery.exe in the output folder, so it runs after
    /// CopyNepRecoveryBinaries. The Product setting is added or overwritten with the current
    /// product text, and the file is saved only when the value changed.
    /// </summary>
    private bool CopyProductVersion()
    {
      try
      {
        bool hasChanged = true;
        Configuration conf = ConfigurationManager.OpenExeConfiguration(m_path + c_nepRecoveryExe);
        KeyValueConfigurationElement productVersion = conf.AppSettings.Settings[c_configProduct];
        if (productVersion == null)
        {
          conf.AppSettings.Settings.Add(c_configProduct, DalsaVio._Localization.Messages.Instance.PRODUCT);
        }
        else if (String.Compare(productVersion.Value, DalsaVio._Localization.Messages.Instance.PRODUCT, StringComparison.Ordinal) != 0)
        {
          productVersion.Value = DalsaVio._Localization.Messages.Instance.PRODUCT;
        }
        else
        {
          hasChanged = false;
        }
        if (hasChanged)
        {
          conf.Save();
        }
      }
      catch (ConfigurationErrorsException ex)
      {
        Logger.Instance.ShowException(ex, false);
        Logger.Instance.LogUserMessage(Messages.GetString("__g_nep_config_file_creation_error__"), eMessageSeverity.Warning);
        return false;
      }
      return true;
    }

    private DialogResult GenerateDumpInternal(IEnumerable<HostInfo> hostList, ProgressHandler performStep, int fileNumber)
    {
      string query = generateQuery(hostList);
      if (String.IsNullOrEmpty(query))
      {
        return DialogResult.Abort;
      }

      if (WantToStop)
      {
        return DialogResult.Cancel;
      }

      try
      {
        UpdateProgressBar(performStep, ProgressState.Init);

        using (NepDatabase dataBase = new NepDatabase())
        {
          // Numbers the output by editing m_filename in place, so calls must pass 1, 2, 3 and so
          // on to the same instance. From name.srr, 1 appends to give name.srr1. Values 2 to 10
          // replace the last character, so 2 gives name.srr2 and 10 turns name.srr9 into
          // name.srr10. Values above 10 replace two characters, so 11 turns name.srr10 into
          // name.srr11. Zero leaves the name unchanged.
          if (fileNumber != 0)
          {
            if (fileNumber > 10)
            {
              m_filename = m_filename.Remove(m_filename.Length - 2, 2) + fileNumber;
            }
            else if (fileNumber > 1)
            {
              m_filename = m_filename.Remove(m_filename.Length - 1, 1) + fileNumber;
            }
            else
            {
              m_filename = m_filename + fileNumber;
            }
          }

          if (!dataBase.Create(m_filename, m_password))
          {
            return DialogResult.Abort;
          }
          UpdateProgressBar(performStep, ProgressState.FileOpened);

          if (WantToStop)
          {
            return DialogResult.Cancel;
          }

          UpdateProgressBar(performStep, ProgressState.DataBaseCreated);

          if (WantToStop)
          {
            return DialogResult.Cancel;
          }
          using (DataSet set = new DataSet())
          {
            if (Connection.ExecuteSelect(set, query))
            {
              UpdateProgressBar(performStep, ProgressState.QueryExecuted);
              if (WantToStop)
              {
                return DialogResult.Cancel;
              }

              // Aborts unless all four result sets of generateQuery are present, since the loops
              // below index tables 0 to 3.
              if (set.Tables.Count != 4)
              {
                return DialogResult.Abort;
              }
              foreach (DataRow line in set.Tables[0].Rows)
              {
                if (WantToStop)
                {
                  return DialogResult.Cancel;
                }
                dataBase.AddHost(Convert.ToInt64(line["id"], CultureInfo.InvariantCulture), line["name"].ToString(), line["hostname"].ToString());
              }

              UpdateProgressBar(performStep, ProgressState.HostsFetched);

              if (WantToStop)
              {
                return DialogResult.Cancel;
              }
              foreach (DataRow line in set.Tables[1].Rows)
              {
                if (WantToStop)
                {
                  return DialogResult.Cancel;
                }
                dataBase.AddDisk(Convert.ToInt64(line["id"], CultureInfo.InvariantCulture), line["vendorId"].ToString(), line["productId"].ToString(), line["serialId"].ToString());
              }
              UpdateProgressBar(performStep, ProgressState.DisksFetched);

              if (WantToStop)
              {
                return DialogResult.Cancel;
              }
              foreach (DataRow line in set.Tables[2].Rows)
              {
                if (WantToStop)
                {
                  return DialogResult.Cancel;
                }
                // restoreInfo is cast with as, so a NULL or non-binary value reaches
                // AddRestorePoint as null and throws there. The general catch then ends the dump
                // with Cancel.
                dataBase.AddRestorePoint(Convert.ToInt64(line["id"], CultureInfo.InvariantCulture), line["restoreInfo"] as byte[], Convert.ToDateTime(line["createDate"], CultureInfo.InvariantCulture));
              }

              UpdateProgressBar(performStep, ProgressState.RestorePointsFetched);

              if (WantToStop)
              {
                return DialogResult.Cancel;
              }
              foreach (DataRow line in set.Tables[3].Rows)
              {
                if (WantToStop)
                {
                  return DialogResult.Cancel;
                }
                // A session whose password or key fails decryption or the hash check is skipped
                // rather than aborting the dump. The guid bytes are written as hexadecimal text.
                byte[] backupPassword = NepCrypto.DecryptBuffer(line["backupPwd"] as byte[]);
                if (backupPassword == null)
                {
                  continue;
                }
                byte[] key = NepCrypto.DecryptBuffer(line["diskKey"] as byte[]);
                if (key == null)
                {
                  continue;
                }
                dataBase.AddSession(Convert.ToInt64(line["restoreId"], CultureInfo.InvariantCulture), Convert.ToInt64(line["hostId"], CultureInfo.InvariantCulture),
                                    Convert.ToInt64(line["diskId"], CultureInfo.InvariantCulture), backupPassword, key, DalsavioStringConverter.ToBase16String(line["guid"] as byte[]));
              }

              UpdateProgressBar(performStep, ProgressState.KeysFetched);

              if (WantToStop)
              {
                return DialogResult.Cancel;
              }
            }
            else
            {
              return DialogResult.Abort;
            }
          }
          UpdateProgressBar(performStep, ProgressState.RecoveryFileFinalized);

          if (WantToStop)
          {
            return DialogResult.Cancel;
          }

          // The tool binaries and its product setting are copied only after the recovery file is
          // complete. A failure here returns Abort, which also deletes the file.
          if (!CopyNepRecoveryBinaries())
          {
            return DialogResult.Abort;
          }

          if (!CopyProductVersion())
          {
            return DialogResult.Abort;
          }

          UpdateProgressBar(performStep, ProgressState.Finished);

          if (WantToStop)
          {
            return DialogResult.Cancel;
          }

        }
        return DialogResult.OK;
      }
      catch (Plugins.m_Nep.NepExceptions.PasswordTooWeakException)
      {
// Password errors should be handled at an upper level (no traces)
        throw;
      }
      catch (Exception ex)
      {
        // Every other exception, including an InvalidOperationException from a failing native Add
        // call, is shown and mapped to Cancel.
        Logger.Instance.ShowException(ex);
        return DialogResult.Cancel;
      }
    }

    /// <summary>
    /// UpdateProgressBar passes these values to the callback unchanged, including the negative
    /// values of the two file steps.
    /// </summary>
    private enum ProgressState : int
    {
      Init = 0,
      FileOpened = -10,
      DataBaseCreated = -20,
      QueryExecuted = 40,
      HostsFetched = 50,
      DisksFetched = 60,
      RestorePointsFetched = 70,
      KeysFetched = 80,
      RecoveryFileFinalized = 90,
      Finished = 100,
    }

    private static void UpdateProgressBar(ProgressHandler performStep, ProgressState state)
    {
      if (performStep != null)
      {
        performStep(Convert.ToInt32(state, CultureInfo.InvariantCulture));
      }
    }

    private string m_password = String.Empty;
    private string m_path = String.Empty;
    private string m_filename = String.Empty;

    /// <summary>
    /// Private, so instances come only from Create. Trailing slashes and backslashes are trimmed so
    /// the resource paths, which start with a backslash, join cleanly. The file name is the local
    /// time formatted as yyyyMMdd-HHmmss plus the recovery extension.
    /// </summary>
    private NepDump(string path, string password)
    {
      m_password = password;
      m_path = path.TrimEnd('/', '\\');
      m_filename = String.Format(CultureInfo.InvariantCulture, @"{0}\{2:yyyyMMdd-HHmmss}{1}", m_path, NepDatabase.c_recoveryExtension, DateTime.Now);
    }

    /// <summary>
    /// Looks only in the top level of the output folder. A Yes answer keeps the files. Otherwise
    /// every match is deleted, and the first IO or access failure goes to the caller and leaves
    /// later files in place.
    /// </summary>
    public void KeepExistingFiles(IWin32Window parent)
    {
      string pattern = String.Format(CultureInfo.InvariantCulture, @"*{0}", NepDatabase.c_recoveryExtension);
      string[] filenames = System.IO.Directory.GetFiles(m_path, pattern, SearchOption.TopDirectoryOnly);

      if (filenames.Length == 0)
      {
        return;
      }

      if (MessageBoxes.ShowQuestionYesNo(parent, "__g_nep_keep_existing_files__") == DialogResult.Yes)
      {
        return;
      }

      foreach (string filename in filenames)
      {
        try
        {
          File.Delete(filename);
        }
        catch (IOException)
        {
          throw;
        }
        catch (UnauthorizedAccessException)
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Returns null when CheckDatabaseConnectivity fails, so callers must test the result before
    /// calling GenerateDump.
    /// </summary>
    public static NepDump Create(string path, string password)
    {
      NepDump result = new NepDump(path, password);

      if (!result.CheckDatabaseConnectivity())
      {
        return null;
      }

      return result;
    }
  }
}
