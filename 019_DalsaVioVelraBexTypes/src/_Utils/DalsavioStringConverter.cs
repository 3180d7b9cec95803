using System;
using System.Globalization;
using System.Text;

namespace DalsaVio._Utils
{
	public static class DalsavioStringConverter
	{
		/// <summary>
		/// 16 bytes of a GUID structure as "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
		/// </summary>
		public static string GetGUIDStrinFromByte(byte[] guid)
		{
			return new Guid(guid).ToString("B", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The bytes as hexadecimal text, two lower case digits a byte.
		/// </summary>
		public static string ToBase16String(byte[] data)
		{
			var sb = new StringBuilder();
			foreach (byte b in data)
				sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
			return sb.ToString();
		}
	}
}
