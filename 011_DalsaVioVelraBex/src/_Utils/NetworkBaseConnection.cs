using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// TLS connection to a management server (port 16007), authenticated by the console
	/// certificate of the configuration. A frame is a network-order int32 length, then that many
	/// bytes of ModPeers buffer.
	/// </summary>
	public class NetworkBaseConnection : IDisposable
	{
		private readonly eSecureProtocol _protocol;
		private TcpClient _client;
		private SslStream _stream;
		private X509Certificate2 _ca;

		/// <summary>
		/// Keep-alive poll of the derived connection; stopped by Close.
		/// </summary>
		protected System.Timers.Timer _pollTimer;

		/// <summary>
		/// Set when the last CreateConnection failed because the server certificate was not issued
		/// by the configured authority.
		/// </summary>
		public bool InvalidCertificate { get; private set; }

		public NetworkBaseConnection()
			: this(eSecureProtocol.SecureTLS)
		{
		}

		public NetworkBaseConnection(eSecureProtocol protocol)
		{
			_protocol = protocol;
		}

		public bool CreateConnection(string server, int port, CertificateConfiguration certificates)
		{
			Close();
			InvalidCertificate = false;
			try
			{
				_ca = new X509Certificate2(certificates.CertificateCaBuffer);
				X509CertificateCollection clientCertificates = new X509CertificateCollection();
				clientCertificates.Add(new X509Certificate2(certificates.CertificateBuffer, certificates.PrivateKey.PasswordString));

				_client = new TcpClient();
				_client.Connect(server, port);
				_stream = new SslStream(_client.GetStream(), false, ValidateServerCertificate);
				_stream.AuthenticateAsClient(server, clientCertificates, (SslProtocols)_protocol, false);
				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.OutputDebug("Connection to {0}:{1} failed: {2}", server, port, ex.Message);
				Close();
				return false;
			}
		}

		/// <summary>
		/// The server is known by its certificate, issued by the configured authority; the name
		/// is not checked since servers are reached by address.
		/// </summary>
		private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			using (X509Chain caChain = new X509Chain())
			{
				caChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				caChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
				caChain.ChainPolicy.ExtraStore.Add(_ca);
				bool valid = caChain.Build(new X509Certificate2(certificate))
					&& caChain.ChainElements[caChain.ChainElements.Count - 1].Certificate.Thumbprint == _ca.Thumbprint;
				InvalidCertificate = !valid;
				return valid;
			}
		}

		public void TrySend(int value)
		{
			TrySend(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)));
		}

		public void TrySend(byte[] buffer)
		{
			_stream.Write(buffer, 0, buffer.Length);
			_stream.Flush();
		}

		public int TryRecvInt()
		{
			return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(TryRecvBytes(sizeof(int)), 0));
		}

		/// <summary>
		/// Reads exactly length bytes; IOException when the server closes before.
		/// </summary>
		public byte[] TryRecvBytes(int length)
		{
			byte[] buffer = new byte[length];
			int offset = 0;
			while (offset < length)
			{
				int read = _stream.Read(buffer, offset, length - offset);
				if (read <= 0)
				{
					throw new IOException("Connection closed by the server.");
				}
				offset += read;
			}
			return buffer;
		}

		/// <summary>
		/// Throws with the server's error text when the answer carries an error.
		/// </summary>
		public static void checkAnswer(ModPeers answer)
		{
			if (answer.Error != 0)
			{
				throw new DalsaVioException(answer.getError());
			}
		}

		/// <summary>
		/// Asks which server is the current master; used as the keep-alive poll.
		/// </summary>
		public string GetCurrentMaster(string param)
		{
			using (NetMessage commandMessage = new NetMessage())
			{
				commandMessage.Add(param, true);
				using (ModPeers command = new ModPeers(eModNames.modmulti, eModFunctions.multi_get_current_master, eModFunctions.receive_vmessage, commandMessage))
				{
					TrySend(command.Buffer.Length);
					TrySend(command.Buffer);
				}
			}

			int msglen = TryRecvInt();
			if (msglen > 0)
			{
				using (ModPeers answer = new ModPeers(TryRecvBytes(msglen)))
				{
					checkAnswer(answer);
					return Encoding.ASCII.GetString(answer.getParamMessage()).TrimEnd('\0');
				}
			}
			return string.Empty;
		}

		public void Close()
		{
			if (_pollTimer != null)
			{
				_pollTimer.Stop();
				_pollTimer.Dispose();
				_pollTimer = null;
			}
			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}
			if (_client != null)
			{
				_client.Close();
				_client = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}
}
