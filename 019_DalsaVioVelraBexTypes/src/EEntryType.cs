/*
 * Undefined is 0 and the default; IP is 1, and NetBios is 2.
 */
namespace DalsaVio.VelraBex.Types
{
    public enum EEntryType
    {
        Undefined = 0,
        IP,
        NetBios
    }
}
