/*
 * Turns CSV records into agent group entries. Every constructor passes its error limit and any
 * separator, delimiter and comment characters to the base importer, then fixes the expected column
 * count at two. CreateCollection supplies the container for the results, and CreateEntry builds
 * one entry from each record's two fields.
 */
using System;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using DalsaVio._Utils.Csv;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel
{
	public class AgentGroupCsvImporter : CsvImporter<AgentGroupEntry>
	{
		public AgentGroupCsvImporter(int ErrorLimit) : base(ErrorLimit)
		{
			ColumnCount = 2;
		}

		public AgentGroupCsvImporter(int ErrorLimit, char separator, char delimiter, char comment) : base(ErrorLimit, separator, delimiter, comment)
		{
			ColumnCount = 2;
		}

		public AgentGroupCsvImporter(int ErrorLimit, char separator, char delimiter) : base(ErrorLimit, separator, delimiter)
		{
			ColumnCount = 2;
		}

		public AgentGroupCsvImporter(int ErrorLimit, char separator) : base(ErrorLimit, separator)
		{
			ColumnCount = 2;
		}

		#region CsvImporter

		public override ICsvEntryCollection<AgentGroupEntry> CreateCollection()
		{
			return new AgentGroupEntryCollection();
		}

		public override AgentGroupEntry CreateEntry(Type type, String[] fields)
		{
			AgentGroupEntry entry = Activator.CreateInstance(type) as AgentGroupEntry;

			entry.Value = fields[0];
			entry.Description = fields[1];

			return entry;
		}

		#endregion
	}
}
