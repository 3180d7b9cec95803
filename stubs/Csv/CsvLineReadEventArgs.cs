// Stand-in for the outside event arguments CsvImporter (024) raises for each CSV record read:
// the record's fields and line number, the collection the entries go to, and the error flag and
// message a handler sets. Compiled into DalsaVio.dll.
using System;

namespace DalsaVio._Utils.Csv
{
	public class CsvLineReadEventArgs<T> : EventArgs where T : ICsvEntry
	{
		public CsvLineReadEventArgs(ICsvEntryCollection<T> importedEntries, string[] fields, int line)
		{
			ImportedEntries = importedEntries;
			Fields = fields;
			Line = line;
		}

		public ICsvEntryCollection<T> ImportedEntries { get; private set; }
		public string[] Fields { get; private set; }
		public int Line { get; private set; }
		public string Message { get; set; }
		public bool Error { get; set; }
	}
}
