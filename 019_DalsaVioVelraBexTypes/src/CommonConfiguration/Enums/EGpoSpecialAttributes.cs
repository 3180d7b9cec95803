/*
 * Bit flags combined with |: IsReadOnly | IsHidden is 5, and the named members use bits 0 to 8 and
 * bit 28.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ESpecial")]
    [Flags]
    public enum EGpoSpecialAttributes
    {
        None = 0,
        IsReadOnly = 1,
        IsUndeletable = 1 << 1,
        IsHidden = 1 << 2,
        IsLinkableOnceOnOU = 1 << 3,
        IsTypeLinkableOnceOnOU = 1 << 4,
        IsConditionReadOnly = 1 << 5,
        NeedsConversion = 1 << 28,
        // link attributes (SKGpoLink.SpecialAttributes) and the names the console plug-ins use
        Enabled = 1 << 6, OverrideCascading = 1 << 7, BlockInheritance = 1 << 8, BlockOu = BlockInheritance,
        /// <summary>
        /// These names reuse existing bits, so Secured and Special both equal IsUndeletable, 2,
        /// UniqueGpo equals IsLinkableOnceOnOU, 8, and NoAttribute is 0.
        /// </summary>
        NoAttribute = None, Secured = IsUndeletable, Special = IsUndeletable, UniqueGpo = IsLinkableOnceOnOU, UniqueType = IsTypeLinkableOnceOnOU
    }
}
