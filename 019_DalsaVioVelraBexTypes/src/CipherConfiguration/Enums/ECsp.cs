/*
 * Only None, 0, is listed, which is also the default value.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    public enum ECsp
    {
        None = 0,
    }
}
