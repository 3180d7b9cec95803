/*
 * Contract for a database client built on SqlClient parameters. It covers transactions, connection
 * state and reconnecting, and running scripts and plain queries. It can fill a DataSet from a
 * select or a stored procedure, or return a reader for a select. Most execute methods report their
 * outcome as a bool. Their overloads differ by an optional timeout, transaction, DataSet target
 * and a WithPool variant.
 */
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace DalsaVio._Utils
{
    public interface IDatabaseClient
    {
        IDbTransaction Transaction { get; }

        /// <summary>
        /// Both overloads return an IDbTransaction, the type that the transaction-taking execute
        /// overloads below accept; the second one also takes a name.
        /// </summary>
        IDbTransaction BeginTransaction();

        IDbTransaction BeginTransaction(string transactionName);

        string ConnectionString { get; }
        string Error { get; }

        bool Closed { get; }

        bool TryReconnect();

        /// <summary>
        /// Script runners differ by source: a file name for the embedded and file variants, or an
        /// open Stream. Only the Stream form has no overload without the tsql flag.
        /// </summary>
        bool ExecuteEmbeddedScript(string filename);

        bool ExecuteEmbeddedScript(string filename, bool tsql);

        bool ExecuteFileScript(string filename);

        bool ExecuteFileScript(string filename, bool tsql);

        bool ExecuteScript(Stream stream, bool tsql);

        bool ExecuteQuery(string query);

        /// <summary>
        /// Suppresses code analysis rule CA1801 for the tsql argument of this overload.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "tsql")]
        bool ExecuteQuery(string query, bool tsql);

        /// <summary>
        /// These overloads fill the given DataSet; the four forms combine an optional int timeout
        /// placed first with an optional ref string placed last.
        /// </summary>
        bool ExecuteSelect(DataSet toFill, string selectQuery);

        bool ExecuteSelect(DataSet toFill, string selectQuery, ref string error);

        bool ExecuteSelect(int timeout, DataSet toFill, string selectQuery);

        bool ExecuteSelect(int timeout, DataSet toFill, string selectQuery, ref string error);

        /// <summary>
        /// The WithPool family repeats the same four signatures as the ExecuteSelect overloads
        /// above.
        /// </summary>
        bool ExecuteSelectWithPool(DataSet toFill, string selectQuery);

        bool ExecuteSelectWithPool(DataSet toFill, string selectQuery, ref string error);

        bool ExecuteSelectWithPool(int timeout, DataSet toFill, string selectQuery);

        bool ExecuteSelectWithPool(int timeout, DataSet toFill, string selectQuery, ref string error);

        /// <summary>
        /// This is the only select that hands back an IDataReader instead of filling a DataSet and
        /// returning a bool.
        /// </summary>
        IDataReader ExecuteSelect(string selectQuery);

        /// <summary>
        /// Stored procedure arguments always come last as params SqlParameter[], so callers may
        /// list them inline or omit them.
        /// </summary>
        bool ExecuteStoredProcedure(IDbTransaction transaction, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedure(string procName, params SqlParameter[] parameters);

        /// <summary>
        /// Suppresses code analysis rule CA1720, with MessageId int, for this overload.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "int")]
        bool ExecuteStoredProcedure(int commandtimeout, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedure(DataSet toFill, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedure(DataSet toFill, IDbTransaction transaction, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedureWithPool(IDbTransaction transaction, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedureWithPool(string procName, params SqlParameter[] parameters);

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "int")]
        bool ExecuteStoredProcedureWithPool(int commandtimeout, string procName, params SqlParameter[] parameters);

        bool ExecuteStoredProcedureWithPool(DataSet toFill, string procName, params SqlParameter[] parameters);

        /// <summary>
        /// Unlike the other timeout overloads, the timeout here follows procName and comes just
        /// before the parameters.
        /// </summary>
        bool ExecuteStoredProcedureWithPool(DataSet toFill, string procName, int timeout, params SqlParameter[] parameters);

        bool ExecuteStoredProcedureWithPool(DataSet toFill, IDbTransaction transaction, string procName, params SqlParameter[] parameters);

        /// <summary>
        /// Returns void, unlike the bool-returning ExecuteQuery overloads.
        /// </summary>
        void ExecuteQueryString(DataSet dataset, string query);
    }
}
