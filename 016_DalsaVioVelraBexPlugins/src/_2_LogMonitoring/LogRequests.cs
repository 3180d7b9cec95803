/*
 * Wraps one alert type and turns each count, page, full-list or export call into a new
 * ThreadedLogRequest aimed at the database view for that type. Calls share no state apart from the
 * alert type. The two handlers given by the caller are passed on unchanged to the request object.
 */
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using System;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring
{
    public class LogRequests
    {
        #region Variables
        /// <summary>
        /// Fixed at construction; decides both the view name and the type given to each request.
        /// </summary>
        private EAlertType _typeAlert;
        #endregion

        #region Properties
        /// <summary>
        /// Maps the alert type to its view name; any type other than the four listed gives an empty
        /// name, which is still passed on.
        /// </summary>
        private string _LogDb
        {
            get
            {
                switch (_typeAlert)
                {
                    case EAlertType.System:
                        return "vw_SystemLog";
                    case EAlertType.Device:
                        return "vw_MediaLog";
                    case EAlertType.Software:
                        return "vw_SoftwareLog";
                    case EAlertType.Network:
                        return "vw_NetworkLog";
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Internal, so only code in this assembly creates instances.
        /// </summary>
        internal LogRequests(EAlertType typeAlert)
        {
            this._typeAlert = typeAlert;
        }

        /// <summary>
        /// Sets the paging and sorting values through an object initializer, which runs after the
        /// constructor, for the paged, full and export calls.
        /// </summary>
        private ThreadedLogRequest CreateThreadedRequest(DateTime start,
                                                         DateTime end,
                                                         int nbPerPage,
                                                         string filter,
                                                         int noPage,
                                                         int realCount,
                                                         string sortColumnName,
                                                         bool sortOrderAsc,
                                                         ThreadedLogRequest.AlertsReceivedHandler alertReceived,
                                                         ThreadedLogRequest.CountReceivedHandler countReceived)
        {
            return new ThreadedLogRequest(_typeAlert, this._LogDb, start, end, noPage, filter, alertReceived, countReceived)
                                          {
                                              NbPerPage = nbPerPage, 
                                              RealCount = realCount,
                                              SortColumnName = sortColumnName,
                                              SortOrderAsc = sortOrderAsc,
                                          };
        }

        /// <summary>
        /// Builds the request with -1 as page number and no sorting values, then calls GetCount
        /// instead of GetAlerts.
        /// </summary>
        public void RequestCount(DateTime start,
                                 DateTime end,
                                 string filter,
                                 ThreadedLogRequest.AlertsReceivedHandler alertReceived,
                                 ThreadedLogRequest.CountReceivedHandler countReceived)
        {
            var queryThread = new ThreadedLogRequest(_typeAlert, this._LogDb, start, end, -1, filter, alertReceived, countReceived);
            queryThread.GetCount();
        }

        /// <summary>
        /// The order of parameters differs from CreateThreadedRequest: noPage and nbPerPage come
        /// first here, so the arguments are reordered on the way through.
        /// </summary>
        public void RequestAlerts(int noPage,
                                  int nbPerPage,
                                  DateTime start,
                                  DateTime end,
                                  int realCount,
                                  string filter,
                                  string sortColumnName,
                                  bool sortOrderAsc,
                                  ThreadedLogRequest.AlertsReceivedHandler alertReceived, 
                                  ThreadedLogRequest.CountReceivedHandler countReceived)
        {
            var queryThread = this.CreateThreadedRequest(start, end, nbPerPage, filter, noPage, realCount, sortColumnName, sortOrderAsc, alertReceived, countReceived);
            queryThread.GetAlerts();
        }

        /// <summary>
        /// Same as a paged request with -1 for both the page number and the page size.
        /// </summary>
        public void RequestAllAlerts(DateTime start,
                                     DateTime end,
                                     int realCount,
                                     string filter,
                                     string sortColumnName,
                                     bool sortOrderAsc,
                                     ThreadedLogRequest.AlertsReceivedHandler alertReceived, 
                                     ThreadedLogRequest.CountReceivedHandler countReceived)
        {
            RequestAlerts(-1, -1, start, end, realCount, filter, sortColumnName, sortOrderAsc, alertReceived, countReceived);
        }

        public void ExportAlerts(string filename,
                                 DateTime start,
                                 DateTime end,
                                 int realCount,
                                 string filter,
                                 string sortColumnName,
                                 bool sortOrderAsc,
                                 ThreadedLogRequest.AlertsReceivedHandler alertReceived,
                                 ThreadedLogRequest.CountReceivedHandler countReceived)
        {
            // A null filename makes the call do nothing; an empty one is passed on.
            if (filename == null)
                return;

            // Uses page 0 and size -1, and hands the filename to ExportAlert rather than calling
            // GetAlerts.
            var queryThread = this.CreateThreadedRequest(start, end, -1, filter, 0, realCount, sortColumnName, sortOrderAsc, alertReceived, countReceived);
            queryThread.ExportAlert(filename);
        }
        #endregion // Methods
    }
}
