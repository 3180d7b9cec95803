using System;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Settings;
using Xunit;

namespace Security.Tests.Data
{
	public class DataTests
	{
		private static string Certs(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certs", name);
		}

		private static CertificateConfiguration Console(string sr12)
		{
			var configuration = new CertificateConfiguration();
			configuration.ConsoleCertificate = new FilePathName { FileName = Certs(sr12) };
			configuration.PrivateKey.PasswordString = "test";
			return configuration;
		}

		private static ManagementServer.Server StartServer(string folder)
		{
			// Port 0 lets the system pick a free port, read back through server.Port. The CA is
			// what the server checks the console's certificate against.
			var server = new ManagementServer.Server(0, new X509Certificate2(Certs("server.pfx"), "test"), new X509Certificate2(Certs("ca.pem")), folder);
			server.Start();
			return server;
		}

		[Fact]
		public void LoginRefusesUnreachableServer()
		{
			// Nothing listens on port 1, yet the failure surfaces as CantFindUserException and
			// must carry a message.
			var ex = Assert.Throws<LoginService.CantFindUserException>(() =>
				LoginService.Instance.Connect(LoginService.EAuthenticationMode.Sql, "admin", "secret", "127.0.0.1,1", false));
			Assert.False(string.IsNullOrEmpty(ex.Message));
		}

		[Fact]
		public void ConfigurationSentToServerIsDownloadedBack()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			using (var server = StartServer(folder))
			{
				var connection = new NetworkConnection(eSecureProtocol.SecureTLS);
				Assert.True(connection.CreateConnection("127.0.0.1", server.Port, Console("console.sr12")));
				byte[] content = Encoding.UTF8.GetBytes("<conf version=\"4\"/>");
				using (var sync = new ModSynchro(DateTime.UtcNow))
				{
					sync.AddFileToSend("conf/conf.srx", new MemoryStream(content));
					connection.UpdateConfigurationFileV4(sync);
				}

				// The file is checked both on the server's disk and through the download. A
				// missing file downloads as null instead of throwing.
				Assert.Equal(content, File.ReadAllBytes(Path.Combine(folder, "conf", "conf.srx")));
				Assert.Equal(content, connection.DownloadFile("conf/conf.srx"));
				Assert.Null(connection.DownloadFile("conf/missing.srx"));
				connection.Close();
			}
		}

		[Fact]
		public void ServerOfAnotherAuthorityIsRefused()
		{
			using (var server = StartServer(Path.GetTempPath()))
			{
				var connection = new NetworkConnection(eSecureProtocol.SecureTLS);
				// The console certificate comes from another authority. The connection fails and
				// is flagged as a certificate failure.
				Assert.False(connection.CreateConnection("127.0.0.1", server.Port, Console("other-ca.sr12")));
				Assert.True(connection.InvalidCertificate);
			}
		}

		[Fact]
		public void SettingsAreReadBack()
		{
			var settings = new MySettings();
			settings.MainForm.Vsplitter.Position = 150;
			settings.MainForm.Hsplitter.Position = 300;
			settings.AreaManager.PropertySplitPosition = 90;
			byte[] saved = XmlUtils.SaveConfigurationToByteArray(settings);

			var read = new MySettings();
			Assert.True(XmlUtils.LoadConfiguration(read, saved));
			Assert.Equal(150, read.MainForm.Vsplitter.Position);
			Assert.Equal(300, read.MainForm.Hsplitter.Position);
			Assert.Equal(90, read.AreaManager.PropertySplitPosition);
		}

		[Fact]
		public void DnIsEscapedForLdapFilter()
		{
			// Backslash and parentheses become \5c, \28 and \29. '*', '=' and ',' are left as they
			// are.
			Assert.Equal(@"CN=Smith\5c, John \28Sales\29*,OU=Paris", DirectoryDao.EncodeAttributeValue(@"CN=Smith\, John (Sales)*,OU=Paris"));
		}
	}
}
