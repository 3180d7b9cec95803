using System;
using System.Threading;

namespace NepRecovery
{
    /// <summary>
    /// Claims a named mutex for the session; only the instance that created it is unique.
    /// </summary>
    internal sealed class SingletonApp : IDisposable
    {
        private Mutex m_mutex;
        private bool m_createdNew;

        public SingletonApp()
        {
            m_mutex = new Mutex(true, "VelrabexNepRecovery", out m_createdNew);
        }

        public bool IsUnique()
        {
            return m_createdNew;
        }

        public void Dispose()
        {
            if (m_createdNew)
                m_mutex.ReleaseMutex();
            m_mutex.Close();
        }
    }
}
