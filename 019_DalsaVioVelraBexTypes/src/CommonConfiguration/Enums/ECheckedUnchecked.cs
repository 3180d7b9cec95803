/*
 * Unchecked is 0, so a default value reads as Unchecked.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    public enum ECheckedUnchecked
    {
        Unchecked = 0,
        Checked,
    }
}
