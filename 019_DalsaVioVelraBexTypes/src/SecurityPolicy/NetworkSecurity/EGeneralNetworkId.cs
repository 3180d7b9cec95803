/*
 * Identifiers for general network settings, numbered by position from ThorState 0 to SilentScan
 * 10, so order sets each value.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
    public enum EGeneralNetworkId
    {
        ThorState,
        IdsLevel,
        Stateful,
        IcmpStateful,
        EthernetSanity,
        Ipv4Sanity,
        TcpSanity,
        UdpSanity,
        IcmpSanity,
        FragmentedHeader,
        SilentScan
    }
}
