/*
 * Runs alert counts, paged alert queries and identification lookups against the monitoring
 * database on background threads, and reports each result through an event raised on that thread.
 * Callers set the table, the time window, the sort column, the page and the filters, then call
 * GetCount, GetAlerts or GetIdentification. Each of these starts a worker that takes a static
 * named mutex and resolves host and device filters into IN lists. The worker then builds SQL text
 * from the instance fields, runs it and maps the rows to SystemLog, NetworkLog, SoftwareLog or
 * DeviceLog objects, chosen by Type. The workers read the same instance fields, so property
 * changes made while a request runs alter what it queries. ExportAlert runs on the caller's thread
 * and hands the rows to ExportQueryBuilder.
 */
using System;
using System.Data;
using System.Text;
using DalsaVio._Utils;
using System.Threading;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Only the static mutexes coordinate work: each serializes one kind of request across all
	/// instances, and because the mutexes are named, other processes can see them too.
	/// </summary>
	public class ThreadedRequest
	{
		// Events
		#region EventHandlers
		public delegate void CountReceivedHandler(eAlertType type, int count);
		/// <summary>
		/// Subscriber list for CountReceived; the event accessors combine into it, and
		/// GetCountThreadProc invokes it on the worker thread.
		/// </summary>
		private CountReceivedHandler m_CountReceivedHandler = null;

		public delegate void AlertsReceivedHandler(eAlertType type, DalsaVioCollectionBase alerts);
		/// <summary>
		/// Subscriber list for AlertsReceived; GetAlertsThreadProc invokes it with the mapped
		/// collection.
		/// </summary>
		private AlertsReceivedHandler m_AlertsReceivedHandler = null;
		#endregion EventHandlers

		// Data Members
		#region Data
		public ThreadedRequest() { }

		/// <summary>
		/// Chooses which row mapper _GetAlerts uses and whether GetDeviceIndices runs, and is
		/// passed back in every event.
		/// </summary>
		private eAlertType _type = eAlertType.System;
		public eAlertType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Source table for the count, page and export queries, and the identification table for
		/// GetIdentification; it is concatenated into the SQL text as given.
		/// </summary>
		protected string _table_name = String.Empty;
		public string TableName
		{
			get { return _table_name; }
			set { _table_name = value; }
		}
		/// <summary>
		/// Table that GetIdentificationThreadProc reads the media row from; the worker returns
		/// without an event when it is empty.
		/// </summary>
		private string _media_table_name = String.Empty;
		public string MediaTableName
		{
			get { return _media_table_name; }
			set { _media_table_name = value; }
		}

		/// <summary>
		/// Zero-based page number. The default of -1 makes BuildQueryAlerts return an empty query,
		/// so a page must be set before GetAlerts is called.
		/// </summary>
		protected int _no_page = -1;
		public int NoPage
		{
			get { return _no_page; }
			set { _no_page = value; }
		}

		/// <summary>
		/// Rows per page. BuildQueryAlerts builds a query only when this lies within
		/// MinPerPage..MaxPerPage (1..100000).
		/// </summary>
		protected int _nb_per_page = 38;
		public int NbPerPage
		{
			get { return _nb_per_page; }
			set { _nb_per_page = value; }
		}

		/// <summary>
		/// Number of rows up to the end of the requested page. BuildQueryAlerts overwrites it with
		/// (NoPage + 1) * NbPerPage, so a value set from outside is not kept.
		/// </summary>
		protected int _virtual_count = -1;
		public int VirtualCount
		{
			get { return _virtual_count; }
			set { _virtual_count = value; }
		}

		/// <summary>
		/// Total number of rows that match the filters. BuildQueryAlerts needs it above 0 and uses
		/// it to size the last page.
		/// </summary>
		protected int _real_count = -1;
		public int RealCount
		{
			get { return _real_count; }
			set { _real_count = value; }
		}

		/// <summary>
		/// Lower bound compared against [ltimestamp] with SQL BETWEEN, so both ends are included.
		/// BuildExportAlerts treats the stored value as seconds since 1970-01-01.
		/// </summary>
		protected long _time_0 = -1;
		public long Time0
		{
			get { return _time_0; }
			set { _time_0 = value; }
		}

		/// <summary>
		/// Upper bound of the BETWEEN window, also included.
		/// </summary>
		protected long _time_1 = -1;
		public long Time1
		{
			get { return _time_1; }
			set { _time_1 = value; }
		}

		/// <summary>
		/// Column expression placed in ORDER BY exactly as given, brackets included, e.g.
		/// "[ltimestamp]". The tie-breaker properties compare against that exact text.
		/// </summary>
		protected string _sort_column_name = String.Empty;
		public string SortColumnName
		{
			get { return _sort_column_name; }
			set { _sort_column_name = value; }
		}

		/// <summary>
		/// Requested sort direction; the page query flips it for its middle sort and then restores
		/// it.
		/// </summary>
		private bool _sort_order_asc = true;
		public bool SortOrderAsc
		{
			get { return _sort_order_asc; }
			set { _sort_order_asc = value; }
		}

		/// <summary>
		/// Extra SQL condition, written without a leading AND. The getter adds " AND " so the
		/// condition can follow the other ones, and returns nothing when the field is empty or
		/// null.
		/// </summary>
		private string _filter = String.Empty;
		public string Filter
		{
			get
			{
				if (_filter == null || _filter.Length <= 0)
					return String.Empty;
				else
					return " AND " + _filter;
			}
			set { _filter = value; }
		}
		/// <summary>
		/// Requested direction, used by the innermost and the outermost ORDER BY of the page query.
		/// </summary>
		public string _BeginSortOrder
		{
			get
			{
				if (_sort_order_asc == false)
					return " DESC";
				else
					return " ASC"; 
			}
		}
		/// <summary>
		/// The opposite direction, used by the middle ORDER BY so that its TOP takes rows from the
		/// end of the inner result.
		/// </summary>
		public string _EndSortOrder
		{
			get
			{
				if (_sort_order_asc == true)
					return " DESC";
				else
					return " ASC";
			}
		}
		/// <summary>
		/// Adds [ltimestamp] as a tie-breaker so that rows with equal sort values keep one order
		/// through the three nested sorts. It is left out when [ltimestamp] is already the sort
		/// column, which would otherwise be listed twice. The inner and outer levels use DESC and
		/// the middle level ASC, following the flip of the main direction.
		/// </summary>
		public virtual string _Begin_SortID
		{
			get
			{
				if (_sort_column_name == "[ltimestamp]")
					return String.Empty;
				else
					return ", [ltimestamp] DESC";
			}
		}
		/// <summary>
		/// Middle-level tie-breaker, reversed to ASC and qualified with the derived-table alias c.
		/// </summary>
		public virtual string _End_SortID
		{
			get
			{
				if (_sort_column_name == "[ltimestamp]")
					return String.Empty;
				else
					return ", c.[ltimestamp] ASC";
			}
		}
		/// <summary>
		/// Outer-level tie-breaker, set back to DESC so the order matches the innermost sort.
		/// </summary>
		public virtual string _End_End_SortID
		{
			get
			{
				if (_sort_column_name == "[ltimestamp]")
					return String.Empty;
				else
					return ", c.[ltimestamp] DESC";
			}
		}
		/// <summary>
		/// Ends the innermost SELECT TOP. For example, [status] ascending gives " ORDER BY [status]
		/// ASC, [ltimestamp] DESC".
		/// </summary>
		public virtual string _Begin_SortColumnFilter
		{
			get { return " ORDER BY " + _sort_column_name + " " + _BeginSortOrder + _Begin_SortID; }
		}
		/// <summary>
		/// Closes the innermost subquery as derived table c and reverses the order, so the middle
		/// TOP picks the last rows of the inner result.
		/// </summary>
		public virtual string _End_SortColumnFilter
		{
			get { return ") c ORDER BY c." + _sort_column_name + " " + _EndSortOrder + _End_SortID; }
		}
		/// <summary>
		/// Closes the middle subquery, reusing the alias c in a new scope, and sorts back into the
		/// requested direction for the caller.
		/// </summary>
		public virtual string _End_End_SortColumnFilter
		{
			get { return ") c ORDER BY c." + _sort_column_name + " " + _BeginSortOrder + _End_End_SortID; }
		}

		/// <summary>
		/// SQL condition on db_identification. GetIndices turns it into the [index] IN list, and
		/// BuildExportAlerts inserts it directly after an AND.
		/// </summary>
		public string HostsFilter
		{
			get { return _hosts_filter; }
			set { _hosts_filter = value; }
		}
		private string _hosts_filter = String.Empty;

		/// <summary>
		/// SQL condition on db_MediaID. GetDeviceIndices turns it into the [MD5] IN list, for
		/// Device alerts only.
		/// </summary>
		public string DeviceIDsFilter
		{
			get { return _device_ids_filter; }
			set { _device_ids_filter = value; }
		}
		private string _device_ids_filter = String.Empty;

		/// <summary>
		/// Holds a parenthesized list such as "(0, 5, 7)". The getter prefixes " AND [index] IN "
		/// and returns nothing when the field is empty. The workers overwrite the field from
		/// GetIndices before building a query.
		/// </summary>
		public string Indices
		{
			get
			{
				if (_indices == null || _indices.Length <= 0)
					return String.Empty;
				else
					return " AND [index] IN " + _indices;
			}
			set
			{
				_indices = value;
			}
		}
		private string _indices = String.Empty;

		/// <summary>
		/// Same as Indices, but the quoted MD5 list is prefixed with " AND [MD5] IN "; the workers
		/// overwrite it from GetDeviceIndices.
		/// </summary>
		public string DeviceIndices
		{
			get
			{
				if (_device_indices == null || _device_indices.Length <= 0)
					return String.Empty;
				else
					return " AND [MD5] IN " + _device_indices;
			}
			set
			{
				_device_indices = value;
			}
		}
		private string _device_indices = String.Empty;

		/// <summary>
		/// Lookup keys for GetIdentification. A media MD5 of "0" means no media lookup, and an
		/// index of -1 makes the worker return without raising the event.
		/// </summary>
		private int _index = -1;
		private string _media_md5 = "0";

		#endregion Data

		#region Get Count
		// Events
		public event CountReceivedHandler CountReceived
		{
			// The Synchronized accessors lock on this instance while they change the subscriber
			// list.
			[System.Runtime.CompilerServices.MethodImplAttribute
			(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_CountReceivedHandler += value; }		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_CountReceivedHandler -= value; }
		}


		// --------------------
		private string GetIndices(IDatabaseClient db_client)
		{
			try
			{
				if (db_client == null || _hosts_filter == null || _hosts_filter.Length <= 0)
					return String.Empty;

				String query = "SELECT [index] FROM db_identification with (nolock) WHERE " + _hosts_filter;

                StringBuilder indices = new StringBuilder();
                // TrimEnd below strips any trailing commas and spaces, not just the literal ", ".
                indices.Append("(0, ");

				using (DataSet data_set = new DataSet())
				{
                if (db_client.ExecuteSelect(data_set, query) == true)
                {
                    if (IsValideDataSet(data_set) == true)
						{
						// Rows whose Index value is null are skipped.
						foreach (DataRow row in data_set.Tables[0].Rows)
							if (!row.IsNull("Index"))
								indices.AppendFormat("{0}, ", row["Index"].ToString());
						}
					}
				}
                return indices.ToString().TrimEnd(", ".ToCharArray()) + ")";
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return String.Empty;
		}
		/// <summary>
		/// Works like GetIndices, but collects [MD5] values from db_MediaID and only when Type is
		/// Device. Each value is quoted with its embedded quotes doubled, so MD5s a and b give
		/// "('0', 'a', 'b')", and no rows give "('0')".
		/// </summary>
		private string GetDeviceIndices(IDatabaseClient db_client)
		{
			try
			{
				if (db_client == null || _device_ids_filter == null || _device_ids_filter.Length <= 0 || Type != eAlertType.Device)
					return String.Empty;

				String query = "SELECT [MD5] FROM db_MediaID with (nolock) WHERE " + _device_ids_filter;

				StringBuilder indices = new StringBuilder();
				indices.Append("('0', ");

				using (DataSet data_set = new DataSet())
				{
					if (db_client.ExecuteSelect(data_set, query) == true)
					{
						if (IsValideDataSet(data_set) == true)
						{
							foreach (DataRow row in data_set.Tables[0].Rows)
								if (!row.IsNull("MD5"))
									indices.AppendFormat("'{0}', ", row["MD5"].ToString().Replace("'", "''"));
						}
					}
				}
				return indices.ToString().TrimEnd(", ".ToCharArray()) + ")";
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return String.Empty;
		}


		/// <summary>
		/// Static named mutex that serializes count requests across all instances. A Mutex belongs
		/// to the thread that acquired it, so GetCountThreadProc both waits for it and releases it
		/// on its own thread.
		/// </summary>
		private static Mutex _CountLock = new Mutex(false, "_CountLock");

		/// <summary>
		/// Returns at once. The count arrives later through CountReceived, raised on a background
		/// thread that does not keep the process alive.
		/// </summary>
		public void GetCount()
		{
			try
			{
				Thread thread_proc = new Thread(new ThreadStart(GetCountThreadProc));
				thread_proc.IsBackground = true;
				thread_proc.Start();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		/// <summary>
		/// Builds the COUNT(*) query over the time window plus the host, device and extra filters,
		/// e.g. "... WHERE [ltimestamp] BETWEEN 100 AND 200 AND [index] IN (0, 5)". It returns
		/// empty when no table is set, which _GetCount turns into -1. Indices and DeviceIndices
		/// must already hold the lists the worker computed.
		/// </summary>
		protected virtual string BuildQueryCount()
		{
			try
			{
				if (_table_name == null || _table_name.Length <= 0)
					return String.Empty;

				return "SELECT COUNT(*) FROM " + _table_name + " with (nolock) WHERE [ltimestamp] BETWEEN " + _time_0.ToString() + " AND " + _time_1.ToString() + Indices + DeviceIndices + Filter;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return String.Empty;
		}
	
		/// <summary>
		/// Worker for GetCount. It waits only 10 ms for _CountLock, so if another count is running
		/// the request is dropped without raising CountReceived. Once the lock is held, the inner
		/// finally raises the event even after an early return: the count is 0 when no connection
		/// was available and -1 when the query failed.
		/// </summary>
		private void GetCountThreadProc()
		{
			bool lock_taken = false;
			try
			{
				if (_CountLock.WaitOne(10,false) == true)
				{
					lock_taken = true;
					int count = 0;
					try
					{
						MonitoringDatabase mon_db = Core.Instance.MonitoringDbManager;
						if (mon_db == null || mon_db.Connection == null)
							return;

						// The filters are resolved first because BuildQueryCount reads the results
						// through Indices and DeviceIndices.
						_indices = GetIndices(mon_db.Connection);
						_device_indices = GetDeviceIndices(mon_db.Connection);
						string query = BuildQueryCount();
						count = _GetCount(mon_db.Connection, query, _type);
					}
					catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					finally
					{
						CountReceivedHandler tmpRecHandler;
						// Takes a snapshot of the delegate and locks on it while invoking, so
						// handlers run on this worker thread with _CountLock still held.
						Monitor.Enter(tmpRecHandler = m_CountReceivedHandler);
						try
						{
							if (m_CountReceivedHandler != null)
								m_CountReceivedHandler(_type, count);
						}
						finally { Monitor.Exit(tmpRecHandler); }
					}
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			finally
			{
				try
				{
					// Releases the mutex only if it was acquired, since ReleaseMutex on a mutex
					// the thread does not own throws.
					if (lock_taken == true)
						_CountLock.ReleaseMutex();
				}
				catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			}
		}
		/// <summary>
		/// Takes an object parameter and ignores it, runs the parameterless worker and logs
		/// anything that escapes.
		/// </summary>
		private void GetCountThreadProc(object value)
		{
			try
			{
				GetCountThreadProc();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		/// <summary>
		/// Runs the count query and parses the first cell of the first row. A missing client, an
		/// empty query, a failed execution, an empty result or a parse failure all yield -1.
		/// </summary>
		private int _GetCount(IDatabaseClient db_client, string query, eAlertType type)
		{
			try
			{
				if (db_client == null || query == null || query.Length <= 0)
					return -1;

				using (DataSet data_set = new DataSet())
				{
				bool executed = db_client.ExecuteSelect(data_set, query);

				// The checks run in order, so each level is known to exist before the next one is
				// read.
				if ((executed == false) || (IsValideDataSet(data_set) == false) || (data_set.Tables[0].Rows[0] == null) ||
					(data_set.Tables[0].Rows[0].ItemArray == null) || (data_set.Tables[0].Rows[0].ItemArray.Length <= 0) ||
					(data_set.Tables[0].Rows[0].ItemArray[0] == null))
					return -1;

				string value = data_set.Tables[0].Rows[0].ItemArray[0].ToString();
				return Int32.Parse(value);
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return -1;
		}
		#endregion Get Cout

		#region Get Alerts
		/// <summary>
		/// Bounds that BuildQueryAlerts checks NbPerPage against.
		/// </summary>
		protected static int _max_per_page = 100000;
		public static int MaxPerPage { get { return _max_per_page; } }

		protected static int _min_per_page = 1;
		public static int MinPerPage { get { return _min_per_page; } }

		public static int _max_interval = 100000;
		public static int MaxInterval { get { return _max_interval; } }

		public static int _min_interval = 1;
		public static int MinInterval { get { return _min_interval; } }


		// Events
		public event AlertsReceivedHandler AlertsReceived
		{
			// Same Synchronized accessor pattern as CountReceived, locking on this instance.
			[System.Runtime.CompilerServices.MethodImplAttribute
			(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_AlertsReceivedHandler += value; }		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_AlertsReceivedHandler -= value; }
		}

		/// <summary>
		/// Returns at once; the page arrives through AlertsReceived. RealCount, NoPage, NbPerPage
		/// and SortColumnName must be set beforehand, or the query is empty and an empty collection
		/// is reported.
		/// </summary>
		public void GetAlerts()
		{
			try
			{
				Thread thread_proc = new Thread(new ThreadStart(GetAlertsThreadProc));
				thread_proc.IsBackground = true;
				thread_proc.Start();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}

		/// <summary>
		/// Builds the export query. [ltimestamp] becomes a UTC datetime by adding it as seconds to
		/// 1970-01-01. Each row is left-joined to db_identification for host name, IP, LDAP and
		/// HostId, and Device alerts are also joined to db_MediaID by MD5. Unlike the page query,
		/// it has no TOP or ORDER BY and applies HostsFilter directly rather than an [index] list.
		/// A table name and a sort column are still required.
		/// </summary>
		protected virtual string BuildExportAlerts()
		{
			try
			{
				if (String.IsNullOrEmpty(_table_name) || String.IsNullOrEmpty(_sort_column_name))
					return String.Empty;

				// HostsFilter is added as its own AND condition; a blank filter means no host
				// restriction.
				string hosts_filter = HostsFilter.Trim().Length > 0 ? String.Format(" AND {0} ", HostsFilter) : String.Empty;

				if (_type == eAlertType.Device)
					return String.Format(
						"SELECT DATEADD(second, [ltimestamp], CONVERT (Datetime, '1970-01-01', 20)) as [UTCdate], [hostname] , [ip] , [LDAP] , [HostId] , [action] , [status] {0} " +
						"FROM {1} AS logs LEFT JOIN  db_identification ON logs.[index] = db_identification.[index] LEFT JOIN  dbo.db_MediaID ON db_MediaID.[MD5] = logs.[MD5] " +
						"WHERE ltimestamp BETWEEN {2} AND {3} {4} {5}",
						ExportQueryBuilder.GetQueryColumns(_type), _table_name, _time_0.ToString(), _time_1.ToString(), hosts_filter, Filter);
				else
					return String.Format(
						"SELECT DATEADD(second, [ltimestamp], CONVERT (Datetime, '1970-01-01', 20)) as [UTCdate], [hostname] , [ip] , [LDAP] , [HostId] , [action] , [status] {0} " +
						"FROM {1} AS logs LEFT JOIN  db_identification ON logs.[index] = db_identification.[index] WHERE ltimestamp BETWEEN {2} AND {3} {4} {5}",
						ExportQueryBuilder.GetQueryColumns(_type), _table_name, _time_0.ToString(), _time_1.ToString(), hosts_filter, Filter);
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return String.Empty;
		}

		/// <summary>
		/// Builds one page from three nested TOP queries. For example, NoPage 2 and NbPerPage 38
		/// give VirtualCount 114. The inner query takes the first 114 rows in the requested order,
		/// the middle one reverses them and takes the last page, and the outer one restores the
		/// order. With RealCount 100, which is below 114, the page is the remainder 100 % 38 = 24
		/// rows; with RealCount 114 or more, it is 38 rows.
		/// </summary>
		protected virtual string BuildQueryAlerts()
		{
			try
			{
				if (String.IsNullOrEmpty(_table_name) || _no_page < 0 || _nb_per_page < _min_per_page || _nb_per_page > _max_per_page ||
					_real_count <= 0 || String.IsNullOrEmpty(_sort_column_name))
					return String.Empty;

				// Stored back into VirtualCount, where the caller can read it.
				_virtual_count = (_no_page + 1) * _nb_per_page;

				return String.Format(
					"SELECT * FROM " +
					"(SELECT TOP " + ((_real_count >= _virtual_count) ? _nb_per_page.ToString() : (_real_count % _nb_per_page).ToString()) + " * FROM (SELECT TOP " + _virtual_count + " * "
					+ "FROM {0} with (nolock) WHERE [ltimestamp] BETWEEN {1} AND {2}{3}{4}{5}{6}{7}{8}",
					_table_name, _time_0.ToString(), _time_1.ToString(), Indices, DeviceIndices, Filter, _Begin_SortColumnFilter, _End_SortColumnFilter, _End_End_SortColumnFilter);
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return String.Empty;
		}
	
		/// <summary>
		/// Serializes alert pages across all instances; IsDoingQuery and ReleaseQuery give callers
		/// access to the same lock.
		/// </summary>
		private static Mutex _AlertsLock = new Mutex(false, "_AlertsLock");

		/// <summary>
		/// Tries the alerts lock for 1 ms. When this returns false, the calling thread now owns the
		/// lock and must call ReleaseQuery from that same thread; meanwhile GetAlertsThreadProc on
		/// other threads gives up after 10 ms. It returns true when another thread holds the lock.
		/// </summary>
		public static bool IsDoingQuery()
		{
			return !(_AlertsLock.WaitOne(1, false));
		}
		/// <summary>
		/// Releases one acquisition made through IsDoingQuery. Calling it from a thread that does
		/// not own the mutex throws.
		/// </summary>
		public static void ReleaseQuery()
		{
			_AlertsLock.ReleaseMutex();
		}

		/// <summary>
		/// Executes the export query and hands the whole DataSet to
		/// ExportQueryBuilder.ExportAlerts. It returns false when there is no client, the query is
		/// empty or execution fails.
		/// </summary>
		private bool _AlertsToFilename(IDatabaseClient db_client, string query, string filename)
		{
			try
			{
				if (db_client == null || query == null || query.Length <= 0)
					return false;

				using (DataSet data_set = new DataSet())
				{
				if (db_client.ExecuteSelect(data_set, query) == false)
					return false;
				return ExportQueryBuilder.ExportAlerts(data_set, filename);
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		/// <summary>
		/// Runs on the caller's thread without taking _AlertsLock. It returns false when there is
		/// no monitoring connection or any step fails.
		/// </summary>
		public bool ExportAlert(string filename)
		{
			try
			{
				MonitoringDatabase mon_db = Core.Instance.MonitoringDbManager;
				if (mon_db == null || mon_db.Connection == null)
					return false;

				string query = BuildExportAlerts();
				return _AlertsToFilename(mon_db.Connection, query, filename);
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}

		/// <summary>
		/// Worker for GetAlerts, built like GetCountThreadProc: a 10 ms try on _AlertsLock, filters
		/// resolved before the query is built, and a finally that raises AlertsReceived once the
		/// lock is held. The collection is created before the try, so subscribers get it empty when
		/// the connection is missing or the query fails. When single rows failed to map, they get
		/// it without those rows.
		/// </summary>
		private void GetAlertsThreadProc()
		{
			bool lock_taken = false;
			try
			{
				if (_AlertsLock.WaitOne(10,false) == true)
				{
					lock_taken = true;
					DalsaVioCollectionBase alerts = new DalsaVioCollectionBase();
					try
					{
						MonitoringDatabase mon_db = Core.Instance.MonitoringDbManager;
						if (mon_db == null || mon_db.Connection == null)
							return;

						_indices = GetIndices(mon_db.Connection);
						_device_indices = GetDeviceIndices(mon_db.Connection);
						string query = BuildQueryAlerts();
						_GetAlerts(mon_db.Connection, alerts, query, _type);
					}
					catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					finally
					{
						AlertsReceivedHandler tmpRecHandler;
						// Invokes the handlers under a lock on the delegate snapshot, still inside
						// _AlertsLock.
						Monitor.Enter(tmpRecHandler = m_AlertsReceivedHandler);
						try
						{
							if (m_AlertsReceivedHandler != null)
								m_AlertsReceivedHandler(_type, alerts);
						}
						finally { Monitor.Exit(tmpRecHandler); }
					}
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			finally
			{
				try
				{
					// Releases the mutex only if this thread acquired it.
					if (lock_taken == true)
						_AlertsLock.ReleaseMutex();
				}
				catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			}
		}
		/// <summary>
		/// Takes an object parameter and ignores it, runs the parameterless worker and logs
		/// anything that escapes.
		/// </summary>
		private void GetAlertsThreadProc(object value)
		{
			try
			{
				GetAlertsThreadProc();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		/// <summary>
		/// Executes the page query and maps the rows with the mapper that matches type. Any type
		/// other than System, Network, Software or Device falls through and returns false.
		/// GetAlertsThreadProc reports whatever the collection holds, whatever this returns.
		/// </summary>
		private bool _GetAlerts(IDatabaseClient db_client, DalsaVioCollectionBase alerts, string query, eAlertType type)
		{
			try
			{
				if (db_client == null || alerts == null || query == null || query.Length <= 0)
					return false;

				using (DataSet data_set = new DataSet())
				{
				if (db_client.ExecuteSelect(data_set, query) == false)
					return false;

				if (type == eAlertType.System)
					return SystemAlertsFromDataSet(data_set, alerts);
				else
					if (type == eAlertType.Network)
						return NetworkAlertsFromDataSet(data_set, alerts);
					else
						if (type == eAlertType.Software)
							return SoftwaresAlertFromDataSet(data_set, alerts);
						else
							if (type == eAlertType.Device)
								return DeviceAlertsFromDataSet(data_set, alerts);
			}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		#endregion Get Alerts

		#region Get Identification
		// Events
		public delegate void IdentificationReceivedHandler(eAlertType type, IdentificationLog identification, DeviceIDLog dil);
		/// <summary>
		/// Static, so every subscriber receives the identification results of all instances.
		/// </summary>
		private static IdentificationReceivedHandler m_IdentificationReceivedHandler = null;

		/// <summary>
		/// Static event; its Synchronized accessors lock on the type rather than on an instance.
		/// </summary>
		public static event IdentificationReceivedHandler IdentificationReceived
		{
			[System.Runtime.CompilerServices.MethodImplAttribute
			(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_IdentificationReceivedHandler += value; }		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_IdentificationReceivedHandler -= value; }
		}

		/// <summary>
		/// Stores the lookup keys in instance fields that the worker thread reads, then returns at
		/// once. Pass media_md5 "0" to skip the media lookup. The worker also needs non-empty table
		/// names and an index of 0 or more.
		/// </summary>
		public void GetIdentification(string table_name, int index, string media_table_name, string media_md5)
		{
			try
			{
				_table_name = table_name;
				_index = index;
				_media_table_name = media_table_name;
				_media_md5 = media_md5;

				Thread thread_proc = new Thread(new ThreadStart(GetIdentificationThreadProc));
				thread_proc.IsBackground = true;
				thread_proc.Start();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		/// <summary>
		/// Static named mutex that serializes identification lookups across instances; it is waited
		/// for and released on the worker thread.
		/// </summary>
		private static Mutex _IdentificationLock = new Mutex(false, "_IdentificationLock");

		/// <summary>
		/// Unlike the count and alert workers, every early return here skips the event: a missed
		/// lock, missing table names, a negative index, no connection or no identification row all
		/// raise nothing. A failed media lookup still raises the event, with dil null.
		/// </summary>
		private void GetIdentificationThreadProc()
		{
			try
			{
				bool lock_taken = false;
				try
				{
					if (_IdentificationLock.WaitOne(10, false) == true)
					{
						lock_taken = true;
						if (_table_name == null || _table_name.Length <= 0 || _media_table_name == null || _media_table_name.Length <= 0 || _index < 0)
							return;

						MonitoringDatabase mon_db = Core.Instance.MonitoringDbManager;
						if (mon_db == null || mon_db.Connection == null)
							return;

						// _index is an int, so only the table name is placed in the query as text.
						string ident_query = String.Format("SELECT * FROM {0} with (nolock) WHERE [index] = {1}", _table_name, _index);
						IdentificationLog identification = _GetIdentification(mon_db.Connection, ident_query);
						if (identification == null)
							return;

						DeviceIDLog dil = null;
						if (_media_md5 != null && _media_md5.CompareTo("0") != 0)
						{
							// The MD5 is quoted, with its embedded quotes doubled.
							string media_query = String.Format("SELECT * FROM {0} with (nolock) WHERE [MD5] = '{1}'", _media_table_name, _media_md5.Replace("'", "''"));
							dil = _GetMedia(mon_db.Connection, media_query);
						}

						IdentificationReceivedHandler tmpRecHandler;
						// Same snapshot-and-lock invocation as the other workers; handlers run
						// with _IdentificationLock held.
						Monitor.Enter(tmpRecHandler = m_IdentificationReceivedHandler);
						try
						{
							if (m_IdentificationReceivedHandler != null)
								m_IdentificationReceivedHandler(_type, identification, dil);
						}
						finally { Monitor.Exit(tmpRecHandler); }
					}
				}
				catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
				finally
				{
					try
					{
						// Released only when acquired, because the early returns above still pass
						// through this finally.
						if (lock_taken == true)
							_IdentificationLock.ReleaseMutex();
					}
					catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		private void GetIdentificationThreadProc(object value)
		{
			try
			{
				GetIdentificationThreadProc();
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
		}
		/// <summary>
		/// Reads only the first row of the result. [index] is unboxed straight to int, so the
		/// column must be stored as a 32-bit integer; any other type throws and the method returns
		/// null through the catch.
		/// </summary>
		private IdentificationLog _GetIdentification(IDatabaseClient db_client, string query)
		{
			try
			{
				if (db_client == null || query == null || query.Length <= 0)
					return null;

				using (DataSet data_set = new DataSet())
				{
				if (db_client.ExecuteSelect(data_set, query) == false)
					return null;

				if (IsValideDataSet(data_set) == false)
					return null;

				DataRow currentRow = data_set.Tables[0].Rows[0];
				if (currentRow == null)
					return null;

				IdentificationLog identification = new IdentificationLog();

				if (!currentRow.IsNull("index"))
					identification.Index = (int)currentRow["index"];
				if (!currentRow.IsNull("IP"))
					identification.IP = currentRow["IP"].ToString();
				if (!currentRow.IsNull("MAC"))
					identification.MAC = currentRow["MAC"].ToString();
				if (!currentRow.IsNull("HostId"))
					identification.HostId = currentRow["HostId"].ToString();
				if (!currentRow.IsNull("HostName"))
					identification.HostName = currentRow["HostName"].ToString();
				if (!currentRow.IsNull("LDAP"))
					identification.AD = currentRow["LDAP"].ToString();
				return identification;
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return null;
		}
		/// <summary>
		/// Same first-row pattern for the media table. VendorID and ProductID are unboxed as long
		/// and then narrowed to int, so those columns must be 64-bit integers.
		/// </summary>
		private DeviceIDLog _GetMedia(IDatabaseClient db_client, string query)
		{
			try
			{
				if (db_client == null || query == null || query.Length <= 0)
					return null;

				using (DataSet data_set = new DataSet())
				{
				if (db_client.ExecuteSelect(data_set, query) == false)
					return null;

				if (IsValideDataSet(data_set) == false)
					return null;

				DataRow currentRow = data_set.Tables[0].Rows[0];
				if (currentRow == null)
					return null;

				DeviceIDLog dil = new DeviceIDLog();

				if (!currentRow.IsNull("md5"))
					dil.MD5 = currentRow["md5"].ToString();
				if (!currentRow.IsNull("VendorID"))
					dil.VendorID = (int)(long)currentRow["VendorID"];
				if (!currentRow.IsNull("ProductID"))
					dil.ProductID = (int)(long)currentRow["ProductID"];
				if (!currentRow.IsNull("SerialID"))
					dil.SerialID = currentRow["SerialID"].ToString();
				if (!currentRow.IsNull("VendorName"))
					dil.VendorName = currentRow["VendorName"].ToString();
				if (!currentRow.IsNull("ProductName"))
					dil.ProductName = currentRow["ProductName"].ToString();
				return dil;
				}
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return null;
		}
		#endregion Get Identification
		// Functions
		#region Data sets
		private static bool SystemAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
		{
			try
			{
				if (IsValideDataSet(data_set) == false || alerts == null)
					return false;

				DataRowCollection collection = data_set.Tables[0].Rows;
				if (collection == null)
					return false;

				foreach (DataRow row in collection)
				{
					if (row != null)
					{
						try
						{
						SystemLog log = new SystemLog();

						if (!row.IsNull("id"))
							log.Id = (long)row["id"];

						if (!row.IsNull("index"))
							log.Index = (int)row["index"];
						if (!row.IsNull("ltimestamp"))
							log.TimeStamp = (long)row["ltimestamp"];
						if (!row.IsNull("action"))
							log.Action = (row["action"] as string);
						if (!row.IsNull("status"))
							log.Status = (row["status"] as string);

						if (!row.IsNull("source"))
							log.Source = (row["source"] as string);
						if (!row.IsNull("dest"))
							log.Destination = (row["dest"] as string);
						if (!row.IsNull("option"))
							log.Option = (row["option"] as string);

						if (!row.IsNull("UserName"))
							log.UserName = (row["UserName"] as string);
						if (!row.IsNull("rid"))
							log.Rid = (uint)(int)row["rid"];
						if (!row.IsNull("cnx_state"))
							log.LogMode = (eCnxState)(int)(byte)row["cnx_state"];

						if (row.Table.Columns.Contains("hostname") && (!row.IsNull("hostname")))
							log.Hostname = (row["hostname"] as string);
						if (row.Table.Columns.Contains("LDAP") && (!row.IsNull("LDAP")))
							log.AD = (row["LDAP"] as string);
						if (row.Table.Columns.Contains("ip") && (!row.IsNull("ip")))
							log.IP = (row["ip"] as string);

						alerts.Add(log);
						}
						catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					}
				}
				return true;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		/// <summary>
		/// Same per-row pattern as SystemAlertsFromDataSet, for the network columns; this mapper
		/// reads no optional hostname, LDAP or ip columns.
		/// </summary>
		private static bool NetworkAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
		{
			try
			{
				if (IsValideDataSet(data_set) == false || alerts == null)
					return false;

				DataRowCollection collection = data_set.Tables[0].Rows;
				if (collection == null)
					return false;

				foreach (DataRow row in collection)
				{
					if (row != null)
					{
						try
						{
						NetworkLog log = new NetworkLog();

						if (!row.IsNull("id"))
							log.Id = (long)row["id"];

						if (!row.IsNull("index"))
							log.Index = (int)row["index"];
						if (!row.IsNull("ltimestamp"))
							log.TimeStamp = (long)row["ltimestamp"];
						if (!row.IsNull("action"))
							log.Action = (row["action"] as string);
						if (!row.IsNull("status"))
							log.Status = (row["status"] as string);

						if (!row.IsNull("metadata"))
							log.MetaData = (row["metadata"] as string);
						if (!row.IsNull("ipdst"))
							log.IpDst = (row["ipdst"] as string);
						if (!row.IsNull("ipsrc"))
							log.IpSrc = (row["ipsrc"] as string);
						if (!row.IsNull("code"))
							log.Code = (row["code"] as string);
						if (!row.IsNull("proto1"))
							log.Proto1 = (row["proto1"] as string);
						if (!row.IsNull("proto2"))
							log.Proto2 = (row["proto2"] as string);

						if (!row.IsNull("UserName"))
							log.UserName = (row["UserName"] as string);
						if (!row.IsNull("rid"))
							log.Rid = (uint)(int)row["rid"];
						if (!row.IsNull("cnx_state"))
							log.LogMode = (eCnxState)(int)(byte)row["cnx_state"];

						alerts.Add(log);
						}
						catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					}
				}
				return true;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		/// <summary>
		/// Same per-row pattern for software rows. It reads type, modname and log, keeps the
		/// optional host columns and has no rid column.
		/// </summary>
		private static bool SoftwaresAlertFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
		{
			try
			{
				if (IsValideDataSet(data_set) == false || alerts == null)
					return false;

				DataRowCollection collection = data_set.Tables[0].Rows;
				if (collection == null)
					return false;

				foreach (DataRow row in collection)
				{
					if (row != null)
					{
						try
						{
						SoftwareLog log = new SoftwareLog();

						if (!row.IsNull("id"))
							log.Id = (long)row["id"];

						if (!row.IsNull("index"))
							log.Index = (int)row["index"];
						if (!row.IsNull("ltimestamp"))
							log.TimeStamp = (long)row["ltimestamp"];
						if (!row.IsNull("type"))
							log.Type = (row["type"] as string);
						if (!row.IsNull("action"))
							log.Action = (row["action"] as string);
						if (!row.IsNull("status"))
							log.Status = (row["status"] as string);

						if (!row.IsNull("modname"))
							log.ModName = (row["modname"] as string);
						if (!row.IsNull("log"))
							log.Log = (row["log"] as string);

						if (!row.IsNull("UserName"))
							log.UserName = (row["UserName"] as string);
						if (!row.IsNull("cnx_state"))
							log.LogMode = (eCnxState)(int)(byte)row["cnx_state"];

						if (row.Table.Columns.Contains("hostname") && (!row.IsNull("hostname")))
							log.Hostname = (row["hostname"] as string);
						if (row.Table.Columns.Contains("LDAP") && (!row.IsNull("LDAP")))
							log.AD = (row["LDAP"] as string);
						if (row.Table.Columns.Contains("ip") && (!row.IsNull("ip")))
							log.IP = (row["ip"] as string);

						alerts.Add(log);
						}
						catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					}
				}
				return true;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		/// <summary>
		/// Same per-row pattern for device rows, with md5 in place of id. Size is unboxed as a
		/// 64-bit value and converted to ulong.
		/// </summary>
		private static bool DeviceAlertsFromDataSet(DataSet data_set, DalsaVioCollectionBase alerts)
		{
			try
			{
				if (IsValideDataSet(data_set) == false || alerts == null)
					return false;

				DataRowCollection collection = data_set.Tables[0].Rows;
				if (collection == null)
					return false;

				foreach (DataRow row in collection)
				{
					if (row != null)
					{
						try
						{
						DeviceLog log = new DeviceLog();

						if (!row.IsNull("md5"))
							log.MD5 = (row["md5"] as string);
						if (!row.IsNull("index"))
							log.Index = (int)row["index"];
						if (!row.IsNull("ltimestamp"))
							log.TimeStamp = (long)row["ltimestamp"];
						if (!row.IsNull("action"))
							log.Action = (row["action"] as string);
						if (!row.IsNull("status"))
							log.Status = (row["status"] as string);

						if (!row.IsNull("source"))
							log.Source = (row["source"] as string);
						if (!row.IsNull("Dest1"))
							log.Dest1 = (row["Dest1"] as string);
						if (!row.IsNull("Dest2"))
							log.Dest2 = (row["Dest2"] as string);
						if (!row.IsNull("Size"))
							log.Size = (ulong)(long)row["Size"];
						if (!row.IsNull("Type"))
							log.Type = (row["Type"] as string);
						if (!row.IsNull("ClassID"))
							log.Class = (row["ClassID"] as string);
						if (!row.IsNull("EnrollmentState"))
							log.EnrollmentState = (row["EnrollmentState"] as string);
						if (!row.IsNull("OwnerName"))
							log.OwnerName = (row["OwnerName"] as string);

						if (!row.IsNull("UserName"))
							log.UserName = (row["UserName"] as string);
						if (!row.IsNull("rid"))
							log.Rid = (uint)(int)row["rid"];
						if (!row.IsNull("cnx_state"))
							log.LogMode = (eCnxState)(int)(byte)row["cnx_state"];

						alerts.Add(log);
						}
						catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
					}
				}
				return true;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		/// <summary>
		/// True only when a first table exists and holds at least one row; callers rely on this
		/// before they read Rows[0].
		/// </summary>
		private static bool IsValideDataSet(DataSet data_set)
		{
			try
			{
				if (data_set == null || data_set.Tables == null || data_set.Tables.Count <= 0 ||
					data_set.Tables[0] == null || data_set.Tables[0].Rows == null || data_set.Tables[0].Rows.Count <= 0)
					return false;

				return true;
			}
			catch (System.Exception exc) { DalsaVio._Utils.Logger.Instance.ShowException(exc); }
			return false;
		}
		#endregion Data sets
	}
}
