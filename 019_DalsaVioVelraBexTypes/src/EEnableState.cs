/*
 * Enabled is 0 and the default; Disabled is 1.
 */
namespace DalsaVio.VelraBex.Types
{
    public enum EEnableState
    {
        Enabled,
        Disabled,
    }
}
