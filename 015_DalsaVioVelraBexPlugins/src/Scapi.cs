/*
 * Wraps one native session handle from scapi.dll. Open gets the handle for a CSP name, closing any
 * earlier one first. SetPinCode and SelectCertByMD5 then act on that session, and Sign or Encrypt
 * return bytes produced by the native side. Every public method returns null or false without
 * calling native code when the session is closed or its input is null. A failed native call
 * becomes a Win32Exception carrying the last Win32 error, and Close or Dispose resets the handle
 * to IntPtr.Zero.
 */
using System;
using System.Runtime.InteropServices;
using DalsaVio._Utils;
using System.Management;

namespace DalsaVio.VelraBex.Plugins
{
    public class Scapi : IDisposable
    {
        #region "SmartCard API"

        /// <summary>
        /// The only state: IntPtr.Zero means closed, any other value is a live session.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;
        public bool IsOpen
        {
            get { return _handle != IntPtr.Zero; }
        }

        /// <summary>
        /// Returns true whenever it returns at all, because a zero handle throws instead; after
        /// such a throw the instance stays closed.
        /// </summary>
        public bool Open(string cspname)
        {
            if (this.IsOpen)
                this.Close();

            _handle = scapi_open(cspname);
            if (_handle == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return this.IsOpen;
        }

        /// <summary>
        /// Returns false when already closed; if the native close fails it throws and leaves
        /// _handle set, so IsOpen stays true.
        /// </summary>
        public bool Close()
        {
            if (!this.IsOpen)
                return false;
            if (!scapi_close(_handle))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            _handle = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// The native call allocates the signature and reports its pointer and length. The bytes
        /// are copied into a managed array before scapi_FreeSignature releases that memory, so the
        /// copy must come first. With sigLen 256, offsets 0 through 255 are read.
        /// </summary>
        public byte[] Sign(byte[] data)
        {
            if (!this.IsOpen || data == null)
                return null;
            
            IntPtr sigPtr = IntPtr.Zero;
            uint sigLen = 0;
            if (!scapi_HashandSignMessage(_handle, data, (uint)data.Length, ref sigPtr, ref sigLen))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            byte[] sig = new byte[sigLen];
            for (long i = 0; i < sigLen; i++)
                sig[i] = Marshal.ReadByte(sigPtr, (int)i);

            if (!scapi_FreeSignature(sigPtr))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return sig;
        }

        /// <summary>
        /// No CharSet is given on its import, so pincode is marshaled as ANSI, unlike the Unicode
        /// cspname of scapi_open.
        /// </summary>
        public bool SetPinCode(string pincode)
        {
            if (!this.IsOpen || pincode == null)
                return false;

            if (!scapi_setPinCode(_handle, pincode))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return true;
        }

        /// <summary>
        /// Only the array is handed over, with no length, so the native side decides how many bytes
        /// of the digest it reads.
        /// </summary>
        public bool SelectCertByMD5(byte[] md5)
        {
            if (!this.IsOpen || md5 == null)
                return false;

            if (!scapi_selectCertByMD5(_handle, md5))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                                    
            return true;
        }

        /// <summary>
        /// Uses a size query: the first call passes a null buffer to learn the blob size, a zero
        /// size yields null, and the second call fills an array of that size.
        /// </summary>
        public byte[] Encrypt(byte[] data)
        {
            if (!this.IsOpen || data == null)
                return null;

            uint encryptedBlobSize = 0;
            if (!scapi_encryptMessage(_handle, data, (uint)data.Length, null, ref encryptedBlobSize))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            if (encryptedBlobSize == 0)
                return null;

            byte[] encryptedBlob = new byte[encryptedBlobSize];
            if (!scapi_encryptMessage(_handle, data, (uint)data.Length, encryptedBlob, ref encryptedBlobSize))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            return encryptedBlob;
        }
        #endregion
        #region "DLL API SCAPI.dll"

        const string SCAPI_DLL = "scapi.dll";

        [DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr scapi_open(string cspname);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        public static extern bool scapi_close(IntPtr scapi);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_selectCertByMD5(IntPtr scapi, byte[] digest);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_setPinCode(IntPtr scapi, string pincode);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_encryptMessage(IntPtr scapi, byte[] pbToBeEncrypted, UInt32 cbToBeEncrypted, byte[] pbEncryptedBlob, ref UInt32 pcbEncryptedBlob);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_decryptMessage(IntPtr scapi, byte[] pbEncryptedBlob, UInt32 cbEncryptedBlob, byte[] pbDecrypted, ref UInt32 pcbDecrypted);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_HashandSignMessage(IntPtr scapi, byte[] data, uint datalen, ref IntPtr pbSignature, ref uint cbSignature);

        [DllImport(SCAPI_DLL, SetLastError = true)]
        static extern bool scapi_FreeSignature(IntPtr pbSignature);
        #endregion
        /// <summary>
        /// Ignores the result of scapi_close, so unlike Close it never throws for a failed native
        /// close, and the handle is reset either way.
        /// </summary>
        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                scapi_close(_handle);
                _handle = IntPtr.Zero;
            }

            GC.SuppressFinalize(this);
        }
    }
}
