/*
 * Hide is 0 and the default; ReadOnly is 1, and Normal is 2.
 */
namespace DalsaVio.VelraBex.Types
{
    public enum EAccessState
    {
        Hide,
        ReadOnly,
        Normal
    }
}
