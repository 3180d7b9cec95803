/*
 * Refreshes in-memory caches of servers, configuration files, policy files and monitored agents
 * from the urd database, then asks the UI to redraw. ThreadProc sets the order: servers first,
 * then the configuration and policy dictionaries, then agents. Agent rows carry only configuration
 * and policy ids, which are turned into display names by lookup in those two dictionaries. All
 * four collections are passed in and shared with the caller, and each is locked while it is
 * rewritten. When the pass ends, the update callback is queued on the parent control's UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;      
using _Localization = DalsaVio._Localization;
using Utils = DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Connection, CheckDatabaseConnectivity and IsValidDataSet come from ThreadMonitor, and every
    /// query below goes through them.
    /// </summary>
    internal sealed class AgentThreadMonitoring : ThreadMonitor
    {
        /// <summary>
        /// Queued on m_parent's thread after each refresh. When it is null, nothing is queued.
        /// </summary>
        AgentMonitoringThreadCallback m_update;
        /// <summary>
        /// Caller-owned list that GetAgentsList rebuilds from scratch. It is locked while cleared
        /// and while filled, so other readers should lock the same object.
        /// </summary>
        private List<MonitoringAgent>       m_hostCollection;
        /// <summary>
        /// Configuration files keyed by id. GetFileList refills it, and GetAgentsList reads it to
        /// name each agent's configuration.
        /// </summary>
        private Dictionary<Int32, MonitorFiles> m_configurations;
        /// <summary>
        /// Policy files keyed by id, filled and read the same way as m_configurations but used for
        /// PolicyName.
        /// </summary>
        private Dictionary<Int32, MonitorFiles> m_policies;
        /// <summary>
        /// Servers keyed by id. GetServersList updates entries in place and adds new ones, but
        /// never removes any.
        /// </summary>
        private Dictionary<Int64, ServerDBInfo> m_servers;

        /// <summary>
        /// Its UI thread receives m_update, and its handle must exist before BeginInvoke can be
        /// used.
        /// </summary>
        private Control m_parent;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="configurations"></param>
        /// <param name="policies"></param>
        /// <param name="servers"></param>
        /// <param name="update"></param>
        /// <param name="parent"></param>
        public AgentThreadMonitoring(List<MonitoringAgent> collection, Dictionary<Int32, MonitorFiles> configurations, Dictionary<Int32, MonitorFiles> policies, Dictionary<Int64, ServerDBInfo> servers, AgentMonitoringThreadCallback update, System.Windows.Forms.Control parent)
        {
            // These are references, not copies, so the caller sees every change a refresh makes to
            // these collections.
            m_servers = servers;
            m_policies = policies;
            m_configurations = configurations;
            m_update            = update;
            m_hostCollection    = collection;            
            m_parent            = parent;
        }
        /// <summary>
        /// Query the database for the agent list
        /// </summary>
        #region AgentPane/ViewFilterPage/GetAgentsList
        private Boolean GetAgentsList()
        {
            // Any exception is logged and turns the result into false, including an
            // InvalidCastException from a column whose boxed type differs from a cast below. Hosts
            // added before the exception stay in the list.
            try
            {                
                // The list is emptied before connectivity is checked, so a failed check or query
                // leaves it empty rather than stale.
                lock (m_hostCollection)
                {                    
                    m_hostCollection.Clear();
                }
                // if we have a database connection
                if (base.CheckDatabaseConnectivity())
                {                    
                    // Column names here must match the sColumnsRealtime constants. The
                    // configuration state column is read under its short name cst.
                    string stmt = "SELECT agentid, serverid, hostname, hostid, ad_name, os, ip, network, version, licinfo, confid, confVersion,  policyid, policyVersion, cst, cnx_state, createdate, last_cnx, conf_updt, expected_disconnectionDate, uac FROM urd.dbo.vw_realtime";
                    // get the set containing the agents
                    using (DataSet ds = new DataSet())
                    {
                        // ExecuteSelect fills ds. The first table is read only when the select
                        // succeeds and IsValidDataSet accepts the set.
                        if (Connection.ExecuteSelect(ds, stmt) && ThreadMonitor.IsValidDataSet( ds ) )
                        {
                            DataRowCollection rows = ds.Tables[0].Rows;
                            // The lock is held for the whole loop, including the write-back query
                            // below, so readers wait until every row is converted.
                            lock (m_hostCollection)
                            {
                                foreach (DataRow row  in rows)
                                {
                                    // Each row yields a new host. A null column leaves the
                                    // matching property at its default.
                                    MonitoringAgent host = new MonitoringAgent();
                                    if (false == row.IsNull( sColumnsRealtime.serverid ) )
                                    {
                                        // These are unboxing casts, so the column must hold
                                        // exactly Int64. Any other type raises
                                        // InvalidCastException and aborts the refresh.
                                        host.ServerID = (Int64)row[ sColumnsRealtime.serverid ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.agentid ) )
                                    {
                                        host.AgentID = (Int64)row[sColumnsRealtime.agentid];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.hostname ) )
                                    {
                                        host.hostname = row[ sColumnsRealtime.hostname ].ToString( );
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.hostid ) )
                                    {
                                        host.hostid = row[ sColumnsRealtime.hostid ].ToString( );
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.ad_name ) )
                                    {
                                        host.adname = row[ sColumnsRealtime.ad_name ].ToString( );
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.version ) )
                                    {
                                        host.soft_version = (float)row[ sColumnsRealtime.version ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.os ) )
                                    {
                                        // The value is unboxed as Int32 first, because unboxing
                                        // straight to byte would throw; the narrowing to byte
                                        // comes after.
                                        host.OS_database = (byte)(int)row[ sColumnsRealtime.os ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.ip ) )
                                    {
                                        host.ip_database = (Int64)row[ sColumnsRealtime.ip ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.network ) )
                                    {
                                        host.mask_database = (Int64)row[ sColumnsRealtime.network ];
                                    }
                                    if (false == row.IsNull(sColumnsRealtime.licinfo))
                                    {
                                        // Convert.ToInt64 accepts any numeric column type before
                                        // the value is cast to the licence enum. Each listed enum
                                        // value then maps to a localized label.
                                        AgentPanel2.eLicInfo eLicInfo = (AgentPanel2.eLicInfo)Convert.ToInt64(row[sColumnsRealtime.licinfo]);
                                        if (AgentPanel2.eLicInfo.Secure_AVP_Deprecated == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_secur_avp__", true);
                                        }
                                        else if (AgentPanel2.eLicInfo.Secure == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_secure__", true);
                                        }
                                        else if (AgentPanel2.eLicInfo.Professional_AVP_Deprecated == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_pro_avp__", true);
                                        }
                                        else if (AgentPanel2.eLicInfo.Professional == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_pro__", true);
                                        }
                                        else if (AgentPanel2.eLicInfo.SSE == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_ssp__", true);
                                        }
                                        else if (AgentPanel2.eLicInfo.SSE_AVP_Deprecated == eLicInfo)
                                        {
                                            host.lic_info = _Localization.Messages.GetString("__lic_ssp_avp__", true);
                                        }
                                        else
                                        {
                                            // Any licence value not matched above, whether or not
                                            // the enum defines it, is shown as three dashes.
                                            host.lic_info = "---";
                                        }
                                    }

                                    if (false == row.IsNull( sColumnsRealtime.confid ) )
                                    {
                                        // The configuration id and its version must both be boxed
                                        // Int32. A missing version is marked by -1.
                                        Int32 configId = (Int32)row[ sColumnsRealtime.confid ];
                                        Int32 confVersion = -1;
                                        if (false == row.IsNull( sColumnsRealtime.confVersion ) ) confVersion = (Int32)row[ sColumnsRealtime.confVersion ];

                                        MonitorFiles conf;
                                        // TryGetValue leaves conf null for an id not in
                                        // m_configurations, and ConfName then stays unset. This is
                                        // why configurations must be loaded before agents.
                                        m_configurations.TryGetValue(configId, out conf);
                                        if (conf != null)
                                        {
                                            if (confVersion != -1)
                                            {
                                                // Example: a found file named " Default " with
                                                // confVersion 3 gives "Default (3)". A null version
                                                // gives just "Default".
                                                host.ConfName = string.Format("{0} ({1})", conf.FileName.Trim(), confVersion);
                                            }
                                            else
                                            {
                                                host.ConfName = conf.FileName.Trim();
                                            }
                                        }
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.policyid ) )
                                    {
                                        // Same lookup as for the configuration, done against
                                        // m_policies and producing PolicyName in the same "name
                                        // (version)" form.
                                        Int32 policyId = (Int32)row[ sColumnsRealtime.policyid ];
                                        Int32 policyVersion = -1;
                                        if ( false == row.IsNull( sColumnsRealtime.policyVersion ) ) policyVersion = (Int32)row[ sColumnsRealtime.policyVersion ];

                                        MonitorFiles policy;
                                        m_policies.TryGetValue(policyId, out policy);
                                        if (policy != null)
                                        {
                                            if (policyVersion != -1)
                                            {
                                                host.PolicyName = string.Format("{0} ({1})", policy.FileName.Trim(), policyVersion);
                                            }
                                            else
                                            {
                                                host.PolicyName = policy.FileName.Trim();
                                            }
                                        }
                                    }
                                    
                                    if (false == row.IsNull( sColumnsRealtime.conf_st ) )
                                    {
                                        // cst is a boolean: true maps to OK and false maps to KO.
                                        host.conf_version = (bool)row[sColumnsRealtime.conf_st] ? Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion.OK : Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion.KO;
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.cnx_state ) )
                                    {
                                        // The stored connection state holds only until its
                                        // expected disconnection time has passed.
                                        host.status_database = (byte)row[ sColumnsRealtime.cnx_state ];
                                        // host.status is read right after status_database is set.
                                        // Hosts already disconnected or over the licence limit
                                        // skip the expiry check.
                                        if (eMonitoringAgentState.disconnected != host.status && eMonitoringAgentState.licenseExceeded != host.status )
                                        {
                                            DateTime expectedDisconnection = (DateTime)row[ sColumnsRealtime.expected_disconnectionDate ];
                                            DateTime now = DateTime.UtcNow;
                                            DateTime unixTime = new DateTime( 1970, 1, 1);

                                            // The agent counts as expired once UTC now is later
                                            // than its expected disconnection time. A time equal
                                            // to the Unix epoch is never treated as expired.
                                            // CompareTo compares ticks only, so the database value
                                            // is taken as UTC. Example: expected 10:00 and now
                                            // 10:05 means the agent is expired.
                                            if ( now.CompareTo( expectedDisconnection ) > 0 && expectedDisconnection.CompareTo( unixTime ) != 0 )
                                            {
                                                // The host is shown as disconnected, and the
                                                // db_realtime row for its agent id is set to
                                                // cnx_state 0. That write goes through
                                                // ExecuteSelect, and its result is not checked.
                                                host.status_database = (byte)eMonitoringAgentState.disconnected;
                                                string update = string.Format( "update urd.dbo.db_realtime set cnx_state = 0 where agentid = {0}", host.AgentID);
                                                Connection.ExecuteSelect( update );
                                            }
                                        }
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.createdate ) )
                                    {
                                        host.firstconnection_database = (DateTime)row[ sColumnsRealtime.createdate ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.last_cnx ) )
                                    {
                                        host.lastconnection_database = (DateTime)row[ sColumnsRealtime.last_cnx ];
                                    }
                                    if (false == row.IsNull( sColumnsRealtime.conf_updt ) )
                                    {
                                        host.updateconf_database = (DateTime)row[ sColumnsRealtime.conf_updt ];
                                    }
                                    
                                    if (false == row.IsNull(sColumnsRealtime.uac))
                                    {
                                        // The uac column must be boxed Int32, since it is unboxed
                                        // directly.
                                        int uacRecommendation = (int)row[sColumnsRealtime.uac];
                                        
                                        // A value that eUacRecommendation does not define is
                                        // replaced by 2 before the switch. A value that matches no
                                        // case leaves agent_recommendation at its default.
                                        switch ((eUacRecommendation)(Enum.IsDefined(typeof(eUacRecommendation), uacRecommendation) ? (int)row[sColumnsRealtime.uac] : 2))
                                        {
                                            //AllowNeg agent recommendations are meant to be the same as Allow ones.
                                            case eUacRecommendation.AllowNeg: host.agent_recommendation = eMonitoringRecommendation.Allow;
                                                break;
                                            case eUacRecommendation.Allow: host.agent_recommendation = eMonitoringRecommendation.Allow;
                                                break;
                                            case eUacRecommendation.NoAccess: host.agent_recommendation = eMonitoringRecommendation.NoAccess;
                                               break;
                                            case eUacRecommendation.Isolate: host.agent_recommendation = eMonitoringRecommendation.Isolate;
                                                break;
                                            case eUacRecommendation.NoRecommendation: host.agent_recommendation = eMonitoringRecommendation.NoRecommendation;
                                                break;
                                        }
                                        
                                    }
                                    // Every row is added, even one whose columns were all null.
                                    m_hostCollection.Add( host );
                                }
                            }
                        }
                    }
                    // Returns true once connectivity holds, even if the select failed or returned
                    // an invalid set. In that case the list is left empty.
                    return true;
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException( ex);
            }
            // Reached when the connectivity check fails or an exception was logged.
            return false;
        }
        #endregion

        /// <summary>
        /// Query the database for the server list
        /// </summary>
        #region AgentPane/ViewFilterPage/GetAgentsList
        private void GetServersList()
        {
            // Follows the same pattern as GetAgentsList, but merges into m_servers instead of
            // clearing it first.
            try
            {
               
                // if we have a database connection
                if (base.CheckDatabaseConnectivity())
                {
                    string stmt = "SELECT id, hostname, ip FROM urd.dbo.vw_servers";
                    using (DataSet ds = new DataSet())
                    {
                        if (Connection.ExecuteSelect(ds, stmt) && ThreadMonitor.IsValidDataSet( ds) )
                        {
                            DataRowCollection rows = ds.Tables[0].Rows;
                            // Locked for the whole merge, so readers never see a half-updated
                            // server.
                            lock (m_servers)
                            {
                                foreach (DataRow row in rows)
                                {
                                    // A null id falls back to 0, so every such row updates the
                                    // same entry.
                                    Int64 serverId = 0;
                                    if (false == row.IsNull( sColumnsServers.id ) )
                                    {
                                        serverId = (Int64)row[ sColumnsServers.id ];
                                    }
                                    ServerDBInfo server;
                                    // An existing ServerDBInfo is reused, keeping the object
                                    // anyone already holds. A null hostname or ip leaves its
                                    // previous value in place.
                                    if (m_servers.ContainsKey( serverId ) )
                                    {
                                        server = m_servers[serverId];
                                    }
                                    else
                                    {
                                        server = new ServerDBInfo( );
                                    }
                                    server.Identifier = serverId;
                                    
                                    if (false == row.IsNull( sColumnsServers.hostname ) )
                                    {
                                        server.hostname = row[ sColumnsServers.hostname ].ToString( );
                                    }
                                    if (false == row.IsNull( sColumnsServers.ip ) )
                                    {
                                        server.IP = (Int64)row[ sColumnsServers.ip ];
                                    }
                                    // Stores new servers. For a reused server this assigns the
                                    // same reference again.
                                    m_servers[serverId] = server;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException( ex );
            }
        }
        #endregion
        #region AgentPane/ViewFilterPage/GetAgentsList

        private enum eMonitorFile
        {
            policies,
            configurations
        }

        /// <summary>
        /// Loads id, name and guid rows from query into files, replacing the whole dictionary under
        /// its lock. It serves both configurations and policies.
        /// </summary>
        private void GetFileList(string query, Dictionary<Int32, MonitorFiles> files, eMonitorFile emonitorfile)
        {
            try
            {
                // if we have a database connection
                if (base.CheckDatabaseConnectivity())
                {
                    using (var ds = new DataSet())
                    {
                        if (Connection.ExecuteSelect(ds, query ) && ThreadMonitor.IsValidDataSet( ds) )
                        {                            
                            DataRowCollection rows = ds.Tables[0].Rows;
                            lock (files)
                            {
                                // Cleared only after a valid result set arrives, so a failed query
                                // keeps the previous entries, unlike the agent list.
                                files.Clear();
                                foreach (DataRow row in rows)
                                {
                                    MonitorFiles conf = new MonitorFiles();
                                    // set the id
                                    if (false == row.IsNull( sColumnsFiles.file_id ) )
                                    {
                                        // id must be boxed Int32. A null id leaves ID at its
                                        // default, so all such rows share one key.
                                        conf.ID = (Int32)row[ sColumnsFiles.file_id ];
                                    }                                    
                                    // set the name
                                    if (false == row.IsNull( sColumnsFiles.file_name ) )
                                    {
                                        conf.FileName = row[ sColumnsFiles.file_name ].ToString();
                                    }   
                                    // A guid that fails to parse throws FormatException, which is
                                    // swallowed here. The row is still stored, without an
                                    // Identifier.
                                    try
                                    {
                                        if (false == row.IsNull( sColumnsFiles.file_guid ) )
                                        {
                                            if (! (sColumnsFiles.file_guid.Equals("guid")))
                                            {
                                                conf.Identifier = new Guid( row[ sColumnsFiles.file_guid ].ToString( ) );
                                            }
                                        }
                                    }
                                    catch (FormatException)
                                    {
                                    }
                                    // Uses indexer assignment, so a duplicate id overwrites the
                                    // earlier row instead of throwing.
                                    files[conf.ID] = conf;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException( ex );
            }                        
        }

        /// <summary>
        /// One full refresh pass. Failures are logged rather than thrown, so a caller running it on
        /// a worker thread sees no exception.
        /// </summary>
        public void ThreadProc()
        {
            try
            {
                // Connection comes from the base class. Without it no query runs, but the UI
                // callback below still fires.
                if (Connection != null)
                {
                    // Order matters: GetAgentsList resolves configuration and policy names from
                    // the dictionaries filled just before it.
                    GetServersList();
                    string stmt = "SELECT id, name, guid FROM urd.dbo.db_conf";
                    GetFileList(stmt, m_configurations, eMonitorFile.configurations);
                    stmt = "SELECT id, name, guid FROM urd.dbo.db_policy";
                    GetFileList(stmt, m_policies, eMonitorFile.policies);
                    GetAgentsList();
                }
                else
                {
                    // The message joins two localized strings in the form "label : reason".
                    String message = String.Format("{0} : {1}", _Localization.Messages.GetString("database for log monitoring", true), _Localization.Messages.GetString("no database connectivity", true));
                    DalsaVio._Utils.Logger.Instance.LogUserMessage( message, DalsaVio._Utils.eMessageSeverity.UserError);
                }
                // Checked after both branches, so the UI is told to refresh whether or not data
                // were loaded. Without a created handle, BeginInvoke would throw
                // InvalidOperationException.
                if (m_update != null && m_parent.IsHandleCreated)
                {
                    // BeginInvoke posts the delegate to the control's UI thread and returns
                    // without waiting, so this pass never blocks on the UI.
                    m_parent.BeginInvoke(m_update);
                }
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException( ex );
            }
        }        
        #endregion

        /// <summary>
        /// The columns of vw_servers read for the servers
        /// </summary>
        private struct sColumnsServers
        {
            /// <summary>
            /// These values must match the column names selected in GetServersList.
            /// </summary>
            public const string id       = "id";
            public const string hostname = "hostname";
            public const string ip       = "ip";
        }

        /// <summary>
        /// Column names read by GetFileList from the db_conf and db_policy selects. server_name and
        /// server_ip hold the same strings as the vw_servers columns.
        /// </summary>
        private struct sColumnsFiles
        {
            /// <summary>
            /// id
            /// </summary>
            public const string file_id      = "id";
            /// <summary>
            /// name
            /// </summary>
            public const string file_name  = "name";

            /// <summary>
            /// guid
            /// </summary>
            public const string file_guid = "guid";

            /// <summary>
            /// hostname
            /// </summary>
            public const string server_name    = "hostname";
            /// <summary>
            /// ip
            /// </summary>
            public const string server_ip      = "ip";
        }
        /// <summary>
        /// The columns of interest in the database for the agents
        /// </summary>
        private struct sColumnsRealtime
        {
            /// <summary>
            /// agentId            
            /// </summary>
            public const string agentid        = "agentid";
            /// <summary>
            /// serverId
            /// </summary>
            public const string serverid       = "serverid";
            /// <summary>
            /// hostname
            /// </summary>
            public const string hostname       = "hostname";
            /// <summary>
            /// hostid
            /// </summary>
            public const string hostid         = "hostid";
            /// <summary>
            /// ad_name
            /// </summary>
            public const string ad_name        = "ad_name";
            /// <summary>
            /// os
            /// </summary>
            public const string os             = "os";
            /// <summary>
            /// ip
            /// </summary>
            public const string ip             = "ip";
            /// <summary>
            /// network
            /// </summary>
            public const string network        = "network";
            /// <summary>
            /// version
            /// </summary>
            public const string version        = "version";
            /// <summary>
            /// confid
            /// </summary>
            public const string confid         = "confid";
            /// <summary>
            /// confVersion
            /// </summary>
            public const string confVersion    = "confVersion";
            /// <summary>
            /// policyid
            /// </summary>
            public const string policyid       = "policyid";
            /// <summary>
            /// policyVersion
            /// </summary>
            public const string policyVersion  = "policyVersion";
            /// <summary>
            /// conf_state
            /// </summary>
            public const string conf_st        = "cst";
            /// <summary>
            /// cnx_state
            /// </summary>
            public const string cnx_state      = "cnx_state";
            /// <summary>
            /// createdate
            /// </summary>
            public const string createdate     = "createdate";
            /// <summary>
            /// last_cnx
            /// </summary>
            public const string last_cnx       = "last_cnx";
            /// <summary>
            /// conf_updt
            /// </summary>
            public const string conf_updt      = "conf_updt";
            /// <summary>
            /// expected_disconnectionDate
            /// </summary>
            public const string expected_disconnectionDate  = "expected_disconnectionDate";
            public const string networkid = "networdid";
            /// <summary>
            /// Read through Convert.ToInt64, so any numeric column type works.
            /// </summary>
            public const string licinfo = "licinfo";
            /// <summary>
            /// Must hold a boxed Int32, since it is unboxed directly.
            /// </summary>
            public const string uac = "uac";
        }
    }
}
