using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.License;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    /// LicStoredProcedures is a class used to manage all stored procedures concerning license
    /// </summary>
    public sealed class LicStoredProcedure
    {
        #region Private attribute
        /// <summary>Event to wait on, to say we have finish to retrieve all licenses</summary>
        private static AutoResetEvent autoevent = new AutoResetEvent(false);
        #endregion

        #region Public Static method

        /// <summary>
        /// Wait on the event that all licences were loaded
        /// </summary>
        public static void WaitOne()
        {
            // Blocks until GetLicenceCollection completes a successful read; an AutoResetEvent
            // releases one waiter per Set and then resets, so a second waiter blocks until the
            // next load.
            autoevent.WaitOne(); 
        }
        
        /// <summary>
        /// AddNewLicence is used to add new license into database
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="lic">license id</param>
        /// <param name="data">license raw data</param>
        /// <param name="env">environnement id that contains license</param>
        /// <returns>0 on succes, -1 in case of error in database request, -2 for an exception</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///  Guid licence = Guid.NewGuid();
        ///  int res = LicStoredProcedure.AddNewLicence(db,license,data,EnvGuid);
        /// </code>
        /// </example>
        public static int AddNewLicence(IDatabaseClient db, Guid lic, byte[] data, Guid env)
        {
            try
            {
                // A null db or an empty environment GUID gives -1; the licence id and data are not
                // checked here.
                if ((db == null) || (env == Guid.Empty))
                {
                    return -1;
                }

                string spName = "sk_lic_add";
                if( !db.ExecuteStoredProcedure(spName, new SqlParameter("@id", lic),new SqlParameter("@data",data),new SqlParameter("@env",env)))
                    return DBErrorCode.ERR_ECHEC;
                else
                    return DBErrorCode.ERR_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// GetLicenceCollection fill the license manager with license available for current context
        /// </summary>
        /// <param name="db">handler to the database access</param>
        /// <param name="mngr">LicenseManager to fill</param>
        /// <returns>0 on succes, -1 in case of error in database request, -2 for an exception</returns>
        /// <example>This sample shows use of this function
        /// <code title="example" lang="cs">
        ///  LicenceManager lic = new LicenseManager();
        ///  int res = LicStoredProcedure.GetLicenceCollection(db,lic);
        /// </code>
        /// </example>
        public static int GetLicenceCollection(IDatabaseClient db, LicenseManager mngr)
        {
            try
            {
                // Starts with no flags; each added licence ORs its information into it.
                ELicenseInformation info = 0;
                if ((db == null) || (mngr == null))
                {
                    return -1;
                }
                string spName = "sk_lic_get";
                using( DataSet ds = new DataSet())
                {
                    if (!db.ExecuteStoredProcedure(ds, spName, null))
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }

                    if ((ds == null) || (ds.Tables.Count <= 0))
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }

                    // Lecture des resultats
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        // A row that fails to load is dropped silently and the others are still
                        // added.
                        try
                        {
                            // A null guid column becomes Guid.Empty instead of skipping the row.
                            Guid lic = new Guid( (r["guid"] is System.DBNull) ? Guid.Empty.ToString() : r["guid"].ToString() );
                            // A null data column is passed to the manager as null; a value that is
                            // not a byte array also becomes null through the as cast.
                            info |= mngr.Add((r["data"] is System.DBNull) ? null : r["data"] as byte[], lic);
                        }
                        catch
                        {
                        }
                    }
                    // Set after all rows are read, including when there were none, so a waiting
                    // thread resumes with the manager fully filled.
                    autoevent.Set();
                    return DBErrorCode.ERR_SUCCESS;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }

        /// <summary>
        /// Fills the older console's licence manager (TypeCore.LicManager) from the same rows;
        /// they hold no antivirus licence.
        /// </summary>
        public static int GetLicenceCollection(IDatabaseClient db, LicenceManager mngr)
        {
            try
            {
                if ((db == null) || (mngr == null))
                {
                    return -1;
                }
                using (DataSet ds = new DataSet())
                {
                    if (!db.ExecuteStoredProcedure(ds, "sk_lic_get", null) || ds.Tables.Count <= 0)
                    {
                        return DBErrorCode.ERR_ECHEC;
                    }
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        try
                        {
                            mngr.Add(r["data"] as byte[], null, (r["guid"] is System.DBNull) ? Guid.Empty : new Guid(r["guid"].ToString()));
                        }
                        catch
                        {
                        }
                    }
                    return DBErrorCode.ERR_SUCCESS;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Universal, false);
            }
            return DBErrorCode.ERR_SERVEREXCEPTION;
        }
        #endregion

        #region Private method used only in this class
        /// <summary>
        /// Constructor
        /// </summary>
        private LicStoredProcedure()
        { }
        
        #endregion
    }
}
