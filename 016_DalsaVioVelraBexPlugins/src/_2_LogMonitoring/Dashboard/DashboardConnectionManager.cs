using System.Data;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    /// <summary>
    /// Fills the dashboard charts from the report procedures (the ones the environment manager's
    /// dashboard calls).
    /// </summary>
    internal static class DashboardConnectionManager
    {
        public static bool GetAgentStatisticsData(IDatabaseClient connection, DataSet ds, uint days)
        {
            // In an unchecked context a uint above int.MaxValue becomes negative; for example
            // 2147483648 becomes -2147483648.
            return Report.GetAgentStatistics(connection, "urd..rp_agent_statistics", ds, (int)days);
        }

        public static bool GetLastEventsData(IDatabaseClient connection, DataSet ds, uint eventNumber)
        {
            return Report.GetLastEvent(connection, "velrabex..rp_last_event", ds, (int)eventNumber);
        }

        public static bool GetComputerEventsData(IDatabaseClient connection, DataSet ds, uint eventNumber, uint days, uint computerNumber)
        {
            // The argument order follows each procedure. Here events come before days, while
            // rp_significant_event takes days first, so the two must not be swapped.
            return Report.GetComputerEvent(connection, "velrabex..rp_computer_event", ds, (int)eventNumber, (int)days, (int)computerNumber);
        }

        public static bool GetSignificantEventsData(IDatabaseClient connection, DataSet ds, uint days, uint eventNumber)
        {
            return Report.GetSignificantEvent(connection, "velrabex..rp_significant_event", ds, (int)days, (int)eventNumber);
        }
    }
}
