/*
 * On is zero, so an unset state means On.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EOverflowState : int
    {
        On = 0,
        Off = 1
    }
}
