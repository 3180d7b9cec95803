using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using Xunit;

namespace Security.Tests.PluginArea015
{
	// CSV lines read into an identifier's hash list by the hash edition panel's own line rule (the panel's
	// controls need WPF, so it is created without its constructor).
	public class HashCsvImportTests
	{
		/// <summary>
		/// Builds the hash edition panel without its constructor and binds its private line handler
		/// to a fresh importer, so each CSV line goes through the panel's own rule. The out
		/// importer lets the caller read ImportedEntries and Errors after the run.
		/// </summary>
		static CsvImportResult Import(string csv, out ApplicationIdentifierHashCsvImporter importer)
		{
			Type panelType = typeof(ApplicationIdentifierEntryHashEditionPanel);
			object panel = FormatterServices.GetUninitializedObject(panelType);
			panelType.GetField("_entry", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, new ApplicationIdentifierHashEntry());
			// The ';' separator splits each line into hash and description.
			importer = new ApplicationIdentifierHashCsvImporter(5, ';');
			// CreateDelegate binds the private handler to this uninitialized panel instance rather
			// than to a new one.
			importer.CsvLineReadEvent += (EventHandler<CsvLineReadEventArgs<HashEntry>>)Delegate.CreateDelegate(
				typeof(EventHandler<CsvLineReadEventArgs<HashEntry>>), panel, panelType.GetMethod("csvImporter_CsvLineReadEvent", BindingFlags.NonPublic | BindingFlags.Instance));
			using (var reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(csv))))
				return importer.ProcessFile(reader);
		}

		[Fact]
		public void HashesAreReadWithTheirTypeAndDescription()
		{
			ApplicationIdentifierHashCsvImporter importer;
			// 32 hex characters come out as an MD5 entry.
			Assert.Equal(CsvImportResult.Success, Import(new string('a', 32) + ";one\r\n" + new string('b', 40) + ";two\r\n", out importer));

			Assert.Equal(2, importer.ImportedEntries.Count);
			HashEntry first = importer.ImportedEntries.First();
			// The value is stored upper-cased: 32 'a' become 32 'A'.
			Assert.Equal(new string('A', 32), first.Value);
			Assert.Equal(EHashType.MD5, first.HashType);
			Assert.Equal("one", first.Description);
		}

		[Fact]
		public void InvalidHashIsSkippedAndOneColumnFileIsRefused()
		{
			ApplicationIdentifierHashCsvImporter importer;
			// A line that is not a hash is skipped and counted once in Errors. The file still
			// imports what it can, so the result is Warning, not Error.
			Assert.Equal(CsvImportResult.Warning, Import("not-a-hash;bad\r\n" + new string('c', 40) + ";good\r\n", out importer));
			Assert.Equal(1, importer.ImportedEntries.Count);
			Assert.Single(importer.Errors);

			// A line with no description column refuses the whole file. Import hands back a new
			// importer through out, so the zero count is for this run only.
			Assert.Equal(CsvImportResult.Error, Import(new string('d', 32) + "\r\n", out importer));
			Assert.Equal(0, importer.ImportedEntries.Count);
		}
	}
}
