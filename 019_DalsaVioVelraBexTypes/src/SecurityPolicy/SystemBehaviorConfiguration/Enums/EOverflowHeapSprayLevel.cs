/*
 * Implicit values run Disabled 0, Low 1, High 2, so Disabled is the default.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EOverflowHeapSprayLevel
    {
        Disabled,
        Low,
        High
    }
}
