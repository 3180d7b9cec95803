using System;
using System.Net;

using DalsaVio._Utils;

namespace DalsaVio.Utils.Validation
{
	/// <summary>
	/// An address range "from-to", both bounds included.
	/// </summary>
	public class IPAddressRange
	{
		private readonly byte[] _From;
		private readonly byte[] _To;

		public IPAddressRange(string range)
		{
			// IPAddress.Parse throws FormatException if either bound is not an address.
			_From = IPAddress.Parse(NetworkUtils.GetIPRangeFrom(range)).GetAddressBytes();
			_To = IPAddress.Parse(NetworkUtils.GetIPRangeTo(range)).GetAddressBytes();
		}

		public bool IsInRange(IPAddress address)
		{
			byte[] bytes = address.GetAddressBytes();
			return Compare(bytes, _From) >= 0 && Compare(bytes, _To) <= 0;
		}

		// Addresses of another family are outside the range.
		private static int Compare(byte[] address, byte[] bound)
		{
			if (address.Length != bound.Length)
				return int.MinValue;
			for (int i = 0; i < address.Length; i++)
			{
				if (address[i] != bound[i])
					return address[i] - bound[i];
			}
			return 0;
		}
	}
}
