using System;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Data
{
	public enum DBOperationStatus
	{
		Success,
		Error,
		Exception
	}
}

namespace DalsaVio.VelraBex
{
	/// <summary>
	/// Base of the requests that panels run on a worker thread against the console's database
	/// connection (Core.DatabaseConnection, taken when the request is built).
	/// </summary>
	public class ThreadMonitor
	{
		protected IDatabaseClient _connection;

		public ThreadMonitor()
		{
			_connection = Core.Instance.DatabaseConnection;
		}

		public IDatabaseClient Connection
		{
			get { return _connection; }
		}

		public bool CheckDatabaseConnectivity()
		{
			return _connection != null && !_connection.Closed;
		}

		/// <summary>
		/// A result holds at least one table.
		/// </summary>
		public static bool IsValidDataSet(DataSet ds)
		{
			return ds != null && ds.Tables.Count > 0;
		}

		public static bool IsValideDataSet(DataSet ds)
		{
			return IsValidDataSet(ds);
		}
	}

	/// <summary>
	/// A request on the key database (srkey), reached through the monitoring manager's key
	/// connection, else through the console's connection.
	/// </summary>
	public class ThreadMonitorKeyDB : ThreadMonitor
	{
		private const string KeyDatabaseName = "srkey";

		public ThreadMonitorKeyDB()
		{
			MonitoringDatabase monitoring = Core.Instance.MonitoringDbManager;
			if (monitoring != null && monitoring.KeyConnection != null)
				_connection = monitoring.KeyConnection;
		}

		public bool HaveConnectivity()
		{
			bool exists;
			return CheckDatabaseConnectivity() && StoredProcedures.DoesDatabaseExist(_connection, KeyDatabaseName, out exists) && exists;
		}

		public bool ExecuteStoredProcedure(DataSet ds, string procedure, params SqlParameter[] parameters)
		{
			return _connection.ExecuteStoredProcedure(ds, procedure, parameters);
		}

		public bool IsSafeDataSet(DataSet ds)
		{
			return IsValidDataSet(ds);
		}
	}

	/// <summary>
	/// The later name of ThreadMonitor (016 admin log requests, 017 reporting requests).
	/// </summary>
	public class ThreadMonitor2 : ThreadMonitor
	{
	}
}
