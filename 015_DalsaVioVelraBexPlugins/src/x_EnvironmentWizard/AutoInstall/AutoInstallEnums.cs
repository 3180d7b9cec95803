namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // Values of the unattended install file (read by XmlSerializer under these names).

  /// <summary>
  /// Same order as the scope combo of the LDAP page: the value is used as its index.
  /// </summary>
  public enum EActiveDirectoryPerimeter
  {
    CurrentDomain,
    CurrentForest,
    OtherDomain,
    OtherForest
  }

  public enum EActiveDirectoryAuthentication
  {
    WindowsSession,
    SpecificAccount,
    Anonymous
  }

  public enum EAutoInstallActiveDirectoryType
  {
    ActiveDirectory,
    InternalDirectory
  }

  public enum EIPType
  {
    DefaultIP,
    CustomIP
  }

  public enum EServerType
  {
    Default,
    SpecificIP,
    SpecificHostname,
    ActiveDirectoryName
  }
}
