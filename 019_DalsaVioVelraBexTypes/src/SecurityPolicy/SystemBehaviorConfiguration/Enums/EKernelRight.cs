/*
 * Two-way kernel verdict where Trusted is zero and so is the default.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EKernelRight : int
    {
        Trusted = 0,
        Blocked = 1
    }
}
