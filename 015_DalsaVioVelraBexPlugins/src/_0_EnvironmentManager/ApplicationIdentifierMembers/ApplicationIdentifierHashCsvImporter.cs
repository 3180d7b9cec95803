using System;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
	/// <summary>
	/// Reads hash entries from CSV lines of two columns: the hash, then its description.
	/// </summary>
	public class ApplicationIdentifierHashCsvImporter : CsvImporter<HashEntry>
	{
		public ApplicationIdentifierHashCsvImporter(int ErrorLimit, char separator) : base(ErrorLimit, separator)
		{
			// Lines with a different number of fields are not accepted as entries.
			ColumnCount = 2;
		}

		public override ICsvEntryCollection<HashEntry> CreateCollection()
		{
			return new HashEntryCollection();
		}

		public override HashEntry CreateEntry(Type type, String[] fields)
		{
			// type must be HashEntry or derive from it. Otherwise as yields null and the next line
			// throws NullReferenceException.
			HashEntry entry = Activator.CreateInstance(type) as HashEntry;
			// Field positions come from HashEntry.EColumn.
			entry.Value = fields[(int)HashEntry.EColumn.Value];
			entry.Description = fields[(int)HashEntry.EColumn.Description];
			return entry;
		}
	}
}
