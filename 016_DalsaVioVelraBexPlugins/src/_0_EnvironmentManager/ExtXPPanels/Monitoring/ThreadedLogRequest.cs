/*
 * Builds SQL Server queries over one monitoring log table and runs them on background threads,
 * passing results to callbacks. A caller builds a request with an alert type, table name, time
 * range, page number, filter and two callbacks. GetCount runs a COUNT query and raises
 * CountReceived. Once RealCount and SortColumnName are set, GetAlerts reads one page or every
 * matching row, turns each row into a typed log object and raises AlertsReceived with the
 * collection. Two static mutexes, shared by every instance, keep count reads and alert reads to
 * one at a time each. ExportAlert instead runs on the caller's thread and writes the selected rows
 * to a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Globalization;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring
{
    /// <summary>
    /// Holds one query's parameters (type, table, time range, page, filter, sort) and the callbacks
    /// that receive its results. The public setters let a caller fill in RealCount and the sort
    /// after the count arrives and before GetAlerts.
    /// </summary>
    public class ThreadedLogRequest
    {
        /// <summary>
        /// Page-size bounds, readable through MaxPerPage and MinPerPage.
        /// </summary>
        private static int _max_per_page = 100000;
        private static int _min_per_page = 1;

        /// <summary>
        /// Interval bounds, readable through MaxInterval and MinInterval; being public and
        /// non-readonly, other code can also change them.
        /// </summary>
        public static int _max_interval = 100000;
        public static int _min_interval = 1;

        /// <summary>
        /// A negative page number selects the unpaged query in BuildQueryAlerts; zero or more
        /// selects OFFSET/FETCH paging.
        /// </summary>
        private int _no_page = -1;
        /// <summary>
        /// Default page size, used in the offset and row count of BuildQueryAlertsPerPage.
        /// </summary>
        private int _nb_per_page = 38;

        /// <summary>
        /// Both counts start at -1. BuildQueryAlerts and BuildExportAlerts produce no query until
        /// RealCount is above zero, so the caller must store the count result here first.
        /// </summary>
        private int _virtual_count = -1;
        private int _real_count = -1;

        /// <summary>
        /// Bounds in Unix seconds, compared with [ltimestamp]; BETWEEN includes both ends.
        /// </summary>
        private long _startTS = -1;
        private long _endTS = -1;

        /// <summary>
        /// An empty sort column also blocks BuildQueryAlerts and BuildExportAlerts. SortID compares
        /// it exactly, case included, with "[ltimestamp]", so the bracketed form is expected.
        /// </summary>
        private string _SortColumnName = string.Empty;
        private bool _SortOrderAsc = true;
        private string _Filter = string.Empty;

        protected EAlertType AlertType { get; set; }
        protected string TableName { get; set; }

        public static int MaxPerPage { get { return _max_per_page; } }
        public static int MinPerPage { get { return _min_per_page; } }

        public static int MaxInterval { get { return _max_interval; } }
        public static int MinInterval { get { return _min_interval; } }

        /// <summary>
        /// Static and process-wide: one guards count reads and one guards alert reads for all
        /// instances. Both start unowned, and only the thread that took a mutex can release it.
        /// </summary>
        private static Mutex _CountLock = new Mutex(false);
        private static Mutex _AlertsLock = new Mutex(false);

        /// <summary>
        /// Extra columns for each alert type. Each string starts with a comma so it can go straight
        /// after _commonSelectColumns or _commonExportColumns. An EAlertType value missing from
        /// this table makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<EAlertType, string> selectColumns = new Dictionary<EAlertType, string>
        {
            { EAlertType.System,   ", [id],  [source], [dest], [option], [rid], [cnx_state] " },
            { EAlertType.Software, ", [id],  [type], [modname], [log], [cnx_state] " },
            { EAlertType.Network,  ", [id],  [metadata], [ipsrc], [ipdst], [code], [proto1], [proto2], [rid], [cnx_state] " },
            {EAlertType.Device,    ", [MD5], [source], [dest1], [dest2], [size], [enrollmentstate], [ownername], [type], [classid], [rid], [cnx_state], [ProductID], [ProductName], [SerialID], [VendorID], [VendorName] " },
        };
        /// <summary>
        /// Columns shared by every alert type, read by name in the *AlertsFromDataSet converters.
        /// </summary>
        private const string _commonSelectColumns = "[id], [index], [ltimestamp], [Action], [Status], [UserName], [hostname], [LDAP], [ip], [hostId] ";
        /// <summary>
        /// Export form of the common columns: DATEADD adds the [ltimestamp] seconds to 1970-01-01,
        /// so the file gets a UTC date instead of the raw number.
        /// </summary>
        private const string _commonExportColumns = "DATEADD(second, [ltimestamp], CONVERT (Datetime, '1970-01-01', 20)) as [UTCdate], [UserName] , [hostname] , [ip] , [LDAP] , [HostId] , [action] , [status] ";

        /// <summary>
        /// The alert callback receives the collection filled by one of the *AlertsFromDataSet
        /// converters.
        /// </summary>
        public delegate void AlertsReceivedHandler(DalsaVioCollectionBase alerts);
        public delegate void CountReceivedHandler(int count);
        /// <summary>
        /// Both events are raised on the worker thread that ran the query, not on the thread that
        /// called GetCount or GetAlerts.
        /// </summary>
        public event CountReceivedHandler CountReceived;
        public event AlertsReceivedHandler AlertsReceived;

        protected int NoPage {
            get { return _no_page; }
            set { _no_page = value; } 
        }
        public int NbPerPage {
            get { return _nb_per_page; }
            set { _nb_per_page = value; } 
        }

        public int VirtualCount
        {
            get { return _virtual_count; }
            set { _virtual_count = value; }
        }

        public int RealCount
        {
            get { return _real_count; }
            set { _real_count = value; }
        }

        public long StartTS
        {
            get { return _startTS; }
            set { _startTS = value; }
        }
        public long EndTS
        {
            get { return _endTS; }
            set { _endTS = value; }
        }

        public string SortColumnName
        {
            get { return _SortColumnName; }
            set { _SortColumnName = value; }
        }
        public bool SortOrderAsc
        {
            get { return _SortOrderAsc; }
            set { _SortOrderAsc = value; }
        }
        /// <summary>
        /// Reading adds an " AND " prefix so the text can follow the BETWEEN condition directly;
        /// writing stores it as given. For example "[Action]='x'" reads back as " AND
        /// [Action]='x'", and null or empty reads back as an empty string.
        /// </summary>
        protected string Filter
        {
            get {
                if (_Filter != null && _Filter.Length > 0)
                {
                    return " AND " + _Filter;
                }
                return string.Empty;
            }
            set { _Filter = value; }
        }

        /// <summary>
        /// Has a leading space, so it can follow the column name directly.
        /// </summary>
        public string SortOrderStr
        {
            get {
                if (_SortOrderAsc)
                    return " ASC";
                return " DESC";
            }
        }
        /// <summary>
        /// Adds a second key so rows with equal sort values come newest first. It is left out when
        /// the first key is already the timestamp.
        /// </summary>
        public string SortID
        {
            get 
            {
                if (SortColumnName == "[ltimestamp]") 
                    return string.Empty;
                return ", [ltimestamp] DESC";
            }
        }
        /// <summary>
        /// Example: SortColumnName "[UserName]" with ascending order gives " ORDER BY [UserName]
        /// ASC, [ltimestamp] DESC". An ORDER BY is always present, which SQL Server requires before
        /// the OFFSET/FETCH added for paged reads.
        /// </summary>
        public string SortColumnFilter
        {
            get
            {
                return " ORDER BY " + SortColumnName + 
                    " " + SortOrderStr + SortID;
            }
        }

        /// <summary>
        /// Subscribes both callbacks and converts the dates to Unix seconds. RealCount and
        /// SortColumnName stay at their defaults, so alert and export queries stay empty until the
        /// caller sets them.
        /// </summary>
        public ThreadedLogRequest(EAlertType typeAlert, 
             string logDb, 
             DateTime start, DateTime end,
             int noPage, 
             string filter,
             AlertsReceivedHandler alertReveived,
             CountReceivedHandler countReceived)
        {
            this.AlertsReceived += new AlertsReceivedHandler(alertReveived);
            this.CountReceived += new CountReceivedHandler(countReceived);

            this.StartTS = DateUtils.DateTimeToUnixTime(start);
            this.EndTS = DateUtils.DateTimeToUnixTime(end);

            this.NoPage = noPage;
            // Goes through the property setter, so the raw filter is stored and " AND " is added
            // only when it is read.
            this.Filter = filter;

            this.AlertType = typeAlert;
            this.TableName = logDb;
        }

        /// <summary>
        /// Counts the rows in the inclusive timestamp range plus the filter. The timestamps are
        /// formatted with the invariant culture, and the filter text already starts with " AND ".
        /// The nolock hint reads without shared locks, so rows being written at the same moment can
        /// be counted.
        /// </summary>
        private static string BuildQueryCount(EAlertType alertType, string tableName, long beginTS, long endTS, string filter)
        {
            return "SELECT COUNT(1) FROM " + tableName + " with (nolock) " +
                    " WHERE [ltimestamp] BETWEEN " + beginTS.ToString(CultureInfo.InvariantCulture) + " AND " + endTS.ToString(CultureInfo.InvariantCulture) + " " + filter;
        }

        /// <summary>
        /// Computes the OFFSET/FETCH window from NoPage, NbPerPage and RealCount. With RealCount
        /// 100 and 38 rows per page: page 0 gives offset 0 and 38 rows (100 &gt;= 38); page 2 gives
        /// offset 76 and, since 100 &lt; 114, fetches 100 % 38 = 24 rows.
        /// </summary>
        private string BuildQueryAlertsPerPage(EAlertType alertType, string tableName, long beginTS, long endTS, string filter, string orderArgs)
        {
            // NoPage starts at zero
            int offset = this.NoPage * this.NbPerPage;
            // NbPerPage by default
            int rows = this.RealCount >= (offset + this.NbPerPage) ? this.NbPerPage : (this.RealCount % this.NbPerPage);

            return
                string.Format("{0} OFFSET {1} ROWS FETCH NEXT {2} ROWS ONLY"
                , BuildQueryAlerts(tableName, beginTS, endTS, filter, orderArgs, _commonSelectColumns + selectColumns[alertType])
                , offset
                , rows);
        }

        /// <summary>
        /// Puts together the selection, the aliased table, the inclusive timestamp range, the
        /// filter and the order clause, in that order. The timestamps here use the current
        /// culture's ToString. The paged builder adds OFFSET/FETCH to the end of this text.
        /// </summary>
        public static string BuildQueryAlerts(string tableName, long beginTS, long endTS, string filter, string orderArgs, string selection)
        {
            return "SELECT "
                + selection +
                " FROM " + tableName + " as logs with (nolock) " +
                 " WHERE [ltimestamp] BETWEEN " + beginTS.ToString() + " AND " + endTS.ToString() + " " + filter + orderArgs;
        }

        /// <summary>
        /// An empty return makes the private GetCount return -1, so CountReceived reports -1.
        /// </summary>
        protected string BuildQueryCount()
        {
            if (this.TableName == null ||
                this.TableName.Length <= 0) 
                return string.Empty;

            return BuildQueryCount(this.AlertType, this.TableName, this.StartTS, this.EndTS, this.Filter);
        }
        
        /// <summary>
        /// Returns empty unless a table, a positive RealCount and a sort column are all set. An
        /// empty query reaches the private GetAlerts, which returns false, so the callback gets an
        /// empty collection.
        /// </summary>
        protected string BuildQueryAlerts()
        {
            if (string.IsNullOrEmpty(this.TableName) || 
                this.RealCount <= 0 ||
                string.IsNullOrEmpty(this.SortColumnName)) 
                return string.Empty;

            // A page number of zero or more adds the OFFSET/FETCH window; a negative one reads
            // every matching row.
            if (this.NoPage >= 0)
            {
                return this.BuildQueryAlertsPerPage(this.AlertType, this.TableName, this.StartTS, this.EndTS, this.Filter, this.SortColumnFilter);
            }

            return BuildQueryAlerts(this.TableName, this.StartTS, this.EndTS, this.Filter, this.SortColumnFilter, _commonSelectColumns + selectColumns[this.AlertType]);
        }

        /// <summary>
        /// Has the same preconditions as BuildQueryAlerts, but it never pages and it uses the
        /// export columns, where the timestamp becomes a date.
        /// </summary>
        protected string BuildExportAlerts()
        {
            if (string.IsNullOrEmpty(this.TableName) ||
                this.RealCount <= 0 ||
                string.IsNullOrEmpty(this.SortColumnName))
                return string.Empty;

            return BuildQueryAlerts(this.TableName, this.StartTS, this.EndTS, this.Filter, this.SortColumnFilter, _commonExportColumns + selectColumns[this.AlertType]);
        }

        /// <summary>
        /// Returns at once. The query runs on a background thread, which does not keep the process
        /// alive, and its result arrives through CountReceived.
        /// </summary>
        public void GetCount()
        {
            try
            {
                Thread threadProcess = new Thread(new ThreadStart(this.GetCountThreadProc));
                threadProcess.IsBackground = true;
                threadProcess.Start();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
        }

        /// <summary>
        /// Waits 10 ms for the shared count mutex. If another count holds it, this request ends
        /// without raising CountReceived. Once the mutex is held, the event fires in the finally
        /// block on every path. With no connection, the early return still reaches finally and
        /// reports 0; an empty query or failed read reports -1.
        /// </summary>
        private void GetCountThreadProc()
        {
            bool hasLock = false;
            try
            {
                if (_CountLock.WaitOne(10, false))
                {
                    hasLock = true;

                    int count = 0;
                    try
                    {
                        var dbMgr = Core.Instance.MonitoringDbManager;
                        if (dbMgr == null
                            || dbMgr.Connection == null)
                            return;

                        string query = this.BuildQueryCount();
                        count = this.GetCount(dbMgr.Connection, query, this.AlertType);
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc, Logger.eLogMode.UI);
                    }
                    finally
                    {
                        // Runs even after the early return or an exception, so a subscriber is
                        // told on every path that got the mutex.
                        lock (this.CountReceived)
                        {
                            if (this.CountReceived != null)
                            {
                                this.CountReceived(count);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            finally
            {
                try
                {
                    // Released only when taken, and on this same thread, because
                    // Mutex.ReleaseMutex throws when the calling thread does not own it.
                    if (hasLock)
                    {
                        _CountLock.ReleaseMutex();
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.UI);
                }
            }
        }

        /// <summary>
        /// Takes an object argument in the shape of ParameterizedThreadStart, ignores it, and calls
        /// the parameterless version.
        /// </summary>
        private void GetCountThreadProc(object value)
        {
            try
            {
                this.GetCountThreadProc();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
        }

        /// <summary>
        /// Returns -1 for a null client, an empty query, a failed select, or a result with no
        /// usable first cell. Otherwise it returns the first cell of the first row as an int. A
        /// parse failure is logged and also gives -1.
        /// </summary>
        private int GetCount(IDatabaseClient db_client, string query, EAlertType type)
        {
            try
            {
                if (db_client == null)
                    return -1;

                if (query == null || query.Length <= 0)
                {
                    return -1;
                }

                using (DataSet data_set = new DataSet())
                {
                    if (!db_client.ExecuteSelectWithPool(180, data_set, query)
                        || !IsValidDataSet(data_set)
                        || data_set.Tables[0].Rows[0] == null
                        || data_set.Tables[0].Rows[0].ItemArray == null
                        || data_set.Tables[0].Rows[0].ItemArray.Length == 0
                        || data_set.Tables[0].Rows[0].ItemArray[0] == null)
                        return -1;

                    // The cell is converted through its string form, so a bigint count that is too
                    // large for int makes int.Parse throw; the catch below then returns -1.
                    return int.Parse(data_set.Tables[0].Rows[0].ItemArray[0].ToString());
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return -1;
        }

        /// <summary>
        /// Tries for 1 ms to take the shared alerts mutex and returns true when it is busy. When it
        /// returns false, the calling thread now owns the mutex, so it must call ReleaseQuery on
        /// that same thread, or GetAlerts threads will time out and send nothing.
        /// </summary>
        public static bool IsDoingQuery()
        {
            return !_AlertsLock.WaitOne(1, false);
        }

        /// <summary>
        /// Must run on the thread that took the mutex through IsDoingQuery; on any other thread
        /// ReleaseMutex throws ApplicationException. Mutex ownership counts up, so each false
        /// result from IsDoingQuery needs its own release.
        /// </summary>
        public static void ReleaseQuery()
        {
            _AlertsLock.ReleaseMutex();
        }

        /// <summary>
        /// Returns at once. The rows are read on a background thread and delivered through
        /// AlertsReceived.
        /// </summary>
        public void GetAlerts()
        {
            try
            {
                Thread threadProcess = new Thread(this.GetAlertsThreadProc);
                threadProcess.IsBackground = true;
                threadProcess.Start();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
        }

        /// <summary>
        /// Follows the same pattern as GetCountThreadProc, but with the alerts mutex. A new, empty
        /// collection is delivered when there is no connection or no query. If a row conversion
        /// throws partway, the rows added up to that point are still delivered.
        /// </summary>
        private void GetAlertsThreadProc()
        {
            bool hasLock = false;
            try
            {
                if (_AlertsLock.WaitOne(10, false))
                {
                    hasLock = true;

                    DalsaVioCollectionBase alerts = new DalsaVioCollectionBase();

                    try
                    {
                        var dbMgr = Core.Instance.MonitoringDbManager;
                        if (dbMgr == null
                            || dbMgr.Connection == null)
                            return;

                        string query = this.BuildQueryAlerts();
                        this.GetAlerts(dbMgr.Connection, alerts, query, this.AlertType);
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc, Logger.eLogMode.UI);
                    }
                    finally
                    {
                        // Runs even after an early return or exception, so the subscriber always
                        // gets a collection once the mutex is held.
                        lock (this.AlertsReceived)
                        {
                            if (this.AlertsReceived != null)
                            {
                                this.AlertsReceived(alerts);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            finally
            {
                try
                {
                    if (hasLock)
                    {
                        _AlertsLock.ReleaseMutex();
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.UI);
                }
            }
        }

        /// <summary>
        /// Runs the select, then chooses the converter for the alert type; the type must match the
        /// columns that BuildQueryAlerts selected for that type. An alert type not covered here
        /// gives false with nothing added. A result with no rows also gives false, because each
        /// converter calls IsValidDataSet.
        /// </summary>
        private bool GetAlerts(IDatabaseClient db_client, DalsaVioCollectionBase alerts, string query, EAlertType type)
        {
            try
            {
                if (db_client == null)
                    return false;

                if (alerts == null)
                {
                    return false;
                }

                if (query == null || query.Length <= 0)
                {
                    return false;
                }

                using (DataSet data_set = new DataSet())
                {
                    if (!db_client.ExecuteSelectWithPool(180, data_set, query))
                        return false;

                    if (type == EAlertType.System)
                    {
                        return SystemAlertsFromDataSet(data_set, alerts);
                    }
                    else if (type == EAlertType.Network)
                    {
                        return NetworkAlertsFromDataSet(data_set, alerts);
                    }
                    else if (type == EAlertType.Software)
                    {
                        return SoftwareAlertsFromDataSet(data_set, alerts);
                    }
                    else if (type == EAlertType.Device)
                    {
                        return DeviceAlertsFromDataSet(data_set, alerts);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }

        /// <summary>
        /// Uses ExecuteSelect, not ExecuteSelectWithPool as the other reads do, then hands the
        /// whole data set to ExportQueryBuilder.ExportAlerts to write to the file.
        /// </summary>
        private bool _AlertsToFilename(IDatabaseClient db_client, string query, string filename)
        {
            try
            {
                if (db_client == null)
                    return false;

                if (query == null || query.Length <= 0)
                {
                    return false;
                }

                using (DataSet data_set = new DataSet())
                {
                    if (!db_client.ExecuteSelect(data_set, query))
                        return false;

                    return ExportQueryBuilder.ExportAlerts(data_set, filename);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }

            return false;
        }

        /// <summary>
        /// Runs on the caller's thread and takes neither static mutex. Returns false when there is
        /// no connection, or when BuildExportAlerts gives an empty query because RealCount or
        /// SortColumnName is not set.
        /// </summary>
        public bool ExportAlert(string filename)
        {
            try
            {
                var dbMgr = Core.Instance.MonitoringDbManager;
                if (dbMgr == null
                    || dbMgr.Connection == null)
                    return false;

                string query = this.BuildExportAlerts();
                return _AlertsToFilename(dbMgr.Connection, query, filename);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }

        #region "AlertsFromDataSet"
        /// <summary>
        /// Turns each non-null row into a SystemLog and skips null columns. The casts unbox, so
        /// they need bigint for id, int for index and rid, bigint for ltimestamp, and tinyint for
        /// cnx_state. Any other type throws InvalidCastException, which is logged and returns
        /// false.
        /// </summary>
        private static bool SystemAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
        {
            try
            {
                if (!IsValidDataSet(data_set) 
                    || alerts == null)
                    return false;

                DataRowCollection rows = data_set.Tables[0].Rows;
                if (rows == null)
                    return false;

                foreach (DataRow row in rows)
                {
                    if (row != null)
                    {
                        SystemLog log = new SystemLog();

                        if (!row.IsNull("id"))
                            log.Id = (Int64)row["id"];

                        if (!row.IsNull("index"))
                            log.Index = (int)row["index"];

                        if (!row.IsNull("hostname"))
                            log.HostName = row["hostname"] as string;

                        if (!row.IsNull("LDAP"))
                            log.AD = row["LDAP"] as string;
                        
                        if (!row.IsNull("HostId"))
                            log.HostId = row["HostId"] as string;

                        // DataRow name lookup falls back to a case-insensitive match, so "IP"
                        // finds the [ip] column.
                        if (!row.IsNull("IP"))
                            log.IP = row["IP"] as string;

                        if (!row.IsNull("ltimestamp"))
                            log.SetDateFromTimestamp((long)row["ltimestamp"]);

                        if (!row.IsNull("action"))
                            log.Action = row["action"] as string;

                        if (!row.IsNull("status"))
                            log.Status = row["status"] as string;

                        if (!row.IsNull("source"))
                            log.Source = row["source"] as string;

                        if (!row.IsNull("dest"))
                            log.Destination = row["dest"] as string;

                        if (!row.IsNull("option"))
                            log.Option = row["option"] as string;

                        if (!row.IsNull("UserName"))
                            log.UserName = row["UserName"] as string;

                        // Reads an int and converts it to UInt32; in an unchecked context -1
                        // becomes 4294967295.
                        if (!row.IsNull("rid"))
                            log.Rid = (UInt32)(int)row["rid"];

                        // The tinyint arrives boxed as a byte, so it is unboxed as byte before the
                        // widening and enum casts; unboxing it straight to int would throw.
                        if (!row.IsNull("cnx_state"))
                            log.LogMode = (ECnxStates)(int)(byte)row["cnx_state"];

                        // Fills in the descriptions before the log is added, so subscribers
                        // receive finished entries.
                        LogDescriptionManager.Instance.FillLogDescriptions(log);
                        alerts.Add(log);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }

        /// <summary>
        /// Works like SystemAlertsFromDataSet, but builds NetworkLog entries from the address,
        /// protocol, code and metadata columns that selectColumns lists for network alerts.
        /// </summary>
        private static bool NetworkAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
        {
            try
            {
                if (!IsValidDataSet(data_set) || alerts == null)
                    return false;

                DataRowCollection rows = data_set.Tables[0].Rows;
                if (rows == null)
                    return false;

                foreach (DataRow row in rows)
                {
                    if (row != null)
                    {

                        NetworkLog log = new NetworkLog();

                        if (!row.IsNull("id"))
                            log.Id = (Int64)row["id"];

                        if (!row.IsNull("index"))
                            log.Index = (int)row["index"];
                        if (!row.IsNull("hostname"))
                            log.HostName = row["hostname"] as string;

                        if (!row.IsNull("LDAP"))
                            log.AD = row["LDAP"] as string;

                        if (!row.IsNull("IP"))
                            log.IP = row["IP"] as string;
                        
                        if (!row.IsNull("HostId"))
                            log.HostId = row["HostId"] as string;
                        
                        if (!row.IsNull("ltimestamp"))
                            log.SetDateFromTimestamp((long)row["ltimestamp"]);

                        if (!row.IsNull("action"))
                            log.Action = row["action"] as string;

                        if (!row.IsNull("status"))
                            log.Status = row["status"] as string;

                        if (!row.IsNull("metadata"))
                            log.Metadata = row["metadata"] as string;

                        if (!row.IsNull("ipdst"))
                            log.IPDst = row["ipdst"] as string;

                        if (!row.IsNull("ipsrc"))
                            log.IPSrc = row["ipsrc"] as string;

                        if (!row.IsNull("code"))
                            log.Code = row["code"] as string;

                        if (!row.IsNull("proto1"))
                            log.Proto1 = row["proto1"] as string;

                        if (!row.IsNull("proto2"))
                            log.Proto2 = row["proto2"] as string;

                        if (!row.IsNull("UserName"))
                            log.UserName = row["UserName"] as string;

                        if (!row.IsNull("rid"))
                            log.Rid = (UInt32)(int)row["rid"];

                        if (!row.IsNull("cnx_state"))
                            log.LogMode = (ECnxStates)(int)(byte)row["cnx_state"];

                        LogDescriptionManager.Instance.FillLogDescriptions(log);
                        alerts.Add(log);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }

        /// <summary>
        /// Works like SystemAlertsFromDataSet for SoftwareLog, reading type, modname and log. It
        /// reads no rid, and the software column list selects none.
        /// </summary>
        private static bool SoftwareAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
        {
            try
            {
                if (!IsValidDataSet(data_set) || alerts == null)
                    return false;

                DataRowCollection rows = data_set.Tables[0].Rows;
                if (rows == null)
                    return false;

                foreach (DataRow row in rows)
                {
                    if (row != null)
                    {
                        SoftwareLog log = new SoftwareLog();
                        if (!row.IsNull("id"))
                            log.Id = (Int64)row["id"];

                        if (!row.IsNull("index"))
                            log.Index = (int)row["index"];

                        if (!row.IsNull("ltimestamp"))
                            log.SetDateFromTimestamp((long)row["ltimestamp"]);

                        if (!row.IsNull("hostname"))
                            log.HostName = row["hostname"] as string;

                        if (!row.IsNull("LDAP"))
                            log.AD = row["LDAP"] as string;

                        if (!row.IsNull("IP"))
                            log.IP = row["IP"] as string;

                        if (!row.IsNull("HostId"))
                            log.HostId = row["HostId"] as string;

                        if (!row.IsNull("type"))
                            log.LogType = row["type"] as string;

                        if (!row.IsNull("action"))
                            log.Action = row["action"] as string;

                        if (!row.IsNull("status"))
                            log.Status = row["status"] as string;

                        if (!row.IsNull("modname"))
                            log.ModName = row["modname"] as string;

                        if (!row.IsNull("log"))
                            log.Log = row["log"] as string;

                        if (!row.IsNull("UserName"))
                            log.UserName = row["UserName"] as string;

                        if (!row.IsNull("cnx_state"))
                            log.LogMode = (ECnxStates)(int)(byte)row["cnx_state"];

                        LogDescriptionManager.Instance.FillLogDescriptions(log);
                        alerts.Add(log);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }

        /// <summary>
        /// Builds DeviceLog entries. Column names differ in case from selectColumns (md5, Dest1,
        /// Size, ClassID) and match through DataRow's case-insensitive lookup.
        /// </summary>
        private static bool DeviceAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
        {
            try
            {
                if (!IsValidDataSet(data_set) || alerts == null)
                    return false;

                DataRowCollection rows = data_set.Tables[0].Rows;
                if (rows == null)
                    return false;

                foreach (DataRow row in rows)
                {
                    if (row != null)
                    {
                        DeviceLog log = new DeviceLog();

                        if (!row.IsNull("id"))
                            log.Id = (Int64)row["id"];

                        if (!row.IsNull("md5"))
                            log.MD5 = row["md5"] as string;

                        if (!row.IsNull("index"))
                            log.Index = (int)row["index"];

                        if (!row.IsNull("ltimestamp"))
                            log.SetDateFromTimestamp((long)row["ltimestamp"]);

                        if (!row.IsNull("hostname"))
                            log.HostName = row["hostname"] as string;

                        if (!row.IsNull("LDAP"))
                            log.AD = row["LDAP"] as string;

                        if (!row.IsNull("IP"))
                            log.IP = row["IP"] as string;

                        if (!row.IsNull("HostId"))
                            log.HostId = row["HostId"] as string;

                        if (!row.IsNull("action"))
                            log.Action = row["action"] as string;

                        if (!row.IsNull("status"))
                            log.Status = row["status"] as string;

                        if (!row.IsNull("source"))
                            log.Source = row["source"] as string;

                        if (!row.IsNull("Dest1"))
                            log.Dest1 = row["Dest1"] as string;

                        if (!row.IsNull("Dest2"))
                            log.Dest2 = row["Dest2"] as string;

                        // Size must be a bigint; the Int64 becomes UInt64, so in an unchecked
                        // context a negative value wraps to a very large size.
                        if (!row.IsNull("Size"))
                            log.Size = (UInt64)(Int64)row["Size"];

                        if (!row.IsNull("Type"))
                            log.DeviceType = row["Type"] as string;

                        if (!row.IsNull("ClassID"))
                            log.Class = row["ClassID"] as string;

                        if (!row.IsNull("EnrollmentState"))
                            log.EnrollmentState = row["EnrollmentState"] as string;

                        if (!row.IsNull("OwnerName"))
                            log.OwnerName = row["OwnerName"] as string;

                        if (!row.IsNull("UserName"))
                            log.UserName = row["UserName"] as string;

                        if (!row.IsNull("rid"))
                            log.Rid = (UInt32)(int)row["rid"];

                        if (!row.IsNull("cnx_state"))
                            log.LogMode = (ECnxStates)(int)(byte)row["cnx_state"];

                        // Vendor and product IDs are unboxed as bigint, then narrowed to int.
                        if (!row.IsNull("VendorID"))
                            log.VendorId = (int)((long)row["VendorID"]);

                        if (!row.IsNull("ProductID"))
                            log.ProductId = (int)((long)row["ProductID"]);

                        // These three use ToString instead of an unboxing cast, so whatever the
                        // column type is, no cast exception occurs.
                        if (!row.IsNull("SerialID"))
                            log.SerialId = row["SerialID"].ToString();

                        if (!row.IsNull("VendorName"))
                            log.VendorName = row["VendorName"].ToString();

                        if (!row.IsNull("ProductName"))
                            log.ProductName = row["ProductName"].ToString();

                        LogDescriptionManager.Instance.FillLogDescriptions(log);
                        alerts.Add(log);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.UI);
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Counts a data set as valid only when the first table exists and has at least one row. An
        /// empty result therefore makes every converter return false, and GetCount return -1.
        /// </summary>
        private static bool IsValidDataSet(DataSet data_set)
        {
            if (data_set == null
                || data_set.Tables == null
                || data_set.Tables.Count <= 0
                || data_set.Tables[0] == null
                || data_set.Tables[0].Rows == null
                || data_set.Tables[0].Rows.Count <= 0)
                return false;

            return true;
        }
    }
}
