/*
 * Holds the constants and per-message fields of a moddial header: the names of the send and answer
 * functions, the protocol version and the fixed header sizes, with fields such as message id,
 * sizes, flags and buffer filled for each message.
 */
namespace Lanberia.SrService.Protocol
{
    class ModDialHeader
    {
        public const string ModDial = "moddial";
        public const string ModDialSendFunction = "receive_vmessage";
        public const string ModDialReceiveFunction = "receive_answer";
        public const uint ModDialHeaderSize = 17; // 4 + 13
        public const uint ModDialAnswerHeaderSize = 13; // 4 + 9
        public const byte ModDialProtocolVersion = 1;

        public byte ProtocolVersion;
        public uint MessageId;
        public uint ParamSize;
        public uint AnswerSize;
        public uint Flags;
        public string ModuleName;
        public string FunctionName;
        public byte[] Buffer;
        public uint FullHeaderSize;
    }
}
