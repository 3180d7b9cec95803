/*
 * An object that exposes a read-only long Index.
 */
using System;

namespace DalsaVio.VelraBex.Types
{
    public interface IIndexIdentifiable
    {
        long Index { get; }
    }
}
