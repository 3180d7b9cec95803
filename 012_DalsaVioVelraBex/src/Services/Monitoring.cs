using System;
using System.Collections.Generic;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Monitoring service for VelraBex events
    /// </summary>
    public static class Monitoring
    {
        /// <summary>
        /// Maps alert types to their corresponding SQL select columns
        /// </summary>
        private static readonly Dictionary<eAlertType, string> selectColumns;

        /// <summary>
        /// Static constructor initializing the select columns dictionary
        /// </summary>
        static Monitoring()
        {
            selectColumns = new Dictionary<eAlertType, string>();
            // Both column lists end with hostname, LDAP and ip, which come from the
            // db_identification join rather than the alert table.
            selectColumns.Add(eAlertType.ALERT_IPS, " [id], [index], [ltimestamp], [Action], [Status], [source], [dest], [option], [UserName], [rid], [cnx_state],  [hostname], [LDAP], [ip] ");
            selectColumns.Add(eAlertType.ALERT_AV, " [id], [index], [ltimestamp], [Action], [Status], [type], [modname], [log], [UserName], [cnx_state],  [hostname], [LDAP], [ip] ");
        }

        /// <summary>
        /// Builds a query to count alerts within a time range
        /// </summary>
        /// <param name="tableName">Table name to query</param>
        /// <param name="beginTS">Start timestamp</param>
        /// <param name="endTS">End timestamp</param>
        /// <param name="filter">Additional SQL filter</param>
        /// <returns>SQL query string</returns>
        public static string BuildQueryCount(string tableName, long beginTS, long endTS, string filter)
        {
            // BETWEEN includes both ends, so beginTS 100 and endTS 200 count rows stamped 100 and
            // 200. filter is appended after the range, so it must be empty or start with AND.
            return "SELECT COUNT(*) FROM (SELECT logs.*, identification.hostname, identification.LDAP, identification.ip " +
                    " from dbo.db_identification as identification join (SELECT * FROM " + tableName + " with (nolock)) as logs on logs.[index] = identification.[index]) as viewLog " +
                    " WHERE viewLog.[ltimestamp] BETWEEN " +
                    beginTS.ToString() + " AND " + endTS.ToString() + " " + filter;
        }

        /// <summary>
        /// Builds a query to fetch alerts per page for pagination
        /// </summary>
        /// <param name="alertType">Type of alerts to fetch</param>
        /// <param name="tableName">Table name to query</param>
        /// <param name="pageSize">Number of rows per page</param>
        /// <param name="pageOffset">Page offset</param>
        /// <param name="beginTS">Start timestamp</param>
        /// <param name="endTS">End timestamp</param>
        /// <param name="filter">Additional SQL filter</param>
        /// <param name="orderArgs">ORDER BY clause</param>
        /// <returns>SQL query string</returns>
        public static string BuildQueryAlertsPerPage(eAlertType alertType, string tableName, string pageSize, int pageOffset, long beginTS, long endTS, string filter, string orderArgs)
        {
            // Inner query gets no ORDER BY, so row order depends only on orderArgs. pageSize is
            // inserted verbatim and pageOffset fills the inner TOP. Throws KeyNotFoundException
            // for alert types without an entry in selectColumns.
            return string.Format(
                "SELECT {0} FROM (SELECT TOP {1} * FROM (SELECT TOP {2} * FROM ({3}) as ViewLog {4}",
                selectColumns[alertType],
                pageSize,
                pageOffset,
                BuildQueryAlerts(tableName, beginTS, endTS, filter, string.Empty),
                orderArgs);
        }

        /// <summary>
        /// Builds a query to fetch alerts
        /// </summary>
        /// <param name="tableName">Table name to query</param>
        /// <param name="beginTS">Start timestamp</param>
        /// <param name="endTS">End timestamp</param>
        /// <param name="filter">Additional SQL filter</param>
        /// <param name="orderArgs">ORDER BY clause</param>
        /// <returns>SQL query string</returns>
        public static string BuildQueryAlerts(string tableName, long beginTS, long endTS, string filter, string orderArgs)
        {
            // filter and orderArgs are joined with no separator, so a non-empty orderArgs needs
            // its own leading space.
            return "SELECT logs.*, identification.hostname, identification.LDAP, identification.ip " +
                    " from dbo.db_identification as identification join (SELECT * FROM " + tableName + " with (nolock)) as logs on logs.[index] = identification.[index]" +
                    " WHERE [ltimestamp] BETWEEN " + beginTS.ToString() + " AND " + endTS.ToString() + " " + filter + orderArgs;
        }
    }
}
