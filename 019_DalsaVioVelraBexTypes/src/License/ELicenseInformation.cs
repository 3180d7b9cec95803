/*
 * Values run implicitly from 0 to 3, so InvalidFile (3) carries both the Valid (1) and Expired (2)
 * bits.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.License
{
    [SuppressMessage( "Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames" )]
    [Flags]
    public enum ELicenseInformation
    {
        None,
        Valid,
        Expired,
        InvalidFile
    }
}
