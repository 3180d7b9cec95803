/*
 * Field container for one peers-protocol message header, plus its fixed header size and protocol
 * version.
 */
namespace Lanberia.SrService.Protocol
{
    class ModPeersHeader
    {
        public const uint ModPeersHeaderSize = 10;
        public const byte ModPeersProtocolVersion = 0;

        public uint MessageSize;
        public byte ProtocolVersion;
        public byte CompressionVersion;
        public uint ParamSize;
        public string ModuleName;
        public string FunctionName;
    }
}
