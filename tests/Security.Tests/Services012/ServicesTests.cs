using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CipherConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.ServersObjects;
using Xunit;

namespace Security.Tests.Services012
{
	public class ServicesTests
	{
		private static string Certs(string name)
		{
			// Certificates are read from the certs folder next to the test assembly.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certs", name);
		}

		[Fact]
		public void ConfigurationGoesToTheServersThatAnswer()
		{
			var certificates = new CertificateConfiguration();
			certificates.ConsoleCertificate = new FilePathName { FileName = Certs("console.sr12") };
			certificates.PrivateKey.PasswordString = "test";
			// The console's certificate settings live in Core's shared configuration and are set
			// here before any connection is attempted.
			Core.Instance.Configuration.CertificateConfiguration = certificates;
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var servers = new List<SyncServerObject> { new SyncServerObject { Name = "srv", ConsoleIPSync = "127.0.0.1" } };

			// A real server listens on Master.ServerPort with its own certificate and the CA; the
			// files it receives go under folder.
			using (var server = new ManagementServer.Server(Master.ServerPort, new X509Certificate2(Certs("server.pfx"), "test"), new X509Certificate2(Certs("ca.pem")), folder))
			{
				server.Start();
				// CheckConnection records the outcome on each server object through
				// ConnectionSucceeded.
				Master.CheckConnection(servers, null, null, CancellationToken.None, false);
				Assert.True(servers[0].ConnectionSucceeded);

				byte[] data = { 1, 2, 3 }, md5 = { 4, 5 };
				Master.SendConfiguration(servers[0], data, md5, null, CancellationToken.None);
				// The configuration lands as conf/conf.zip and its MD5 as conf/conf.md5, byte for
				// byte.
				Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "conf", "conf.zip")));
				Assert.Equal(md5, File.ReadAllBytes(Path.Combine(folder, "conf", "conf.md5")));
			}

			// Once the server has been disposed, the same check reports failure.
			Master.CheckConnection(servers, null, null, CancellationToken.None, false);
			Assert.False(servers[0].ConnectionSucceeded);
		}

		[Fact]
		public void PolicyFileGivesItsTypeNameAndContent()
		{
			string scep = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".scep");
			XmlUtils.SaveConfiguration(new SKSecurityPolicy { Name = "Base" }, scep);
			// The same policy is also packed into a .sczp archive as the entry Base.scep, so both
			// file forms go through the loop below.
			string sczp = Path.ChangeExtension(scep, ".sczp");
			using (ZipArchive zip = ZipFile.Open(sczp, ZipArchiveMode.Create))
			{
				zip.CreateEntryFromFile(scep, "Base.scep");
			}

			foreach (string file in new[] { scep, sczp })
			{
				GpoType type;
				string name;
				Assert.True(Gpo.GetGpoTypeAndName(new FileInfo(file), out type, out name));
				Assert.Equal(GpoType.SecurityPolicy, type);
				Assert.Equal("Base", name);
				Assert.Equal("Base", Assert.IsType<SKSecurityPolicy>(Gpo.LoadCurrentVersionGpoFromFile(new FileInfo(file))).Name);
			}

			// A root element with an unknown child makes GetGpoTypeAndName return false rather
			// than throw.
			File.WriteAllText(scep, "<DalsaVio Console=\"7.2.0.4\"><Unknown Name=\"x\"/></DalsaVio>");
			GpoType unknownType;
			string unknownName;
			Assert.False(Gpo.GetGpoTypeAndName(new FileInfo(scep), out unknownType, out unknownName));
		}

		[Fact]
		public void PolicyFileOfAnotherTypeIsRefused()
		{
			string scep = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".scep");
			XmlUtils.SaveConfiguration(new SKCipher { Name = "Disks" }, scep);
			string version = string.Empty;
			bool cancelled = true;
			// Importing a cipher file while asking for AgentConfiguration returns null, sets
			// LastErrorMessage and leaves cancelled true.
			Assert.Null(Gpo.ImportGpo(XmlUtils.GetDalsaVioNode(scep), Guid.NewGuid(), GpoType.AgentConfiguration, null, false, true, ref version, ref cancelled));
			Assert.False(string.IsNullOrEmpty(Gpo.LastErrorMessage));
			Assert.True(cancelled);
		}

		[Fact]
		public void OldEnvironmentMembersSendTheEnvironmentProceduresParameters()
		{
			// The old skEnvironment helpers and the newer SKEnvironment ones each run against
			// their own recording. Equal Signatures show that both families send the same
			// procedure calls.
			var old = new RecordingDatabase();
			var environment = new skEnvironment { Guid = Guid.NewGuid(), Name = "env" };
			DalsaVio.VelraBex._Utils.StoredProcedures.GetskEnvironment(old.Client, null);
			DalsaVio.VelraBex._Utils.StoredProcedures.CreateskEnvironment(old.Client, environment.Guid, Guid.Empty);
			DalsaVio.VelraBex._Utils.StoredProcedures.UpdateskEnvironment(old.Client, environment);
			DalsaVio.VelraBex._Utils.StoredProcedures.RemoveskEnvironment(old.Client, environment);
			DalsaVio.VelraBex._Utils.StoredProcedures.CheckInskEntity(old.Client, environment);
			DalsaVio.VelraBex._Utils.StoredProcedures.CheckOutskEntity(old.Client, environment);

			var first = new RecordingDatabase();
			List<SKEnvironment> environments;
			string name;
			DalsaVio.VelraBex._Utils.StoredProcedures.GetEnvironments(first.Client, out environments);
			DalsaVio.VelraBex._Utils.StoredProcedures.CreateEnvironment(first.Client, environment.Guid, out name);
			DalsaVio.VelraBex._Utils.StoredProcedures.UpdateEnvironment(first.Client, new SKEnvironment { Guid = environment.Guid, Name = "env" });
			DalsaVio.VelraBex._Utils.StoredProcedures.RemoveEnvironment(first.Client, environment.Guid);
			DalsaVio.VelraBex._Utils.StoredProcedures.CheckinEnvironment(first.Client, environment.Guid);
			DalsaVio.VelraBex._Utils.StoredProcedures.CheckoutEnvironment(first.Client, environment.Guid);
			Assert.Equal(first.Signatures, old.Signatures);
		}

		[Fact]
		public void PoliciesCheckedOutAreTheListedObjectsThatHoldTheEdits()
		{
			var database = new RecordingDatabase("sk_gpo_list_by_type");
			var rows = new System.Data.DataTable();
			foreach (string column in new[] { "Guid", "gpoType", "name", "LockOwner", "Version", "accessState", "Owner", "CreateDate", "UpdateDate", "sendVersion", "gpoAttributes" })
				rows.Columns.Add(column, column == "Guid" ? typeof(Guid) : column.EndsWith("Date") ? typeof(DateTime) : typeof(object));
			// One row in the shape the list procedure returns; LockOwner and Owner both hold
			// editor, the login set below.
			rows.Rows.Add(Guid.NewGuid(), (byte)GpoType.SecurityPolicy, "Base", "editor", 3, (byte)0, "editor", DateTime.UtcNow, DateTime.UtcNow, 0, 0);
			database.Tables["sk_gpo_list_by_type"] = rows;
			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			object login = typeof(Core).GetProperty("CurrentSqlLogin").GetValue(Core.Instance);
			Core.Instance.DatabaseConnection = database.Client;
			// CurrentSqlLogin is set by reflection, making the row's LockOwner the current login.
			typeof(Core).GetProperty("CurrentSqlLogin").SetValue(Core.Instance, "editor");
			try
			{
				var environment = new SKEnvironment { Guid = Guid.NewGuid(), Name = "env" };
				// The listed policy is the tree's node. GetGpoList for CheckedOut must return this
				// same instance rather than a copy, so that edits made on the node are what gets
				// checked in.
				SKGpo edited = Assert.Single(Gpo.ListGpoFromGpoTypeByEnvironment(null, environment));	// the tree's node

				// what closing or sending checks in
				Assert.Same(edited, Assert.Single(Gpo.GetGpoList(environment, EDBState.CheckedOut)));
			}
			finally
			{
				Core.Instance.DatabaseConnection = previous;
				typeof(Core).GetProperty("CurrentSqlLogin").SetValue(Core.Instance, login);
			}
		}

		[Fact]
		public void AgentGroupUpdatedManyTimesIsStillRead()
		{
			Logger.Instance.Create("ServicesTests.log", Logger.eLogMode.LogFile);
			var database = new RecordingDatabase("sk_agent_groups_get_without_data");
			var rows = new System.Data.DataTable();
			foreach (string column in new[] { "guid", "name", "rank", "version", "createDate", "updateDate", "lockOwner", "groupAttributes", "accessState" })
				rows.Columns.Add(column, column == "guid" ? typeof(Guid) : column.EndsWith("Date") ? typeof(DateTime) : typeof(object));
			var group = new SKAgentGroup { Guid = Guid.NewGuid(), Name = "old" };
			// Version is a long 40000. The refresh must copy it into Version and take the name
			// from the row, replacing old.
			rows.Rows.Add(group.Guid, "Office", 1, 40000L, DateTime.UtcNow, DateTime.UtcNow, string.Empty, (byte)0, (byte)0);
			database.Tables["sk_agent_groups_get_without_data"] = rows;
			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			Core.Instance.DatabaseConnection = database.Client;
			try
			{
				// RefreshFromDatabase returns true once the row has been read into the group.
				Assert.True(AgentGroup.RefreshFromDatabase(group));
				Assert.Equal("Office", group.Name);
				Assert.Equal(40000L, group.Version);
			}
			finally
			{
				Core.Instance.DatabaseConnection = previous;
			}
		}

		[Fact]
		public void AgentGroupTheDatabaseKeepsIsNotReportedDeleted()
		{
			Logger.Instance.Create("ServicesTests.log", Logger.eLogMode.LogFile);
			var database = new RecordingDatabase();
			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			Core.Instance.DatabaseConnection = database.Client;
			try
			{
				// The recording answers the delete without removing anything, and Delete reports
				// false.
				Assert.False(AgentGroups.Delete(new skNetwork { Guid = Guid.NewGuid() }));
			}
			finally
			{
				Core.Instance.DatabaseConnection = previous;
			}
		}

		[Fact]
		public void PolicyNameWithFileSystemCharactersIsRefused()
		{
			// IsGpoNameValid returns a GpoNameValidity that converts to bool and carries
			// ErrorReason.
			Assert.True((bool)Gpo.IsGpoNameValid("Base policy"));
			GpoNameValidity validity = Gpo.IsGpoNameValid("a/b:c/");
			Assert.False((bool)validity);
			// ErrorReason lists each refused character once, in order of first appearance: a/b:c/
			// gives / then :, and the repeated / is not added again.
			Assert.Equal("/:", validity.ErrorReason);
			// A name made only of a space is refused as well.
			Assert.False((bool)Gpo.IsGpoNameValid(" "));
		}
	}
}
