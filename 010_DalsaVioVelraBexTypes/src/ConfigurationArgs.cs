/*
 * Defines the argument objects passed to configuration writers. The base holds the first rule id,
 * and there is one empty subclass per configuration kind. A system variant adds the
 * install-software setting and a list of blocked rules.
 */
using System.Collections;

using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex._Types
{
  public class ConfigurationArgs
  {
    public readonly uint firstRID;

    public ConfigurationArgs(uint firstrid)
    {
      this.firstRID = firstrid;
    }
  }

  public class ApConfigurationArgs : ConfigurationArgs
  {
    public ApConfigurationArgs(uint firstrid) : base(firstrid) { }
  }

  public class NetworkConfigurationArgs : ConfigurationArgs
  {
    public NetworkConfigurationArgs(uint firstrid) : base(firstrid) { }
  }

  public class DeviceConfigurationArgs : ConfigurationArgs
  {
    public DeviceConfigurationArgs(uint firstrid) : base(firstrid) { }
  }

  public class SystemConfigurationArgs : ConfigurationArgs
  {
    public readonly eInstallsoft AllowInstallSoft;
    public readonly ArrayList BlockedRules;

    public SystemConfigurationArgs(eInstallsoft installsoft, uint firstrid, ArrayList blockedrules) : base(firstrid)
    {
      this.AllowInstallSoft = installsoft;
      // The list reference is stored as given, so later changes made by the caller show through
      // here.
      this.BlockedRules = blockedrules;
    }
  }
}
