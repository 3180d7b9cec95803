/*
 * Checks the console's startup path in Program. It covers parsing the switches the console is
 * relaunched with, keeping only the plug-ins from .srp files that the user's permissions and mode
 * allow, the build output the loader reads, restoring the certificate and console key from saved
 * configuration, and the database logins made after sign-in. Several tests touch process-wide
 * state: environment variables, Core.Instance and TypeCore.Instance. Each of these tests clears
 * that state again at its end, so the next test starts from empty values.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Console;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Xunit;
using TypeCore = DalsaVio.VelraBex._Types.TypeCore;

namespace Security.Tests.ConsoleStart
{
	public class ConsoleStartTests
	{
		[Fact]
		public void ParseArguments_ReadsTheSwitchesTheConsoleIsRestartedWith()
		{
			// LoginService's restart under a Windows account
			var login = new ReconnectProperty();
			// Going by the assertions, -tc selects Windows authentication, -idb gives the server
			// and -u the user, each value written straight after its switch with no space.
			Assert.True(Program.ParseArguments(new[] { "-al", "-tc", @"-idbSRV\SQL", @"-uDOM\admin" }, login));
			Assert.Equal(LoginService.EAuthenticationMode.Windows, login.Authentication);
			Assert.Equal(@"SRV\SQL", login.Server);
			Assert.Equal(@"DOM\admin", login.User);

			// the setup wizard's relaunch: SQL login on the instance the installer named, with the
			// admin password it named in the environment and not on the command line
			Environment.SetEnvironmentVariable("skenv_db_instance", @"HOST\VELRABEX");
			Environment.SetEnvironmentVariable("skenv_db_admin", "s3cret");
			login = new ReconnectProperty();
			// With skenv_db_instance and skenv_db_admin set, -u and -al alone give a SQL login
			// whose server and password come from those variables.
			Assert.True(Program.ParseArguments(new[] { "-uadmin", "-al" }, login));
			Assert.Equal(LoginService.EAuthenticationMode.Sql, login.Authentication);
			Assert.Equal(new[] { @"HOST\VELRABEX", "admin", "s3cret" }, new[] { login.Server, login.User, login.Password });
			// Cleared at once, since environment variables outlive the test and would change later
			// parses.
			Environment.SetEnvironmentVariable("skenv_db_instance", null);
			Environment.SetEnvironmentVariable("skenv_db_admin", null);

			// An empty argument list makes ParseArguments return false.
			Assert.False(Program.ParseArguments(new string[0], new ReconnectProperty()));
		}

		public abstract class TestPlugin : VelraBexPlugin
		{
			/// <summary>
			/// A public field so each subclass's constructor can replace what it requires; NONE by
			/// default.
			/// </summary>
			public EPermission[] Required = { EPermission.NONE };
			public override EPermission[] PermissionRequired => Required;
		}
		/// <summary>
		/// With only GPO_WRITE granted and admin mode, the test expects GpoPlugin and ReportPlugin
		/// to be kept, in that order (rank 1 before rank 2). UserPlugin is dropped for its user
		/// mode and EnvPlugin for needing ManageEnvironment.
		/// </summary>
		public class ReportPlugin : TestPlugin { public ReportPlugin() { LoadingRank = 2; } }
		public class GpoPlugin : TestPlugin { public GpoPlugin() { LoadingRank = 1; Required = new[] { EPermission.GPO_WRITE }; } }
		public class UserPlugin : TestPlugin { public UserPlugin() { UserMode = EUserMode.USER_MODE_USER; } }
		public class EnvPlugin : TestPlugin { public EnvPlugin() { Required = new[] { EPermission.ManageEnvironment }; } }

		[Fact]
		public void LoadPlugins_ListsThePluginsOfTheSrpAssembliesTheUserMayUse()
		{
			// the build writes each plug-in assembly beside the console as a .srp; a .dll is no plug-in
			string folder = Path.Combine(Path.GetTempPath(), "srConsolePlugins");
			Directory.CreateDirectory(folder);
			// The same assembly is copied under both extensions; only the .srp copy may be loaded,
			// so each test plug-in should appear once.
			File.Copy(typeof(ConsoleStartTests).Assembly.Location, Path.Combine(folder, "Tests.srp"), true);
			File.Copy(typeof(ConsoleStartTests).Assembly.Location, Path.Combine(folder, "Tests.dll"), true);
			var permissions = new PermissionCollection();
			permissions.Add(new Permission { DBName = "GPO_WRITE", DBPermit = EPermit.True });

			var details = new DalsaVio._Controls.GroupBox();

			PluginCollection plugins = Program.LoadPlugins(folder, permissions, EUserMode.USER_MODE_ADMIN, details);

			// Filtering on the declaring type keeps only this class's four test plug-ins, and
			// comparing sequences also checks their order.
			Assert.Equal(new[] { typeof(GpoPlugin), typeof(ReportPlugin) },
				plugins.Select(p => p.GetType()).Where(t => t.DeclaringType == typeof(ConsoleStartTests)));
			Assert.All(plugins, p => Assert.Same(details, p.ParentContainer));	// where each shows its main panel
		}

		[Fact]
		public void Build_PutsThePluginAssembliesWhereTheConsoleLoadsThem()
		{
			// the plug-ins themselves read WPF images when created: Mono finds them, it can't create them
			string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
			var types = new ArrayList();
			// Only type discovery runs here: types implementing IPlugin are collected, not
			// created.
			PluginLoader.LoadPluginsFromDirectory(bin, types, typeof(IPlugin));
			Assert.Contains(types.Cast<Type>(), t => t.FullName == "DalsaVio.VelraBex.Reporting.ReportingCommandPanel");
			// and the database wizard where the first-run wizard starts the policy migration
			Assert.True(File.Exists(Path.Combine(bin, "DBInstall", "DbInstaller.exe")));
		}

		[Fact]
		public void LoadedConfiguration_SetsTheCertificateAndTheConsoleKey()
		{
			// what sk_console_save holds after the setup wizard loaded the console certificate
			string file = Path.Combine(Path.GetTempPath(), "srConsoleTest.sr12");
			// A CA block followed by plain text; the test expects the loaded CA buffer to equal
			// the saved one and the certificate buffer to hold the trailing CONSOLE.
			File.WriteAllText(file, "-----BEGIN CERTIFICATE-----\nCA\n-----END CERTIFICATE-----\nCONSOLE");
			var saved = new Core();
			saved.Configuration.CertificateConfiguration.PrivateKey.PasswordString = "phrase";
			saved.Configuration.CertificateConfiguration.ConsoleCertificate = new FilePathName(file);
			byte[] data = XmlUtils.SaveConfigurationToByteArray(saved);
			// Cleared first so the final check proves that loading set the console key from the
			// private key's password.
			TypeCore.Instance.ConsoleKey = null;

			var loaded = new Core();
			Assert.True(XmlUtils.LoadConfiguration(loaded, data));

			Assert.Equal(saved.Configuration.CertificateConfiguration.CertificateCaBuffer, loaded.Configuration.CertificateConfiguration.CertificateCaBuffer);
			Assert.Equal("CONSOLE", System.Text.Encoding.ASCII.GetString(loaded.Configuration.CertificateConfiguration.CertificateBuffer));
			Assert.Equal("phrase", TypeCore.Instance.ConsoleKey);
			TypeCore.Instance.ConsoleKey = null;
		}

		[Fact]
		public void SetUpAfterLogin_LogsInToTheLogDatabaseThatDbNames_AgainOnEachChange()
		{
			// a server that drops each connection: each login fails at once, and is counted
			var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			int attempts = 0;
			// Each accepted connection is counted and closed at once. Stopping the listener in
			// finally makes AcceptTcpClient throw SocketException, which ends this background
			// thread.
			new Thread(() => { try { while (true) { TcpClient c = server.AcceptTcpClient(); Interlocked.Increment(ref attempts); c.Close(); } } catch (SocketException) { } }) { IsBackground = true }.Start();
			try
			{
				Core.Instance.DatabaseConnection = new MSSQLDatabaseClient();	// no stored configuration, no environment
				// Both names point at the listener in SQL Server's host,port form, so every login
				// made after sign-in reaches the counter.
				Core.Instance.Configuration.Db = Core.Instance.Configuration.DbKey = "localhost," + ((IPEndPoint)server.LocalEndpoint).Port;

				Program.SetUpAfterLogin();
				MonitoringDatabase first = Core.Instance.MonitoringDbManager;
				Assert.Null(first.Connection);
				Assert.Equal(3, attempts);	// the log viewers', the dashboards' and the key database's logins

				// Assigning Db its own value still counts as a change: a new monitoring manager
				// and three more logins are expected, 3 + 3 = 6.
				Core.Instance.Configuration.Db = Core.Instance.Configuration.Db;
				Assert.NotSame(first, Core.Instance.MonitoringDbManager);
				Assert.Equal(6, attempts);
			}
			finally
			{
				// Resets the shared connection events, connection, manager and database names so
				// later tests don't inherit this one's setup.
				TypeCore.Instance.connecEvent = TypeCore.Instance.connecKeyEvent = null;
				Core.Instance.DatabaseConnection = null;
				Core.Instance.MonitoringDbManager = null;
				Core.Instance.Configuration.Db = Core.Instance.Configuration.DbKey = string.Empty;
				server.Stop();
			}
		}
	}
}
