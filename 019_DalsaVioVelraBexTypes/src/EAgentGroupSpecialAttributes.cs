/*
 * Bit flags; IsReadOnly | IsHidden is 5, the same bits as in EGpoSpecialAttributes.
 */
using System;

namespace DalsaVio.VelraBex.Types
{
    [Flags]
    public enum EAgentGroupSpecialAttributes
    {
        None = 0,
        IsReadOnly = 1,
        IsUndeletable = 1 << 1,
        IsHidden = 1 << 2,
    };
}
