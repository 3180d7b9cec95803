/*
 * Identifiers for general Wi-Fi settings, numbered by position from AllowWifi 0 to Unknown 10.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
    public enum EGeneralWifiId
    {
        AllowWifi,
        AllowAdHoc,
        Open,
        Shared,
        AutoSwitch,
        Wpa,
        WpaPsk,
        WpaNone,
        Wpa2,
        Wpa2Psk,
        Unknown
    }
}
