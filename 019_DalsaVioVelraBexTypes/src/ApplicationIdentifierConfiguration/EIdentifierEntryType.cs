/*
 * Entry kinds: None is 0, PathCert is 1, Hash is 2.
 */
namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public enum EIdentifierEntryType
    {
        None,
        PathCert,
        Hash,
    }
}
