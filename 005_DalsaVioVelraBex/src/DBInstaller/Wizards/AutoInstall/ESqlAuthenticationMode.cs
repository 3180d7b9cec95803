/*
 * Names three SQL authentication choices, with None as zero and the default value.
 */
namespace DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall
{
  public enum ESqlAuthenticationMode
  {
    None = 0,
    WindowsAuthentication = 1,
    SAAuthentication = 2
  }
}
