/*
 * An object identified by a Guid that can be read and written.
 */
using System;

namespace DalsaVio.VelraBex.Types
{
    public interface IGuidIdentifiable
    {
        Guid Guid { get; set; }
    }
}
