/*
 * Hash kinds: None is 0, MD5 is 1, SHA1 is 2.
 */
namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public enum EHashType
    {
        None,
        MD5,
        SHA1,
    }
}
