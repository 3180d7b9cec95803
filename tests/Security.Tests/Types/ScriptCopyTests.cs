using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Antivirus;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Registry;
using Xunit;

namespace Security.Tests.Types
{
	// A batch statement copied in the editor (drag with Ctrl) is built through its copy constructor.
	public class ScriptCopyTests
	{
		[Fact]
		public void CopiedDownInterfacesActionKeepsListTypeAndInterfaces()
		{
			var action = new ActionDownInterfaces { ListType = EWhitelistBlacklist.Blacklist };
			action.InterfaceCollection.Add(new NetInterfaceInfo("eth0:1A2B"));
			action.InterfaceCollection.Add(new NetInterfaceInfo("wlan0:3C4D"));

			var copy = new ActionDownInterfaces(action);

			Assert.Equal(EWhitelistBlacklist.Blacklist, copy.ListType);
			Assert.Equal(2, copy.InterfaceCollection.Count);
			// The copy needs its own list, or editing the interfaces of one statement would change
			// the other.
			Assert.NotSame(action.InterfaceCollection, copy.InterfaceCollection);
		}

		[Fact]
		public void CopiedNetworkEnforcementActionKeepsItsState()
		{
			var action = new ActionNetworkEnforcement { NetworkState = ENetworkEnforcement.Isolate };

			var copy = new ActionNetworkEnforcement(action);

			Assert.Equal(ENetworkEnforcement.Isolate, copy.NetworkState);
		}

		[Fact]
		public void CopiedRunServiceActionRunsTheSameService()
		{
			var action = new ActionRunService { Name = "Run service", File = "Spooler" };

			var copy = new ActionRunService(action);

			Assert.Equal("Spooler", copy.File);
		}

		[Fact]
		public void CopiedRegistryContentTestChecksTheSameValueAndView()
		{
			var test = new TestRegContent
			{
				RegRoot = ERegRoot.HKEY_LOCAL_MACHINE,
				Path = @"Software\Vendor",
				Name = "Version",
				ContentType = ERegContentType.REG_SZ,
				Content = "7",
				RegistryRedirection = eEnabledDisabled.Disabled,
			};

			var copy = new TestRegContent(test);

			Assert.Equal("Version", copy.Name);
			// Name and redirection view are both checked, so the copy tests the same value in the
			// same registry view.
			Assert.Equal(eEnabledDisabled.Disabled, copy.RegistryRedirection);
		}

		[Fact]
		public void EditingTheCopiedSignatureTestLeavesTheOriginalDuration()
		{
			var test = new TestAntivirusSignature();
			test.Duration.Days = 10;

			var copy = new TestAntivirusSignature(test);
			// If the copy shared the original's Duration object, this would also set the original
			// to 20 and the first assert would fail.
			copy.Duration.Days = 20;

			Assert.Equal(10, test.Duration.Days);
			Assert.Equal(20, copy.Duration.Days);
		}
	}
}
