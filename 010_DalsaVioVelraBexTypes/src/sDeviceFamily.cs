/*
 * Device family string constants; four are __enum_ keys, with other using the usbother key, while
 * cd_dvd holds literal text.
 */
namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for sDeviceFamily.
	/// </summary>
	public struct sDeviceFamily
	{
		public const string	mass_storage	= "__enum_mass_storage__";
		public const string pcmcia			= "__enum_pcmcia__";
		public const string other			= "__enum_usbother__";
		public const string activesync		= "__enum_activesync__";
        public const string cd_dvd          = "CD/DVD/Blu-Ray";
	}
}
