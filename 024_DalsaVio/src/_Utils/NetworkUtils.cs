using System;
using System.Globalization;
using System.Text.RegularExpressions;

using DalsaVio._Localization;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Checks and conversions of the address forms the console takes: IPv4 address (n.n.n.n),
	/// range (ip-ip), subnet (ip/bits or ip/mask), MAC address and range, LDAP path, NetBIOS name.
	/// An address as int holds its first byte in the high bits.
	/// </summary>
	public static class NetworkUtils
	{
		private static readonly Regex _Ip = new Regex(@"^(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})$");
		/// <summary>
		/// The separator after the first byte (':', '-' or none) is captured, and every later one
		/// must repeat it, so mixed separators fail.
		/// </summary>
		private const string _MacPattern = @"[0-9A-Fa-f]{2}([:-]?)[0-9A-Fa-f]{2}(?:\1[0-9A-Fa-f]{2}){4}";
		private static readonly Regex _Mac = new Regex("^" + _MacPattern + "$");
		/// <summary>
		/// The second copy of the pattern refers to group 2, because group 1 belongs to the first
		/// address, so each side may use its own separator. The two addresses are not checked for
		/// order.
		/// </summary>
		private static readonly Regex _MacRange = new Regex(@"^\s*" + _MacPattern + @"\s*-\s*" + _MacPattern.Replace(@"\1", @"\2") + @"\s*$");
		private static readonly Regex _Ldap = new Regex(@"^(LDAP://[^/]+/)?[^=,]+=[^,]+(,[^=,]+=[^,]+)*$", RegexOptions.IgnoreCase);
		private const string _NetBiosInvalid = "\\/:*?\"<>|";

		public static string strValidIp { get { return Messages.GetString("IP address: n.n.n.n, each n from 0 to 255", true); } }
		public static string strValidIpRange { get { return Messages.GetString("IP range: n.n.n.n-n.n.n.n, the first not above the second", true); } }
		public static string strValidIpMask { get { return Messages.GetString("Subnet: n.n.n.n/bits (0 to 32) or n.n.n.n/m.m.m.m", true); } }
		public static string strValidMac { get { return Messages.GetString("MAC address: hh:hh:hh:hh:hh:hh or hh-hh-hh-hh-hh-hh", true); } }
		public static string strValidMacRange { get { return Messages.GetString("MAC range: MAC address-MAC address", true); } }
		public static string strValidLDAP { get { return Messages.GetString("LDAP path: [LDAP://server/]name=value,...", true); } }

		public static bool IsValidIp(string ip)
		{
			if (ip == null)
				return false;
			Match m = _Ip.Match(ip);
			if (!m.Success)
				return false;
			for (int i = 1; i <= 4; i++)
			{
				// An entry has at most three digits, so the parse cannot overflow; values from 256
				// to 999 are refused here.
				if (int.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture) > 255)
					return false;
			}
			return true;
		}

		public static bool IsValidIpList(string list)
		{
			if (string.IsNullOrEmpty(list))
				return false;
			// Commas, semicolons and spaces all separate entries, and runs of them give no empty
			// entry. A list made only of separators has no entries and passes.
			foreach (string ip in list.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!IsValidIp(ip))
					return false;
			}
			return true;
		}

		/// <summary>
		/// With no dash, both GetIPRangeFrom and GetIPRangeTo give the whole trimmed string. Only
		/// the first dash splits.
		/// </summary>
		public static string GetIPRangeFrom(string range)
		{
			int dash = range.IndexOf('-');
			return (dash < 0 ? range : range.Substring(0, dash)).Trim();
		}

		public static string GetIPRangeTo(string range)
		{
			int dash = range.IndexOf('-');
			return (dash < 0 ? range : range.Substring(dash + 1)).Trim();
		}

		public static bool IsValidIpRange(string range)
		{
			if (range == null || range.IndexOf('-') < 0)
				return false;
			string from = GetIPRangeFrom(range), to = GetIPRangeTo(range);
			return IsValidIp(from) && IsValidIp(to) && (uint)IPStringToInt(from) <= (uint)IPStringToInt(to);
		}

		public static bool IsValidSlash(string bits)
		{
			int n;
			// NumberStyles.None refuses signs and spaces, so only plain digits from 0 to 32 pass.
			return int.TryParse(bits, NumberStyles.None, CultureInfo.InvariantCulture, out n) && n <= 32;
		}

		/// <summary>
		/// A dotted mask whose set bits are contiguous from the top.
		/// </summary>
		public static bool IsValidIpSubNetMask(string mask)
		{
			if (!IsValidIp(mask))
				return false;
			uint m = (uint)IPStringToInt(mask);
			return (~m & (~m + 1)) == 0;
		}

		/// <summary>
		/// ip/bits or ip/mask.
		/// </summary>
		public static bool IsValidIpMask(string subnet)
		{
			if (subnet == null)
				return false;
			// Input with a second slash splits into three parts and fails.
			string[] parts = subnet.Split('/');
			return parts.Length == 2 && IsValidIp(parts[0].Trim()) && (IsValidSlash(parts[1].Trim()) || IsValidIpSubNetMask(parts[1].Trim()));
		}

		public static bool IsValidIpSubnetAddress(string subnet)
		{
			return IsValidIpMask(subnet);
		}

		public static bool IsValidMac(string mac)
		{
			return mac != null && _Mac.IsMatch(mac);
		}

		public static bool IsValidMacRange(string range)
		{
			return range != null && _MacRange.IsMatch(range);
		}

		public static bool IsValidLDAP(string path)
		{
			return path != null && _Ldap.IsMatch(path.Trim());
		}

		/// <summary>
		/// 1 to 15 characters, none of \ / : * ? " &lt; &gt; | (but * with allowWildcard).
		/// </summary>
		public static bool IsValidNetBios(string name, bool allowWildcard = false)
		{
			if (string.IsNullOrEmpty(name) || name.Length > 15)
				return false;
			foreach (char c in name)
			{
				if (_NetBiosInvalid.IndexOf(c) >= 0 && !(allowWildcard && c == '*'))
					return false;
			}
			return true;
		}

		/// <summary>
		/// A valid NetBIOS name; strict also asks for letters, digits and '-' only, not all digits.
		/// </summary>
		public static bool IsComputerName(string name, bool strict, bool allowWildcard = false)
		{
			if (!IsValidNetBios(name, allowWildcard))
				return false;
			if (!strict)
				return true;
			bool letter = false;
			foreach (char c in name)
			{
				// '*' counts as a letter here, so a wildcard name such as "12*" is not taken as
				// all digits.
				if (char.IsLetter(c) || c == '*')
					letter = true;
				else if (!char.IsDigit(c) && c != '-')
					return false;
			}
			return letter;
		}

		public static int IPStringToInt(string ip)
		{
			string[] bytes = ip.Trim().Split('.');
			int value = 0;
			for (int i = 0; i < 4; i++)
				value = (value << 8) | (byte.Parse(bytes[i], CultureInfo.InvariantCulture));
			return value;
		}

		public static string IPIntToString(int ip)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", (ip >> 24) & 0xFF, (ip >> 16) & 0xFF, (ip >> 8) & 0xFF, ip & 0xFF);
		}

		/// <summary>
		/// The mask of bits set bits: 24 gives 0xFFFFFF00.
		/// </summary>
		public static int MaskToInt(int bits)
		{
			// A uint shift by 32 acts as a shift by 0, so bits <= 0 is handled apart and bits
			// above 32 are capped. Example: 0 gives 0, 24 gives 0xFFFFFF00, 32 gives 0xFFFFFFFF.
			return bits <= 0 ? 0 : unchecked((int)(0xFFFFFFFFu << (32 - Math.Min(bits, 32))));
		}

		public static string SlashToIP(int bits)
		{
			return IPIntToString(MaskToInt(bits));
		}

		/// <summary>
		/// The number of bits of a mask: 0xFFFFFF00 gives 24.
		/// </summary>
		public static int MaskIntFromSubNMaskStr(int address, int mask)
		{
			int bits = 0;
			// Counts only the leading ones, and address is not read. Example: 0xFFFFFF00 gives 24,
			// and a broken mask such as 0xFF00FF00 gives 8.
			for (uint m = (uint)mask; (m & 0x80000000u) != 0; m <<= 1)
				bits++;
			return bits;
		}

		public static string IPstringMinForMask(string ip, int mask)
		{
			return IPIntToString(IPStringToInt(ip) & mask);
		}

		public static string IPstringMaxForMask(string ip, int mask)
		{
			return IPIntToString(IPStringToInt(ip) | ~mask);
		}
	}
}
