using System.Collections.ObjectModel;
using System.Data;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// Connections to the monitoring databases (Core.MonitoringDbManager).
	/// </summary>
	public class MonitoringDatabase
	{
		public IDatabaseClient Connection { get; set; }

		public IDatabaseClient DashboardConnection { get; set; }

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
