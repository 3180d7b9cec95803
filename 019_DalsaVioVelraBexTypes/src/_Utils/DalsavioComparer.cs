using System;

namespace DalsaVio._Utils
{
	public static class DalsavioComparer
	{
		/// <summary>
		/// True when both arrays hold the same bytes; two nulls are equal, a null and an array are not.
		/// </summary>
		public static bool ByteArrayEquals(byte[] a, byte[] b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Orders two paths as Windows does: without regard to case.
		/// </summary>
		public static int SkPathCompareTo(string a, string b)
		{
			return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
