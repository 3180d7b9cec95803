/*
 * Localization key constants, one for each EAuditLevel member in the same order; Disabled holds
 * the key for the Deactivated level.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of audit levels.
	/// </summary>
	public static class AuditLevel
	{
		public const string Disabled    = "__enum_deactivated__";
		public const string PlugUnplug  = "__enum_plug_unplug__";
		public const string FileAccess  = "__enum_file_access__";
		public const string WriteAccess = "__enum_write_acces__";
		public const string ReadAccess  = "__enum_read_access__";
	}
}
