/*
 * Two values: Cbc is 0 and the default, and CbcAdv is 1.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    public enum ENepType
    {
        Cbc,

        CbcAdv
    }
}
