using System;

namespace Lanberia.SrService
{
    /// <summary>
    /// The only constructor takes the cause together with the message.
    /// </summary>
    [Serializable]
    internal class SrServiceException : Exception
    {
        public SrServiceException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
