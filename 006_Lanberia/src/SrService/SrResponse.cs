using System;
using System.IO;
using System.Text;
using Lanberia.SrService.Protocol;

namespace Lanberia.SrService
{
    /// <summary>
    /// Answer of the service, framed like SrMessage; its payload starts with a big-endian status
    /// code, the rest is Data.
    /// </summary>
    class SrResponse
    {
        public enum EStatusCode : uint
        {
            Success = 0,
            SessionNotStarted = 1,
            WillStartAtBoot = 2
        }

        public SrResponse(byte[] buffer)
        {
            using (var reader = new BinaryReader(new MemoryStream(buffer)))
            {
                // The fields are read in the order SrMessage writes them.
                var header = new ModPeersHeader
                {
                    MessageSize = Utils.SwapBytes(reader.ReadUInt32()),
                    ProtocolVersion = reader.ReadByte(),
                    CompressionVersion = reader.ReadByte(),
                    ParamSize = Utils.SwapBytes(reader.ReadUInt32())
                };
                header.ModuleName = ReadString(reader);
                header.FunctionName = ReadString(reader);

                ModuleName = header.ModuleName;
                FunctionName = header.FunctionName;
                StatusCode = (EStatusCode)Utils.SwapBytes(reader.ReadUInt32());
                // ParamSize includes the 4-byte status code. A ParamSize below 4 makes the count
                // negative and ReadBytes throws.
                Data = reader.ReadBytes((int)header.ParamSize - 4);
            }
        }

        public string ModuleName { get; private set; }
        public string FunctionName { get; private set; }
        public EStatusCode StatusCode { get; private set; }
        public byte[] Data { get; private set; }

        private static string ReadString(BinaryReader reader)
        {
            var text = new StringBuilder();
            // One byte per character, so only single-byte names come back intact. A missing
            // terminator throws EndOfStreamException at the end of the buffer.
            for (char c = (char)reader.ReadByte(); c != '\0'; c = (char)reader.ReadByte())
            {
                text.Append(c);
            }
            return text.ToString();
        }

        public override string ToString()
        {
            // Data is never null once the constructor has returned.
            return $"{ModuleName}!{FunctionName} : {StatusCode} ({Data.Length} bytes)";
        }
    }
}
