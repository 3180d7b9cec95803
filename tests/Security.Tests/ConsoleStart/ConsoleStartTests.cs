using System;
using System.Collections;
using System.IO;
using System.Linq;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Console;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Xunit;

namespace Security.Tests.ConsoleStart
{
	public class ConsoleStartTests
	{
		[Fact]
		public void ParseArguments_ReadsTheSwitchesTheConsoleIsRestartedWith()
		{
			// LoginService's restart under a Windows account
			var login = new ReconnectProperty();
			Assert.True(Program.ParseArguments(new[] { "-al", "-tc", @"-idbSRV\SQL", @"-uDOM\admin" }, login));
			Assert.Equal(LoginService.EAuthenticationMode.Windows, login.Authentication);
			Assert.Equal(@"SRV\SQL", login.Server);
			Assert.Equal(@"DOM\admin", login.User);

			// the setup wizard's relaunch: SQL login on the instance the installer named
			Environment.SetEnvironmentVariable("skenv_db_instance", @"HOST\VELRABEX");
			login = new ReconnectProperty();
			Assert.True(Program.ParseArguments(new[] { "-uadmin", "-ps3cret", "-al" }, login));
			Assert.Equal(LoginService.EAuthenticationMode.Sql, login.Authentication);
			Assert.Equal(new[] { @"HOST\VELRABEX", "admin", "s3cret" }, new[] { login.Server, login.User, login.Password });
			Environment.SetEnvironmentVariable("skenv_db_instance", null);

			Assert.False(Program.ParseArguments(new string[0], new ReconnectProperty()));
		}

		public abstract class TestPlugin : VelraBexPlugin
		{
			public EPermission[] Required = { EPermission.NONE };
			public override EPermission[] PermissionRequired => Required;
		}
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
			File.Copy(typeof(ConsoleStartTests).Assembly.Location, Path.Combine(folder, "Tests.srp"), true);
			File.Copy(typeof(ConsoleStartTests).Assembly.Location, Path.Combine(folder, "Tests.dll"), true);
			var permissions = new PermissionCollection();
			permissions.Add(new Permission { DBName = "GPO_WRITE", DBPermit = EPermit.True });

			PluginCollection plugins = Program.LoadPlugins(folder, permissions, EUserMode.USER_MODE_ADMIN);

			Assert.Equal(new[] { typeof(GpoPlugin), typeof(ReportPlugin) },
				plugins.Select(p => p.GetType()).Where(t => t.DeclaringType == typeof(ConsoleStartTests)));
		}

		[Fact]
		public void Build_PutsThePluginAssembliesWhereTheConsoleLoadsThem()
		{
			// the plug-ins themselves read WPF images when created: Mono finds them, it can't create them
			string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
			var types = new ArrayList();
			PluginLoader.LoadPluginsFromDirectory(bin, types, typeof(IPlugin));
			Assert.Contains(types.Cast<Type>(), t => t.FullName == "DalsaVio.VelraBex.Reporting.ReportingCommandPanel");
		}
	}
}
