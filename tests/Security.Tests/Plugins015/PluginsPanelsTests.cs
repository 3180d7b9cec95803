using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Plugins.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using Xunit;

namespace Security.Tests.Plugins015
{
	// Agent groups of the internal directory: CSV import of a group's entries and the group an agent falls in.
	public class PluginsPanelsTests
	{
		// The NetBIOS panel's importer with the panel's own line rules; its controls (drawn through WPF) are not built.
		static CsvImporter<AgentGroupEntry> NetbiosPanelImporter()
		{
			var panel = (AgentGroupNetbiosProperties)FormatterServices.GetUninitializedObject(typeof(AgentGroupNetbiosProperties));
			// No finalizer on a control whose constructor never ran.
			GC.SuppressFinalize(panel);
			// _EntriesCollection is private to BaseCsvListingPanel. GetField on the derived type
			// would not see a base class's private field, so the declaring type is used.
			typeof(BaseCsvListingPanel<AgentGroupEntry>).GetField("_EntriesCollection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, new SKAgentGroup().NetBiosConfiguration);
			// The method is taken from the base panel but invoked on the NetBIOS panel. Entries
			// then come out as AgentGroupNetBiosEntry, as asserted below.
			MethodInfo create = typeof(AgentGroupPropertyBasePanel).GetMethod("CreateCsvImporter", BindingFlags.NonPublic | BindingFlags.Instance);
			return (CsvImporter<AgentGroupEntry>)create.Invoke(panel, new object[] { 5 });
		}

		static CsvImportResult Import(CsvImporter<AgentGroupEntry> importer, string csv)
		{
			using (var reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(csv))))
				return importer.ProcessFile(reader);
		}

		[Fact]
		public void AgentGroupCsvImportKeepsValidNamesAndCountsBadLines()
		{
			using (CsvImporter<AgentGroupEntry> importer = NetbiosPanelImporter())
			{
				// "pc-01" is kept, "pc*" is kept as a pattern, and "bad?name" is refused. One bad
				// line among good ones gives Warning.
				Assert.Equal(CsvImportResult.Warning, Import(importer, "pc-01;first\r\npc*;pattern\r\nbad?name;x\r\n"));
				Assert.Equal(new[] { "pc-01", "pc*" }, importer.ImportedEntries.Cast<AgentGroupEntry>().Select(e => e.Value));
				Assert.IsType<AgentGroupNetBiosEntry>(importer.ImportedEntries.Cast<AgentGroupEntry>().First());
				Assert.Equal(1, importer.ErrorCount);

				// The same importer is reused. A line without a second column makes the file an
				// Error.
				Assert.Equal(CsvImportResult.Error, Import(importer, "pc-02\r\n"));
			}
		}

		[Fact]
		public void AgentAddressMatchesRangesAndSubnetsInRankOrder()
		{
			var office = new SKAgentGroup { Name = "office", Rank = 2 };
			office.IPConfiguration.Add(new AgentGroupIPEntry { Value = "10.0.0.0/8" });
			// lab ranks 1 and is added after office, so the result order comes from Rank, not from
			// insertion.
			var lab = new SKAgentGroup { Name = "lab", Rank = 1 };
			lab.IPConfiguration.Add(new AgentGroupIPEntry { Value = "10.1.0.1-10.1.0.20" });
			var groups = new SKAgentGroupCollection();
			groups.Add(office);
			groups.Add(lab);
			var match = new AgentGroupMatch();

			var found = match.MatchAgentInfo(groups, new AgentGroupIPEntry { Value = "10.1.0.5" }, new AgentGroupNetBiosEntry());
			Assert.Equal(new[] { "lab", "office" }, found.Select(r => r.AgentGroup.Name));
			Assert.Equal(new[] { "office" }, match.MatchAgentInfo(groups, new AgentGroupIPEntry { Value = "10.1.0.21" }, new AgentGroupNetBiosEntry()).Select(r => r.AgentGroup.Name));
			// An address outside every entry matches no group, and the result is empty rather than
			// null.
			Assert.Empty(match.MatchAgentInfo(groups, new AgentGroupIPEntry { Value = "192.168.0.1" }, new AgentGroupNetBiosEntry()));
		}
	}
}
