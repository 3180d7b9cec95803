/*
 * Three authentication kinds numbered 0 to 2; Gina is the default.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    public enum ECipherAuthType
    {
        Gina,
        VelraBex,
        Smartcard,
    }
}
