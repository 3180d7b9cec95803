/*
 * Lists port validation results, with InvalidRange as the zero default and Valid as 3.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
    public enum EValidPort
    {
        InvalidRange,
        InvalidPort1,
        InvalidPort2,
        Valid,
    }

}
