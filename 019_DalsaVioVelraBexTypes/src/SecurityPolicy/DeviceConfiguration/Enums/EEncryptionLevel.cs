using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Encryption settings.
	/// </summary>
	/// <see cref="EAuditLevelEx"/>
	/// <see cref="EDeviceAccess"/>
	/// <see cref="ETrustLevel"/>
	[SuppressMessage( "Microsoft.Design", "CA1027:MarkEnumsWithFlags" )]
	public enum EEncryptionLevel
	{
		/// <summary>
		/// Encryption is off.
		/// </summary>
        /// <remarks>
        /// From the agent point of view, this setting is useless: devices which were formerly
        /// possibly encrypted, will re-autorun normally (as if they had never been encrypted) on Windows systems.
        /// </remarks>
		Disabled,
		/// <summary>
		/// Encrypt added or all data is removable storage device.
		/// </summary>
		/// <remarks>
		/// Encryption is run when file changed done or removed from lists set in device management, or when a clear text
		/// original file has been closed.
		/// </remarks>
        /// <remarks>
        /// Only available for MS Windows agents.
        /// </remarks>
		EntireKey = 0x02
	};
}
