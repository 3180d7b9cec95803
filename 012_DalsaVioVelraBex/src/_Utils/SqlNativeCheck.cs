using System;
using System.Data.Odbc;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// Checks a login through the native ODBC driver, under the identity of the calling thread.
	/// Failures come back as InvalidOperationException with the driver's message.
	/// </summary>
	public sealed class SqlNativeCheck : IDisposable
	{
		private OdbcConnection _connection;

		public bool CheckSqlConnection(string connectionString)
		{
			Dispose();
			try
			{
				_connection = new OdbcConnection(connectionString);
				_connection.Open();
				return true;
			}
			catch (Exception e)
			{
				Dispose();
				throw new InvalidOperationException(e.Message, e);
			}
		}

		/// <summary>
		/// Runs the statement on the checked connection. With readResult, true only when it
		/// returns a first value that is not zero.
		/// </summary>
		public bool ExecuteDirect(string statement, bool readResult)
		{
			if (_connection == null)
			{
				throw new InvalidOperationException("No connection.");
			}
			try
			{
				using (OdbcCommand command = new OdbcCommand(statement, _connection))
				{
					if (!readResult)
					{
						command.ExecuteNonQuery();
						return true;
					}
					object result = command.ExecuteScalar();
					return result != null && result != DBNull.Value && Convert.ToInt64(result) != 0;
				}
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(e.Message, e);
			}
		}

		public void Dispose()
		{
			if (_connection != null)
			{
				_connection.Dispose();
				_connection = null;
			}
		}
	}
}
