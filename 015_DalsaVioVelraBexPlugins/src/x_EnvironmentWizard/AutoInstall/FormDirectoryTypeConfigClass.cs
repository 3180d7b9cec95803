/*
 * Serializable setting that picks the directory type for an automated install; it stays
 * ActiveDirectory when the XML file does not set it.
 */
using System;
using System.Xml.Serialization;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class FormDirectoryTypeConfigClass
  {
    #region Instances, Properties and Methods
    #region DirectoryType
    private EAutoInstallActiveDirectoryType _DirectoryType = EAutoInstallActiveDirectoryType.ActiveDirectory;
    public EAutoInstallActiveDirectoryType DirectoryType
    {
      get
      {
        return _DirectoryType;
      }
      set
      {
        _DirectoryType = value;
      }
    }
    #endregion DirectoryType
    #endregion Instances, Properties and Methods
  }
}
