using System;

namespace DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall
{
  // AutoInstall
  /// <summary>
  /// Answers of an unattended database installation, one section per wizard page; read with
  /// XmlSerializer, so each section starts with its defaults.
  /// </summary>
  [Serializable]
  public class XmlConfigParserClass
  {
    /// <summary>
    /// XmlSerializer keeps these initial values for elements absent from the file, so no section is
    /// ever null.
    /// </summary>
    public DbWizard02ConfigClass DbWizard02Config { get; set; } = new DbWizard02ConfigClass();
    public DbWizard03ConfigClass DbWizard03Config { get; set; } = new DbWizard03ConfigClass();
    public DbWizard04ConfigClass DbWizard04Config { get; set; } = new DbWizard04ConfigClass();
    public DbWizardKeyConfigClass DbWizardKeyConfig { get; set; } = new DbWizardKeyConfigClass();
  }

  [Serializable]
  public class DbWizard02ConfigClass
  {
    /// <summary>
    /// When absent this is value 0 of ESqlAuthenticationMode, and the strings below stay empty.
    /// </summary>
    public ESqlAuthenticationMode SQLAuthenticationMode { get; set; }
    public string SALogOn { get; set; } = string.Empty;
    public string SAPassword { get; set; } = string.Empty;
    public string DBPath { get; set; } = string.Empty;
  }

  [Serializable]
  public class DbWizard03ConfigClass
  {
    public string MainLogOn { get; set; } = string.Empty;
    public string MainPassword { get; set; } = string.Empty;
  }

  [Serializable]
  public class DbWizard04ConfigClass
  {
    public string AlertDBPassword { get; set; } = string.Empty;
  }

  [Serializable]
  public class DbWizardKeyConfigClass
  {
    /// <summary>
    /// Both flags are false when absent, so the key database is installed only if the file says so.
    /// </summary>
    public bool InstallDBKey { get; set; }
    public bool UseSamePasswordAsAlerts { get; set; }
    public string DBKeyPassword { get; set; } = string.Empty;
  }
}
