/*
 * Device access levels as string key constants, each wrapped as __enum_ and a trailing double
 * underscore.
 */
namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for sDeviceAccess.
	/// </summary>
	public struct sDeviceAccess
	{
		public const string denied		= "__enum_denied__";
		public const string read			= "__enum_read__";
		public const string write		= "__enum_write__";
		public const string authorized	= "__enum_authorized__";
	}
}
