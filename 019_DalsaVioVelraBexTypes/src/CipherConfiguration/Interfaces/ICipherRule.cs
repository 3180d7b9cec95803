/*
 * A rule with a string Value, a Description and an enabled or disabled State, which also
 * implements IXmlGenerable.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces
{
    public interface ICipherRule : IXmlGenerable
    {
        string Value { get; set; }
        string Description { get; set; }
        eEnabledDisabledSetting State { get; set; }
    }
}
