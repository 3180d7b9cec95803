/*
 * Audit levels as string key constants instead of an enum, so comparisons are string comparisons.
 */
namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for sAuditLevel.
	/// </summary>
	public struct sAuditLevel
	{
		public const string	deactivated = "__enum_deactivated__";
		public const string plug_unplug = "__enum_plug_unplug__";
		public const string file_access = "__enum_file_access__";
		public const string write_acces = "__enum_write_acces__";
	}
}
