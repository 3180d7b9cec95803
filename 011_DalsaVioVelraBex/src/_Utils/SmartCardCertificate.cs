/*
 * Holds a certificate parsed from raw bytes together with its CSP name, the subject's simple name
 * and an MD5 digest of the raw certificate data, all computed once in the constructor.
 */
using System;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace DalsaVio.VelraBex._Utils
{
	public class SmartCardCertificate : EditorItem
	{
		private X509Certificate2 _cert;
		private string _CSP = String.Empty;
		public string CSP {
			get { return _CSP; }
		}
		private string _OwnerName = String.Empty;
		public string OwnerName {
			get { return _OwnerName; }
		}
		private byte[] _MD5;
		public byte[] MD5 {
			get { return _MD5; }
		}

		public SmartCardCertificate( byte[] rawData, string csp )
		{
			_cert = new X509Certificate2( rawData );
			_CSP = csp;
			_OwnerName = _cert.GetNameInfo( X509NameType.SimpleName, false );
			using( MD5 m = new MD5CryptoServiceProvider() ) {
				_MD5 = m.ComputeHash( _cert.GetRawCertData() );
			}
		}

		/// <summary>
		/// Leaves the certificate and MD5 null and CSP and OwnerName empty.
		/// </summary>
		public SmartCardCertificate()
		{
		}
	}
}
