/*
 * Passes four report queries through to StoredProcedures, giving each the caller's connection,
 * stored procedure name and DataSet. Each method returns the boolean result of its call unchanged,
 * so false means that call reported failure. The class holds no state, and the calls need no
 * particular order.
 */
using System.Data;
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Services
{
    public static class Report
    {
        #region public members

        /// <summary>
        /// The period and MaxEvent values are forwarded unchanged, with no range check here.
        /// </summary>
        public static bool GetSignificantEvent( IDatabaseClient connection, string procName, DataSet ds, int period, int MaxEvent )
        {
            if( !StoredProcedures.GetDatasSignificantEvent( connection, procName, ds, period, MaxEvent ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three counts go to the stored procedure call as given, without validation.
        /// </summary>
        public static bool GetComputerEvent( IDatabaseClient connection, string procName, DataSet ds, int nbEvent, int nbDays, int nbComputer )
        {
            if( !StoredProcedures.GetComputerEvent( connection, procName, ds, nbEvent, nbDays, nbComputer ) )
            {
                return false;
            }

            return true;
        }

        public static bool GetLastEvent( IDatabaseClient connection, string procName, DataSet ds, int nbEvent )
        {
            if( !StoredProcedures.GetLastEvent( connection, procName, ds, nbEvent ) )
            {
                return false;
            }

            return true;
        }

        public static bool GetAgentStatistics( IDatabaseClient connection, string procName, DataSet ds, int nbLastDay )
        {
            if( !StoredProcedures.GetAgentStatistics( connection, procName, ds, nbLastDay ) )
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
