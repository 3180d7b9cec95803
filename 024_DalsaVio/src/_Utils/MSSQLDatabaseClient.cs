/*
 * Wraps one SQL Server connection and runs T-SQL through it: Login opens the shared connection,
 * script and query methods run text either inside one transaction or batch by batch, and select
 * and stored-procedure methods fill a DataSet or return a reader. Methods without "WithPool" use
 * the shared _Connection, and most of them lock on the instance so calls on that connection run
 * one at a time. "WithPool" methods open a fresh SqlConnection from the stored connection string
 * for each call. Most failures are caught, recorded in Error and logged, and the method returns
 * false or null; some paths retry once after reopening the shared connection. _Connection starts
 * null, so Login must run before any method that touches it.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Data;
using DalsaVio._Localization;

namespace DalsaVio._Utils
{
    /// <summary>
    /// Implements IManageableDBClient on top of one SqlConnection plus short-lived connections
    /// built from the same connection string.
    /// </summary>
    public sealed class MSSQLDatabaseClient : IManageableDBClient
    {

        /// <summary>
        /// Null until the first Login creates it; later Logins reuse this same instance with a new
        /// connection string.
        /// </summary>
        private SqlConnection _Connection;
        /// <summary>
        /// Kept so Login can attach it when it first creates the connection, since
        /// SetConnectionStateModifier may be called before that.
        /// </summary>
        private StateChangeEventHandler _ConnectionStateHandler;
        /// <summary>
        /// Set by Login even when opening fails, and read by every "WithPool" method to build its
        /// own connection.
        /// </summary>
        private string _ConnectionString = string.Empty;
        /// <summary>
        /// Holds the message of the last recorded failure; most methods clear it first. It is
        /// volatile so a read of Error on another thread sees the latest write without taking the
        /// lock.
        /// </summary>
        private volatile string _error = string.Empty;

        /// <summary>
        /// Each read starts a new transaction on the shared connection, or yields null when it
        /// isn't open. The caller owns the result and must commit or roll it back. While it is
        /// pending, commands on the shared connection must carry it, which is why some
        /// stored-procedure overloads take a transaction.
        /// </summary>
        public IDbTransaction Transaction { get { return BeginTransaction(); } }

        public string ConnectionString { get { return _ConnectionString; } }

        public string Error { get { return _error; } }

        /// <summary>
        /// Reads the shared connection's state, so it throws NullReferenceException before the
        /// first Login has created the connection.
        /// </summary>
        public bool Closed { get { return _Connection.State == ConnectionState.Closed; } }




        /// <summary>
        /// Returns null instead of throwing when the connection is in any state other than Open, so
        /// callers must check the result.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            if (_Connection.State == ConnectionState.Open)
                return _Connection.BeginTransaction();
            return null;
        }

        /// <summary>
        /// Same rule as the unnamed overload: null unless the shared connection is Open.
        /// </summary>
        public IDbTransaction BeginTransaction(string transactionName)
        {
            if (_Connection.State == ConnectionState.Open)
                return _Connection.BeginTransaction(transactionName);
            return null;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed connection is released, so a call with disposing false does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && _Connection != null)
                _Connection.Dispose();
        }

        /// <summary>
        /// Returns true once the connection is open. On any failure it sets Error to a fixed
        /// message, logs the exception, disposes the connection and returns false.
        /// </summary>
        public bool Login(string connectionString)
        {
            _error = string.Empty;
            _ConnectionString = connectionString;

            try
            {
                // An existing connection is reused with the new connection string and opened
                // again. The state handler is attached once, when the connection is created.
                if (_Connection == null)
                {
                    _Connection = new SqlConnection(_ConnectionString);

                    _Connection.StateChange += _ConnectionStateHandler;
                }
                else
                    _Connection.ConnectionString = _ConnectionString;
                _Connection.Open();
                return true;
            }
            catch (SqlException SqlEx)
            {
                // Several error numbers share one message. For example, Number 18456 gives "The
                // login is incorrect!", and any number not listed falls to the generic "Connection
                // Failed !".
                switch (SqlEx.Number)
                {
                    case -1:
                    case 2:
                    case 53:
                    case 1326:
                    case 10060:
                    case 10061:
                        _error = "SQL server instance is incorrect or is not started!";
                        break;
                    case 18456:
                        _error = "The login is incorrect!";
                        break;
                    case 233:
                        _error = "The password is incorrect!";
                        break;
                    default:
                        _error = "Connection Failed !";
                        break;
                }
                Logger.Instance.ShowException(SqlEx, Logger.eLogMode.Debug, false);
            }
            catch (Exception ex)
            {
                // Non-SQL exceptions, such as an ArgumentException from a badly formed connection
                // string, get the generic message.
                _error = "Connection Failed !";
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
            }
            // Reached only after a failure, because the try block returns true on success.
            Dispose();
            return false;
        }

        /// <summary>
        /// Attaches the handler at once if the connection exists, or later when Login creates it.
        /// Handlers attached by earlier calls stay attached.
        /// </summary>
        public void SetConnectionStateModifier(StateChangeEventHandler handler)
        {
            _ConnectionStateHandler = handler;
            if (_Connection != null)
                _Connection.StateChange += _ConnectionStateHandler;
        }

        /// <summary>
        /// Any exception, including the NullReferenceException when no Login has created a
        /// connection, is logged and not rethrown.
        /// </summary>
        public void Logout()
        {
            try
            {
                _Connection.Close();
                Dispose();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
            }
            return;
        }

        //******************************************************************************
        // Execute Embedded Script
        //******************************************************************************
        public bool ExecuteEmbeddedScript(string filename)
        {
            // Defaults to transactional mode, so a failing batch rolls back the whole script.
            return ExecuteEmbeddedScript(filename, true);
        }

        /// <summary>
        /// Returns false when no manifest resource has this name. The lock covers only the run of
        /// the script, and the using block disposes the resource stream after ExecuteScript
        /// returns.
        /// </summary>
        public bool ExecuteEmbeddedScript(string filename, bool tsql)
        {
            using (Stream stream = GetEmbeddedRessource(filename))
            {
                if (stream != null)
                {
                    lock (this)
                    {
                        return ExecuteScript(stream, tsql);
                    }
                }
            }
            return false;
        }
        public bool ExecuteFileScript(string filename)
        {
            return ExecuteFileScript(filename, true);
        }
        /// <summary>
        /// Unlike ExecuteEmbeddedScript, this runs without locking the instance.
        /// </summary>
        public bool ExecuteFileScript(string filename, bool tsql)
        {
            try
            {
                string dir = Directory.GetCurrentDirectory();
                // The name is appended to the working directory and a fixed subpath. For example,
                // with directory C:\App and file a.sql the string becomes
                // C:\App.\Scripts\MSSQL\a.sql.
                string realpath = dir + ".\\Scripts\\MSSQL\\" + filename;
                if (!File.Exists(realpath)) return false;
                StreamReader stream = new StreamReader(realpath);
                return ExecuteScript(stream, tsql);
            }
            catch
            {
                // This also catches exceptions thrown before any batch runs, such as
                // BeginTransaction on a connection that isn't open. In that case Error is not
                // updated.
                return false;
            }
        }
        //******************************************************************************

        private Stream GetEmbeddedRessource(string filename)
        {
            // Tries the executing assembly, then the calling assembly, then the executing assembly
            // again. The result is null when no lookup finds the name.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);
            if (stream == null) stream = Assembly.GetCallingAssembly().GetManifestResourceStream(filename);
            if (stream == null) stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);

            if (stream != null)
                return stream;
            else
                return null;
        }

        /// <summary>
        /// The reader isn't disposed here, so the caller keeps ownership of the stream and must
        /// close it.
        /// </summary>
        public bool ExecuteScript(Stream stream, bool tsql)
        {
            StreamReader reader = new StreamReader(stream);
            return ExecuteScript(reader, tsql);
        }

        /// <summary>
        /// Splits the script into batches at every line that begins with GO, in any letter case.
        /// Only the two letters are removed. For example, "CREATE TABLE t(a int)\r\nGO\r\nINSERT t
        /// VALUES(1)" gives "CREATE TABLE t(a int)\r\n" and "\r\nINSERT t VALUES(1)".
        /// </summary>
        private bool ExecuteScript(StreamReader reader, bool tsql)
        {
            string script = string.Empty;
            script = reader.ReadToEnd();
            Regex regex = new Regex(@"^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string[] lines = regex.Split(script);
            if (tsql)
                return ExecuteTransactionScript(lines);
            else
                return ExecuteRawScript(lines);
        }
        /// <summary>
        /// Each batch commits on its own, so a failure stops the run but leaves the earlier batches
        /// applied.
        /// </summary>
        private bool ExecuteRawScript(string[] lines)
        {
            _error = string.Empty;
            using (SqlCommand cmd = _Connection.CreateCommand())
            {
                // A timeout of 0 removes the time limit for long scripts. ResetCommandTimeout
                // later restores the default of 30 seconds.
                cmd.CommandTimeout = 0;
                foreach (string line in lines)
                {
                    // Only zero-length pieces are skipped, for example the one produced when the
                    // script starts with GO. Pieces that are only whitespace are still sent to the
                    // server.
                    if (line.Length > 0)
                    {
                        cmd.CommandText = line;
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception execEx)
                        {
                            _error = execEx.Message;
                            Trace.WriteLine(execEx.Message, "[:::CONSOLE:::]");
                            cmd.ResetCommandTimeout();
                            return false;
                        }
                    }
                }
                cmd.ResetCommandTimeout();
            }
            return true;
        }

        /// <summary>
        /// Runs every batch in one transaction on the shared connection, so the script applies
        /// completely or not at all. BeginTransaction throws if the connection isn't open or
        /// another transaction is still pending on it. Neither case is caught here.
        /// </summary>
        private bool ExecuteTransactionScript(string[] lines)
        {
            _error = string.Empty;
            using (SqlTransaction transaction = _Connection.BeginTransaction())
            {
                using (SqlCommand cmd = _Connection.CreateCommand())
                {
                    cmd.CommandTimeout = 0;
                    // Every command on a connection with a pending transaction must carry that
                    // transaction, or the command fails.
                    cmd.Transaction = transaction;
                    foreach (string line in lines)
                    {
                        if (line.Length > 0)
                        {
                            cmd.CommandText = line;
                            cmd.CommandType = CommandType.Text;
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception execEx)
                            {
                                _error = execEx.Message;
                                // Rolls back every batch that already ran before reporting the
                                // failure.
                                transaction.Rollback();
                                cmd.ResetCommandTimeout();
                                Trace.WriteLine(execEx.Message, "[:::CONSOLE:::]");
                                return false;
                            }
                        }
                    }
                    transaction.Commit();
                    cmd.ResetCommandTimeout();
                    return true;
                }

            }
        }

        public bool ExecuteQuery(string query)
        {
            return ExecuteQuery(query, true);
        }

        /// <summary>
        /// The lock keeps this call from running on the shared connection at the same time as other
        /// locked methods.
        /// </summary>
        public bool ExecuteQuery(string query, bool tsql)
        {
            lock (this)
            {
                if (tsql)
                    return ExecuteTransactionQuery(query);
                else
                    return ExecuteRawQuery(query);
            }
        }
        /// <summary>
        /// Runs without a transaction and with no time limit. Through ExecuteNonQuerySqlCommand, a
        /// closed shared connection is reopened and the query retried once.
        /// </summary>
        private bool ExecuteRawQuery(String query)
        {
            using (SqlCommand cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                try
                {
                    ExecuteNonQuerySqlCommand(cmd, true);
                    return true;
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Trace.WriteLine(ex.Message, "[:::CONSOLE:::]");
                    return false;
                }
                finally {
                    cmd.ResetCommandTimeout();
                }
            }
        }

        /// <summary>
        /// Results go into the given DataSet. A null query or dataset returns silently, and
        /// failures are only recorded in Error, never thrown or returned. No lock is taken here.
        /// </summary>
        public void ExecuteQueryString(DataSet dataset, string query)
        {
            try
            {
                if (query == null || dataset == null) return;
                using (SqlDataAdapter adapter = new SqlDataAdapter(query, _Connection))
                {
                    using (SqlCommand cmd = _Connection.CreateCommand())
                    {
                        cmd.CommandText = query;
                        // The adapter uses this command, which has the default timeout, in place
                        // of the one its constructor built from the same text.
                        adapter.SelectCommand = cmd;
                        FillAdapter(dataset, adapter, true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Trace.WriteLine(ex.Message, "[:::CONSOLE:::]");
            }
            return;
        }
        /// <summary>
        /// A single statement in its own transaction with the default timeout and no reconnect
        /// attempt. Any failure rolls the statement back.
        /// </summary>
        private bool ExecuteTransactionQuery(string query)
        {
            _error = string.Empty;
            using (SqlTransaction transaction = _Connection.BeginTransaction())
            {
                using (SqlCommand cmd = _Connection.CreateCommand())
                {
                    cmd.CommandText = query;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Transaction = transaction;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        transaction.Rollback();
                        Trace.WriteLine(ex.Message, "[:::CONSOLE:::]");
                        return false;
                    }
                    transaction.Commit();
                    return true;
                }
            }
        }

        /// <summary>
        /// On a SqlException with retry true, it fills once more with retry false if the shared
        /// connection is still open or can be reopened. A second failure is thrown to the caller.
        /// For example, a bad column name fails, the connection is still open, so the fill repeats
        /// and fails again, then the exception propagates. Closed and TryReconnect always look at
        /// the shared connection, even when the adapter uses its own connection. Other exception
        /// types propagate at once without a retry.
        /// </summary>
        private void FillAdapter(DataSet toFill, SqlDataAdapter adapter, bool retry)
        {
            _error = string.Empty;
            try
            {
                adapter.Fill(toFill);
            }
            catch (SqlException SqlEx)
            {
                if (retry)
                    if (!Closed || TryReconnect())
                    {
                        FillAdapter(toFill, adapter, false);
                        return;
                    }
                throw SqlEx;
            }
        }
        /// <summary>
        /// The error text is discarded. A timeout of -1 keeps the command's default.
        /// </summary>
        public bool ExecuteSelect(DataSet toFill, string selectQuery)
        {
            string dummyError = string.Empty;
            return ExecuteSelect(toFill, selectQuery, ref dummyError);
        }
        public bool ExecuteSelect(DataSet toFill, string selectQuery, ref string error)
        {
            return ExecuteSelect(-1, toFill, selectQuery, ref error);
        }
        public bool ExecuteSelect(int timeout, DataSet toFill, string selectQuery)
        {
            string dummyError = string.Empty;
            return ExecuteSelect(timeout, toFill, selectQuery, ref dummyError);
        }
        /// <summary>
        /// A negative timeout keeps the default of 30 seconds, and 0 removes the limit. On failure
        /// the message goes to the error parameter, while Error keeps the empty value FillAdapter
        /// set.
        /// </summary>
        public bool ExecuteSelect(int timeout, DataSet toFill, string selectQuery, ref string error)
        {
            lock (this)
            {
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter())
                {
                    dataAdapter.SelectCommand = _Connection.CreateCommand();
                    dataAdapter.SelectCommand.CommandText = selectQuery;
                    dataAdapter.SelectCommand.CommandType = System.Data.CommandType.Text;
                    if (timeout >= 0) dataAdapter.SelectCommand.CommandTimeout = timeout;
                    try
                    {
                        FillAdapter(toFill, dataAdapter, true);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        return false;
                    }
                    finally
                    {
                        dataAdapter.SelectCommand.ResetCommandTimeout();
                    }
                }
            }
        }
        // Method using Connection pool  
        public bool ExecuteSelectWithPool(DataSet toFill, string selectQuery)
        {
            string dummyError = string.Empty;
            return ExecuteSelectWithPool(toFill, selectQuery, ref dummyError);
        }
        public bool ExecuteSelectWithPool(DataSet toFill, string selectQuery, ref string error)
        {
            return ExecuteSelectWithPool(-1, toFill, selectQuery, ref error);
        }
        public bool ExecuteSelectWithPool(int timeout, DataSet toFill, string selectQuery)
        {
            string dummyError = string.Empty;
            return ExecuteSelectWithPool(timeout, toFill, selectQuery, ref dummyError);
        }
        /// <summary>
        /// Each call opens and disposes its own connection, so it does not wait on the instance
        /// lock. With ADO.NET pooling, which is on by default, the physical connection goes back to
        /// the pool.
        /// </summary>
        public bool ExecuteSelectWithPool(int timeout, DataSet toFill, string selectQuery, ref string error)
        {
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    cnx.Open();
                    using (SqlDataAdapter dataAdapter = new SqlDataAdapter())
                    {
                        dataAdapter.SelectCommand = cnx.CreateCommand();
                        dataAdapter.SelectCommand.CommandText = selectQuery;
                        dataAdapter.SelectCommand.CommandType = System.Data.CommandType.Text;
                        if (timeout >= 0) dataAdapter.SelectCommand.CommandTimeout = timeout;
                        FillAdapter(toFill, dataAdapter, true);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns a live reader on the shared connection, or null with Error set. The lock is
        /// released on return, so it does not cover the reader. The caller must close the reader
        /// before the shared connection runs another command, because without MARS a connection
        /// allows only one open reader.
        /// </summary>
        public IDataReader ExecuteSelect(string selectQuery)
        {
            lock (this)
            {
                SqlCommand cmd = _Connection.CreateCommand();
                cmd.CommandText = selectQuery;
                cmd.CommandType = System.Data.CommandType.Text;
                try
                {
                    return ExecuteReaderSqlCommand(cmd, true);
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                }
                return null;

            }
        }

        /// <summary>
        /// Parameters are added as given, nulls included. A transaction that is not a
        /// SqlTransaction becomes null; a given one runs the procedure on its own connection.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(DataSet toFill, IDbTransaction transaction, string procName, params SqlParameter[] parameters)
        {
            // When a transaction is given, cnx is never opened and the command runs on the
            // transaction's connection instead. StackInfos logs which method called this one.
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    SqlTransaction tran = transaction as SqlTransaction;
                    if (tran == null)
                        cnx.Open();
                    using (SqlDataAdapter dataAdapter = new SqlDataAdapter(procName, tran != null ? tran.Connection : cnx))
                    {
                        dataAdapter.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        dataAdapter.SelectCommand.Transaction = tran;
                        if (parameters != null)
                            foreach (SqlParameter param in parameters)
                                dataAdapter.SelectCommand.Parameters.Add(param);
                        dataAdapter.Fill(toFill);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                    StackInfos();
                }
            }
            return false;
        }

        /// <summary>
        /// Null parameters are skipped. On failure the message is passed through
        /// Messages.GetString, logged as a user-facing error, and also logged as an exception.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(IDbTransaction transaction, string procName, params SqlParameter[] parameters)
        {
            _error = string.Empty;
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    SqlTransaction tran = transaction as SqlTransaction;
                    if (tran == null)
                        cnx.Open();
                    using (SqlCommand cmd = (tran != null ? tran.Connection : cnx).CreateCommand())
                    {
                        cmd.CommandText = procName;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = tran;
                        if (parameters != null)
                            foreach (SqlParameter param in parameters)
                                if (param != null)
                                    cmd.Parameters.Add(param);

                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.Error);
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                }
            }
            return false;
        }

        /// <summary>
        /// An empty or null name throws ArgumentNullException, which the catch turns into false
        /// with Error set. The command runs on a fresh connection.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(string procName, params SqlParameter[] parameters)
        {
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    if (string.IsNullOrEmpty(procName))
                        throw new ArgumentNullException("procName");
                    cnx.Open();
                    using (SqlCommand cmd = cnx.CreateCommand())
                    {
                        cmd.CommandText = procName;
                        cmd.CommandType = CommandType.StoredProcedure;
                        if (parameters != null)
                            foreach (SqlParameter param in parameters)
                                if (param != null)
                                    cmd.Parameters.Add(param);

                        ExecuteNonQuerySqlCommand(cmd, true);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                    return false;
                }
            }
        }

        /// <summary>
        /// Unlike the other non-query overloads, a null element in parameters aborts the call with
        /// ArgumentNullException, which the catch turns into false.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(int commandtimeout, string procName, params SqlParameter[] parameters)
        {
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    if (string.IsNullOrEmpty(procName))
                        throw new ArgumentNullException("procName");
                    cnx.Open();
                    using (SqlCommand cmd = cnx.CreateCommand())
                    {
                        cmd.CommandText = procName;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = commandtimeout;
                        if (parameters != null)
                            foreach (SqlParameter param in parameters)
                                if (param != null)
                                    cmd.Parameters.Add(param);
                                else 
                                    throw new ArgumentNullException("parameters");

                        ExecuteNonQuerySqlCommand(cmd, true);
                        // Detaches the SqlParameter objects so the caller can reuse them. A
                        // SqlParameter already held by one collection cannot be added to another.
                        cmd.Parameters.Clear();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.Error);
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                    return false;
                }
            }
        }

        /// <summary>
        /// A negative timeout keeps the default. A null parameter aborts the call. This fill calls
        /// the adapter directly, so FillAdapter's retry does not apply.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(DataSet toFill, string procName, int timeout, params SqlParameter[] parameters)
        {
            using (SqlConnection cnx = new SqlConnection(_ConnectionString))
            {
                try
                {
                    if (string.IsNullOrEmpty(procName))
                        throw new ArgumentNullException("procName");
                    cnx.Open();
                    using (SqlDataAdapter dataAdapter = new SqlDataAdapter(procName, cnx))
                    {
                        dataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                        if (timeout >= 0) dataAdapter.SelectCommand.CommandTimeout = timeout;
                        if (parameters != null)
                            foreach (SqlParameter param in parameters)
                                if (param != null)
                                    dataAdapter.SelectCommand.Parameters.Add(param);
                                else
                                    throw new ArgumentNullException("parameters");
                        dataAdapter.Fill(toFill);
                    }
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                    StackInfos();
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// -1 keeps the command's default timeout.
        /// </summary>
        public bool ExecuteStoredProcedureWithPool(DataSet toFill, string procName, params SqlParameter[] parameters)
        {
            return ExecuteStoredProcedureWithPool(toFill, procName, -1, parameters);
        }

        /// <summary>
        /// Runs on the shared connection under the lock. A given transaction must belong to that
        /// connection, and one that isn't a SqlTransaction becomes null. Parameters are detached
        /// only when the fill succeeds.
        /// </summary>
        public bool ExecuteStoredProcedure(DataSet toFill, IDbTransaction transaction, string procName, params SqlParameter[] parameters)
        {
            lock (this)
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter(procName, _Connection))
                {
                    adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    adapter.SelectCommand.Transaction = transaction as SqlTransaction;
                    if (parameters != null)
                        foreach (SqlParameter param in parameters)
                            adapter.SelectCommand.Parameters.Add(param);

                    try
                    {
                        adapter.Fill(toFill);
                        adapter.SelectCommand.Parameters.Clear();
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        StackInfos();
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Error is cleared before the lock is taken. Null parameters are skipped, and failures are
        /// also logged as a user-facing message.
        /// </summary>
        public bool ExecuteStoredProcedure(IDbTransaction transaction, string procName, params SqlParameter[] parameters)
        {
            _error = string.Empty;
            lock (this)
            {
                using (SqlCommand cmd = _Connection.CreateCommand())
                {
                    cmd.CommandText = procName;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = transaction as SqlTransaction;
                    if (parameters != null)
                        foreach (SqlParameter param in parameters)
                            if (param != null)
                                cmd.Parameters.Add(param);

                    try
                    {
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.Error);
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// A closed shared connection is reopened and the call retried once through
        /// ExecuteNonQuerySqlCommand.
        /// </summary>
        public bool ExecuteStoredProcedure(string procName, params SqlParameter[] parameters)
        {
            lock (this)
            {
                using (SqlCommand cmd = _Connection.CreateCommand())
                {
                    cmd.CommandText = procName;
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (parameters != null)
                        foreach (SqlParameter param in parameters)
                            if (param != null)
                                cmd.Parameters.Add(param);

                    try
                    {
                        ExecuteNonQuerySqlCommand(cmd, true);
                        cmd.Parameters.Clear();
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// The timeout applies to this call only. The finally block restores the default.
        /// </summary>
        public bool ExecuteStoredProcedure(int commandtimeout, string procName, params SqlParameter[] parameters)
        {
            lock (this)
            {
                using (SqlCommand cmd = _Connection.CreateCommand())
                {
                    cmd.CommandText = procName;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = commandtimeout;
                    if (parameters != null)
                        foreach (SqlParameter param in parameters)
                            if (param != null)
                                cmd.Parameters.Add(param);

                    try
                    {
                        ExecuteNonQuerySqlCommand(cmd, true);
                        cmd.Parameters.Clear();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.Error);
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        return false;
                    }
                    finally
                    {
                        cmd.ResetCommandTimeout();
                    }
                }
            }
        }

        /// <summary>
        /// Uses FillAdapter, so a failed fill is retried once while the shared connection is open
        /// or can be reopened.
        /// </summary>
        public bool ExecuteStoredProcedure(DataSet toFill, string procName, params SqlParameter[] parameters)
        {
            lock (this)
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter(procName, _Connection))
                {
                    adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    if (parameters != null)
                        foreach (SqlParameter param in parameters)
                            adapter.SelectCommand.Parameters.Add(param);

                    try
                    {
                        FillAdapter(toFill, adapter, true);
                        adapter.SelectCommand.Parameters.Clear();
                    }
                    catch (Exception ex)
                    {
                        _error = ex.Message;
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug, false);
                        StackInfos();
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Parsed as (retry &amp; Closed) &amp;&amp; TryReconnect(), so a retry happens only when
        /// the shared connection is Closed and reopens. Unlike FillAdapter, nothing is retried on
        /// an open connection. The inner call passes false, so there is at most one retry, and a
        /// bare throw keeps the original stack trace.
        /// </summary>
        private IDataReader ExecuteReaderSqlCommand(SqlCommand cmd, bool retry)
        {
            _error = string.Empty;
            try
            {
                return cmd.ExecuteReader();
            }
            catch (SqlException)
            {
                if (retry & Closed && TryReconnect())
                {
                    return ExecuteReaderSqlCommand(cmd, false);
                }
                throw;
            }
        }

        /// <summary>
        /// Same single-retry rule as ExecuteReaderSqlCommand. For example, with the connection
        /// Closed and the reopen working, the command runs a second time and its row count is
        /// returned.
        /// </summary>
        private int ExecuteNonQuerySqlCommand(SqlCommand cmd, bool retry)
        {
            _error = string.Empty;
            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {
                if (retry & Closed && TryReconnect())
                {
                    return ExecuteNonQuerySqlCommand(cmd, false);
                }
                throw;
            }
        }

        /// <summary>
        /// Only a Closed connection is reopened, and open failures are swallowed. The result is
        /// true for any state other than Closed. The lock is re-entrant on the same thread, so
        /// methods already holding it can call this.
        /// </summary>
        public bool TryReconnect()
        {
            lock (this)
            {
                try
                {
                    if (_Connection.State == ConnectionState.Closed)
                        _Connection.Open();
                }
                catch (Exception)
                {
                    // silently fail
                }
                return !Closed;
            }
        }

        /// <summary>
        /// Frame 0 is this method, frame 1 the method that called it, and frame 2 that method's
        /// caller, whose type and signature are logged. Any exception, such as a missing frame, is
        /// swallowed.
        /// </summary>
        internal static void StackInfos()
        {
            try
            {
                StackTrace st = new StackTrace();
                StackFrame sf = st.GetFrame(2);
                MethodBase mb = sf.GetMethod();
                Logger.OutputRelease("Call by: {0}.{1};", mb.ReflectedType.ToString(), mb.ToString());
            }
            catch (Exception) { }
        }
    }
}
