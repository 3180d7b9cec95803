using System;
using System.Security.Cryptography;

namespace DalsaVio.Utils.Tools
{
    /// <summary>
    /// Incremental hash over buffers added in turn: AddBuffer, then FinalizeHash, then GetDigest.
    /// </summary>
    public sealed class SKHash<T> : IDisposable where T : HashAlgorithm, new()
    {
        private readonly T _algorithm = new T();

        public void AddBuffer(byte[] buffer)
        {
            // With a null output buffer only the hash state advances.
            this._algorithm.TransformBlock(buffer, 0, buffer.Length, null, 0);
        }

        public void FinalizeHash()
        {
            // The empty final block completes the hash. Reading Hash before this call throws, so
            // GetDigest must come after it.
            this._algorithm.TransformFinalBlock(new byte[0], 0, 0);
        }

        public byte[] GetDigest()
        {
            return this._algorithm.Hash;
        }

        public void Dispose()
        {
            ((IDisposable)this._algorithm).Dispose();
        }
    }
}
