namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	/// <summary>
	/// XML attribute names shared by the statements.
	/// </summary>
	public static class EStatementConstants
	{
		public const string NAME = "Name";
		public const string GUID = "Guid";
	}
}
