/*
 * Members are listed out of numeric order; Denied is zero, so the default value is Denied.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EFileRight : int
    {
        ReadOnly        = 0x01,
        Denied          = 0x00,
        Allowed         = 0x04,
        CreatedDenied   = 0x03,
        ExecuteDenied   = 0x02
    }
}
