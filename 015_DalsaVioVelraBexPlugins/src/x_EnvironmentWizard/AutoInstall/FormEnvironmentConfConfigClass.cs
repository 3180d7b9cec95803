/*
 * Serializable settings for the environment step of an automated install: environment and server
 * names, license file, server address type and location, and the console certificate file and
 * password. Each property only wraps a field with an initializer. Those initializers are the
 * values used when the XML file leaves an element out.
 */
using System;
using System.Xml.Serialization;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class FormEnvironmentConfConfigClass
  {
    #region Instances, Properties and Methods

    #region EnvironmentName
    private string _EnvironmentName = "Environment";
    public string EnvironmentName
    {
      get
      {
        return _EnvironmentName;
      }
      set
      {
        _EnvironmentName = value;
      }
    }
    #endregion EnvironmentName
    
    #region LicenceFilePath
    /// <summary>
    /// Built from the current user's desktop folder each time an instance is created, so the
    /// default path follows whoever runs the install.
    /// </summary>
    private string _LicenceFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\Licence - Vendor.lic";
    public string LicenceFilePath
    {
      get
      {
        return _LicenceFilePath;
      }
      set
      {
        _LicenceFilePath = value;
      }
    }
    #endregion LicenceFilePath

    #region ServerName
    private string _ServerName = "Server 1";
    public string ServerName
    {
      get
      {
        return _ServerName;
      }
      set
      {
        _ServerName = value;
      }
    }
    #endregion ServerName
    

    #region ServerType
    /// <summary>
    /// Starts as SpecificIP, while the matching ServerLocation starts as an empty string.
    /// </summary>
    private EServerType _ServerType = EServerType.SpecificIP;
    public EServerType ServerType
    {
      get
      {
        return _ServerType;
      }
      set
      {
        _ServerType = value;
      }
    }
    #endregion ServerType
    
     
    #region ServerLocation
    private string _ServerLocation = string.Empty;
    public string ServerLocation
    {
      get
      {
        return _ServerLocation;
      }
      set
      {
        _ServerLocation = value;
      }
    }
    #endregion ServerLocation
   

    #region ConsoleCertificateFile
    private string _ConsoleCertificateFile = string.Empty;
    public string ConsoleCertificateFile
    {
      get
      {
        return _ConsoleCertificateFile;
      }
      set
      {
        _ConsoleCertificateFile = value;
      }
    }
    #endregion ConsoleCertificateFile
    
    
    #region ConsoleCertificatePassword
    /// <summary>
    /// Defaults to a fixed non-empty literal, unlike the certificate file path, which starts empty.
    /// </summary>
    private string _ConsoleCertificatePassword = "<DEFAULT_PASSWORD>";
    public string ConsoleCertificatePassword
    {
      get
      {
        return _ConsoleCertificatePassword;
      }
      set
      {
        _ConsoleCertificatePassword = value;
      }
    }
    #endregion ConsoleCertificatePassword
    
    #endregion Instances, Properties and Methods
  }
}
