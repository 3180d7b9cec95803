/*
 * Runs SQL Server stored procedures that merge or drop monitoring agents, through one shared
 * instance of a ThreadMonitor subclass. Each method first calls CheckDatabaseConnectivity and then
 * Connection.ExecuteStoredProcedure, and reports the outcome as an integer instead of throwing. 0
 * means the call reported success. -1 means it was skipped (null agent or no connectivity) or
 * returned false. -2 means an exception was logged.
 */
using System;
using System.Data.SqlClient;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;
using Logger = DalsaVio._Utils.Logger;

namespace DalsaVio.VelraBex.Plugins
{
  #region DalsaVio.VelraBex.Plugins.AgentMonitorProcedure

  internal sealed class AgentMonitorProcedure : ThreadMonitor
  {
    #region Constructor(s)

    /// <summary>
    /// Constructeur par défaut.
    /// </summary>
    public AgentMonitorProcedure()
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Returns the instance built by the static field initializer; the public constructor still
    /// allows other instances.
    /// </summary>
    internal static AgentMonitorProcedure Instance
    {
      get { return AgentMonitorProcedure._instance; }
    }

    #endregion

    #region Public methods

    internal int MergeAgents(MonitoringAgent host1, MonitoringAgent host2)
    {
        int result = -1;
        try
        {
          string command = "urd.dbo.sk_agent_merge";
          if (host1 != null && host2 != null && this.CheckDatabaseConnectivity())
          {
              if (Connection.ExecuteStoredProcedure(
                  command,
                  new SqlParameter("@old_id", host1.AgentID),
                  new SqlParameter("@upt_id", host2.AgentID)))
              {
                  result = 0;
              }
          }
        }
        catch (Exception ex)
        {
          Logger.Instance.ShowException(ex, Logger.eLogMode.Logging, false);
          result = -2;
        }
        return result;
    }

      /// <summary>
      /// One hour becomes a command timeout of 3600 seconds for the two bulk merges. MergeAgents
      /// and DropAgents call the overload without a timeout.
      /// </summary>
      readonly TimeSpan AgentMergeTimeout = TimeSpan.FromHours(1);

      /// <summary>
      /// Calls its procedure with no parameters and the 3600-second timeout, and returns the same
      /// result codes as MergeAgents.
      /// </summary>
      internal int MergeAgentsByHostName()
      {
          int result = -1;
          try
          {
              string command = "urd.dbo.sk_agent_merge_by_hostname";
              if (this.CheckDatabaseConnectivity())
              {
                  if (Connection.ExecuteStoredProcedure(
                      (int)AgentMergeTimeout.TotalSeconds,
                      command))
                  {
                      result = 0;
                  }
              }
          }
          catch (Exception ex)
          {
              Logger.Instance.ShowException(ex, Logger.eLogMode.Logging, false);
              result = -2;
          }
          return result;
      }

      /// <summary>
      /// Same as MergeAgentsByHostName except for the procedure it calls.
      /// </summary>
      internal int MergeAgentsByAdName()
      {
          int result = -1;
          try
          {
              string command = "urd.dbo.sk_agent_merge_by_adname";
              if (this.CheckDatabaseConnectivity())
              {
                  if (Connection.ExecuteStoredProcedure(
                      (int)AgentMergeTimeout.TotalSeconds,
                      command))
                  {
                      result = 0;
                  }
              }
          }
          catch (Exception ex)
          {
              Logger.Instance.ShowException(ex, Logger.eLogMode.Logging, false);
              result = -2;
          }
          return result;
      }

      internal int DropAgents(MonitoringAgent delete)
    {
        int result = -1;
        try
        {
          string command = "urd.dbo.sk_agent_drop";
          if (delete != null && this.CheckDatabaseConnectivity())
          {
              if (Connection.ExecuteStoredProcedure(
                  command,
                  new SqlParameter("@old_id", delete.AgentID)))
              {
                  result = 0;
              }
          }
        }
        catch (Exception ex)
        {
          Logger.Instance.ShowException(ex, Logger.eLogMode.Logging, false);
          result = -2;
        }
        return result;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Created when the type is initialized, before Instance is first read.
    /// </summary>
    private static AgentMonitorProcedure _instance = new AgentMonitorProcedure();

    #endregion
  }

  #endregion
}
