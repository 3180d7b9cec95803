/*
 * Caches the server and agent computer names read from a monitoring database and answers
 * case-insensitive membership queries against them. The constructor loads both lists at once, so a
 * null database throws at construction. RefreshLists reloads both lists.
 */
using System;
using System.Collections.Generic;
using DalsaVio._Utils;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    class ComputerNodeManager
    {
        #region Members

        private List<string> _ServerList;
        private List<string> _AgentList;
        private IDatabaseClient _MonitoringDb;

        #endregion

        #region Constructor

        public ComputerNodeManager(IDatabaseClient monitoringDb)
        {
            _MonitoringDb = monitoringDb;
            RefreshLists();
        }

        #endregion

        public void RefreshLists()
        {
            if (_MonitoringDb == null)
                throw new ArgumentNullException("monitoringDb");

            _ServerList = VelraBex._Utils.StoredProcedures.GetServerList(_MonitoringDb);
            _AgentList = VelraBex._Utils.StoredProcedures.GetAgentList(_MonitoringDb);
        }

        public bool IsComputerAnAgent(string name)
        {
            // Ordinal, case-insensitive match: "SRV01" matches "srv01". A null list gives false.
            return _AgentList != null && _AgentList.Find(a => String.Compare(a, name, StringComparison.OrdinalIgnoreCase) == 0) != null;
        }

        public bool IsComputerAServer(string name)
        {
            return _ServerList != null && _ServerList.Find(s => String.Compare(s, name, StringComparison.OrdinalIgnoreCase) == 0) != null;
        }

    }
}
