/*
 * Save is 0 and the default; Default is 1.
 */
namespace DalsaVio.VelraBex.Types
{
    public enum ELayout
    {
        Save,
        Default
    }
}
