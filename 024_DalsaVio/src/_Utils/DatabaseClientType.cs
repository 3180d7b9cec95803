namespace DalsaVio._Utils
{
	/// <summary>
	/// Kind of database client DatabaseManager creates: the client type of this assembly whose
	/// name holds the value's name (MSSQL: MSSQLDatabaseClient). A struct rather than an enum so
	/// that each name the callers use gives that same name back.
	/// </summary>
	public struct DatabaseClientType
	{
		private readonly string _name;

		private DatabaseClientType(string name)
		{
			_name = name;
		}

		public static readonly DatabaseClientType MSSQL = new DatabaseClientType("MSSQL");

		// Other names the callers use
		public static readonly DatabaseClientType MSSql = MSSQL, eMSSQL = MSSQL, Sql = MSSQL, SqlServerClient = MSSQL,
			ADONETClient = MSSQL, Legacy = MSSQL, VelraBex = MSSQL, ntuser = MSSQL, srLogDatabase = MSSQL;

		public override string ToString()
		{
			return _name;
		}
	}
}
