/*
 * Localization key constants for device families; CDDvd holds plain display text rather than an
 * __enum_ key like the other four.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Structs
{
	/// <summary>
	/// Localization keys of device families.
	/// </summary>
	public static class DeviceFamily
	{
		public const string MassStorage = "__enum_mass_storage__";
		public const string Pcmcia      = "__enum_pcmcia__";
		public const string Other       = "__enum_usbother__";
		public const string ActiveSync  = "__enum_activesync__";
		public const string CDDvd       = "CD/DVD/Blu-Ray";
	}
}
