/*
 * Gzip-compresses a byte array and puts the uncompressed length in front of the result, so a
 * reader can size its output buffer before it inflates the data. The compressed bytes are gathered
 * in a memory stream, copied out, and moved four bytes along to make room for the length header.
 * Any exception is logged and null is returned.
 */
using System;

using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    internal static class Compressor
    {
        public static byte[] Compress(byte[] buffer)
        {
            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    // The last argument leaves ms open. Disposing zip at the end of this block
                    // flushes the gzip trailer into ms before ms is read.
                    using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                    {
                        zip.Write(buffer, 0, buffer.Length);
                    }
                    ms.Position = 0;
                    using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
                    {
                        byte[] compressed = new byte[ms.Length];
                        ms.Read(compressed, 0, compressed.Length);

                        // Result layout is four length bytes in BitConverter's platform byte
                        // order, then the gzip data. For example, a 1000-byte input that
                        // compresses to 300 bytes gives a 304-byte array whose first four bytes
                        // encode 1000.
                        byte[] gzBuffer = new byte[compressed.Length + 4];
                        System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
                        System.Buffer.BlockCopy(System.BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
                        return gzBuffer;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }
    }
}
