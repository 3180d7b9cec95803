using System;
using System.Net;

namespace DalsaVio.Utils.Validation
{
	/// <summary>
	/// Subnet membership: an address belongs when it equals the subnet address on the mask bits.
	/// </summary>
	public static class IPSubnet
	{
		public static bool ContainsAddress(IPAddress address, string subnet, string mask)
		{
			IPAddress subnetAddress, maskAddress;
			if (!IPAddress.TryParse(subnet, out subnetAddress) || !IPAddress.TryParse(mask, out maskAddress))
				return false;

			byte[] a = address.GetAddressBytes(), s = subnetAddress.GetAddressBytes(), m = maskAddress.GetAddressBytes();
			if (a.Length != s.Length || a.Length != m.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if ((a[i] & m[i]) != (s[i] & m[i]))
					return false;
			}
			return true;
		}
	}
}
