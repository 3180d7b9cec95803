/*
 * Builds the SQL text for exporting alert logs and saves a queried DataSet to a file. A caller
 * takes the column list for an alert type from GetQueryColumns and formats it into one of the two
 * query templates as {0}, with {1} naming the log table and {2} and {3} bounding ltimestamp.
 * ExportAlerts then writes the result as tab-separated, comma-separated or XML text, chosen by the
 * file extension.
 */
using System;
using System.Data;
using System.IO;

using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    struct ExportQueryBuilder
    {
        const string _exportMedid = ", [VendorID] , [ProductID] , [SerialID] , [VendorName] , [ProductName]";
        const string _exportDevice = ", [source] , [Dest1] , [Dest2] , [Size] , [Type] , [ClassID] , [UserName] , [rid]";
        const string _exportNet = ", [metadata] , [ipdst] , [code] , [proto1] , [proto2] , [UserName] , [rid]";
        const string _exportSys = ", [source] , [dest] , [option] , [UserName] , [rid]";
        const string _exportSft = ", [type] , [modname] , [log] , [UserName]";

        /// <summary>
        /// UTCdate turns ltimestamp, counted in seconds from 1970-01-01, into a datetime. {0} is
        /// pasted straight after [status], so each column constant begins with a comma, and an
        /// empty string leaves only the shared columns.
        /// </summary>
        public const string _exportQuery = "SELECT DATEADD(second, [ltimestamp], CONVERT (Datetime, '1970-01-01', 20)) as [UTCdate], [hostname] , [ip] , [LDAP] , [HostId] , [action] , [status] {0} FROM {1} AS logs " +
                                           "LEFT JOIN  db_identification ON logs.[index] = db_identification.[index] " +
                                           "WHERE ltimestamp BETWEEN {2} AND {3} {4} {5}";

        /// <summary>
        /// Same as _exportQuery, plus a left join on db_MediaID by MD5, so log rows with no
        /// matching media row still appear.
        /// </summary>
        public const string _exportQueryDevice = "SELECT DATEADD(second, [ltimestamp], CONVERT (Datetime, '1970-01-01', 20)) as [UTCdate], [hostname] , [ip] , [LDAP] , [HostId] , [action] , [status] {0} FROM {1} AS logs " +
                                               "LEFT JOIN  db_identification ON logs.[index] = db_identification.[index] " +
                                               "LEFT JOIN  dbo.db_MediaID ON db_MediaID.[MD5] = logs.[MD5] WHERE ltimestamp BETWEEN {2} AND {3} {4} {5}";

        /// <summary>
        /// Device alerts get the device columns followed by the media ID columns, which fits the
        /// joined device template. Any other type returns an empty string.
        /// </summary>
        public static string GetQueryColumns(eAlertType logtype)
        {
            switch (logtype)
            {
                case eAlertType.Device:
                    return _exportDevice + _exportMedid;
                case eAlertType.Network:
                    return _exportNet;
                case eAlertType.Software:
                    return _exportSft;
                case eAlertType.System:
                    return _exportSys;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the first table is written, and an empty DataSet creates no file. Every cell is
        /// followed by the separator, so each line ends with one, and lines end with a bare "\n".
        /// </summary>
        static void _ExportAlerts(DataSet logs, string filename, string separator)
        {
            if (logs.Tables.Count > 0)
            {
                DataTable table = logs.Tables[0];
                // CreateText replaces any existing file of the same name.
                using (StreamWriter file = File.CreateText(filename))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        foreach (DataColumn c in row.Table.Columns)
                        {
                            file.Write(row[c]);
                            file.Write(separator);
                        }
                        file.Write("\n");
                    }
                }
            }
        }

        public static bool ExportAlerts(DataSet logs, string filename)
        {
            if (logs != null && (filename.Length > 0))
            {
                // Lower-casing lets ".CSV" and ".Txt" match the cases below.
                string extension = Path.GetExtension(filename).ToLowerInvariant();

                try
                {
                    switch (extension)
                    {
                        case ".txt":
                            _ExportAlerts(logs, filename, "\t");
                            break;
                        case ".csv":
                            _ExportAlerts(logs, filename, ",");
                            break;
                        default:
                            // Any other extension, or none, writes the whole DataSet, every table,
                            // as XML.
                            logs.WriteXml(filename);
                            break;
                    }

                    return true;
                }

                catch (Exception e)
                {
                    // Failures are logged silently and fall through to return false.
                    Logger.Instance.ShowException(e, Logger.eLogMode.Silent);
                }
            }
            return false;
        }
    }
}
