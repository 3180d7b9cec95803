/*
 * Policy level from Low at zero, which is the default, up to Critical at two.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EGeneralPolicyLevel : int
    {
        Low = 0,
        High = 1,
        Critical = 2
    }
}
