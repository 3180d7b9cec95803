/*
 * Four guest modes numbered 0 to 3; Disabled, 0, is the default.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    public enum ENepGuestAccount
    {
        Disabled = 0,
        Challenge,
        Unlimited,
        Expiration,
    }
}
