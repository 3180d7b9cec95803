/*
 * Each system has its own value. WIN81 is 0, so a default value reads as WIN81. The same names
 * carry other numbers in EAgentOsLegacy, where WIN81 is 0xB0.
 */
using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    [Flags]
    public enum EAgentOs
    {
        WIN81 = 0x0000,
        WINXP = 0x0010,
        WIN81x64 = 0x0020,
        WIN2012R2x64 = 0x0030,
        VISTA = 0x0040,
        WIN2003 = 0x0050,
        SEVEN = 0x0080,
        SEVENx64 = 0x0090,
        WIN2k8x64 = 0x00A0,
        WIN10 = 0x00B0,
        WIN10x64 = 0x00C0,
        WIN2016 = 0x00D0,
    }
}
