/*
 * EDbId lists the connections the program distinguishes. IManagableDBClient adds connection-string
 * login, logout and a connection-state handler to IDatabaseClient.
 */
using System;
using System.Data;

namespace DalsaVio._Utils
{
    public enum EDbId { ConfigurationCnx, KeyCnx, LogMonitoringCnx, DashboardCnx, SrSetupCnx, DBInstallerCnx }
	public interface IManagableDBClient : IDatabaseClient
	{
        bool Login(String connectionString);
        void Logout();
        void SetConnectionStateModifier(StateChangeEventHandler handler);
    }
}
