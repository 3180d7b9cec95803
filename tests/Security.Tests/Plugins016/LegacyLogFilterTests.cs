using System.IO;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using Xunit;
using LegacyFilterManager = DalsaVio.VelraBex._Types.LogFilterManager;

namespace Security.Tests.Plugins016
{
	// Legacy log monitoring (016 LogMonitoringMainPanel): the host and media filters of its filter manager.
	public class LegacyLogFilterTests
	{
		private static LegacyFilterManager Manager()
		{
			// One enabled host filter and one enabled media filter, each holding one enabled test.
			// Both levels are enabled so the tests reach the query.
			var manager = new LegacyFilterManager();
			var hosts = new IdentificationFilter { State = ELogState.Enabled };
			hosts.Items.Add(new IdentificationFilterTest { Info = eIdentificationInfo.HostName, Comparison = EComparison.LIKE, Name = "pc1", State = ELogState.Enabled });
			manager.IdentificationFilters.Add(hosts);
			var media = new DeviceIDFilter { State = ELogState.Enabled };
			media.Items.Add(new DeviceIDFilterTest { Info = eDeviceIDInfo.VendorID, Name = "0781", State = ELogState.Enabled });
			manager.DeviceIDFilters.Add(media);
			return manager;
		}

		[Fact]
		public void HostAndMediaFiltersBecomeTheirQueries()
		{
			var manager = Manager();

			// LIKE wraps the name in % as a Unicode N'' literal. The vendor ID is quoted as a
			// string, so '0781' keeps its leading zero.
			Assert.Contains("[HostName] LIKE N'%pc1%'", manager.IdentificationFilters.ToFilterString("OR", false));
			Assert.Contains("[VendorID] = '0781'", manager.DeviceIDFilters.ToFilterString("OR", false));
		}

		[Fact]
		public void FiltersSavedAndReadBackGiveTheSameQueries()
		{
			var manager = Manager();
			string file = Path.GetTempFileName();
			// Round trip through the XML configuration. The file is deleted only after it has been
			// read back.
			XmlUtils.SaveConfiguration(manager, file);

			var read = new LegacyFilterManager();
			XmlUtils.LoadConfiguration(read, file);
			File.Delete(file);

			// The queries are compared rather than the objects: same SQL means the read filters
			// act the same.
			Assert.Equal(manager.IdentificationFilters.ToFilterString("OR", false), read.IdentificationFilters.ToFilterString("OR", false));
			Assert.Equal(manager.DeviceIDFilters.ToFilterString("OR", false), read.DeviceIDFilters.ToFilterString("OR", false));
		}
	}
}
