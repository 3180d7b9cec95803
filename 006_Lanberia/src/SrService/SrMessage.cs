using System;
using System.IO;
using System.Text;
using Lanberia.SrService.Protocol;

namespace Lanberia.SrService
{
    /// <summary>
    /// Request sent to the service: a moddpeers header (big-endian sizes), the module and function
    /// names as null-terminated ASCII, then the payload.
    /// </summary>
    class SrMessage
    {
        private readonly byte[] _bytes;

        public SrMessage(string moduleName, string functionName, byte[] data, UInt32 dataSize, bool compressed)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // The terminators are part of the frame. ASCII turns any non-ASCII character into
                // '?'.
                byte[] module = Encoding.ASCII.GetBytes(moduleName + "\0");
                byte[] function = Encoding.ASCII.GetBytes(functionName + "\0");
                // Example: module "ab" (3 bytes) and function "f" (2 bytes) with 10 data bytes
                // give ModPeersHeaderSize + 15.
                Size = ModPeersHeader.ModPeersHeaderSize + (uint)module.Length + (uint)function.Length + dataSize;

                // BinaryWriter writes little-endian, so the sizes are swapped to put them
                // big-endian on the wire.
                writer.Write(Utils.SwapBytes(Size));
                writer.Write(ModPeersHeader.ModPeersProtocolVersion);
                writer.Write((byte)(compressed ? 1 : 0));
                writer.Write(Utils.SwapBytes(dataSize));
                writer.Write(module);
                writer.Write(function);
                if (dataSize > 0)
                {
                    // Only the first dataSize bytes of data are sent. data may be null when
                    // dataSize is 0.
                    writer.Write(data, 0, (int)dataSize);
                }
                writer.Flush();
                _bytes = stream.ToArray();
            }
        }

        public UInt32 Size { get; private set; }

        public byte[] GetBytes()
        {
            return _bytes;
        }
    }
}
