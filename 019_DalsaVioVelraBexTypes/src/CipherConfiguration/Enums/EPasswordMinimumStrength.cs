using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    /// <summary>
    /// Ordered from Low 1 to High 3, so larger numbers are stronger.
    /// </summary>
    public enum EPasswordMinimumStrength
    {
        Low = 1,
        Standard = 2,
        High = 3,
    }
}
