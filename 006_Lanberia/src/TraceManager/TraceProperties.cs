/*
 * Persists the trace tool's settings in two ways. The main view model's checkbox choices are
 * serialized as XML into one of two files in the user's temp folder, and session status flags are
 * kept as 0/1 values under a per-user registry key. The static constructor resolves the file paths
 * and creates that key with every flag cleared, so the flag properties can read and write it
 * afterwards. Loading copies a deserialized SessionProperties into the view model, and saving
 * builds one from it. Load and save failures are logged and shown to the user as notifications.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Lanberia.Common;
using Lanberia.GUI;
using Lanberia.Localization;
using Microsoft.Win32;

namespace Lanberia.TraceManager
{
  internal static class TraceProperties
  {
    /// <summary>
    /// Selects which temp-folder file LoadProperties and SaveProperties use. Auto is meaningful
    /// only for loading.
    /// </summary>
    internal enum ConfigFileType
    {
      Auto,
      User,
      CurrentSession,
    }

    [Flags]
    private enum SessionProp
    {
      Running = 0,
      MustStartAtBoot = 1,
      DidStartAtBoot = 2,
      PanelOpen = 3
    };

    // Configuration files
    private const string UserPropertiesFileName = "LanberiaConf.econf";
    private const string CurrentSessionPropertiesFileName = "LanberiaCurrentSessionConf.econf";
    /// <summary>
    /// Both config files sit directly in the folder returned by Path.GetTempPath, so each Windows
    /// user has separate copies.
    /// </summary>
    private static readonly string TempPath;
    private static readonly string UserPropertiesFilePath;
    private static readonly string CurrentSessionPropertiesFilePath;

    // Registry
    private const string LanberiaPropRegistryKey = @"Software\Lanberia";
    private const string LanberiaPropRegistryRunningName = "Running";
    private const string LanberiaPropRegistryMustStartAtBootName = "MustStartAtBoot";
    private const string LanberiaPropRegistryDidStartAtBootName = "DidStartAtBoot";
    private const string LanberiaPropRegistryPanelOpenName = "PanelOpen";
    private const int DefaultRegistryValue = 0; // false

    // Static constructor
    static TraceProperties()
    {
      TempPath = Path.GetTempPath();
      UserPropertiesFilePath = Path.Combine(TempPath, UserPropertiesFileName);
      CurrentSessionPropertiesFilePath = Path.Combine(TempPath, CurrentSessionPropertiesFileName);
      EnsureLanberiaPropRegistryKeyExists();
    }

    // Ensures that lanberia registry property key is created at startup (first use)
    private static void EnsureLanberiaPropRegistryKeyExists()
    {
      using (var key = Registry.CurrentUser.OpenSubKey(LanberiaPropRegistryKey, true))
      {
        // Defaults are written only when the key is created. An existing key is left untouched, so
        // its flags carry over from earlier runs.
        if (key == null)
        {
          using (var newKey = Registry.CurrentUser.CreateSubKey(LanberiaPropRegistryKey))
          {
            newKey.SetValue(LanberiaPropRegistryRunningName, DefaultRegistryValue); // false
            newKey.SetValue(LanberiaPropRegistryMustStartAtBootName, DefaultRegistryValue); // false
            newKey.SetValue(LanberiaPropRegistryDidStartAtBootName, DefaultRegistryValue); // false
            newKey.SetValue(LanberiaPropRegistryPanelOpenName, DefaultRegistryValue); // false
          }
        }
      }
    }

    public static bool UserConfigFileExists
    {
      get
      {
        return File.Exists(UserPropertiesFilePath);
      }
    }

    public static bool CurrentConfigFileExists
    {
      get
      {
        return File.Exists(CurrentSessionPropertiesFilePath);
      }
    }

    /// <summary>
    /// Auto prefers the current-session file over the user file. If neither exists, nothing is
    /// loaded and no notification is shown. An explicit type whose file is missing makes
    /// StreamReader throw, which the path overload reports as a load failure.
    /// </summary>
    public static void LoadProperties(MainVM viewModel, ConfigFileType fileType = ConfigFileType.Auto)
    {
      switch (fileType)
      {
        case ConfigFileType.User:
          LoadProperties(viewModel, UserPropertiesFilePath);
          break;
        case ConfigFileType.CurrentSession:
          LoadProperties(viewModel, CurrentSessionPropertiesFilePath);
          break;
        case ConfigFileType.Auto:
          if (CurrentConfigFileExists)
          {
            LoadProperties(viewModel, CurrentSessionPropertiesFilePath);
          }
          else if (UserConfigFileExists)
          {
            LoadProperties(viewModel, UserPropertiesFilePath);
          }
          break;
      }
    }

    public static void LoadProperties(MainVM viewModel, String configFilePath)
    {
      try
      {
        var xs = new XmlSerializer(typeof(SessionProperties));
        using (var reader = new StreamReader(configFilePath))
        using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
          // Values are copied one by one. If a nested element is absent from the file, e.g. no
          // NetworkProp, the access throws after the earlier values were already applied to the
          // view model.
          var properties = (SessionProperties)xs.Deserialize(xmlReader);
          viewModel.CategoryDeviceChecked = properties.SesProp.TraceDevice;
          viewModel.CategoryNetworkChecked = properties.SesProp.TraceNetwork;
          viewModel.CategoryEncryptionChecked = properties.SesProp.TraceEncryption;
          viewModel.CategorySystemChecked = properties.SesProp.TraceSystem;
          viewModel.CategorySesLogsChecked = properties.SesProp.SesLogs;
          viewModel.MSinfo32Checked = properties.SystemProp.MSinfo32;
          viewModel.PsrChecked = properties.SystemProp.Psr;
          viewModel.IpConfigChecked = properties.NetworkProp.IpConfig;
          viewModel.RoutePrintChecked = properties.NetworkProp.RoutePrint;
          viewModel.NetshTraceChecked = properties.NetworkProp.NetshTrace;
          viewModel.CabFileChecked = properties.NetworkProp.CabFile;
          viewModel.StartType = properties.SessionStart;
          viewModel.RunAsAdmin = properties.RunAsAdmin;
        }
        Log.Instance.Add("Properties loaded.", Log.Level.Info);
      }
      catch (Exception e)
      {
        Log.Instance.Add("Error while loading properties.", e);
        // Nothing propagates from here; the view model keeps its previous values or partly updated
        // ones.
        viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxPropLoadFail")));
      }
    }

    /// <summary>
    /// Overwrites any existing file. It has no catch, so failures reach the caller; the
    /// ConfigFileType overload adds logging and the user notification.
    /// </summary>
    public static void SaveProperties(MainVM viewModel, String filePath)
    {
      var sesProperties = CreateSessionProperties(viewModel);
      // Serialize session properties to file
      var xs = new XmlSerializer(typeof(SessionProperties));
      using (var writer = new StreamWriter(filePath))
      {
        xs.Serialize(writer, sesProperties);
      }
      Log.Instance.Add("Properties saved.", Log.Level.Info);
    }

    public static void SaveProperties(MainVM viewModel, ConfigFileType fileType)
    {
      try
      {
        // Auto matches no case here, so saving with it writes nothing and logs nothing.
        switch (fileType)
        {
          case ConfigFileType.User:
            {
              SaveProperties(viewModel, UserPropertiesFilePath);
              break;
            }
          case ConfigFileType.CurrentSession:
            {
              SaveProperties(viewModel, CurrentSessionPropertiesFilePath);
              break;
            }
        }
      }
      catch (Exception e)
      {
        Log.Instance.Add(String.Format("Error while saving properties"), e);
        viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxPropSaveFail")));
      }
    }

    /// <summary>
    /// Without the current-session file, a later Auto load falls back to the user file.
    /// </summary>
    public static void DeleteCurrentPropertiesFile()
    {
      if (CurrentConfigFileExists)
      {
        File.Delete(CurrentSessionPropertiesFilePath);
      }
    }

    /// <summary>
    /// Builds a snapshot in the same grouping LoadProperties reads back. A field added to only one
    /// of the two mappings is not round-tripped through the file.
    /// </summary>
    public static SessionProperties CreateSessionProperties(MainVM viewModel)
    {
      return new SessionProperties
      {
        SesProp = new SesProperties
        {
          TraceNetwork = viewModel.CategoryNetworkChecked,
          TraceSystem = viewModel.CategorySystemChecked,
          TraceEncryption = viewModel.CategoryEncryptionChecked,
          TraceDevice = viewModel.CategoryDeviceChecked,
          SesLogs = viewModel.CategorySesLogsChecked,
        },
        SystemProp = new SystemProperties
        {
          MSinfo32 = viewModel.MSinfo32Checked,
          Psr = viewModel.PsrChecked,
        },
        NetworkProp = new NetworkProperties
        {
          IpConfig = viewModel.IpConfigChecked,
          RoutePrint = viewModel.RoutePrintChecked,
          NetshTrace = viewModel.NetshTraceChecked,
          CabFile = viewModel.CabFileChecked
        },
        SessionStart = viewModel.StartType,
        RunAsAdmin = viewModel.RunAsAdmin
      };
    }

    // Flag indicating if the capture system was started ath boot (last time the app was run, not current session)
    public static bool DidStartAtBoot
    {
      get
      {
        // Only a stored 1 reads as true; any other integer reads as false. The setter always
        // stores 1 or 0.
        return GetRegistryValue(TraceProperties.SessionProp.DidStartAtBoot) == 1;
      }
      set
      {
        SetRegistryValue(TraceProperties.SessionProp.DidStartAtBoot, value ? 1 : 0);
      }
    }

    // Flag indicating if the app must be startd at boot (current session)
    public static bool MustStartAtBoot
    {
      get
      {
        // Stored in the registry rather than in the config files, so it is shared by every run
        // under the same Windows user.
        return GetRegistryValue(TraceProperties.SessionProp.MustStartAtBoot) == 1;
      }
      set
      {
        SetRegistryValue(TraceProperties.SessionProp.MustStartAtBoot, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Kept in memory only, so these two flags start false in every process and are never written
    /// to the registry.
    /// </summary>
    public static Boolean IsPsrRunning { get; set; }

    public static Boolean IsNetshTraceRunning { get; set; }

    public static Boolean IsSessionRunning
    {
      get
      {
        // Unlike the two in-memory flags above, this value persists, so true set in one run still
        // reads true in the next until it is cleared.
        return GetRegistryValue(TraceProperties.SessionProp.Running) == 1;
      }
      set
      {
        SetRegistryValue(TraceProperties.SessionProp.Running, value ? 1 : 0);
      }
    }

    public static Boolean PanelOpen
    {
      get
      {
        // Persisted like the other registry flags, so it survives a restart of the application.
        return GetRegistryValue(TraceProperties.SessionProp.PanelOpen) == 1;
      }
      set
      {
        SetRegistryValue(TraceProperties.SessionProp.PanelOpen, value ? 1 : 0);
      }
    }

    private static void SetRegistryValue(SessionProp propName, Int32 value)
    {
      // The key is reopened writable on every call. A key deleted after startup is not recreated
      // here and leads to TraceManagerException. An Int32 argument is stored as a DWORD value.
      using (var key = Registry.CurrentUser.OpenSubKey(LanberiaPropRegistryKey, true))
      {
        if (key == null)
        {
          throw new TraceManagerException("The Lanberia registry key doesn't exist !");
        }

        switch (propName)
        {
          case SessionProp.Running:
            key.SetValue(LanberiaPropRegistryRunningName, value);
            break;
          case SessionProp.MustStartAtBoot:
            key.SetValue(LanberiaPropRegistryMustStartAtBootName, value);
            break;
          case SessionProp.DidStartAtBoot:
            key.SetValue(LanberiaPropRegistryDidStartAtBootName, value);
            break;
          case SessionProp.PanelOpen:
            key.SetValue(LanberiaPropRegistryPanelOpenName, value);
            break;
        }
      }
    }

    private static Int32 GetRegistryValue(SessionProp propName)
    {
      // Opened read-only because it is only queried. The value is cast directly to Int32, which
      // matches the DWORD written by SetRegistryValue.
      using (var key = Registry.CurrentUser.OpenSubKey(LanberiaPropRegistryKey, false))
      {
        if (key == null)
        {
          throw new TraceManagerException("The Lanberia registry key doesn't exist !");
        }

        switch (propName)
        {
          case SessionProp.Running:
            return (Int32)key.GetValue(LanberiaPropRegistryRunningName);
          case SessionProp.MustStartAtBoot:
            return (Int32)key.GetValue(LanberiaPropRegistryMustStartAtBootName);
          case SessionProp.DidStartAtBoot:
            return (Int32)key.GetValue(LanberiaPropRegistryDidStartAtBootName);
          case SessionProp.PanelOpen:
            return (Int32)key.GetValue(LanberiaPropRegistryPanelOpenName);
        }
        // Reached only for a SessionProp value outside the four handled cases.
        return 0;
      }
    }

    // Set all registry keys with default values
    public static void InitializeRegistryKeysWithDefaultValues()
    {
      // Resets to 0 only the values that already exist. A missing key returns without effect, and
      // a missing value is not created.
      using (var key = Registry.CurrentUser.OpenSubKey(LanberiaPropRegistryKey, true))
      {
        if (key == null)
        {
          return;
        }
        if (key.GetValue(LanberiaPropRegistryRunningName) != null)
          key.SetValue(LanberiaPropRegistryRunningName, DefaultRegistryValue);
        if (key.GetValue(LanberiaPropRegistryMustStartAtBootName) != null)
          key.SetValue(LanberiaPropRegistryMustStartAtBootName, DefaultRegistryValue);
        if (key.GetValue(LanberiaPropRegistryDidStartAtBootName) != null)
          key.SetValue(LanberiaPropRegistryDidStartAtBootName, DefaultRegistryValue);
        if (key.GetValue(LanberiaPropRegistryPanelOpenName) != null)
          key.SetValue(LanberiaPropRegistryPanelOpenName, DefaultRegistryValue);
      }
    }
  }
}
