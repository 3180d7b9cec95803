/*
 * On is 0 and Off is 1, so a default value reads as On.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EOn")]
    public enum EOnOff
    {
        On = 0,
        Off = 1,
    }
}
