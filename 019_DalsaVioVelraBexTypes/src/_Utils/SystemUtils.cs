using System.IO;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Checks of the paths typed in policies (files to encrypt, trusted paths, templates).
	/// </summary>
	public static class SystemUtils
	{
		/// <summary>
		/// JustCorrectSlashes: a plain path; WildcardAllowed: * and ? allowed; Full: wildcards and
		/// environment variables (%NAME%).
		/// </summary>
		public enum DalsavioWildcardPathType
		{
			JustCorrectSlashes,
			WildcardAllowed,
			Full
		}

		/// <summary>
		/// The path with its forward slashes turned into backslashes.
		/// </summary>
		public static string FixDalsavioPath(string path, DalsavioWildcardPathType type)
		{
			return path.Replace('/', '\\');
		}

		/// <summary>
		/// False for an empty path, one longer than maxLength, one holding a character invalid in
		/// a path, a wildcard where the type allows none, or a % (environment variable) unless
		/// allowed by the type Full or by allowEnvironmentVariables.
		/// </summary>
		public static bool IsValidDalsavioPath(string path, DalsavioWildcardPathType type, int? maxLength = null, bool allowEnvironmentVariables = false)
		{
			if (string.IsNullOrEmpty(path) || (maxLength.HasValue && path.Length > maxLength.Value))
				return false;
			if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return false;
			if (type == DalsavioWildcardPathType.JustCorrectSlashes && path.IndexOfAny(new[] { '*', '?' }) >= 0)
				return false;
			if (path.IndexOf('%') >= 0 && type != DalsavioWildcardPathType.Full && !allowEnvironmentVariables)
				return false;
			return true;
		}
	}
}
