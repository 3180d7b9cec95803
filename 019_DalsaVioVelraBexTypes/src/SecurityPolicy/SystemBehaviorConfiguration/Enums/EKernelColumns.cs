/*
 * Kernel driver list columns; each ECOL_ name aliases the member with the same number, so both
 * spellings compare equal and parse to one value.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
	[Flags]
	[SuppressMessage( "Microsoft.Design" , "CA1008:EnumsShouldHaveZeroValue" )]
    public enum EKernelColumns : int
	{
      All = 0,
      DriverName = 1,
      DriverHash = 2,
      Description = 3,
        ECOL_NONE = All, ECOL_DRIVERNAME = DriverName, ECOL_DRIVERHASHCODE = DriverHash, ECOL_DESCRIPTION = Description
	}
}
