using System;
using System.IO;
using System.IO.Pipes;

namespace Lanberia.SrService
{
    /// <summary>
    /// Client end of the service's pipe pair: requests go out on the first pipe, answers come back
    /// on the second, each framed by a 4-byte big-endian size.
    /// </summary>
    class SrPipe : IDisposable
    {
        private const int ConnectTimeout = 5000;

        private readonly NamedPipeClientStream _pipeWrite;
        private readonly NamedPipeClientStream _pipeRead;

        public SrPipe(string pipeNameWrite, string pipeNameRead)
        {
            _pipeWrite = new NamedPipeClientStream(".", pipeNameWrite, PipeDirection.Out);
            _pipeRead = new NamedPipeClientStream(".", pipeNameRead, PipeDirection.In);
        }

        public void Connect()
        {
            _pipeWrite.Connect(ConnectTimeout);
            _pipeRead.Connect(ConnectTimeout);
        }

        public void Send(byte[] buffer, UInt32 size)
        {
            _pipeWrite.Write(buffer, 0, (int)size);
            _pipeWrite.Flush();
        }

        /// <summary>
        /// Null when the service closes the pipe before answering.
        /// </summary>
        public byte[] Recv()
        {
            byte[] sizeBytes = Read(4);
            if (sizeBytes == null)
            {
                return null;
            }
            return Read((int)Utils.SwapBytes(BitConverter.ToUInt32(sizeBytes, 0)));
        }

        private byte[] Read(int size)
        {
            var buffer = new byte[size];
            int offset = 0;
            while (offset < size)
            {
                int read = _pipeRead.Read(buffer, offset, size - offset);
                if (read == 0)
                {
                    if (offset == 0)
                        return null;
                    throw new EndOfStreamException("SrPipe!Recv() : pipe closed in the middle of a message.");
                }
                offset += read;
            }
            return buffer;
        }

        public void Dispose()
        {
            _pipeWrite.Dispose();
            _pipeRead.Dispose();
        }
    }
}
