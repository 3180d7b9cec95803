/*
 * Holds one SKGpo value, which is set in the constructor and read-only afterwards.
 */
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager;

internal sealed class GPODragData
{
    public SKGpo Gpo { get; private set; }

    public GPODragData(SKGpo gpo)
    {
        Gpo = gpo;
    }
}
