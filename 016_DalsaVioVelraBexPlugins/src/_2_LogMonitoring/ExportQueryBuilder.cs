using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using System;
using System.Data;
using System.IO;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring
{
    internal struct ExportQueryBuilder
    {
#region Variables
        /// <summary>
        /// Device identification columns appended to the device columns in export
        /// </summary>
	    private const string _exportMedid = ", [VendorID] , [ProductID] , [SerialID] , [VendorName] , [ProductName]";
        /// <summary>
        /// Each column list begins with ", " so it can be appended directly after an existing
        /// column list.
        /// </summary>
        private const string _exportDevice = ", [source] , [Dest1] , [Dest2] , [Size] , [Type] , [ClassID] , [UserName] , [rid]";
        private const string _exportNet = ", [metadata] , [ipdst] , [code] , [proto1] , [proto2] , [UserName] , [rid]";
        private const string _exportSys = ", [source] , [dest] , [option] , [UserName] , [rid]";
        private const string _exportSft = ", [type] , [modname] , [log] , [UserName]";
		#endregion


        /// <summary>
        /// Return optional SQL columns for export queries.
        /// </summary>
        /// <param name="logtype">Kind of logs background</param>
        /// <returns>Recquired SQL columns</returns>
        public static string GetQueryColumns(EAlertType logtype)
        {
            // Media warnings get the device columns followed by the five identification columns.
            // Any other type returns an empty string, so nothing is appended.
            switch (logtype)
            {
                case EAlertType.Device:
                    return _exportDevice + _exportMedid;
                case EAlertType.Network:
                    return _exportNet;
                case EAlertType.Software:
                    return _exportSft;
                case EAlertType.System:
                    return _exportSys;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only the first table is written, and no file is created when the set has no tables.
        /// </summary>
        private static void _ExportAlerts(DataSet logs, string filename, string separator)
        {
            // if there is at least one table
            if (logs.Tables.Count > 0)
            {
                DataTable table = logs.Tables[0];

                using (StreamWriter sw = File.CreateText(filename))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            // Values are written with their ToString text and are not quoted or
                            // escaped. A DBNull value writes nothing.
                            sw.Write(row[col]);
                            // A separator follows every value, including the last one, so each row
                            // ends with a separator before the "\n".
                            sw.Write(separator);
                        }
                        sw.Write("\n");
                    }
                }
            }
        }

        /// <summary>
        /// Write logs in a readable file (Csv, Xml). 
        /// Default is Xml and is overwritten per file extension
        /// </summary>
        /// <param name="logs">A snapshot of logs</param>
        /// <param name="filename">Destination of exported file</param>
        /// <returns>True if file was written</returns>
        public static bool ExportAlerts(DataSet logs, string filename)
        {
            // filename is read before the try block, so a null filename throws here. An empty
            // filename returns false.
            if (logs != null && filename.Length > 0)
            {
                // The extension is lower-cased, so ".CSV" and ".csv" pick the same format. Any
                // other extension, or none, is written as XML.
                String extension = System.IO.Path.GetExtension(filename).ToLowerInvariant();

                try
                {
                    switch (extension)
                    {
                        case ".txt":    _ExportAlerts(logs, filename, "\t");    break;
                        case ".csv":    _ExportAlerts(logs, filename, ",");     break;
                        default:        logs.WriteXml(filename);                break;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Failures are traced rather than shown. A file already created by a failed
                    // text export is left in place.
                    Logger.Instance.ShowException(ex, Logger.eLogMode.tracelog, false);
                }
            }
            return false;
        }
    }
}
