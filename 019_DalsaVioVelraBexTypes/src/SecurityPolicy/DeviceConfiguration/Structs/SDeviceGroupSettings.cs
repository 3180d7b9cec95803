/*
 * Localization key constants for the labels of device group settings; each key is the
 * __devicegroup_settings_ prefix followed by a short item name, so the constant name and the key
 * text can differ.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of device group settings.
	/// </summary>
	public static class SDeviceGroupSettings
	{
		public const string Category                  = "__devicegroup_settings_group__";
		/// <summary>
		/// USB-specific variant of the Category key, which ends in groupusb instead of group.
		/// </summary>
		public const string CategoryUsb               = "__devicegroup_settings_groupusb__";
		public const string AuditLevelLabel           = "__devicegroup_settings_audit__";
		public const string TrustLevelLabel           = "__devicegroup_settings_trust__";
		public const string AutoEnroll                = "__devicegroup_settings_auto_enroll__";
		public const string EncryptionDeviceLabel     = "__devicegroup_settings_encryption__";
		public const string DefaultDeviceSettingLabel = "__devicegroup_settings_default__";
		public const string ThirdParty                = "__devicegroup_settings_thirdparty__";
		public const string DefaultRight              = "__devicegroup_settings_defaultright__";
		/// <summary>
		/// The key ends in defaulttype rather than defaultclass, so search by the key text when
		/// matching it to a resource.
		/// </summary>
		public const string DefaultClass              = "__devicegroup_settings_defaulttype__";
	}
}
