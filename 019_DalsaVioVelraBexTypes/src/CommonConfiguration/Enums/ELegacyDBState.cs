/*
 * None is 0 and the default, then Outted is 1 and Locked is 2.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    public enum ELegacyDBState
    {
        None,
        Outted,
        Locked
    }
}
