/*
 * Reads the distinct network-interface entries from the software log and turns them into
 * NetInterfaceInfo objects in a list the caller supplies. FillInterfacesList checks the list and
 * the inherited database connection, runs the query, then splits each log cell on ':' and reads
 * the segments in pairs as name then hash. The outcome comes back as a DBOperationStatus cast to
 * int.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Data;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// classe permettant de récupérer les informations sur les interfaces réseau
	/// </summary>
	internal class InterfaceMonitor : ThreadMonitor
	{
		#region queries

		struct sColumnsInterfaces
		{
			public const string net_interface = "log";
		}
		const string query_interface = "SELECT DISTINCT([log]) as [log] FROM db_softwarelog WHERE action='INFO' and status = 'NET-INT' ORDER BY[log]";

		#endregion queries

        /// <summary>
        /// remplit une liste avec les interfaces reseau de la querylog
        /// </summary>
        public int FillInterfacesList(List<NetInterfaceInfo> interfaces)
        {
            try
            {
                // A null list or a failed connectivity check returns Error before the list is
                // cleared, so the caller's old entries stay.
                if(interfaces == null || !base.CheckDatabaseConnectivity())
                    return (int)DBOperationStatus.Error;

                interfaces.Clear();

                using(DataSet ds = new DataSet())
                {
                    bool hasData = _connection.ExecuteSelect(ds, query_interface);
                    if(hasData && ThreadMonitor.IsValideDataSet(ds))
                    {
                        DataRowCollection collection = ds.Tables[0].Rows;
                        foreach(DataRow dr in collection)
                        {
                            string interface_cell = string.Empty;
                            if(!dr.IsNull(sColumnsInterfaces.net_interface))
                                interface_cell = dr[sColumnsInterfaces.net_interface] as string;

                            if(!string.IsNullOrEmpty(interface_cell))
                            {
                                // Segments pair up alternately, so "eth0:a1:eth1:b2" yields two
                                // entries; an odd trailing segment such as "eth2" gets a name but
                                // is never added.
                                string[] values = interface_cell.Split(':');
                                NetInterfaceInfo info = null;
                                bool value = false;
                                foreach(string content in values)
                                {
                                    if(!value)
                                    {
                                        info = new NetInterfaceInfo();
                                        info.InterfaceName = content;
                                    }
                                    else
                                    {
                                        info.InterfaceHash = content;
                                        // List.Contains uses NetInterfaceInfo.Equals, which
                                        // compares "name:hash" ignoring case, so duplicates across
                                        // rows are skipped.
                                        if(!interfaces.Contains(info))
                                            interfaces.Add(info);
                                    }
                                    value = !value;
                                }
                            }

                        }
                        // Success is returned even when no row produced an entry.
                        return (int)DBOperationStatus.Success;
                    }
                    else 
                        return (int)DBOperationStatus.Error;
                }
            }
            catch(Exception ex)
            {
                // If an exception is thrown mid-loop, the entries already added stay in the list.
                Logger.Instance.ShowException(ex, Logger.eLogMode.NOTIFY_CLIENT);
                return (int)DBOperationStatus.Exception;
            }
        }
	}
}
