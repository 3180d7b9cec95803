/*
 * Overflow level codes; Custom sits apart at 99, outside the zero-to-three run of the other
 * members.
 */
#region Using Directives

using System;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    [Flags]
    public enum ELevelOverflow : int
    {
        Normal = 0,
        High = 1,
        Critical = 2,
        Level3 = 3,
        Custom = 99
    }
}
