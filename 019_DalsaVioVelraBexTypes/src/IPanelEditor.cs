/*
 * Exposes a Type through the read-only RType property.
 */
using System;

namespace DalsaVio.VelraBex.Types
{
    public interface IPanelEditor
    {
        Type RType { get; }
    }
}
