/*
 * Maps secure-protocol choices onto SslProtocols values. ONE_WAY, RMTP_SSL_over_TCP and
 * Cryptoki_DontUse_Agent are aliases of SecureTLS, so all compare equal to it.
 */
using System.Data.SqlClient;
using System.Security;
using System.Security.Cryptography;
using System.Resources;
using System.Net.Security;
using System.Windows.Forms;

namespace DalsaVio.VelraBex._Utils
{
  public enum eSecureProtocol
  {
    SSL3 = (int)System.Security.Authentication.SslProtocols.Ssl3,
    TLS = (int)System.Security.Authentication.SslProtocols.Tls,
    SecureTLS = (int)System.Security.Authentication.SslProtocols.Tls12,
    ONE_WAY = SecureTLS,
    RMTP_SSL_over_TCP = SecureTLS,
    Cryptoki_DontUse_Agent = SecureTLS
  }
}
