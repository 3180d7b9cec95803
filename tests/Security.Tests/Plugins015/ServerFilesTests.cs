using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using Xunit;

namespace Security.Tests.Plugins015
{
	// The servers' file manager: the uploaded file as the management server stores it, against the local copy.
	public class ServerFilesTests
	{
		private static string Certs(string name)
		{
			// Certificates are read from a certs folder beside the test assembly.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certs", name);
		}

		[Fact]
		public void ServerFileStatusGivesSizeDateAndMatchesTheLocalFile()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// The server keeps uploaded files under batch as upload_file.srn, and UpdateStat reads
			// that copy.
			Directory.CreateDirectory(Path.Combine(folder, "batch"));
			byte[] content = Encoding.UTF8.GetBytes("echo upload");
			string stored = Path.Combine(folder, "batch", "upload_file.srn"), local = Path.Combine(folder, "local.srn");
			File.WriteAllBytes(stored, content);
			File.WriteAllBytes(local, content);
			var date = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
			// A fixed UTC time lets the FileDate assert compare after ToUniversalTime.
			File.SetLastWriteTimeUtc(stored, date);
			var certificates = new CertificateConfiguration();
			certificates.ConsoleCertificate = new FilePathName { FileName = Certs("console.sr12") };
			certificates.PrivateKey.PasswordString = "test";

			// Port 0 lets the server take any free port. The client reads the real one from
			// server.Port.
			using (var server = new ManagementServer.Server(0, new X509Certificate2(Certs("server.pfx"), "test"), new X509Certificate2(Certs("ca.pem")), folder))
			{
				server.Start();
				var connection = new NetworkConnection(eSecureProtocol.SecureTLS);
				Assert.True(connection.CreateConnection("127.0.0.1", server.Port, certificates));
				Type uploaded = typeof(GPOController).Assembly.GetType("DalsaVio.VelraBex.Plugins.UploadedFile");
				// The true argument allows UploadedFile's non-public constructor.
				object file = Activator.CreateInstance(uploaded, true);
				Assert.True((bool)uploaded.GetMethod("SetLocalFile").Invoke(file, new object[] { local }));
				uploaded.GetMethod("UpdateStat").Invoke(file, new object[] { connection });
				Assert.Equal("127.0.0.1", connection.GetCurrentMaster(""));	// the file manager's keep-alive
				connection.Close();

				// Size, date and IsSame are read only after the connection is closed, so they come
				// from UpdateStat's snapshot.
				object serverFile = uploaded.GetProperty("Server").GetValue(file);
				Assert.Equal(content.Length, (int)serverFile.GetType().GetProperty("FileSize").GetValue(serverFile));
				Assert.Equal(date, ((DateTime)serverFile.GetType().GetProperty("FileDate").GetValue(serverFile)).ToUniversalTime());
				// The stored and local files hold the same bytes, so they compare as the same.
				Assert.True((bool)uploaded.GetProperty("IsSame").GetValue(file));
			}
		}
	}
}
