namespace DalsaVio._Utils
{
	/// <summary>
	/// Results of the stored procedure helpers.
	/// </summary>
	public static class DBErrorCode
	{
		public const int ERR_SUCCESS = 0;
		/// <summary>
		/// The procedure failed or returned no table.
		/// </summary>
		public const int ERR_ECHEC = 1;
		/// <summary>
		/// An exception was thrown.
		/// </summary>
		public const int ERR_SERVEREXCEPTION = 2;
	}
}
