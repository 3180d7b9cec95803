using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// Connections to the monitoring databases (Core.MonitoringDbManager).
	/// </summary>
	public class MonitoringDatabase
	{
		/// <summary>
		/// The log database (the master's DatabaseConfiguration.DatabaseName).
		/// </summary>
		public const string DatabaseName = "velrabex";

		public IDatabaseClient Connection { get; set; }

		public IDatabaseClient DashboardConnection { get; set; }

		/// <summary>
		/// The key database (srkey) on the instance of Configuration.DbKey (ThreadMonitorKeyDB).
		/// </summary>
		public IDatabaseClient KeyConnection { get; set; }

		/// <summary>
		/// Logs in to the log database on the instance (Configuration.Db) with the credentials of
		/// the console's connection, once for the log viewers and once for the dashboards, and to
		/// the key database on its instance (Configuration.DbKey); a login that fails leaves its
		/// connection null.
		/// </summary>
		public MonitoringDatabase(IDatabaseClient console, string instance, string keyInstance)
		{
			SqlConnectionStringBuilder login = new SqlConnectionStringBuilder(console.ConnectionString);
			Connection = Login(login, instance, DatabaseName, EDbId.LogMonitoringCnx);
			DashboardConnection = Login(login, instance, DatabaseName, EDbId.DashboardCnx);
			KeyConnection = Login(login, keyInstance, "srkey", EDbId.KeyCnx);
		}

		private static IDatabaseClient Login(SqlConnectionStringBuilder login, string instance, string database, EDbId id)
		{
			DatabaseManager manager = new DatabaseManager();
			return manager.Login(DatabaseClientType.srLogDatabase, login.IntegratedSecurity, instance, login.UserID, login.Password, database, id) ? manager[login.UserID, id] : null;
		}

		/// <summary>
		/// Names of the databases on the monitoring connection's server (016 ConfigurationPanel).
		/// </summary>
		public Collection<string> GetDatabaseList()
		{
			Collection<string> names = new Collection<string>();
			using (DataSet ds = new DataSet())
			{
				if (Connection != null && Connection.ExecuteSelect(ds, "SELECT name FROM sys.databases") && ds.Tables.Count > 0)
				{
					foreach (DataRow row in ds.Tables[0].Rows)
						names.Add(row[0] as string);
				}
			}
			return names;
		}
	}
}
