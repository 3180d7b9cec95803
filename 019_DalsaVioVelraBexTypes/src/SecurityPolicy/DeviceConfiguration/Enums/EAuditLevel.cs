namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Audit level, extended version of <see cref="EAuditLevelEx"/> to add new log types.
	/// </summary>
	/// <see cref="EAuditLevelEx"/>
	/// <see cref="Structs.AuditLevel"/>
	public enum EAuditLevel
	{
		/// <summary>
		/// Log nothing, deactivate log.
		/// </summary>
		Deactivated=(int)EAuditLevelEx.Deactivated,
		/// <summary>
		/// Log device plugs and unplugs.
		/// </summary>
		PlugUnplug=(int)EAuditLevelEx.PlugUnplug,

		/// <summary>
		/// Log when files are open on devices. If files are opened under another process than Windows Explorer, log will
		/// also names of the process able to do so.
		/// </summary>
		FileAccess,
		/// <summary>
		/// Log any file creation and modification.
		/// </summary>
		WriteAccess,
		/// <summary>
		/// Log any file read access.
		/// </summary>
		/// <remarks>
		/// This setting could lead to a huge amount of logged data.
		/// </remarks>
		ReadAccess
	};
}
