/*
 * Runs agent merge and drop stored procedures through one shared instance that Instance returns.
 * Each method checks database connectivity and then calls a named stored procedure through
 * _connection, which this class uses but does not declare, so it comes from ThreadMonitor. The
 * outcome is mapped to an int: 0 when the call reports success, -1 for a null argument, failed
 * connectivity or an unsuccessful call, and -2 when an exception is thrown and logged to the
 * console.
 */
using System;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;

using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	internal sealed class AgentMonitoreProcedure : ThreadMonitor
	{
		/// <summary>
		/// Created once when the type is initialised and handed out by Instance; no code here
		/// replaces it.
		/// </summary>
		static AgentMonitoreProcedure	_instance = new AgentMonitoreProcedure();

		internal int MergeAgents(MonitoringAgent host1, MonitoringAgent host2)
		{
			try
			{
				if (host1 == null || host2 == null || !CheckDatabaseConnectivity())
					return (-1);

				string _storedproc = "urd.dbo.sk_agent_merge";

				// host1's AgentID goes to @old_id and host2's to @upt_id, so swapping the
				// arguments swaps the IDs the procedure receives.
				SqlParameter[] args = new SqlParameter[] { 
															new SqlParameter("@old_id", host1.AgentID),
															new SqlParameter("@upt_id", host2.AgentID),
														};

				if (_connection.ExecuteStoredProcedure(_storedproc, args))
					return (0);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
				return (-2);
			}
			// Reached when the procedure call returns false without throwing, so it reports the
			// same code as a failed precondition.
			return (-1);
		}

		internal int MergeAgentsByHostName()
		{
			try
			{
				if (!CheckDatabaseConnectivity())
					return (-1);

				string _storedproc = "urd.dbo.sk_agent_merge_by_hostname";

                if (_connection.ExecuteStoredProcedure(120, _storedproc))
					return (0);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
				return (-2);
			}
			return (-1);
		}

		internal int MergeAgentsByAdName()
		{
			try
			{
				if (!CheckDatabaseConnectivity())
					return (-1);

				string _storedproc = "urd.dbo.sk_agent_merge_by_adname";

                if (_connection.ExecuteStoredProcedure(120, _storedproc))
					return (0);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
				return (-2);
			}
			return (-1);
		}

		internal int DropAgents(MonitoringAgent delete)
		{
			try
			{
				if (delete == null || !CheckDatabaseConnectivity())
					return (-1);

				string _storedproc = "urd.dbo.sk_agent_drop";

				SqlParameter[] args = new SqlParameter[] { 
															new SqlParameter("@old_id", delete.AgentID),
														};

                if (_connection.ExecuteStoredProcedure(_storedproc, args))
					return (0);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
				return (-2);
			}
			return (-1);
		}

		internal static AgentMonitoreProcedure	Instance
		{
			get { return (_instance); }
		}
	}
}
