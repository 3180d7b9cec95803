/*
 * Static wrappers around stored procedures that read and change links between a parent entity and
 * its networks through an IDatabaseClient. GetNetworks turns the first result table into a
 * NetworkCollection. AssignNetwork, UnassignNetwork and UpdateRanks send link changes and report 0
 * or -1. No state is kept between calls, and each method takes its connection as an argument.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Utils
{
  /// <summary>
  /// Stored procedures for sk_network interface
  /// </summary>
  public static class NetworkStoredProcedures
  {
    #region GetNetworks
    public static bool GetNetworks( IDatabaseClient connection, skEntity parent, bool assigned, out NetworkCollection networks )
    {
      // The out collection is created before any check, so callers get an empty, non-null
      // collection even when false is returned.
      networks = new NetworkCollection();

      using ( DataSet ds = new DataSet() )
      {
        // A null parent or connection returns false without calling the database.
        if ( ( parent == null ) || ( connection == null ) )
        {
          return false;
        }

        bool status = connection.ExecuteStoredProcedure( ds, "sk_master_getnetlnk", new SqlParameter[]
            {
              new SqlParameter( "@parentGuid", parent.Guid ),
              new SqlParameter( "@assigned", assigned )
            } );

        if ( !status )
        {
          return false;
        }

        // A call that succeeds but yields no table counts as success with no networks.
        if ( ( ds.Tables == null ) || ( ds.Tables.Count < 1 ) )
        {
          return true;
        }

        // Only the first table is read, and each row needs all seven columns. The direct casts
        // need version stored as Int64, dbState as Int16 and updateDate as DateTime, or an
        // InvalidCastException is thrown. The guid column is parsed from its string form.
        foreach ( DataRow dr in ds.Tables[0].Rows )
        {
          skNetwork network = new skNetwork();
          network.Name = dr["name"].ToString();
          network.Guid = new Guid( dr["guid"].ToString() );
          network.Version = (Int64)dr["version"];
          // md5 and lockOwner use "as", so a DBNull value becomes null instead of throwing.
          network.DatabaseMD5 = dr["md5"] as byte[];
          network.DBState = (skEntity.eDBState)( (Int16)dr["dbState"] );
          network.Owner = dr["lockOwner"] as string;
          // The stored date goes through DateUtils.DateTimeUtcToLocal before it is kept.
          network.UpdateDate = DateUtils.DateTimeUtcToLocal( (DateTime)dr["updateDate"] );
          networks.Add( network );
        }

        return true;
      }
    }
    #endregion

    #region admin
    /// <summary>
    /// Assign given network to parent
    /// </summary>
    /// <param name="connection">current database connection</param>
    /// <param name="parent">parent</param>
    /// <param name="network">network to assign</param>
    /// <returns>Successful -> 0; Database error -> negative value</returns>
    public static int AssignNetwork( IDatabaseClient connection, skEntity parent, skNetwork network, int rank )
    {

      // Any null argument skips the call and gives -1, the same code as a failed procedure call.
      if ( ( connection != null ) && ( parent != null ) && ( network != null ) )
      {
        bool res = connection.ExecuteStoredProcedure( "sk_master_addnetlnk", new SqlParameter[]{
                                                                                                 new SqlParameter( "@parentGuid", parent.Guid ),
                                                                                                 new SqlParameter( "@networkGuid", network.Guid ),
                                                                                                 new SqlParameter( "@rank", rank )
                                                                                                 } );

        if ( res )
        {
          return 0;
        }
      }

      return -1;
    }

    /// <summary>
    /// Unassign given network to parent
    /// </summary>
    /// <param name="connection">current database connection</param>
    /// <param name="parent">parent</param>
    /// <param name="network">network to unassign</param>
    /// <returns>Successful -> 0; Database error -> negative value</returns>
    public static int UnassignNetwork( IDatabaseClient connection, skEntity parent, skNetwork network )
    {
      if ( ( connection != null ) && ( parent != null ) && ( network != null ) )
      {
        bool res = connection.ExecuteStoredProcedure( "sk_master_dropnetlnk", new SqlParameter[]{
                                                                                                 new SqlParameter( "@parentGuid", parent.Guid ),
                                                                                                 new SqlParameter( "@networkGuid", network.Guid )
                                                                                                 } );
        if ( res )
        {
          return 0;
        }
      }

      return -1;
    }

    /// <summary>
    /// Update ranks to managed lists of network lines
    /// </summary>
    /// <param name="connection">current database connection</param>
    /// <param name="parent">parent</param>
    /// <param name="listView">Access to managed lists of network lines pending update ranks</param>
    /// <returns>Successful -> 0; Database error -> negative value</returns>
    public static int UpdateRanks( IDatabaseClient connection, skEntity parent, ListViewEx listView )
    {
      int rank = 1;
      // Ranks start at 1 and follow the order of listView.Lines, so three lines get ranks 1, 2 and
      // 3.
      if ( ( connection != null ) && ( parent != null ) && ( listView != null ) )
      {
        foreach ( ListViewLineEx line in listView.Lines )
        {
          // Each line's Tag is read as an skNetwork, and its Guid is sent for that line's rank.
          skNetwork network = line.Tag as skNetwork;
          // The result of each call is not read, so 0 is returned once every line has been
          // visited.
          connection.ExecuteStoredProcedure( "sk_master_updateranks", new SqlParameter[]{
                                                                                         new SqlParameter( "@parentGuid", parent.Guid ),
                                                                                         new SqlParameter( "@networkGuid", network.Guid ),
                                                                                         new SqlParameter( "@rank", rank )
                                                                                         }
                                             );
          rank++;
        }
        return 0;
      }
      // -1 is returned only when an argument is null.
      return -1;
    }

    #endregion

  }
}
