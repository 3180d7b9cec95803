using System;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    #region Public methods
    /// <summary>
    /// Class used to store agent in table.
    /// </summary>
	/// <include file='Doc/Plugins.xml' path='AgentsTable/doc/item'/> 
    public sealed class AgentsTable
    {
        /// <summary>
        /// Stores the agent list.
        /// <para>Keys are agent ids, values are MHost objects.</para>
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='AgentsTable/_agents/item'/> 
        public readonly System.Collections.Hashtable _agents = new System.Collections.Hashtable();

        /// <summary>
        /// Add an agent to picked list or updates it if already stored.
        /// </summary>
        /// <param name="agent">Agent to store.</param>
        /// <param name="server">Session server IP.</param>
        /// <param name="networkID">Enclosing network id.</param>
		/// <include file='Doc/Plugins.xml' path='AgentsTable/Add/item'/> 
        public void Add(DalsaVio.VelraBex._Types.MHost agent, string server, string networkID)
        {
            try
            {
                // Keyed by hostid. A second report of the same agent, for example from another
                // server, is merged rather than added.
                DalsaVio.VelraBex._Types.MHost old = _agents[agent.hostid] as DalsaVio.VelraBex._Types.MHost;
                if (old != null)
                { // already in hash-table, keep most recent info

                    // The newest configuration time and the earliest start time are kept from both
                    // reports.
                    int conf_timestamp = Math.Max(old.conf_timestamp, agent.conf_timestamp);
                    int start_timestamp = Math.Min(old.start_timestamp, agent.start_timestamp);

                    // The stored report is newer, so the stored object stays in the table and only
                    // its timestamps are merged. Its networkID and serverIP are left as they were.
                    if (old.last_timestamp > agent.last_timestamp)
                    { // /!\
                        old.conf_timestamp = conf_timestamp;

                        // A zero start time counts as unset and never overwrites a stored value.
                        if (start_timestamp != 0)
                        {
                            old.start_timestamp = start_timestamp;
                        }
                        return;
                    }

                    agent.conf_timestamp = conf_timestamp;
                    if (start_timestamp != 0)
                    {
                        agent.start_timestamp = start_timestamp;
                    }

                    // The newer report may lack a conf_id, so the older one is carried over.
                    if (string.IsNullOrEmpty(agent.conf_id))
                    { // bug for old agent versions
                        agent.conf_id = old.conf_id;
                    }
                }

                /* Important note:
                networkID is always set correctly
                serverIP are not necessarily correct (/bug ?);
                -> this function is always efficiently called with the same networkID
                -> only store most recent info for fields not set at the same time
                -> serverIP is _not_ kept, if old <> agent (update at the same time)
                */

                agent.networkID = networkID;
                agent.serverIP = server;
                // The newer object replaces the old one. Any exception above is swallowed and the
                // agent is then not stored.
                _agents[agent.hostid] = agent;
            }
            catch (Exception) { }
        }
    }

    ///////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Thread retrieving the policies, servers and monitored networks.
    /// </summary>
	/// <include file='Doc/Plugins.xml' path='ServerListThread/doc/item'/> 
    public sealed class ServerListThread
    {
        private System.Collections.Hashtable networkCollection_;
        private System.Collections.ArrayList policyList_;
        private System.Collections.ArrayList serversList_;
        private AgentThreadCallBack callback_;

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="callback">Callback used when thread has finished.<para>Must not be null.</para></param>
        /// <param name="networkCollection">HashTable where networks are associated with their GUID.<para>Must not be null.</para></param>
        /// <param name="policyList">List of policies.<para>Must not be null.</para></param>
        /// <param name="serversList">List of servers.<para>Must not be null.</para></param>
		/// <include file='Doc/Plugins.xml' path='ServerListThread/constructor/item'/> 
        public ServerListThread(AgentThreadCallBack callback, System.Collections.Hashtable networkCollection, System.Collections.ArrayList policyList, System.Collections.ArrayList serversList)
        {
            networkCollection_ = networkCollection;
            policyList_ = policyList;
            serversList_ = serversList;
            callback_ = callback;
        }

        private void GetPolicyList()
        {
            if (Core.Instance.databaseConnection != null)
            {
                IDatabaseClient connection = Core.Instance.databaseConnection;

                System.Data.DataSet ds = new System.Data.DataSet();
                connection.ExecuteStoredProcedure(ds, "sk_monitoring_getPolicies", null);

                // The previous policy list is cleared only when the query returns rows; an empty
                // result keeps the old list.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    policyList_.Clear();
                    // Policy_GUID is a struct, so each Add stores its own copy even though the
                    // same local is reused.
                    Policy_GUID policy;

                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        policy.guid = row["GUID"].ToString();
                        policy.name = row["name"].ToString();

                        policyList_.Add(policy);
                    }
                }
            }
        }
        private void GetNetworks()
        {
            // retrieve list of master hosts

            if (Core.Instance.databaseConnection != null)
            {
                IDatabaseClient connection = Core.Instance.databaseConnection;

                System.Data.DataSet ds = new System.Data.DataSet();

                connection.ExecuteStoredProcedure(ds, "sk_monitoring_getMasters", null);

                // Fixed port used for every server connection.
                int mport = Services.Master.ServerPort;

                if (ds.Tables.Count > 0)
                {
                    // The lock is held for the whole pass, network calls included, so GetAgents
                    // waits until the server list is rebuilt.
                    lock (serversList_)
                    {
                        serversList_.Clear();


                        foreach (System.Data.DataTable dt in ds.Tables)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in dt.Rows)
                                {
                                    string ip = dr["IP"].ToString();

                                    DalsaVio.VelraBex._Utils.NetworkConnection Cnx = new DalsaVio.VelraBex._Utils.NetworkConnection(DalsaVio.VelraBex._Utils.eSecureProtocol.RMTP_SSL_over_TCP);
                                    try
                                    {
                                        if (Cnx.CreateConnection(ip, mport, Core.Instance.Configuration.CertificateConfiguration))
                                        {
                                            // Only servers that accepted the connection are listed
                                            // for the agent pass.
                                            serversList_.Add(ip);

                                            byte[] network = Cnx.getMonitoredNetwork();
                                            if (network != null && network.Length > 0)
                                            {
                                                DalsaVio.VelraBex._Types.MNetworkCollection net_coll = new DalsaVio.VelraBex._Types.MNetworkCollection();
                                                XmlUtils.LoadConfiguration(net_coll, network);

                                                lock (networkCollection_)
                                                {
                                                    foreach (DalsaVio.VelraBex._Types.MNetwork net in net_coll)
                                                    {
                                                        // networkCollection_ is used as a set keyed by
                                                        // network id; the value 1 carries no meaning.
                                                        if (net != null && net.networkid != null)
                                                            networkCollection_[net.networkid] = 1;
                                                    }
                                                }

                                                net_coll.Clear();
                                                net_coll = null;
                                            }
                                        }
                                        else
                                            Logger.Instance.LogUserMessage(string.Format("{0} : {1}.", Messages.GetString("Unable to connect"), ip), eMessageSeverity.error);

                                        Cnx.Close();

                                        // An invalid certificate stops the pass at once, leaving
                                        // the remaining servers unqueried and unlisted.
                                        if (Cnx.InvalidCertificate)
                                        {
                                            return;
                                        }
                                    }
                                    catch (Exception e) { Cnx.Close(); Logger.Instance.LogUserMessage(string.Format("{0} : {1}.", Messages.GetString(e.Message), ip), eMessageSeverity.error); }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main thread procedure.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='ServerListThread/ThreadProc/item'/> 
        public void ThreadProc()
        {
            try
            {
                // Policies are loaded before servers and networks, and the callback runs only when
                // both steps complete without an exception.
                GetPolicyList();
                GetNetworks();

                if (callback_!= null)
                    callback_();    
            }
            catch (Exception e) { Logger.Instance.ShowException(e); }

        }
    }

    /// <summary>
    /// Thread retrieving the agents from the servers.
    /// </summary>
	/// <include file='Doc/Plugins.xml' path='AgentThread/doc/item'/> 
    public sealed class AgentThread
    {
        private AgentThreadCallBack callback_;
        private ProgressBarCallBack progressCallback_;

        private System.Collections.ArrayList serversCollection_;
        private AgentsTable agentsCollection_;

        private System.Collections.Hashtable networkCollection_;

        private System.Windows.Forms.Control panel_;

        private int progressMax_;
        private int progressVal_;
        private System.Collections.ArrayList policyList_;

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="callback">Callback used when thread has finished.<para>Must not be null.</para></param>
        /// <param name="progcall">Callback used to set progress bar.<para>Must not be null.</para></param>
        /// <param name="panel">Panel where progressbar is displayed (used to invoke).<para>Must not be null.</para></param>
        /// <param name="agentsCollection">HashTable where agents are associated with their GUID.<para>Must not be null.</para></param>
        /// <param name="serversCollection">List of servers.<para>Must not be null.</para></param>
        /// <param name="policyList">List of policies.<para>Must not be null.</para></param>
        /// <param name="networkCollection">List of enclosing networks.<para>Must not be null.</para></param>
		/// <include file='Doc/Plugins.xml' path='AgentThread/constructor/item'/> 
        public AgentThread(AgentThreadCallBack callback, ProgressBarCallBack progcall,
            System.Windows.Forms.Control panel,
            AgentsTable agentsCollection, System.Collections.ArrayList serversCollection, System.Collections.ArrayList policyList, System.Collections.Hashtable networkCollection)
        {
            agentsCollection_ = agentsCollection;
            serversCollection_ = serversCollection;
        	networkCollection_ = networkCollection;
            progressCallback_ = progcall;
            callback_ = callback;

            policyList_ = policyList;
            panel_ = panel;
        }

        private void ResetProgressBar()
        {
            
            if (progressCallback_ != null && panel_.IsHandleCreated)
            {
                // BeginInvoke posts to the UI thread without waiting. It is skipped while the
                // panel has no window handle.
                panel_.BeginInvoke(progressCallback_, new object[] { 0,1 });
            }
        }

        private void CalcProgressMax()
        {
            // One step per server plus one, starting at 1, so the bar is partly filled before the
            // first server and full after the last.
            progressMax_ = serversCollection_.Count + 1;
            progressVal_ = 1;

            if (progressCallback_ != null && panel_.IsHandleCreated)
            {
                panel_.BeginInvoke(progressCallback_, new object[] { progressVal_, progressMax_ });
            }
        }

        private void IncrementProgressBar()
        {
            if (progressCallback_ != null && panel_.IsHandleCreated)
            {
                // The counter is advanced only when the update can be posted.
                panel_.BeginInvoke(progressCallback_,
                    new object[] { ++progressVal_, progressMax_ });
            }
        }

        private DalsaVio.VelraBex._Types.MNetworkCollection getCollectionID(DalsaVio.VelraBex._Utils.NetworkConnection netConnec)
        {
            try
            {
                // Returns null when the server reports no networks or any error occurs, so the
                // caller skips that server.
                byte[] network = netConnec.getMonitoredNetwork();
                if (network != null && network.Length > 0)
                {
                    DalsaVio.VelraBex._Types.MNetworkCollection net_coll = new DalsaVio.VelraBex._Types.MNetworkCollection();
                    XmlUtils.LoadConfiguration(net_coll, network);

                    return net_coll;
                }
            }
            catch (Exception) { }

            return null;
        }

        private void getAgentsForNetworkID(DalsaVio.VelraBex._Utils.NetworkConnection netConnec, string netID, string server)
        {
            try
            {
                // Errors for one network are swallowed, so the remaining networks are still
                // queried.
                byte[] network = netConnec.getMonitoredForNetwork(netID);

                DalsaVio.VelraBex._Types.MNetworkCollection net_coll = new DalsaVio.VelraBex._Types.MNetworkCollection();
                XmlUtils.LoadConfiguration(net_coll, network);

                lock (agentsCollection_)
                {
                    foreach (DalsaVio.VelraBex._Types.MNetwork net in net_coll)
                    {
                        foreach (DalsaVio.VelraBex._Types.MHost agent in net.ChildCollection)
                        {
                            agentsCollection_.Add(agent, server, netID);
                        }
                    }
                }
            }
            catch (Exception) { }

        }

        private void GetAgents()
        {
            ResetProgressBar();
            CalcProgressMax();

            int mport = Services.Master.ServerPort;

            foreach (DalsaVio.VelraBex._Types.MHost _agent in agentsCollection_._agents.Values)
            {
                // Every known agent is first marked disconnected. Agents that no server reports in
                // this pass stay disconnected.
                _agent.status = DalsaVio.VelraBex._Types.eMonitoringAgentMode.Disconnected;
            }

            try
            {
                lock (serversCollection_)
                {
                    
                    foreach (string ip in serversCollection_)
                    {
                        string curIP = ip;

                        DalsaVio.VelraBex._Utils.NetworkConnection Cnx = new DalsaVio.VelraBex._Utils.NetworkConnection(DalsaVio.VelraBex._Utils.eSecureProtocol.RMTP_SSL_over_TCP);
                        try
                        {
                            if (Cnx.CreateConnection(ip, mport, Core.Instance.Configuration.CertificateConfiguration))
                            {
                                DalsaVio.VelraBex._Types.MNetworkCollection net_coll = getCollectionID(Cnx);
                                if (net_coll != null)
                                {
                                    lock (networkCollection_)
                                    {
                                        foreach (DalsaVio.VelraBex._Types.MNetwork net in net_coll)
                                        {
                                            if (net != null && net.networkid != null)
                                                networkCollection_[net.networkid] = 1;

                                            // Runs while networkCollection_ is locked, so the
                                            // network set stays locked during each agent query.
                                            getAgentsForNetworkID(Cnx, net.networkid, curIP);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e) { DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format("{0} : {1}.", Messages.GetString(e.Message), curIP), eMessageSeverity.error); }

                        try
                        {
                            // Kept in its own try so the connection is closed and progress
                            // advances even when querying the server failed.
                            Cnx.Close();

                            IncrementProgressBar();
                        }
                        catch (Exception e) { DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format("{0} : {1}.", Messages.GetString(e.Message), curIP), eMessageSeverity.error); }
                    }

                    foreach (DalsaVio.VelraBex._Types.MHost agent in agentsCollection_._agents.Values)
                    {
                        // Only a matching policy GUID sets confName; with no match, the previous
                        // name stays.
                        foreach (Policy_GUID guid in policyList_)
                        {
                            if (agent.conf_id == guid.guid)
                                agent.confName = guid.name;
                        }
                    }
                }
            }
            catch (Exception e) { DalsaVio._Utils.Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.error); }
        }

        /// <summary>
        /// Main thread procedure.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='AgentThread/ThreadProc/item'/> 
        public void ThreadProc()
        {
            try
            {
                GetAgents();
            }
            catch (Exception e) { DalsaVio._Utils.Logger.Instance.ShowException(e); }

            // The completion callback is posted to the UI thread, and the bar is reset afterwards
            // even if GetAgents failed.
            if (callback_ != null && panel_.IsHandleCreated)
                panel_.BeginInvoke(callback_);

            ResetProgressBar();
        }
    }
    #endregion
}

namespace DalsaVio.VelraBex._Types
{
    #region Private methods
    /// <summary>
    /// Fonctions diverses utilitaires, (ne proviennent pas de la TS).
    /// </summary>
    /// <remarks>
    /// Code inspiré du livre Programming ASP .NET.
    /// </remarks>
	/// <include file='Doc/Plugins.xml' path='Tools/doc/item'/> 
    public sealed class Tools
    {
        private Tools() { }

        /// <summary>
        /// Convertir un objet en un type spécifique (utilise la même syntaxe que Eiffel)
        /// </summary>
        /// <param name="obj">Objet source</param>
        /// <returns>L'objet source converti dans le type demandé, ou la valeur null si la conversion est irréalisable.</returns>
		/// <include file='Doc/Plugins.xml' path='Tools/CastTo/item'/> 
        public static T CastTo<T>(Object obj)
        {
            // Returns default(T) for null or a mismatched type. For a value type that is the zero
            // value, not null.
            if (obj == null)
                return default(T);
            if (!(obj is T))
                return default(T);
            return (T)obj;
        }
    }
    #endregion


}
