/*
 * Root object of the auto-install XML file. It groups one settings object per wizard step: apply,
 * database, directory type, environment and LDAP. A single XmlSerializer pass over this type
 * therefore reads or writes all of them, with each section mapped to a child element named after
 * its property.
 */
using System;
using System.Xml.Serialization;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class XmlConfigParserClass
  {
    #region Instances, Properties and Methods

    #region FormApplyConfConfig
    /// <summary>
    /// Each section has a public getter and setter, which XmlSerializer needs in order to assign
    /// the deserialized section object.
    /// </summary>
    private FormApplyConfConfigClass _FormApplyConfConfig;
    public FormApplyConfConfigClass FormApplyConfConfig
    {
      get
      {
        return _FormApplyConfConfig;
      }
      set
      {
        _FormApplyConfConfig = value;
      }
    }
    #endregion FormApplyConfConfig

    #region FormDatabaseConfig
    private FormDatabaseConfigClass _FormDatabaseConfig;
    public FormDatabaseConfigClass FormDatabaseConfig
    {
      get
      {
        return _FormDatabaseConfig;
      }
      set
      {
        _FormDatabaseConfig = value;
      }
    }
    #endregion FormDatabaseConfig

    #region FormDirectoryTypeConfig
    private FormDirectoryTypeConfigClass _FormDirectoryTypeConfig;
    public FormDirectoryTypeConfigClass FormDirectoryTypeConfig
    {
      get
      {
        return _FormDirectoryTypeConfig;
      }
      set
      {
        _FormDirectoryTypeConfig = value;
      }
    }
    #endregion FormDirectoryTypeConfig

    #region FormEnvironmentConfConfig
    private FormEnvironmentConfConfigClass _FormEnvironmentConfConfig;
    public FormEnvironmentConfConfigClass FormEnvironmentConfConfig
    {
      get
      {
        return _FormEnvironmentConfConfig;
      }
      set
      {
        _FormEnvironmentConfConfig = value;
      }
    }
    #endregion FormEnvironmentConfConfig

    #region FormLdapConfig
    private FormLdapConfigClass _FormLdapConfig;
    public FormLdapConfigClass FormLdapConfig
    {
      get
      {
        return _FormLdapConfig;
      }
      set
      {
        _FormLdapConfig = value;
      }
    }
    #endregion FormLdapConfig

    /// <summary>
    /// Every section is created here, so a fresh object already holds each section's defaults. A
    /// file that omits a whole section leaves this default object in place instead of null.
    /// </summary>
    public XmlConfigParserClass()
    {
      _FormApplyConfConfig = new FormApplyConfConfigClass();
      _FormDatabaseConfig = new FormDatabaseConfigClass();
      _FormDirectoryTypeConfig = new FormDirectoryTypeConfigClass();
      _FormEnvironmentConfConfig = new FormEnvironmentConfConfigClass();
      _FormLdapConfig = new FormLdapConfigClass();
    }
    #endregion Instances, Properties and Methods
  }
}
