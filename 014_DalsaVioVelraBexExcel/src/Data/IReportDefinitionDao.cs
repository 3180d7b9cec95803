/*
 * Contract for looking up report definitions, either one by its id or all of them.
 */
using System.Collections.Generic;

using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Data
{
    public interface IReportDefinitionDao
    {
        ReportDefinition SelectReportDefinition(string id);

        IEnumerable<ReportDefinition> SelectReportDefinitions();
    }
}
