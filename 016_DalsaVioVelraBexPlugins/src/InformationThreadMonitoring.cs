/*
 * Refreshes three lookup dictionaries shared with the caller from the database: servers,
 * configurations and policies, then calls the update callback. ThreadProc runs the server load
 * first, then the configuration and policy loads through the same GetFileList routine, then the
 * callback. Each dictionary is locked while it is written, so any other code reading it must lock
 * the same object. Server entries are added or updated in place and never removed, while file
 * lists are cleared and rebuilt on each run. Each load catches and logs its own exceptions, so a
 * failed step does not stop the later ones, and the callback still runs.
 */
using System;
using System.Data;
using DalsaVio._Utils;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Thread used to update policies and configuration lists.
    /// </summary>
    /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/doc/item'/>
    public sealed class InformationThreadMonitoring : ThreadMonitor
    {
        #region iternal enum
        /// <summary>
        /// Column names used both in the SELECT lists and for row lookups, so they must match the
        /// source column names; "id" also serves as the server key.
        /// </summary>
        private struct sColumnsFiles
        {
            public const string file_id = "id";
            public const string file_name = "name";
            public const string file_guid = "guid";

            public const string server_name = "hostname";
            public const string server_ip = "ip";
        }
        #endregion

        #region Members

        /// <summary>
        /// Store monitored policies.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/m_policies/item'/>
        private Dictionary<int, MonitoreFiles> m_policies;

        /// <summary>
        /// Store monitored configurations.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/m_configurations/item'/>
        private Dictionary<int, MonitoreFiles> m_configurations;

        /// <summary>
        /// Store server information (id, hostname, ip...).
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/m_servers/item'/>
        private Dictionary<long, ServerDBInfo> m_servers;

        /// <summary>
        /// Function called once agent list has been updated.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/m_updateAgents/item'/>
        private AgentMonitoringThreadCallback m_updateAgents;

        #endregion

        /// <summary>
        /// Default Constructor.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/constructor/item'/>
        public InformationThreadMonitoring(Dictionary<int, MonitoreFiles> policies,
            Dictionary<int, MonitoreFiles> configurations,
            Dictionary<long, ServerDBInfo> servers,
            AgentMonitoringThreadCallback updateAgents)
        {
            // Keeps references to the caller's dictionaries, so every update below is visible to
            // the code that created this monitor.
            m_servers = servers;
            m_updateAgents = updateAgents;
            m_configurations = configurations;
            m_policies = policies;
        }

        #region private methods for thread

        private void GetServersList()
        {
            try
            {
                if (CheckDatabaseConnectivity())
                {
                   
                    // Builds "SELECT id,hostname,ip FROM urd.dbo.vw_servers".
                    string sql = string.Format("SELECT {0},{1},{2} FROM urd.dbo.vw_servers",
                        sColumnsFiles.file_id, sColumnsFiles.server_name,
                        sColumnsFiles.server_ip);
                    using (DataSet ds = new DataSet())
                    {
                        // Rows are read only when the select reports success and the inherited
                        // IsValideDataSet accepts the result; otherwise m_servers is left
                        // untouched.
                        if (_connection.ExecuteSelect(ds, sql) && IsValideDataSet(ds))
                        {
                            DataRowCollection rows = ds.Tables[0].Rows;

                            long id;
                            ServerDBInfo srv;

                            lock (m_servers)
                            {
                                foreach (DataRow row in rows)
                                {
                                    // A row whose id is null is keyed as 0, so all such rows land
                                    // in one entry and the last one wins.
                                    id = 0;
                                    if (!row.IsNull(sColumnsFiles.file_id))
                                        id = (long)row[sColumnsFiles.file_id];

                                    // Reuses the stored object, so references already held
                                    // elsewhere see the new fields.
                                    if (m_servers.ContainsKey(id))
                                    {
                                        srv = m_servers[id];
                                    }
                                    else
                                    {
                                        srv = new ServerDBInfo();
                                    }

                                    srv.Identifier = id;

                                    // A null hostname or IP keeps the previous value, or the empty
                                    // or zero default for a new entry.
                                    if (!row.IsNull(sColumnsFiles.server_name))
                                        srv.hostname = row[sColumnsFiles.server_name].ToString();

                                    if (!row.IsNull(sColumnsFiles.server_ip))
                                        srv.IP = (long)(row[sColumnsFiles.server_ip]);

                                    // Adds or replaces the entry; servers missing from the view
                                    // stay in the dictionary.
                                    m_servers[id] = srv;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// Reloads one file dictionary from the given query, which must return id, name and guid
        /// columns.
        /// </summary>
        private void GetFileList(string query, Dictionary<int, MonitoreFiles> files, eMonitoreFile emonitorefile)
        {
            try
            {
                if (CheckDatabaseConnectivity())
                {
                    
                    string sql = query;
                    using (DataSet ds = new DataSet())
                    {
                        if (_connection.ExecuteSelect(ds, sql) && IsValideDataSet(ds))
                        {
                            DataRowCollection rows = ds.Tables[0].Rows;

                            MonitoreFiles file;

                            lock (files)
                            {
                                // The dictionary is cleared inside the lock, so a reader that
                                // takes the lock never sees old and new rows mixed. An exception
                                // later in the loop still leaves the dictionary partly filled.
                                files.Clear();
                                foreach (DataRow row in rows)
                                {
                                    file = new MonitoreFiles();
                                    // Unboxing needs an Int32 column; a null id leaves ID at 0.
                                    if (!row.IsNull(sColumnsFiles.file_id))
                                        file.ID = (int)(row[sColumnsFiles.file_id]);

                                    if (!row.IsNull(sColumnsFiles.file_name))
                                        file.FileName = row[sColumnsFiles.file_name].ToString();

                                    // An unparseable GUID is ignored here, so the row is still
                                    // stored with Identifier left as Guid.Empty.
                                    try
                                    {
                                        if (!row.IsNull(sColumnsFiles.file_guid))
                                            file.Identifier = new Guid(row[sColumnsFiles.file_guid].ToString());
                                    }
                                    catch (Exception) { }
                                    // Rows with duplicate IDs overwrite each other, and the last
                                    // row wins.
                                    files[file.ID] = file;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(e);
            }
        }

        #endregion

        #region public method for thread

        /// <summary>
        /// Thread procedure.
        /// <para><b>Important:</b> a database connection
        /// must have been setup in ConfigurationTool
        /// without network or database modification.</para>
        /// </summary>
        /// <remarks>This function is a thread and should <b>NOT</b> be called directly.</remarks>
        /// <include file='Doc/Plugins.xml' path='InformationThreadMonitoring/ThreadProc/item'/>
        public void ThreadProc()
        {
            try
            {
                #region Get Servers List
                // Runs first; its failures are logged inside GetServersList and do not stop the
                // file loads.
                GetServersList();
                #endregion

                #region Get Configuration List

                // For example, "SELECT id, name, guid FROM urd.dbo.db_conf".
                string sql = string.Format("SELECT {0}, {1}, {2} FROM urd.dbo.db_conf",
                   sColumnsFiles.file_id, sColumnsFiles.file_name,
                   sColumnsFiles.file_guid);

                GetFileList(sql, m_configurations, eMonitoreFile.configurations);

                #endregion

                #region Get Policies List

                sql = string.Format("SELECT {0}, {1}, {2} FROM urd.dbo.db_policy",
                   sColumnsFiles.file_id, sColumnsFiles.file_name,
                   sColumnsFiles.file_guid);

                GetFileList(sql, m_policies, eMonitoreFile.policies);

                #endregion

                #region Update view

                if (m_updateAgents != null)
                {
                    // Runs on this worker thread after all three loads, whether or not they
                    // succeeded.
                    m_updateAgents();
                }

                #endregion

            }
            catch (Exception e) { DalsaVio._Utils.Logger.Instance.ShowException(e); }
        }
        #endregion
    }
}
