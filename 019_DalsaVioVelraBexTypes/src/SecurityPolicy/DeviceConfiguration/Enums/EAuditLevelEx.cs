using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Specifies the inverse reporting level policy so if this policy is set to EAuditLevelEx.PlugUnplug, it will not apply to
	/// the device.
	/// </summary>
	/// <remarks>
	/// You can't apply <see cref="EAuditLevelEx.Deactivated"/> and <see cref="EAuditLevelEx.PlugUnplug"/> to any device
	/// </remarks>
	/// <see cref="EDeviceAccess"/>
	/// <see cref="EEncryptionLevel"/>
	/// <see cref="ETrustLevel"/>
	internal enum EAuditLevelEx : int
	{
		/// <summary>
		/// Does not log anything.
		/// </summary>
		/// <remarks>
		/// For the regular audit settings, this will be translated to <see cref="EAuditLevel.Deactivated"/>
		/// </remarks>
		Deactivated,
		/// <summary>
		/// Logs device connection & disconnection.
		/// </summary>
		/// <remarks>
		/// For the regular audit settings, this will be translated to <see cref="EAuditLevel.PlugUnplug"/>
		/// </remarks>
		PlugUnplug
	}
}
