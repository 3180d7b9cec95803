extern alias wizards;
using wizards::DalsaVio.VelraBex.Plugins;
using NetInterfaceInfo = wizards::DalsaVio.VelraBex._Types.NetInterfaceInfo;
using Xunit;

namespace Security.Tests.Console
{
	public class PolicyActionTests
	{
		[Fact]
		public void CopiedSet_KeepsTheListTypeAndInterfacesOfItsDownInterfacesAction()
		{
			var down = new ActionDownInterfaces { ListType = eWhitelistBlackList.BlackList };
			down.InterfaceCollection.Add(new NetInterfaceInfo { Name = "eth0:a1b2" });
			down.InterfaceCollection.Add(new NetInterfaceInfo { Name = "wlan0:c3d4" });
			var set = new UserDefinedAction();
			set.Children.Add(down);

			// The copy constructor must copy the interface list as well, so that adding to the
			// copy leaves the original's parameters unchanged.
			var copy = (ActionDownInterfaces)new UserDefinedAction(set).Children[0];
			copy.InterfaceCollection.Add(new NetInterfaceInfo { Name = "eth1:e5f6" });	// editing the copy

			Assert.Equal("1:eth0:a1b2:wlan0:c3d4", down.ToConfParameters);
			Assert.Equal("1:eth0:a1b2:wlan0:c3d4:eth1:e5f6", copy.ToConfParameters);
		}

		[Fact]
		public void ToBatch_PutsTheVersionBackWhenTheStatementGivesNoStream()
		{
			var statement = new ActionDownInterfaces { UncheckedVersion = 7 };	// not a batch: BatchToStream gives null

			DummyAction.ToBatch(new DummyAction(), statement, null, null);

			// ToBatch is expected to restore the version it may have changed.
			Assert.Equal(7, statement.UncheckedVersion);
		}
	}
}
