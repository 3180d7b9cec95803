/*
 * Serializable directory-connection settings for an automated install: the search perimeter, the
 * server address, the authentication mode, and the login and password used with it. Every field
 * has an initializer that serves as its default when the XML omits the element.
 */
using System;
using System.Xml.Serialization;
using DalsaVio.VelraBex.Directory;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class FormLdapConfigClass
  {
    #region Instances, Properties and Methods

    #region DirectoryPerimeter
    /// <summary>
    /// Defaults to CurrentForest, paired with an empty DirectoryAddress.
    /// </summary>
    private EActiveDirectoryPerimeter _DirectoryPerimeter = EActiveDirectoryPerimeter.CurrentForest;
    public EActiveDirectoryPerimeter DirectoryPerimeter
    {
      get
      {
        return _DirectoryPerimeter;
      }
      set
      {
        _DirectoryPerimeter = value;
      }
    }
    #endregion DirectoryPerimeter
    
    #region DirectoryAddress
    private string _DirectoryAddress = string.Empty;
    public string DirectoryAddress
    {
      get
      {
        return _DirectoryAddress;
      }
      set
      {
        _DirectoryAddress = value;
      }
    }
    #endregion DirectoryAddress
    
    #region DirectoryAuthentication
    /// <summary>
    /// Defaults to WindowsSession, with DirectoryLogin and DirectoryPassword both empty. Unlike the
    /// password settings in the other auto-install classes, this password starts empty.
    /// </summary>
    private EActiveDirectoryAuthentication _DirectoryAuthentication = EActiveDirectoryAuthentication.WindowsSession;
    public EActiveDirectoryAuthentication DirectoryAuthentication
    {
      get
      {
        return _DirectoryAuthentication;
      }
      set
      {
        _DirectoryAuthentication = value;
      }
    }
    #endregion DirectoryAuthentication
    
    #region DirectoryLogin
    private string _DirectoryLogin = string.Empty;
    public string DirectoryLogin
    {
      get
      {
        return _DirectoryLogin;
      }
      set
      {
        _DirectoryLogin = value;
      }
    }
    #endregion DirectoryLogin
    
    #region DirectoryPassword
    private string _DirectoryPassword = string.Empty;
    public string DirectoryPassword
    {
      get
      {
        return _DirectoryPassword;
      }
      set
      {
        _DirectoryPassword = value;
      }
    }
    #endregion DirectoryPassword
    
    #endregion Instances, Properties and Methods
  }
}
