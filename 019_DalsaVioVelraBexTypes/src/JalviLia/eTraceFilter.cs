/*
 * Trace filter bits; sendconf is 3, which is control and network together.
 */
using System;

namespace JalviLia
{
    [Flags]
    internal enum eTraceFilter
    {
        internal_debug = 0,
        control = 1 << 0,
        network = 1 << 1,
        sendconf = 3,
    }
}
