/*
 * Declares, inside the partial Report_Devices dashboard class, a private delegate type taking a
 * format title string, a chart Title and a DataSet.
 */
using System.Data;
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using DalsaVio.AWDB;
using Services = DalsaVio.VelraBex.Core.Services;
using Types = DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Reporting
{
    public partial class Report_Devices : DashBoardBody, IChartManager
    {
        private delegate void UpdateDataFormatTitleDelegate(string formatTitle, Title title, DataSet ds);
    }
}
