/*
 * Protection setting from Disabled at zero up to Level3 at three.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EKernelProtection : int
    {
        Disabled = 0,
        Level1   = 1,
        Level2   = 2,
        Level3   = 3
    }
}
