/*
 * Carries a report query's DataSet to FormatReport, which reads only its first table.
 */
using System.Data;

namespace DalsaVio.VelraBex.Excel.Entities
{
    public sealed class ReportData
    {
        private DataSet _data;

        public DataSet Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
