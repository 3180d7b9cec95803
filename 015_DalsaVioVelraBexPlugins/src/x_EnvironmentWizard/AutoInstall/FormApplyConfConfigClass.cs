/*
 * Serializable settings for the apply-configuration step of an automated install, which
 * XmlSerializer reads and writes through the public properties.
 */
using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  // AutoInstall
  [Serializable]
  public class FormApplyConfConfigClass
  {
    #region Instances, Properties and Methods

    #region MigratePolicies
    private bool _MigratePolicies;
    public bool MigratePolicies
    {
      get
      {
        return _MigratePolicies;
      }
      set
      {
        _MigratePolicies = value;
      }
    }
    #endregion MigratePolicies
    
    #region LaunchConsole
    /// <summary>
    /// Defaults to true, so an XML file that omits this element keeps it enabled, while
    /// MigratePolicies defaults to false.
    /// </summary>
    private bool _LaunchConsole = true;
    public bool LaunchConsole
    {
      get
      {
        return _LaunchConsole;
      }
      set
      {
        _LaunchConsole = value;
      }
    }
    #endregion LaunchConsole
    #endregion Instances, Properties and Methods
  }
}
