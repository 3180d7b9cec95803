using DalsaVio.VelraBex.Plugins;
using Xunit;
using LegacyFilterManager = DalsaVio.VelraBex._Types.LogFilterManager;

namespace Security.Tests.Types
{
	// Device-log filters of the legacy log monitoring (016 LogMonitoringMainPanel).
	public class LogFilterTests
	{
		[Fact]
		public void DeviceFilterOnBothDestinationsBecomesOneValidCondition()
		{
			var manager = new LegacyFilterManager();
			var device = new DeviceFilter { State = ELogState.Enabled };
			device.Items.Add(new DeviceFilterTest { Info = EDeviceInfo.Dest1, Comparison = EComparison.EQUALS, Name = "E:", State = ELogState.Enabled });
			device.Items.Add(new DeviceFilterTest { Info = EDeviceInfo.Dest2, Comparison = EComparison.EQUALS, Name = "F:", State = ELogState.Enabled });
			manager.DeviceFilters.Add(device);

			// Both destination tests must stay in one group joined by AND, inside two levels of
			// parentheses.
			Assert.Equal("(([Dest1] = 'E:' AND [Dest2] = 'F:'))", manager.DeviceFilters.ToFilterString("AND", false));
		}
	}
}
