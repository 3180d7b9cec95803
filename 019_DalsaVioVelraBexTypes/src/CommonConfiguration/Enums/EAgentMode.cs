/*
 * Normal is 0 and the default, then Warning is 1 and Standby is 2.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    public enum EAgentMode
    {
        Normal = 0,
        Warning,
        Standby
    }
}
