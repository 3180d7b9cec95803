/*
 * Later names are aliases for earlier ones, so New and Checkout both equal CheckedOut, 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types
{
    public enum EDBState
    {
        None,
        CheckedOut,
        Locked,
        NotFound,
        Checkin = None, Checkout = CheckedOut, ReadOnly = Locked, New = CheckedOut
    }
}
