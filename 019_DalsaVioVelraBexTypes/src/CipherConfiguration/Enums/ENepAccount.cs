/*
 * Two values: Disabled is 0 and the default, and Expiration is 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    public enum ENepAccount
    {
        Disabled = 0,
        Expiration
    }
}
