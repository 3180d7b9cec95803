/*
 * Swaps a 32-bit value's byte order only on little-endian hosts, so BitConverter.GetBytes of the
 * result is big-endian.
 */
using System;

namespace Lanberia.SrService
{
    class Utils
    {
        public static UInt32 SwapBytes(UInt32 val)
        {
            if (BitConverter.IsLittleEndian)
            {
                byte[] bytes = BitConverter.GetBytes(val);
                Array.Reverse(bytes);
                val = BitConverter.ToUInt32(bytes, 0);
            }

            return val;
        }
    }
}
