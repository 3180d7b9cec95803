/*
 * Port check results; InvalidPortRange aliases InvalidRange, both value 0.
 */
namespace DalsaVio.VelraBex._Types
{
    public enum eValidPort
    {
        InvalidRange,
        InvalidPort1,
        InvalidPort2,
        Valid,
        UnknownService,
        InvalidPortRange = InvalidRange
    }
}
