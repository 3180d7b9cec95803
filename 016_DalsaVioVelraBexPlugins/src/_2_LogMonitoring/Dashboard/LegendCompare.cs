/*
 * Treats legend items as equal when their names match ordinally, hashing by name, with 0 for a
 * null name.
 */
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    class LegendCompare : IEqualityComparer<LegendItem>
    {
        public bool Equals(LegendItem x, LegendItem y)
        {
            if (string.CompareOrdinal(x.Name, y.Name) == 0)
                return true;
            return false;
        }

        public int GetHashCode(LegendItem codeh)
        {
            return codeh.Name != null ? codeh.Name.GetHashCode() : 0;
        }

    }
}
