using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    /// <summary>
    /// Starts at 1, System, then Full is 2, so a default value of 0 names no member.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum ENepMode
    {
        System = 1,
        Full,
    }
}
