/*
 * Runs SQL through the ADO.NET provider named in Provider, opening a new connection for each call
 * and closing it in a finally block. Provider and ConnectionString must both be set first. One
 * Select passes the open reader to a projection; the other loads every result set into a DataSet.
 */
using System;
using System.Data.Common;
using System.Data;

namespace DalsaVio.VelraBex.Excel.Data.Impl
{
    /// <summary>
    /// Inside this namespace, Func names this delegate rather than System.Func, because namespace
    /// members are found before using imports.
    /// </summary>
    public delegate T2 Func<T1, T2>(T1 param);

    public sealed class DbAccessor
    {

        private DbProviderFactory _factory;
        private string _connectionString;

        public string Provider
        {
            // The factory is resolved as soon as this is set; if it is never set, Select fails on
            // a null factory.
            set { _factory = DbProviderFactories.GetFactory(value); }
        }

        public string ConnectionString
        {
            set { _connectionString = value; }
        }

        public T Select<T>(string sql, Action<DbCommand> configure, Func<DbDataReader, T> project)
        {
            using (DbConnection connection = _factory.CreateConnection())
            {
                connection.ConnectionString = _connectionString;

                DbCommand command = _factory.CreateCommand();
                command.Connection = connection;
                command.CommandText = sql;
                if (configure != null)
                    configure(command);

                connection.Open();
                try
                {
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        // The reader is disposed as soon as project returns, so project must
                        // finish reading rather than hand the reader back.
                        return project(reader);
                    }
                }
                finally
                {
                    connection.Close();
                }

            }

        }

        public DataSet Select(string sql, Action<DbCommand> configure)
        {
            using (DbConnection connection = _factory.CreateConnection())
            {
                connection.ConnectionString = _connectionString;

                DbCommand command = _factory.CreateCommand();
                command.Connection = connection;
                command.CommandText = sql;
                if (configure != null)
                    configure(command);

                connection.Open();
                try
                {
                    using (DbDataAdapter adapter = _factory.CreateDataAdapter())
                    {
                        adapter.SelectCommand = command;

                        DataSet ds = new DataSet();
                        // Fill adds one table for each result set the command returns, named
                        // Table, Table1 and so on.
                        adapter.Fill(ds);

                        return ds;
                    }
                }
                finally
                {
                    connection.Close();
                }

            }

        }

    }

}
