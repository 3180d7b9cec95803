/*
 * Wraps a native certificate-store handle from scapi.dll, opened by name and released by Close or
 * Dispose in the same way as Scapi. EnumerateCertificate is called repeatedly, each success
 * copying one encoded certificate into the caller's array, until it returns false.
 */
using System;
using System.Runtime.InteropServices;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    public class ScapiStore : IDisposable
    {
        #region "SmartCard API"

        private IntPtr _handle = IntPtr.Zero;
        public bool IsOpen
        {
            get { return _handle != IntPtr.Zero; }
        }

        /// <summary>
        /// Closes any earlier store first; a zero handle throws, so a normal return is always true.
        /// </summary>
        public bool Open(string storename)
        {
            if (this.IsOpen)
                this.Close();

            _handle = scapi_openstore(storename);
            if (_handle == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return this.IsOpen;
        }

        public bool Close()
        {
            if (!this.IsOpen)
                return false;
            if (!scapi_closestore(_handle))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            _handle = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// The first, use_key_exchange and nameFilter arguments go straight to
        /// scapi_EnumCertificate, with nameFilter marshaled as Unicode. The method returns false
        /// when the store is closed or when the native call fails with the one code treated as an
        /// empty result. In those cases cert is left as it was; any other error throws.
        /// </summary>
        public bool EnumerateCertificate(ref byte[] cert, bool first, bool use_key_exchange, string nameFilter)
        {
            if (!this.IsOpen)
                return false;

            IntPtr certPtr = IntPtr.Zero;
            uint certLen = 0;
            if (!scapi_EnumCertificate(_handle, ref certPtr, ref certLen, first, use_key_exchange, nameFilter))
            {
                int err = Marshal.GetLastWin32Error();
                if (err == -2146885628) // no certificates
                    return false;
                throw new System.ComponentModel.Win32Exception(err);
            }

            // Copies the native buffer into cert before scapi_FreeCertificate releases it; cert is
            // a ref parameter, so the caller's array is already replaced if the free then throws.
            cert = new byte[certLen];
            for (long i = 0; i < certLen; i++)
                cert[i] = Marshal.ReadByte(certPtr, (int)i);

            if (!scapi_FreeCertificate(certPtr))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return true;
        }
        #endregion
        #region "DLL API SCAPI.dll"

        const string SCAPI_DLL = "scapi.dll";

        [DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr scapi_openstore(string storename);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        public static extern bool scapi_closestore(IntPtr store);

        [DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool scapi_EnumCertificate(IntPtr store, ref IntPtr pbCertEncoded, ref uint pcbCertSize, bool bFirst, bool bUseKEYEXCHANGE, string nameFilter);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_FreeCertificate(IntPtr pbCertEncoded);

        #endregion
        /// <summary>
        /// Closes without checking the result, so disposing never throws from the native side.
        /// </summary>
        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                scapi_closestore(_handle);
                _handle = IntPtr.Zero;
            }

            GC.SuppressFinalize(this);
        }
    }
}
