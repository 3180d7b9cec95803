/*
 * Contract for running a report definition's query with the given parameter values.
 */
using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Data
{
    public interface IReportDataDao
    {
        ReportData SelectData(ReportDefinition definition, ReportParameters parameters);
    }
}
