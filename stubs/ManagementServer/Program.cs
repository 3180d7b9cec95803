// Stand-in for the management server that the console reaches on TCP 16007 through
// NetworkConnection (the real server is not on this machine). It speaks the same frames:
// TLS with the console's client certificate, a network-order int32 length, then a ModPeers
// buffer. It keeps the files of a synchronisation in a folder: SyncReceiveFiles stores them,
// SyncSendFile returns one, SyncFileStatus gives its MD5, size and date; multi_get_current_master
// names this server; any other request gets error 8.
// Usage: ManagementServer <port> <server.pfx> <password> <ca.pem> <folder>
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace ManagementServer
{
	public sealed class Server : IDisposable
	{
		private const int HeaderLength = 17;
		private const int ErrorDestination = 1;
		private const int ErrorModPeers = 8;

		private readonly TcpListener _listener;
		private readonly X509Certificate2 _certificate;
		private readonly X509Certificate2 _ca;
		private readonly string _folder;

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public Server(int port, X509Certificate2 certificate, X509Certificate2 ca, string folder)
		{
			_certificate = certificate;
			_ca = ca;
			_folder = folder;
			_listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			_listener.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		private void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = _listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
				// listener stopped
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve(TcpClient client)
		{
			try
			{
				using (client)
				using (SslStream stream = new SslStream(client.GetStream(), false, ValidateClient))
				{
					stream.AuthenticateAsServer(_certificate, true, SslProtocols.Tls12, false);
					while (true)
					{
						byte[] request = Read(stream, ReadInt(stream, 4));
						byte[] answer = Answer(request);
						stream.Write(BigEndian(answer.Length), 0, 4);
						stream.Write(answer, 0, answer.Length);
						stream.Flush();
					}
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("connection closed: " + ex.Message);
			}
		}

		/// <summary>
		/// Only consoles whose certificate the configured authority issued are served.
		/// </summary>
		private bool ValidateClient(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			if (certificate == null)
			{
				return false;
			}
			using (X509Chain caChain = new X509Chain())
			{
				caChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				caChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
				caChain.ChainPolicy.ExtraStore.Add(_ca);
				return caChain.Build(new X509Certificate2(certificate))
					&& caChain.ChainElements[caChain.ChainElements.Count - 1].Certificate.Thumbprint == _ca.Thumbprint;
			}
		}

		private byte[] Answer(byte[] request)
		{
			int paramSize = ToInt(request, 5);
			int position = HeaderLength;
			string module = CString(request, ref position);
			string function = CString(request, ref position);
			string answerFunction = CString(request, ref position);
			byte[] param = new byte[paramSize];
			Array.Copy(request, request.Length - paramSize, param, 0, paramSize);

			int error = 0;
			byte[] result = new byte[0];
			if (module == "modsynchro" && function == "SyncReceiveFiles")
			{
				StoreFiles(param);
			}
			else if (module == "modsynchro" && (function == "SyncSendFile" || function == "SyncFileStatus"))
			{
				int start = 0;
				string path = Path.Combine(_folder, CString(param, ref start));
				if (!File.Exists(path))
				{
					error = ErrorDestination;
				}
				else
				{
					result = function == "SyncSendFile" ? File.ReadAllBytes(path) : FileStatus(path);
				}
			}
			else if (module == "modmulti" && function == "multi_get_current_master")
			{
				// the keep-alive poll: this server is the current master
				result = Encoding.ASCII.GetBytes(((IPEndPoint)_listener.LocalEndpoint).Address + "\0");
			}
			else
			{
				error = ErrorModPeers;
			}
			return Frame(module, answerFunction, result, error);
		}

		/// <summary>
		/// The MD5 of the file (16 bytes), then its size and its last write time (Unix seconds),
		/// each a big-endian int32, as 015's ServerFile reads them.
		/// </summary>
		private static byte[] FileStatus(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			using (MD5 md5 = MD5.Create())
			using (MemoryStream status = new MemoryStream())
			{
				status.Write(md5.ComputeHash(data), 0, 16);
				status.Write(BigEndian(data.Length), 0, 4);
				status.Write(BigEndian((int)new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds()), 0, 4);
				return status.ToArray();
			}
		}

		/// <summary>
		/// Marker (short), count, total length, then per file: name length, data length,
		/// database time, terminated name, data.
		/// </summary>
		private void StoreFiles(byte[] param)
		{
			int count = ToInt(param, 2);
			int position = 10;
			for (int i = 0; i < count; i++)
			{
				int nameLength = ToInt(param, position);
				int dataLength = ToInt(param, position + 4);
				position += 12;
				string name = Encoding.Default.GetString(param, position, nameLength - 1);
				position += nameLength;
				string path = Path.Combine(_folder, name);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (FileStream file = File.Create(path))
				{
					file.Write(param, position, dataLength);
				}
				position += dataLength;
			}
		}

		private static byte[] Frame(string module, string function, byte[] param, int error)
		{
			using (MemoryStream frame = new MemoryStream())
			{
				frame.WriteByte(0);
				frame.Write(BigEndian(0), 0, 4);
				frame.Write(BigEndian(param.Length), 0, 4);
				frame.Write(BigEndian(error), 0, 4);
				frame.Write(BigEndian(1), 0, 4);
				foreach (string name in new[] { module, function, string.Empty })
				{
					byte[] bytes = Encoding.ASCII.GetBytes(name + "\0");
					frame.Write(bytes, 0, bytes.Length);
				}
				frame.Write(param, 0, param.Length);
				return frame.ToArray();
			}
		}

		private static string CString(byte[] buffer, ref int position)
		{
			int end = Array.IndexOf(buffer, (byte)0, position);
			string value = Encoding.ASCII.GetString(buffer, position, end - position);
			position = end + 1;
			return value;
		}

		private static byte[] BigEndian(int value)
		{
			return BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
		}

		private static int ToInt(byte[] buffer, int position)
		{
			return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, position));
		}

		private static int ReadInt(Stream stream, int length)
		{
			return ToInt(Read(stream, length), 0);
		}

		private static byte[] Read(Stream stream, int length)
		{
			byte[] buffer = new byte[length];
			for (int offset = 0; offset < length; )
			{
				int read = stream.Read(buffer, offset, length - offset);
				if (read <= 0)
				{
					throw new IOException("client closed");
				}
				offset += read;
			}
			return buffer;
		}

		public void Dispose()
		{
			_listener.Stop();
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 5)
			{
				Console.Error.WriteLine("usage: ManagementServer <port> <server.pfx> <password> <ca.pem> <folder>");
				return 1;
			}
			using (Server server = new Server(int.Parse(args[0]), new X509Certificate2(args[1], args[2]), new X509Certificate2(args[3]), args[4]))
			{
				server.Start();
				Console.WriteLine("listening on 127.0.0.1:{0}", server.Port);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
