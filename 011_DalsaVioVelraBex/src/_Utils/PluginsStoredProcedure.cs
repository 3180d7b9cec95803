/*
 * Reads plugin assemblies stored as raw bytes in the database and adds new ones. GetPlugins loads
 * every row from sk_plugin_get. For each assembly Guid it keeps the newest valid PluginInfo in the
 * caller's dictionary. AddPlugin first calls GetPlugins, then loads the new bytes to read their
 * Guid and version, and calls sk_plugin_add only for a valid plugin newer than the stored one.
 * Codes: 0 success, 1 invalid plugin, 2 not newer, -1 failure, -2 unexpected exception after
 * logging.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Utils
{
  [Obsolete]
  public sealed class PluginsStoredProcedure
  {
    #region Constructors
    /// <summary>
    /// The private constructor blocks instances, so only the static members are used.
    /// </summary>
    private PluginsStoredProcedure( )
    {
    }
    #endregion

    #region Stored Procedures
    /// <summary>
    /// The dictionary is filled in place and not cleared first, so entries it already holds compete
    /// with database rows by version.
    /// </summary>
    public static int GetPlugins( object connection, Dictionary<Guid, PluginInfo> plugins )
    {
      try
      {
        IDatabaseClient dbconnection = connection as IDatabaseClient;
        if ( dbconnection == null )
        {
          return -1;
        }
        string sp = "sk_plugin_get";
        using ( DataSet ds = new DataSet() )
        {
          bool status = dbconnection.ExecuteStoredProcedure( ds, sp, null );
          // At least one result table is needed for 0. An empty first table still returns 0 with
          // nothing added.
          if ( status && ( ds.Tables.Count > 0 ) )
          {
            foreach ( DataRow dr in ds.Tables[0].Rows )
            {
              // Any exception while loading or inspecting one row skips that row and leaves the
              // loop running.
              try
              {
                byte[] data = dr["data"] is DBNull ? null : dr["data"] as byte[];
                if ( data != null )
                {
                  Assembly assembly = Assembly.Load( data );
                  if ( assembly == null )
                  {
                    continue;
                  }
                  PluginInfo plugin = new PluginInfo( assembly );
                  if ( !plugin.IsValid )
                  {
                    continue;
                  }
                  object[] pluginIds = assembly.GetCustomAttributes( typeof( GuidAttribute ), false );
                  // An assembly without a GuidAttribute is not added.
                  if ( pluginIds.Length > 0 )
                  {
                    GuidAttribute guidAttrib = pluginIds[0] as GuidAttribute;
                    Guid guid = new Guid( guidAttrib.Value );
                    if ( plugins.ContainsKey( guid ) )
                    {
                      PluginInfo oldPlugin = plugins[guid];
                      // A row replaces the entry when the held plugin is invalid or the row is
                      // newer. For example, held 1.2 and row 1.3 gives CompareTo > 0, so it is
                      // replaced. With equal versions the first row read stays.
                      if ( !oldPlugin.IsValid || plugin.Version.CompareTo( oldPlugin.Version ) > 0 )
                      {
                        plugins[guid] = plugin;
                      }
                    }
                    else
                    {
                      plugins[guid] = plugin;
                    }
                  }
                }
              }
              catch
              {
              }
            }
            return 0;
          }

          return -1;
        }
      }
      catch ( Exception exc )
      {
        Logger.Instance.ShowException( exc );
        return -2;
      }
    }

    public static int AddPlugin( object connection, byte[] data )
    {
      try
      {
        IDatabaseClient dbconnection = connection as IDatabaseClient;
        if ( dbconnection == null || data == null )
        {
          return -1;
        }

        int retVal = 0;
        Dictionary<Guid, PluginInfo> plugins = new Dictionary<Guid, PluginInfo>();
        // A non-zero code from GetPlugins is passed back unchanged.
        retVal = GetPlugins( connection, plugins );
        if ( retVal != 0 )
        {
          return retVal;
        }

        Guid pluginId;
        try
        {
          // Check the database before adding
          Assembly a = Assembly.Load( data );
          if ( a == null )
          {
            return -1;
          }

          object[] pluginIds = a.GetCustomAttributes( typeof( GuidAttribute ), false );
          if ( pluginIds.Length > 0 )
          {
            GuidAttribute guidAttrib = pluginIds[0] as GuidAttribute;
            pluginId = new Guid( guidAttrib.Value );

            PluginInfo pluginInfo = new PluginInfo( a );
            if ( !pluginInfo.IsValid )
            {
              // the plugin is not valid
              return 1;
            }
            // check whether we can add the plugin: 
            if ( plugins.ContainsKey( pluginId ) )
            {
              PluginInfo oldPlugin = plugins[pluginId];
              // An equal version also gives 2: a new 2.0 against a stored valid 2.0 is refused.
              if ( oldPlugin.IsValid && pluginInfo.Version.CompareTo( oldPlugin.Version ) <= 0 )
              {
                // the added plugin is no newer
                return 2;
              }
            }
          }
          else
          {
            // Bytes with no GuidAttribute are refused with -1.
            return -1;
          }
        }
        catch ( BadImageFormatException bade )
        {
          Logger.Instance.ShowException( bade );
          return -1;
        }

        string sp = "sk_plugin_add";
        // The Guid goes in string form together with the unchanged assembly bytes.
        bool status = dbconnection.ExecuteStoredProcedure( sp, new SqlParameter[] { new SqlParameter( "@id", pluginId.ToString() ), new SqlParameter( "@data", data ) } );
        if ( status )
        {
          return 0;
        }
        return -1;
      }
      catch ( Exception exc )
      {
        Logger.Instance.ShowException( exc );
        return -2;
      }
    }
    #endregion
  }
}
