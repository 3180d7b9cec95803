/*
 * Holds a key record as two raw byte arrays; the constants give sizes 64 and 16, but the setters
 * store any array without checking its length.
 */
using System;

namespace DalsaVio.VelraBex.Plugins
{
    class FDEKey : DalsaVio.VelraBex._Types.ApplicationConfBase
    {

        public const int KeySize = 64;
        public const int GuidSize = 16;

        private byte[] _Guid;
        public byte[] Guid
        {
            get { return _Guid; }
            set {_Guid = value;}
        }

        private byte[] _KeyData;
        public byte[] KeyData
        {
            get { return _KeyData; }
            set { _KeyData = value; }
        }
    }
}
