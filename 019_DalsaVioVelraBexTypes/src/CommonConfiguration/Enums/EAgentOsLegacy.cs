/*
 * Older numbering of the same systems: WIN2K is 0, and WIN81 through WIN2012R2x64 take 0xB0 to
 * 0xD0, values that EAgentOs gives to other systems.
 */
using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    [Flags]
    public enum EAgentOsLegacy
    {
        WIN2K = 0x0000,
        WINXP = 0x0010,
        WIN2k3 = 0x0020,
        VISTA = 0x0040,
        SEVEN = 0x0080,
        SEVENx64 = 0x0090,
        WIN2k8x64 = 0x00A0,
        WIN81 = 0x00B0,
        WIN81x64 = 0x00C0,
        WIN2012R2x64 = 0x00D0,
    }
}
