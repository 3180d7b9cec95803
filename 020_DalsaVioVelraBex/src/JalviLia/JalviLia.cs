/*
 * Groups constants shared by the product: a native error code, a trace tag, a registry key, an
 * installer path, an extranet address, default product and company names, and percent-delimited
 * localization tokens, plus a flags enum of trace filters.
 */
namespace JalviLia
{
	using System;

	/// <summary>Codes d'erreur natifs</summary>
	internal struct NATIVE_ERROR
	{
		public const int ERROR_NO_APP_ASSOCIATED = 1155;
	}

	/// <summary>Informations générales du produit</summary>
	internal struct VelraBexInfo
	{
		public const string TRACE_INFO = "[:::CONSOLE:::]";
		public const string REGISTRYKEY = "{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";
		/// <summary>
		/// The path starts with ".\", so it resolves against the process's current working
		/// directory rather than the executable's folder.
		/// </summary>
		public const string DBinstaller_RELATIVE_PATH = ".\\DBInstall\\DbInstaller.exe";
		public const string EXTRANET = "http://extranet.vendor.example/";

		/// <summary>Valeurs par défaut</summary>
		public struct Default
		{
			public const string PRODUCT = "VelraBex";
			public const string COMPANY = "DalsaVio";
		}

		/// <summary>Clefs de localisation</summary>
		internal struct Localize
		{
			public const string kPRODUCT = "%PRODUCT%";
			public const string kCOMPANY = "%COMPANY%";
			public const string kCONSOLE = "%CONSOLE%";
		}
	}

	/// <summary>Filtres de trace</summary>
	[Flags]
	internal enum eTraceFilter: int
	{
		internal_debug = 0,
		control = 1,
		network = 2,
		sendconf = 3
	}
}
