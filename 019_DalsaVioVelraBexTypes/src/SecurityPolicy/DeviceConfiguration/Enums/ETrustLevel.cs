using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
	/// <summary>
	/// Trust policy.
	/// </summary>
	/// <see cref="EAuditLevelEx"/>
	/// <see cref="EDeviceAccess"/>
	/// <see cref="EEncryptionLevel"/>
	public enum ETrustLevel
	{
		/// <summary>
		/// Trust is disabled.
		/// </summary>
		Disabled,
		/// <summary>
		/// Trust is enabled and device can be added to list when user asks this behaviour.
		/// </summary>
		Enabled
	};
}
