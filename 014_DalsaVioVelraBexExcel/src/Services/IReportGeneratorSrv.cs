/*
 * Service facade used in sequence: find a definition, fetch its data with parameters, then format
 * that data into bytes.
 */
using System.Collections.Generic;

using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Services
{
    public interface IReportGeneratorSrv
    {
        ReportDefinition SelectReportDefinition(string id);

        IEnumerable<ReportDefinition> SelectReportDefinitions();

        ReportData SelectData(ReportDefinition definition, ReportParameters parameters);

        byte[] FormatReport(ReportDefinition definition, ReportData data);
    }
}
