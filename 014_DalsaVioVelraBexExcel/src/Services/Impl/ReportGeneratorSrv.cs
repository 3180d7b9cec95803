/*
 * Serves report lookup and data retrieval by delegating to the two injected DAOs. It also turns
 * the first table of a result into semicolon-separated CSV encoded as ISO-8859-1 bytes. Both DAO
 * setters must be called before the matching methods. FormatReport writes a header line of column
 * names, then one line per row, with each field passed through FormatCSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;


using DalsaVio.VelraBex.Excel.Data;
using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Services.Impl
{
    public sealed class ReportGeneratorSrv : IReportGeneratorSrv
    {
        private IReportDataDao _reportDataDao;
        private IReportDefinitionDao _reportDefinitionDao;

        public IReportDataDao ReportDataDao
        {
            set { _reportDataDao = value; }
        }

        public IReportDefinitionDao ReportDefinitionDao
        {
            set { _reportDefinitionDao = value; }
        }

        public ReportDefinition SelectReportDefinition(string id)
        {
            return _reportDefinitionDao.SelectReportDefinition(id);
        }

        public IEnumerable<ReportDefinition> SelectReportDefinitions()
        {
            return _reportDefinitionDao.SelectReportDefinitions();
        }

        public ReportData SelectData(ReportDefinition definition, ReportParameters parameters)
        {
            return _reportDataDao.SelectData(definition, parameters);
        }

        public byte[] FormatReport(ReportDefinition definition, ReportData data)
        {
            // Missing data or a DataSet with no tables yields null rather than an empty file; a
            // table with no rows still yields a header line.
            if (data == null || data.Data == null || data.Data.Tables.Count == 0)
                return null;

            // Any further result sets are ignored.
            DataTable table = data.Data.Tables[0];

            StringBuilder csv = new StringBuilder(512 * table.Rows.Count); // 512 avg chars for each new csv line

            // header
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (i > 0)
                        csv.Append(';');

                    DataColumn column = table.Columns[i];
                    csv.Append(FormatCSV(column.ColumnName));
                }

                csv.AppendLine();
            }

            for (int i = 0; i < table.Rows.Count; i++)
            {

                DataRow row = table.Rows[i];

                for (int j = 0; j < table.Columns.Count; j++)
                {
                    if (j > 0)
                        csv.Append(';');

                    object obj = row[j];
                    // Database NULLs arrive as DBNull, whose ToString is empty, so they print as
                    // empty fields; the null check only covers a literal null.
                    string s = (obj == null) ? "" : obj.ToString();

                    csv.Append(FormatCSV(s));
                }

                csv.AppendLine();

            }

            string csv_document = csv.ToString();

            // Latin-1 uses one byte per character; characters outside it are replaced by the
            // encoder's fallback character.
            return Encoding.GetEncoding("iso-8859-1").GetBytes(csv_document);

        }

        /// <summary>
        /// Values containing ';', quotes or line breaks are wrapped in quotes, with embedded quotes
        /// doubled; any other value is written unchanged.
        /// </summary>
        private static string FormatCSV(string value)
        {
            // For example, 5;6 becomes "5;6", and a"b becomes "a""b".
            if (value.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0)
                return value;
            else
                return '\"' + value.Replace("\"", "\"\"") + '\"';
        }


    }
}
