/*
 * Serves a fixed, in-memory catalogue of eight report definitions built once in the constructor.
 * Each block creates one ReportDefinition, adds it to the list, then sets its id, title, date
 * requirement, default period, column types and SQL. Lookups walk that list in insertion order.
 * Every query filters on @StartDate and @EndDate, and all but the configuration-changes query turn
 * epoch-second timestamps into datetimes. That query is also the only one routed to the second
 * database connection.
 */
using System;
using System.Collections.Generic;

using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Data.Impl
{
    public class ReportDefinitionDaoStatic : IReportDefinitionDao
    {
        /// <summary>
        /// Filled only by the constructor. SelectReportDefinitions returns this list itself, so its
        /// order is the order of the blocks below.
        /// </summary>
        private List<ReportDefinition> _definitions = new List<ReportDefinition>();


        /// <summary>
        /// Inserted by String.Format as the database prefix of the configuration-changes view,
        /// giving velrabex3.dbo.lvw_console.
        /// </summary>
        private const string ConfigurationDBName = "velrabex3";


        /// <summary>
        /// Each brace block scopes its own rdef, so the same local name is reused for all eight
        /// definitions.
        /// </summary>
        public ReportDefinitionDaoStatic()
        {
            {
                ReportDefinition rdef = new ReportDefinition();
                // Adding before the properties are set is harmless: the list holds the reference,
                // so the later assignments show up in the stored object.
                _definitions.Add(rdef);

                rdef.Id = "AgentStatus";
                rdef.Title = "Agent Status";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 30;
                // Column names given here must match the SQL aliases exactly, because
                // GetColumnType looks them up by exact, case-sensitive key; any unlisted column
                // reports String.
                rdef.SetColumnType("Last Connection", typeof(DateTime));
                rdef.SetColumnType("Last User Log", typeof(DateTime));
                // The innermost query ranks each log index's system-log rows newest first. It
                // keeps only rows inside the date window whose user is neither ' ' nor 'null'.
                // sysl.r = 1 keeps the newest of these rows. Because that test sits in WHERE,
                // agents with no such row in the window drop out despite the left join. Only
                // hostids starting with A are kept, and the CASE maps cnx_state to a label. The
                // outer ROW_NUMBER then keeps one row per Hostname: the one with the latest Last
                // User Log.
                rdef.Sql = @"
SELECT [Connection State],[Hostname],[Agent Version],[Last Connection],[Username],[Last User Log]
FROM  ( SELECT ROW_NUMBER () OVER(PARTITION BY [Hostname] ORDER BY t.[Last User Log] DESC) AS 'rnk',
*
FROM  (SELECT 
    DISTINCT agent.hostid,
    CASE rt.cnx_state
                 WHEN 0 THEN 'Not connected'
                 WHEN 1 THEN 'Connected'
                 WHEN 2 THEN 'Warning'
                 WHEN 4 THEN 'Standby'
                 ELSE 'Unknown'
            END                                                as [Connection State],
     agent.hostname                                            as [Hostname], 
     agent.version                                             as [Agent Version],
   rt.last_cnx                                               as [Last Connection],
     sysl.[user]                                               as [Username],
 

     DATEADD(second, sysl.[ltimestamp], CONVERT(datetime, '1970-01-01', 20)) as [Last User Log]
    FROM 
               urd.dbo.db_identification          as agent
	 left join urd.dbo.db_realtime                as rt on agentid    = id
     left join velrabex.dbo.db_identification  as lg on lg.hostid  = agent.hostid

     left join (SELECT    ROW_NUMBER () OVER(PARTITION BY [index] ORDER BY ltimestamp DESC) AS 'r',
                          [index], ltimestamp, u.[user] 
                      FROM      velrabex.dbo.db_systemlog  as sl
                      left join velrabex.dbo.db_username        as u  on sl.[userid] = u.[id]
                      WHERE u.[user] <> N' ' 
                      AND  u.[user] <> N'null'
                      AND  sl.ltimestamp > DATEDIFF (second, CONVERT(datetime, '1970-01-01', 20), CONVERT(datetime, @StartDate, 20))
                      AND  sl.ltimestamp <= DATEDIFF (second, CONVERT(datetime, '1970-01-01', 20), CONVERT(datetime, @EndDate, 20))
     ) as sysl on sysl.[index] = lg.[index]
    WHERE agent.hostid like 'A%' 
      AND sysl.r = 1) as t
) as tt
WHERE tt.rnk = 1
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "VelraBexConfigurationChanges";
                rdef.Title = "VelraBex Configuration Changes";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 30;
                // Makes ReportDataDao send this query through Accessor2 instead of Accessor.
                rdef.UseSR2Database = true;
                rdef.SetColumnType("Id", typeof(Int64));
                rdef.SetColumnType("Date", typeof(DateTime));
                // String.Format replaces {0} with ConfigurationDBName, so any literal brace added
                // to this SQL would need doubling. BETWEEN includes both ends, unlike the
                // epoch-second filters in the other reports. 'UP' actions appear only when
                // has_diff = 1.
                String sql = String.Format(@"
SELECT 
    [Id],[dtimestamp] Date, [dbo].[sf_getUsernameFromLogin]([name]) as Username, [Action], [dbo].[sf_gpoType_to_char](xtype) Type, Objects 

FROM 
    {0}.dbo.lvw_console 

WHERE (dtimestamp between 
                        convert(datetime,@StartDate,20) and 
                        convert(datetime,@EndDate,20)) and (action <> 'UP' or (action = 'UP' and has_diff = 1))
", ConfigurationDBName);
                rdef.Sql = sql;
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "StoppedAgents";
                rdef.Title = "Stopped Agents";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 30;
                rdef.SetColumnType("Date", typeof(DateTime));
                // Lists AGENT_STOP software-log entries by host. The window test is
                // start-exclusive and end-inclusive on epoch seconds: a StartDate of 1970-01-02
                // 00:00:00 becomes 86400, so an entry stamped 86400 is left out and one stamped
                // 86401 is kept. The inner join to db_username drops entries whose userid has no
                // match, even though no user column is returned.
                rdef.Sql = @"
SELECT
     velrabex.dbo.db_identification.Hostname,
     DATEADD(second, velrabex.dbo.db_SoftwareLog.ltimestamp, convert (DateTime, N'1970-01-01', 20)) AS Date

FROM
                      velrabex.dbo.db_identification 
         INNER JOIN   velrabex.dbo.db_SoftwareLog 
                      ON velrabex.dbo.db_identification.[index] = velrabex.dbo.db_SoftwareLog.[index]
         INNER JOIN   velrabex.dbo.db_username 
                      ON velrabex.dbo.db_SoftwareLog.userid = velrabex.dbo.db_username.id
WHERE 
    velrabex.dbo.db_SoftwareLog.status = N'AGENT_STOP'
    and ltimestamp > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
    and ltimestamp <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "AgentsConfiguration";
                rdef.Title = "Agents' Configuration";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 7;
   
                rdef.SetColumnType("Date", typeof(DateTime));
                // Keeps CONF_APPLY entries whose log contains '(conf/'. The name column reverses
                // Log and uses patindex to find the first match of the pattern in the reversed
                // text, which is the last occurrence in the original. It then takes up to 255
                // characters after that match and reverses them back. The result is the part of
                // Log just before that occurrence, cut to the nearest 255 characters.
                rdef.Sql = @"
SELECT
     velrabex.dbo.db_identification.Hostname,
     reverse(substring (reverse([Log]), patindex('%/fnoc( %', reverse([Log])) + len('/fnoc( '), 255)) as [Configuration Name],
     DATEADD(second, velrabex.dbo.db_SoftwareLog.ltimestamp, convert (DateTime, N'1970-01-01', 20)) AS Date

FROM
                      velrabex.dbo.db_identification 
         INNER JOIN   velrabex.dbo.db_SoftwareLog 
                      ON velrabex.dbo.db_identification.[index] = velrabex.dbo.db_SoftwareLog.[index]
         INNER JOIN   velrabex.dbo.db_username 
                      ON velrabex.dbo.db_SoftwareLog.userid = velrabex.dbo.db_username.id
WHERE 
    velrabex.dbo.db_SoftwareLog.status = N'CONF_APPLY'
    AND [log] like '%(conf/%'
    and ltimestamp > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
    and ltimestamp <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "AgentsPolicies";
                rdef.Title = "Agents' Policies";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 7;
   
                rdef.SetColumnType("Date", typeof(DateTime));
                // Uses the same reverse-and-patindex extraction as the configuration report, with
                // the policies pattern, so Policy Name is the text of Log just before the
                // pattern's last match. Only CONF_APPLY rows whose log contains '(policies/'
                // qualify.
                rdef.Sql = @"
SELECT
     velrabex.dbo.db_identification.Hostname,
     reverse(substring (reverse([Log]), patindex('%/seicilop( %', reverse([Log])) + len('/seicilop( '), 255)) as [Policy Name],
     DATEADD(second, velrabex.dbo.db_SoftwareLog.ltimestamp, convert (DateTime, N'1970-01-01', 20)) AS Date

FROM
                      velrabex.dbo.db_identification 
         INNER JOIN   velrabex.dbo.db_SoftwareLog 
                      ON velrabex.dbo.db_identification.[index] = velrabex.dbo.db_SoftwareLog.[index]
         INNER JOIN   velrabex.dbo.db_username 
                      ON velrabex.dbo.db_SoftwareLog.userid = velrabex.dbo.db_username.id
WHERE 
    velrabex.dbo.db_SoftwareLog.status = N'CONF_APPLY'
    AND ([log] like '%(policies/%')
    and ltimestamp > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
    and ltimestamp <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "PoliciesViolationsByUserAndAgent";
                rdef.Title = "Policies Violations by User and Agent";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 1;
                rdef.SetColumnType("Date", typeof(DateTime));
                rdef.SetColumnType("Rid", typeof(int));
                // Returns blocked events with status BLK, BLKCREATE or BLKEXECUTE. db_username is
                // joined twice on the same id: once unaliased in the join chain and once as u to
                // supply Username. The parentheses around the three status tests make the date
                // window apply to all of them; without them, AND would bind only to the last test.
                rdef.Sql = @"
SELECT
	 u.[user]					as [Username],
     velrabex.dbo.db_identification.Hostname,
     velrabex.dbo.db_SystemLog.Action,
     velrabex.dbo.db_SystemLog.Status, 
     velrabex.dbo.db_SystemLog.Source,
     velrabex.dbo.db_SystemLog.Dest,
     velrabex.dbo.db_SystemLog.Rid,
     DATEADD(second, velrabex.dbo.db_SystemLog.ltimestamp, convert (DateTime, N'1970-01-01', 20)) AS Date

FROM
                      velrabex.dbo.db_identification 
         INNER JOIN   velrabex.dbo.db_SystemLog 
                      ON velrabex.dbo.db_identification.[index] = velrabex.dbo.db_SystemLog.[index]
         INNER JOIN   velrabex.dbo.db_username 
                      ON velrabex.dbo.db_SystemLog.userid = velrabex.dbo.db_username.id
		 INNER JOIN	  velrabex.dbo.db_username            as u        on u.id      = db_username.id

WHERE 
		(velrabex.dbo.db_SystemLog.status = N'BLK'
    OR	velrabex.dbo.db_SystemLog.status = N'BLKCREATE'
	OR	velrabex.dbo.db_SystemLog.status = N'BLKEXECUTE')

    AND ltimestamp > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
    AND ltimestamp <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "BlockedFiles";
                rdef.Title = "Blocked Files";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 1;
                rdef.SetColumnType("Date", typeof(DateTime));
                rdef.SetColumnType("Rid", typeof(int));
                // Keeps only BLK entries. It excludes the COPY-PASTE and SU actions, any action
                // containing PROCESS, KEYLOG or CONNECT, and rid '0'. Rid is registered as int and
                // Date as DateTime.
                rdef.Sql = @"
SELECT
     velrabex.dbo.db_identification.Hostname,
     velrabex.dbo.db_SystemLog.Action,
     velrabex.dbo.db_SystemLog.Status, 
     velrabex.dbo.db_SystemLog.Source,
     velrabex.dbo.db_SystemLog.Dest,
     velrabex.dbo.db_SystemLog.Rid,
     DATEADD(second, velrabex.dbo.db_SystemLog.ltimestamp, convert (DateTime, N'1970-01-01', 20)) AS Date

FROM
                      velrabex.dbo.db_identification 
         INNER JOIN   velrabex.dbo.db_SystemLog 
                      ON velrabex.dbo.db_identification.[index] = velrabex.dbo.db_SystemLog.[index]
         INNER JOIN   velrabex.dbo.db_username 
                      ON velrabex.dbo.db_SystemLog.userid = velrabex.dbo.db_username.id
WHERE 
    velrabex.dbo.db_SystemLog.status = N'BLK'
    and velrabex.dbo.db_SystemLog.action <> 'COPY-PASTE'
    and velrabex.dbo.db_SystemLog.action <> 'SU'
    and velrabex.dbo.db_SystemLog.action NOT LIKE '%PROCESS%'
    and velrabex.dbo.db_SystemLog.action NOT LIKE '%KEYLOG%'
    and velrabex.dbo.db_SystemLog.action NOT LIKE '%CONNECT%'
    and velrabex.dbo.db_SystemLog.rid <> '0'
    and ltimestamp > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
    and ltimestamp <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }

            {
                ReportDefinition rdef = new ReportDefinition();
                _definitions.Add(rdef);

                rdef.Id = "DevicesAccesses";
                rdef.Title = "Devices Accesses";
                rdef.NeedDate = true;
                rdef.DefaultPeriodDays = 1;
                rdef.SetColumnType("Copy Date", typeof(DateTime));
                rdef.SetColumnType("Copied Size", typeof(Int64));
                // Lists INFO FILE_WRITE entries from the media log, joined to user, host, and
                // media identity by MD5. Manufacturer and Model join a name to its numeric id in
                // parentheses; for example, Name and id 1234 give 'Name  (1234)', with two spaces.
                // Because these are plain joins, a write whose MD5 has no db_mediaID row is not
                // listed.
                rdef.Sql = @"
SELECT 
     
     DATEADD(second, ltimestamp, convert (DateTime, N'1970-01-01', 20))     as [Copy Date],
     h.[hostname]                                                           as [Hostname],
     u.[user]                                                               as [Username], 
     ClassID + N'-' + Type                                                  as [Type],
     mid.VendorName + N'  (' +  cast (mid.vendorId as nvarchar) + N')'      as [Manufacturer], 
     mid.ProductName + N'  (' +  cast (mid.ProductID as nvarchar) + N')'    as [Model], 
     mid.SerialID                                                           as [Serial Number], 
     dest1                                                                  as [Copied File], 
     size                                                                   as [Copied Size]
     
FROM 
                 VelraBex.dbo.db_medialog            as ml
            join VelraBex.dbo.db_username            as u        on u.id      = ml.userid
            join VelraBex.dbo.db_identification      as h        on h.[index] = ml.[index]
            join VelraBex.dbo.db_mediaID             as mid      on mid.MD5   = ml.MD5
WHERE 
             [status] = N'INFO' 
         AND [action] = N'FILE_WRITE'
         AND [ltimestamp] > DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @StartDate, 20))
         AND [ltimestamp] <= DATEDIFF(second, CONVERT (Datetime, '1970-01-01', 20), CONVERT (Datetime, @EndDate, 20))
";
            }
        }

        /// <summary>
        /// Linear search that compares ids with ordinal, case-sensitive string equality. The first
        /// match wins, and an unknown or null id returns null, which callers must check.
        /// </summary>
        public ReportDefinition SelectReportDefinition(string id)
        {
            foreach (ReportDefinition definition in _definitions)
            {
                if (definition.Id == id)
                    return definition;
            }

            return null;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, in constructor order.
        /// </summary>
        public IEnumerable<ReportDefinition> SelectReportDefinitions()
        {
            return _definitions;
        }
    }
}
