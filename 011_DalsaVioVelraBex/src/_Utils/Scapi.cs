/*
 * Wraps a native handle from scapi.dll for signing and encrypting with a selected certificate.
 * Open obtains the handle and closes any earlier one first. While no handle is open, or when the
 * input is null, the wrappers return null or false. A failed native call throws a Win32Exception
 * built from the native last error. Close and Dispose both release the handle, and Dispose ignores
 * the native result.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaVio.VelraBex._Utils
{
	public class Scapi : IDisposable
	{
		private const string SCAPI_DLL = "scapi.dll";

		//******************************************
		// Entry points
		//******************************************
		[DllImport(SCAPI_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_open", SetLastError=true)]
		static extern IntPtr scapi_open( [MarshalAs(UnmanagedType.LPWStr)]string cspname );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_close", SetLastError=true)]
		public static extern bool scapi_close( IntPtr scapi );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_selectCertByMD5", SetLastError=true)]
		static extern bool scapi_selectCertByMD5( IntPtr scapi, byte[] digest );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_setPinCode", SetLastError=true)]
		static extern bool scapi_setPinCode( IntPtr scapi, string pincode );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_encryptMessage", SetLastError=true)]
		static extern bool scapi_encryptMessage( IntPtr scapi, byte[] pbToBeEncrypted, uint cbToBeEncrypted, byte[] pbEncryptedBlob, ref uint pcbEncryptedBlob );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_decryptMessage", SetLastError=true)]
		static extern bool scapi_decryptMessage( IntPtr scapi, byte[] pbEncryptedBlob, uint cbEncryptedBlob, byte[] pbDecrypted, ref uint pcbDecrypted );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_HashandSignMessage", SetLastError=true)]
		static extern bool scapi_HashandSignMessage( IntPtr scapi, byte[] data, uint datalen, ref IntPtr pbSignature, ref uint cbSignature );

		[DllImport(SCAPI_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="scapi_FreeSignature", SetLastError=true)]
		static extern bool scapi_FreeSignature( IntPtr pbSignature );


		//******************************************
		// Managed implementation
		//******************************************
		private IntPtr _handle = IntPtr.Zero;

		public bool IsOpen {
			get { return _handle != IntPtr.Zero; }
		}

		/// <summary>
		/// Returns true on success; a failed open throws instead of returning false and leaves the
		/// handle at zero.
		/// </summary>
		public bool Open( string cspname ) {
			if( IsOpen ) {
				Close();
			}
			_handle = scapi_open( cspname );
			if( _handle == IntPtr.Zero ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return IsOpen;
		}

		public bool Close() {
			if( !IsOpen ) {
				return false;
			}
			// If the native close fails, the handle is kept and IsOpen stays true.
			if( !scapi_close( _handle ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			_handle = IntPtr.Zero;
			return true;
		}

		/// <summary>
		/// The native call allocates the signature. Its bytes are copied into a managed array one
		/// at a time, and the native buffer is then released with scapi_FreeSignature. A failure to
		/// free throws even though the copy succeeded.
		/// </summary>
		public byte[] Sign( byte[] data  ) {
			if( !IsOpen || data == null ) {
				return null;
			}
			IntPtr pdata = IntPtr.Zero;
			uint size = 0;
			if( !scapi_HashandSignMessage( _handle, data, (uint)data.Length, ref pdata, ref size ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			byte[] retvalue = new byte[ size ];
			for( int i = 0; i < size; i++ ) {
				retvalue[ i ] = Marshal.ReadByte( pdata, i );
			}
			if( !scapi_FreeSignature( pdata ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return retvalue;
		}

		/// <summary>
		/// Passes the PIN to the open handle and returns false only when no handle is open or
		/// pincode is null. The import sets no CharSet, so the string is marshalled as ANSI.
		/// </summary>
		public bool SetPinCode( string pincode  ) {
			if( !IsOpen || pincode == null  ) {
				return false;
			}
			if( !scapi_setPinCode( _handle, pincode ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return true;
		}

		/// <summary>
		/// Hands the digest bytes to the native side; returns false only when no handle is open or
		/// md5 is null.
		/// </summary>
		public bool SelectCertByMD5( byte[] md5 ) {
			if( !IsOpen || md5 == null ) {
				return false;
			}
			if( !scapi_selectCertByMD5( _handle, md5 ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return true;
		}

		/// <summary>
		/// Calls the native function twice: first with a null output buffer to learn the size, then
		/// with an array of that size. A reported size of zero returns null.
		/// </summary>
		public byte[] Encrypt( byte[] data ) {
			if( !IsOpen || data == null ) {
				return null;
			}
			uint out_data_size = 0;
			// scapi_encryptMessage returns the right out_data_size only when out_data is null, no big thing actually...
			if( !scapi_encryptMessage( _handle, data, (uint)data.Length, null, ref out_data_size ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			if( out_data_size == 0 ) {
				return null;
			}
			byte[] result = new byte[ (int)out_data_size ];
			if( !scapi_encryptMessage( _handle, data, (uint)data.Length, result, ref out_data_size ) ) {
				throw new System.ComponentModel.Win32Exception( Marshal.GetLastWin32Error() );
			}
			return result;
		}

		#region IDisposable Members

		/// <summary>
		/// Releases the handle without checking scapi_close's result, so Dispose does not throw
		/// when the close fails.
		/// </summary>
		public void Dispose() {
			if( _handle != IntPtr.Zero ) {
				scapi_close( _handle );
				_handle = IntPtr.Zero;
			}
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
