/*
 * Holds internal constants for a native error code, product naming and %NAME% placeholder tokens,
 * along with a trace filter enumeration.
 */
namespace JalviLia
{
	internal struct NATIVE_ERROR
	{
		public const int ERROR_NO_APP_ASSOCIATED = 1155;
	}

	internal struct VelraBexInfo
	{
		public const string TRACE_INFO = "[:::CONSOLE:::]";
		public const string REGISTRYKEY = "{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";
		public const string DBinstaller_RELATIVE_PATH = ".\\DBInstall\\DbInstaller.exe";
		public const string EXTRANET = "http://extranet.example/";

		public struct Default
		{
			public const string PRODUCT = "VelraBex";
			public const string COMPANY = "DalsaVio";
		}

		internal struct Localize
		{
			public const string kPRODUCT = "%PRODUCT%";
			public const string kCOMPANY = "%COMPANY%";
			public const string kCONSOLE = "%CONSOLE%";
		}
	}

	[System.Flags]
	internal enum eTraceFilter
	{
		/// <summary>
		/// internal_debug is 0, the empty flag set, and sendconf is 3, which is the same bits as
		/// control | network.
		/// </summary>
		internal_debug = 0,
		control = 1,
		network = 2,
		sendconf = 3
	}
}
