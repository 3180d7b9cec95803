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
	}
}
