/*
 * Denied (0) and Read (1) share their values with the first two EDeviceAccess members.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{   
    public enum EDeniedAuthorized
    {
        Denied,
        Read,
    }
}
