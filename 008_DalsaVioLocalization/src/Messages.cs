// The English table (src/Messages.en.resx) is the satellite en\DalsaVio._Localization.resources.dll; every culture falls back to it.
[assembly: System.Resources.NeutralResourcesLanguage("en", System.Resources.UltimateResourceFallbackLocation.Satellite)]

namespace DalsaVio._Localization
{
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.Resources;
	using System.Threading;

	/// <summary>
	/// This singleton class gives access to the localised strings of the assembly.
	/// A key the string tables do not hold is returned as it stands.
	/// </summary>
	public sealed class Messages
	{
		private static Messages _Instance = new Messages();
		private static ResourceManager _Resources = new ResourceManager("DalsaVio._Localization.Messages", Assembly.GetExecutingAssembly());
		/// <summary>
		/// Set once the tables (this assembly or its satellites, e.g. en\DalsaVio._Localization.resources.dll)
		/// are found missing, so the lookup isn't tried again.
		/// </summary>
		private static bool _NoTables = false;
		private static CultureInfo _CultureInfo = Thread.CurrentThread.CurrentUICulture;

		private Messages()
		{
		}

		/// <summary>
		/// Gets instance.
		/// </summary>
		public static Messages Instance
		{
			get { return _Instance; }
		}

		/// <summary>
		/// Culture used to look the strings up.
		/// </summary>
		public static CultureInfo CultureInfo
		{
			get { return _CultureInfo; }
			set { _CultureInfo = value; }
		}

		/// <summary>
		/// Name of the product.
		/// </summary>
		public string PRODUCT
		{
			get { return GetTableString("PRODUCT") ?? "VelraBex"; }
		}

		/// <summary>
		/// Name of the company.
		/// </summary>
		public string Company
		{
			get { return GetTableString("COMPANY") ?? "DalsaVio"; }
		}

		/// <summary>
		/// Returns the product text of the resource dictionary (DalsaVio._Resources), such as
		/// text_console_title.
		/// </summary>
		public static string GetResourceString(string key)
		{
			return DalsaVio._Resources.Resources.GetString(key);
		}

		/// <summary>
		/// Returns the string of the tables in culture (CultureInfo by default), or null when they hold none.
		/// </summary>
		private static string GetTableString(string key, CultureInfo culture = null)
		{
			if (_NoTables)
				return null;
			try
			{
				return _Resources.GetString(key, culture ?? _CultureInfo);
			}
			catch (SystemException e) when (e is MissingManifestResourceException || e is MissingSatelliteAssemblyException)
			{
				_NoTables = true;
				return null;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, true);
		}

		/// <summary>
		/// Returns the localised string of key, or key itself; replaceVariables puts the product
		/// and company names in place of %PRODUCT% and %COMPANY%.
		/// </summary>
		public static string GetString(string key, bool replaceVariables)
		{
			return GetString(key, null, replaceVariables);
		}

		/// <summary>
		/// The string of key in the given culture's table (CultureInfo when null), or key itself.
		/// </summary>
		public static string GetString(string key, System.Globalization.CultureInfo culture, bool replaceVariables)
		{
			string text = GetTableString(key, culture) ?? key;
			return replaceVariables ? ReplaceVariables(text) : text;
		}

		public static string FormatString(string key, params object[] args)
		{
			string text = GetString(key, true);
			return args == null || args.Length == 0 ? text : string.Format(_CultureInfo, text, args);
		}

		public static string ReplaceVariables(string text)
		{
			if (text == null)
				return null;
			return text.Replace("%PRODUCT%", Instance.PRODUCT).Replace("%COMPANY%", Instance.Company);
		}
	}
}
