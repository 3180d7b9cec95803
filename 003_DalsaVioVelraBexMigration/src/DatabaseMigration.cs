using DalsaVio._Utils;
using DalsaVio.Extensions;
using DalsaVio.VelraBex.Xslt.Migration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

/// <summary>
/// Namespace containing all GPO migration code.
/// </summary>
namespace DalsaVio.VelraBex.Migration
{
    /// <summary>
    /// Database migration class.
    /// </summary>
    public static class DatabaseMigration
    {
        #region [Variables - static]
        /// <summary>
        /// Written to the database by UpdateMigrationVersion as the version this migration brings
        /// the data to.
        /// </summary>
        private static readonly Version _version = new Version( "7.2.0.4" );
        /// <summary>
        /// A single transaction shared by all static methods; every statement passes it so all
        /// changes commit or roll back together.
        /// </summary>
        private static IDbTransaction _transaction = null;
        private const string _databasePrefix = "[velrabex3].[dbo].";
        private const string _transactionName = "_TRANSAC__DBINSTALLER_";
        /// <summary>
        /// Bit flag 0x10000000 marking policies that still need conversion; the same value is used
        /// to flag and to list them.
        /// </summary>
        private const int NeedsConversionFlag = 268435456; // 0x10000000
        private static bool _createIdentifierLinks = false;
        #endregion
        #region [Properties]
        /// <summary>
        /// Database connection.
        /// </summary>
        public static IDatabaseClient Connection { get; set; }
        /// <summary>
        /// Database name prefix.
        /// </summary>
        public static string DatabasePrefix
        {
            get { return _databasePrefix; }
        }
        /// <summary>
        /// Specifies if we need the Identifier->GPO links.
        /// </summary>
        public static bool CreateIdentifierLinks
        {
            get { return _createIdentifierLinks; }
            set { _createIdentifierLinks = value; }
        }
        /// <summary>
        /// Current migration version number.
        /// </summary>
        public static Version Version
        {
            get { return _version; }
        }
        #endregion
        #region [Public methods]
        /// <summary>
        /// Begin the transaction on the attached database.
        /// </summary>
        public static bool BeginTransaction()
        {
            // Calling again reuses the open transaction instead of starting a second one.
            if( _transaction == null )
                _transaction = Connection.BeginTransaction( _transactionName );
            // Shared with the database post-step so its writes join the same transaction.
            PostDatabase72.GlobalTransaction = _transaction;
            return( _transaction != null );
        }

        /// <summary>
        /// Commit changes to the database.
        /// </summary>
        public static void Commit()
        {
            if( _transaction != null )
            {
                _transaction.Commit();
                // Cleared after commit so the next BeginTransaction opens a fresh transaction.
                _transaction.Dispose();
                _transaction = null;
            }
        }

        /// <summary>
        /// Revert changes to the database.
        /// </summary>
        public static void Rollback()
        {
            if( _transaction != null )
            {
                _transaction.Rollback();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        public static int AddPolicyTypeToConverter( XsltConverter converterInOut, int policyTypeIn, Guid destinationEnvironment, Dictionary<Guid, string> gpoNames )
        {
            if( converterInOut == null ) throw new ArgumentNullException( "converterInOut" );
            if( gpoNames == null ) throw new ArgumentNullException( "gpoNames" );
            int count = 0;
            using( DataSet dataSet = new DataSet() )
            {
                string storedProcedureCall = DatabasePrefix + "[sk_migration_list_by_type]";
                SqlParameter[] pars = new SqlParameter[] { new SqlParameter( "environmentGuid", destinationEnvironment ), new SqlParameter( "type", policyTypeIn ), new SqlParameter( "gpoAttribute", NeedsConversionFlag ) };
                dataSet.Locale = CultureInfo.InvariantCulture;
                if( Connection.ExecuteStoredProcedure( dataSet, _transaction, storedProcedureCall, pars ) && dataSet.IsSafe() ) // note that specifying the DataSet will take care of its initialization
                    foreach( DataRow gpoTuple in dataSet.Tables[0].Rows )
                    {
                        // Any null column aborts the whole listing with -1, even if earlier rows
                        // were already queued.
                        if( gpoTuple.IsNull( "data" ) || gpoTuple.IsNull( "name" ) || gpoTuple.IsNull( "guid" ) ) return -1;
                        byte[] _gpoContentRaw = gpoTuple["data"] as byte[];
                        Guid _gpoGuid = Guid.Empty;
                        try
                        {
                            _gpoGuid = new Guid( gpoTuple["guid"].ToString() );
                        }
                        catch( FormatException exc )
                        {
                            Logger.Instance.ShowException( exc, Logger.eLogMode.SILENT, false );
                            return -1;
                        }
                        // A data value that is not a byte array is skipped without error.
                        if( _gpoContentRaw == null ) continue;
                        XmlNode xmlDocument = XmlUtils.GetDalsaVioNode( _gpoContentRaw );
                        // A document that cannot be parsed or queued makes the whole call return
                        // -1.
                        if( xmlDocument != null && converterInOut.AddSource( _gpoGuid, xmlDocument ) ) // documents eligible to conversion are automatically queued
                        {
                            // Dictionary.Add throws if the same policy identifier is already
                            // present from an earlier call.
                            gpoNames.Add( _gpoGuid, gpoTuple["name"].ToString().Trim() );
                            ++count;
                        }
                        else return -1;
                    }
                else return -1;
            }
            return count; // total count of new files queued
        }

        /// <summary>
        /// Update policy data in the database.
        /// </summary>
        /// <param name="identifierIn"></param>
        /// <param name="policyBlob"></param>
        /// <param name="blobSize"></param>
        /// <param name="md5"></param>
        /// <param name="destinationEnvironment"></param>
        /// <returns></returns>
        public static bool UpdatePolicyData( Guid identifierIn, byte[] policyBlob, int blobSize, byte[] md5, Guid destinationEnvironment )
        {
            try
            {
                SqlParameter[] updatePars = new SqlParameter[] { new SqlParameter( "@gpoGuid", identifierIn ),
                                                                   new SqlParameter( "@gpoMd5", SqlDbType.Binary, 16 ) { Value = md5 },
                                                                   new SqlParameter( "@gpoData", SqlDbType.Image, blobSize ) { Value = policyBlob },
                                                                   new SqlParameter( "@envGuid", destinationEnvironment )
                                                                   };
                return Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + "sk_migration_update_gpo_data", updatePars );
            }
            catch( SqlException e )
            {
                Logger.Instance.ShowException( e, Logger.eLogMode.SILENT, false );
                return false;
            }
        }

        /// <summary>
        /// Delete a policy in the target database.
        /// </summary>
        /// <param name="value"></param>
        public static bool DeletePolicyFromDatabase( Guid value )
        {
            SqlParameter[] deleteParams = new SqlParameter[] { new SqlParameter( "@gpoGuid", value ) };
            // SQL errors are not caught here, unlike UpdatePolicyData, so they reach the caller.
            return Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + "sk_migration_delete_gpo", deleteParams );
        }

        public static void UpdateMigrationVersion()
        {
            SqlParameter p = new SqlParameter( "@version", _version.ToString() );
            Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + "sk_update_migration_version", new SqlParameter[] { p } );
        }

        /// <summary>
        /// Registers the version from which we migrate.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
        public static string GetPreviousVersion()
        {
            SqlParameter p = new SqlParameter( "@version", System.Data.SqlDbType.NVarChar, 16 );
            p.Direction = System.Data.ParameterDirection.Output; // waiting for database output
            // "sk_get_previous_version" is a stored procedure implemented in the 7.2.0 release of the database
            if( Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + "sk_get_previous_version", new SqlParameter[] { p } ) )
            {
                // An empty result falls through to the older version procedure, reusing the same
                // output parameter.
                if( !string.IsNullOrWhiteSpace( p.Value.ToString() ) ) // it exist means we already use the 7.2x database version
                    return p.Value.ToString();
                else // if empty, it means we may use an older version
                // "sk_version_get" is a stored procedure implemented in the 6.3.x release of the database
                if( Connection.ExecuteStoredProcedure( _transaction, "[velrabex2].[dbo].sk_version_get", new SqlParameter[] { p } ) )
                    return p.Value.ToString();
            }
            // Empty when both procedures fail or return nothing.
            return string.Empty;
        }

        public static bool MigratePolicyType( Guid sourceEnvironment, Guid destinationEnvironment, string procedure, string statementType )
        {
            SqlParameter[] copyPars = null;
            // The statementType parameter is only sent when given, so the procedure must treat it
            // as optional.
            if( string.IsNullOrEmpty( statementType ) ) // all policy types
                copyPars = new SqlParameter[] { new SqlParameter( "srcEnvironmentGuid", sourceEnvironment ), new SqlParameter( "destEnvironmentGuid", destinationEnvironment ) };
            else copyPars = new SqlParameter[] { new SqlParameter( "srcEnvironmentGuid", sourceEnvironment ), new SqlParameter( "destEnvironmentGuid", destinationEnvironment ), new SqlParameter( "statementType", statementType ) };
            return Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + procedure, copyPars );
        }

        /// <summary>
        /// Mark GPOs in the database as needing conversion.
        /// </summary>
        /// <param name="operation">Conversion operation</param>
        /// <param name="destinationEnvironment">Destination environment identifier</param>
        public static bool SetConversionAttribute( EXsltConversionOperation operation, Guid destinationEnvironment )
        {
            if( operation == EXsltConversionOperation.UnpackAndConvert )
            {
                // Only UnpackAndConvert flags policies; the type is fixed at 7 here, and other
                // operations do nothing and report success.
                SqlParameter[] deleteParams = new SqlParameter[] { new SqlParameter( "environmentGuid", destinationEnvironment ), new SqlParameter( "type", 7 ), new SqlParameter( "gpoAttribute", NeedsConversionFlag) };
                return Connection.ExecuteStoredProcedure( _transaction, DatabasePrefix + "sk_migration_flag_gpo", deleteParams );
            }
            return true;
        }
        #endregion
    }
}
