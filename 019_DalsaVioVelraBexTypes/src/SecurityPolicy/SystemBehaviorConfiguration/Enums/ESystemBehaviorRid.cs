/*
 * Row identifiers for system behavior settings; unassigned members take the previous value plus
 * one.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage( "Microsoft.Design" , "CA1027:MarkEnumsWithFlags" )]
    public enum ESystemBehaviorRid : int
    {
        AllowInstallSoft = 0,
        PrivilegesProtect,
        RebootProtect,
        /// <summary>
        /// The explicit 4 skips 3, so Overflow becomes 5 and Loki 6.
        /// </summary>
        KeyLogger        = 4,
        Overflow,
        Loki
    }
}
