/*
 * Install-software setting; Allowed is zero, so an unset value means Allowed.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EInstallSoft : int
    {
        Allowed  = 0,
        Denied   = 1,
        Critical = 2
    }
}
