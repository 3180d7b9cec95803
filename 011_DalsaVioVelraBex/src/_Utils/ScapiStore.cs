/*
 * Wraps a native certificate store handle from scapi.dll with the same open and close pattern as
 * Scapi, and reads certificates from it one at a time as encoded bytes. Native failures surface as
 * a Win32Exception built from the last error.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaVio.VelraBex._Utils
{
	public class ScapiStore : IDisposable
	{
		//******************************************
		// Entry points
		//******************************************
		private const string SCAPI_DLL = "scapi.dll";

		[DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_openstore", SetLastError=true)]
		static extern IntPtr scapi_openstore( [MarshalAs(UnmanagedType.LPWStr)]string storename );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_closestore", SetLastError=true)]
		public static extern bool scapi_closestore( IntPtr store );

		[DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_EnumCertificate", SetLastError=true)]
		static extern bool scapi_EnumCertificate( IntPtr store, ref IntPtr pbCertEncoded, ref uint pcbCertSize, bool bFirst, bool bUseKEYEXCHANGE, string nameFilter );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_FreeCertificate", SetLastError=true)]
		static extern bool scapi_FreeCertificate( IntPtr pbCertEncoded );

		//******************************************
		// Managed implementation
		//******************************************
		private IntPtr _handle = IntPtr.Zero;

		public bool IsOpen {
			get { return _handle != IntPtr.Zero; }
		}

		public bool Open( string storename ) {
			if( IsOpen ) {
				Close();
			}
			_handle = scapi_openstore( storename );
			if( _handle == IntPtr.Zero ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return IsOpen;
		}

		public bool Close() {
			if( !IsOpen ) {
				return false;
			}
			if( !scapi_closestore( _handle ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			_handle = IntPtr.Zero;
			return true;
		}

		/// <summary>
		/// Fetches one certificate matching nameFilter into cert, passing first and
		/// use_key_exchange to the native call unchanged. Returns false when the store is closed or
		/// when the native side reports no more certificates, and leaves cert unchanged in both
		/// cases.
		/// </summary>
		public bool EnumerateCertificate(ref byte[] cert, bool first, bool use_key_exchange, string nameFilter)
		{
			if (!IsOpen)
			{
				return false;
			}

			IntPtr pdata = IntPtr.Zero;
			uint size = 0;
			// SCAPI_NOMORECERTS = -2146885628
			if (!scapi_EnumCertificate(_handle, ref pdata, ref size, first, use_key_exchange, nameFilter))
			{
				int lastError = Marshal.GetLastWin32Error();
				if (lastError == -2146885628)
				{
					return false;
				}

				throw new System.ComponentModel.Win32Exception(lastError);
			}
			// The native buffer is copied byte by byte and then freed with scapi_FreeCertificate;
			// a failed free throws after cert has already been replaced.
			cert = new byte[size];
			for (int i = 0; i < size; i++)
			{
				cert[i] = Marshal.ReadByte(pdata, i);
			}
			if (!scapi_FreeCertificate(pdata))
			{
				throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
			}
			return true;
		}

		#region IDisposable Members

		/// <summary>
		/// Closes the store without checking the native result.
		/// </summary>
		public void Dispose() {
			if( _handle != IntPtr.Zero ) {
				scapi_closestore( _handle );
				_handle = IntPtr.Zero;
			}
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
