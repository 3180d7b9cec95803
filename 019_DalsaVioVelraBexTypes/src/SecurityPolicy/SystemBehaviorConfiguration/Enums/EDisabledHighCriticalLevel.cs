/*
 * Level setting where zero disables it, then High is one and Critical is two.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EDisabledHighCriticalLevel : int
    {
        Disabled = 0,
        High = 1,
        Critical = 2
    }
}
