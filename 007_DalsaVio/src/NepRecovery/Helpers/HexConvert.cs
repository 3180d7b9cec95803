using System;
using System.Text;

namespace NepRecovery.Helpers
{
    internal static class HexConvert
    {
        /// <summary>
        /// Two upper-case hex digits a byte, no separator: { 0x0a, 0xff } gives "0AFF".
        /// </summary>
        public static string ToString(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }
    }
}
