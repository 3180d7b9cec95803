using System;
using System.Globalization;

namespace NepRecovery.Helpers
{
    internal static class FileSize
    {
        private static readonly string[] s_units = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };

        /// <summary>
        /// Binary units with two decimals at most: 1536 gives "1.5 KB".
        /// </summary>
        public static string Format(UInt64 size)
        {
            double value = size;
            int unit = 0;
            // Stops at EB, the largest unit. UInt64 tops out near 16 EB, so the index never goes
            // past the array.
            while (value >= 1024 && unit < s_units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            // The invariant culture always gives a "." separator, and "0.##" drops trailing zeros:
            // 1048576 gives "1 MB".
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1}", value, s_units[unit]);
        }
    }
}
