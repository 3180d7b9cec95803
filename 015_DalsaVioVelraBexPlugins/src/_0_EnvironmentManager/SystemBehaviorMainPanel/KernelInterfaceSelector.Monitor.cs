/*
 * Loads kernel rules from a database view into a list supplied by the caller. FillInterfacesList
 * checks its argument and connectivity, clears the list, runs the query and turns each row into a
 * KernelRule. It returns 0 on success, -1 when it cannot query, and -2 after showing an exception
 * to the user.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
    using DalsaVio.VelraBex._Types;
    using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
    using KernelRule = DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents.KernelRule;
    using DalsaVio._Utils;
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    ///     Class which loads the kernel component list.
    /// </summary>
    internal class KernelMonitor : ThreadMonitor
    {
        /// <summary>
        /// </summary>
        private struct SColumnsInterfaces
        {
            /// <summary>
            /// Hash values are read from the column named source, and driver names from the column
            /// named dest.
            /// </summary>
            public const string Hash = "source";
            public const string Name = "dest"; 
        }

        /// <summary>
        /// </summary>
        private const string Query = @"SELECT * FROM vw_kernelInfo";

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public int FillInterfacesList(List<KernelRule> collection)
        {
            try
            {
                if ((collection == null) || (!CheckDatabaseConnectivity()))
                {
                    return -1;
                }

                // The list is cleared before the query runs, so a failed select or an invalid data
                // set leaves the caller with an empty list.
                collection.Clear();

                using (var ds = new DataSet())
                {
                    if (!Connection.ExecuteSelect(ds, Query) || !IsValidDataSet(ds))
                    {
                        return -1;
                    }

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string driverName = string.Empty;
                        // Null cells become empty strings. A non-null value that is not a string
                        // becomes null through the as cast.
                        if (!row.IsNull(SColumnsInterfaces.Name))
                        {
                            driverName = row[SColumnsInterfaces.Name] as String;
                        }
                        string driverHashcode = string.Empty;
                        if (!row.IsNull(SColumnsInterfaces.Hash))
                        {
                            driverHashcode = row[SColumnsInterfaces.Hash] as String;
                        }

                        var kernel = new KernelRule(driverName, driverHashcode);

                        // Contains relies on KernelRule's equality, so rows that compare equal are
                        // added only once.
                        if (!collection.Contains(kernel))
                        {
                            collection.Add(kernel);
                        }
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
                return -2;
            }
        }
    }
}
