using System.Globalization;
using System.Text;

namespace DalsaVio._Utils
{
	/// <summary>
	/// An MD5 digest and its text form: two lower case hex digits a byte.
	/// </summary>
	public class stringMD5
	{
		public byte[] md5;

		public string GetMd5HashString()
		{
			var sb = new StringBuilder();
			foreach (byte b in md5)
				sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
			return sb.ToString();
		}

		public string getstring()
		{
			return GetMd5HashString();
		}
	}
}
