/*
 * Serializable settings for the database step of an automated install. For each of two SQL
 * instances, log and key, it stores an address type, an instance name and a password.
 */
using System;
using System.Xml.Serialization;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class FormDatabaseConfigClass
  {
    #region Instances, Properties and Methods

    #region Log

    /// <summary>
    /// Both instance types start as CustomIP and both names as empty strings. When an XML file
    /// omits an element, these values stay, because XmlSerializer sets only the properties it
    /// finds.
    /// </summary>
    private EIPType _DBKeyInstanceType = EIPType.CustomIP;
    private EIPType _DBLogInstanceType = EIPType.CustomIP;
    private string _DBKeyInstance = string.Empty;
    private string _DBLogInstance = string.Empty;
    /// <summary>
    /// The passwords default to a fixed non-empty literal rather than to empty, so a missing
    /// element still yields that literal.
    /// </summary>
    private string _DBKeyPassword = "<DEFAULT_PASSWORD>";
    private string _DBLogPassword = "<DEFAULT_PASSWORD>";

    #region DBLogInstanceType
    public EIPType DBLogInstanceType
    {
      get
      {
        return _DBLogInstanceType;
      }
      set
      {
        _DBLogInstanceType = value;
      }
    }
    #endregion DBLogInstanceType
    public EIPType DBKeyInstanceType
    {
      get { return _DBKeyInstanceType; }
      set { _DBKeyInstanceType = value; }
    }

    #region DBKeyInstance
    public string DBKeyInstance
    {
      get
      {
        return _DBKeyInstance;
      }
      set
      {
        _DBKeyInstance = value;
      }
    }
    #endregion DBKeyInstance

    #region DBLogInstance
    public string DBLogInstance
    {
      get
      {
        return _DBLogInstance;
      }
      set
      {
        _DBLogInstance = value;
      }
    }
    #endregion DBLogInstance



    #region DBKeyPassword
    public string DBKeyPassword
    {
      get
      {
        return _DBKeyPassword;
      }
      set
      {
        _DBKeyPassword = value;
      }
    }
    #endregion DBKeyPassword

    #region DBLogPassword
    public string DBLogPassword
    {
      get
      {
        return _DBLogPassword;
      }
      set
      {
        _DBLogPassword = value;
      }
    }
    #endregion DBLogPassword

    #endregion Log
    #endregion Instances, Properties and Methods
  }
}
