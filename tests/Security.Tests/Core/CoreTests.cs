/*
 * Tests the shared core helpers. XmlGenerable objects must round-trip through XmlUtils, including
 * a subclass item inside a typed collection. It also covers lenient and failing loads, the
 * database manager's failed SQL Server login, the semicolon CSV importer with its line events and
 * width check, message key substitution, the logger's routing of user messages and the
 * distinguished-name guard. The nested classes are minimal implementations that give each helper
 * something to write, read or import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Utils.Csv;
using DalsaVio.Utils.ActiveDirectory;
using Xunit;

namespace Security.Tests.CoreAssembly
{
	public class CoreTests
	{
		public enum EColor { Red, Blue }

		public class Item : XmlGenerable
		{
			public string Name { get; set; }
			public int Count { get; set; }
			public EColor Color { get; set; }
			public Guid Id { get; set; }
			private int _rank;
			/// <summary>
			/// Rank throws on a negative value; the load test uses this to check that a refused
			/// value makes LoadConfiguration return false.
			/// </summary>
			public int Rank { get { return _rank; } set { if (value < 0) throw new ArgumentOutOfRangeException(); _rank = value; } }

			/// <summary>
			/// Writes four attributes; Rank is not written, so it never comes back from a saved
			/// object.
			/// </summary>
			public override void ToXmlCallBack(object sender, XmlTextWriter w)
			{
				XmlUtils.WriteAttribute(this, "Name", Name, w);
				XmlUtils.WriteAttribute(this, "Count", Count, w);
				XmlUtils.WriteAttribute(this, "Color", Color, w);
				XmlUtils.WriteAttribute(this, "Id", Id, w);
			}
		}

		public class SpecialItem : Item
		{
			public bool Special { get; set; }

			public override void ToXmlCallBack(object sender, XmlTextWriter w)
			{
				// Base attributes first, then Special, so a SpecialItem element carries five
				// attributes.
				base.ToXmlCallBack(sender, w);
				XmlUtils.WriteAttribute(this, "Special", Special, w);
			}
		}

		public class ItemCollection : XmlGenerableCollection
		{
			/// <summary>
			/// Item is the declared element type, yet the round trip expects a SpecialItem element
			/// to come back as a SpecialItem.
			/// </summary>
			public override Type Type { get { return typeof(Item); } }
		}

		public class Holder : XmlGenerable
		{
			public ItemCollection Items = new ItemCollection();
			public string Title { get; set; }

			public override void FromXml(XmlNode node, XmlGenerableEvent ev)
			{
				base.FromXml(node, ev);
				// After base.FromXml reads the attributes, the item elements under the same node
				// are read into Items.
				XmlUtils.CallFromXmlFor(Items, node);
			}

			public override void ToXmlCallBack(object sender, XmlTextWriter w)
			{
				XmlUtils.WriteAttribute(this, "Title", Title, w);
				XmlUtils.WriteCollectionToXml(Items, w);
			}
		}

		[Fact]
		public void XmlGenerableRoundTripKeepsValuesAndItemTypes()
		{
			// The title holds XML special characters, so the round trip proves they are escaped on
			// write and restored on read.
			Holder holder = new Holder { Title = "t & <x>" };
			Guid id = Guid.NewGuid();
			holder.Items.Add(new Item { Name = "a", Count = 3, Color = EColor.Blue, Id = id });
			holder.Items.Add(new SpecialItem { Name = "b", Special = true });

			byte[] data = XmlUtils.SaveConfigurationToByteArray(holder);
			// The root element wraps one element named after the class, here Holder.
			Assert.Equal("Holder", XmlUtils.GetDalsaVioNode(data).FirstChild.Name);
			Holder copy = new Holder();
			// A leftover item in the target: after the load the collection must hold exactly the
			// two saved items, so loading replaces its contents.
			copy.Items.Add(new Item { Name = "default" });

			Assert.True(XmlUtils.LoadConfiguration(copy, data));
			Assert.Equal("t & <x>", copy.Title);
			Assert.Equal(2, copy.Items.Count);
			Item first = (Item)copy.Items[0];
			Assert.Equal(3, first.Count);
			Assert.Equal(EColor.Blue, first.Color);
			Assert.Equal(id, first.Id);
			Assert.True(Assert.IsType<SpecialItem>(copy.Items[1]).Special);
		}

		[Fact]
		public void LoadConfigurationSkipsUnreadableValuesAndReportsRefusedOnes()
		{
			Item item = new Item { Count = 7 };
			// Count='many' can't be parsed: it is skipped and Count keeps 7, while Name is still
			// read and the load still returns true.
			Assert.True(XmlUtils.LoadConfiguration(item, Encoding.UTF8.GetBytes("<DalsaVio><Item Name='n' Count='many'/></DalsaVio>")));
			Assert.Equal("n", item.Name);
			Assert.Equal(7, item.Count);
			// A value that parses but whose setter throws (Rank = -1) fails the whole load, as
			// does text that isn't XML.
			Assert.False(XmlUtils.LoadConfiguration(new Item(), Encoding.UTF8.GetBytes("<DalsaVio><Item Rank='-1'/></DalsaVio>")));
			Assert.False(XmlUtils.LoadConfiguration(new Item(), Encoding.UTF8.GetBytes("not xml")));
		}

		[Fact]
		public void DatabaseManagerLogsInThroughTheSqlServerClient()
		{
			DatabaseManager manager = new DatabaseManager();
			// Every name the callers use gives the MSSQL client; no server listens on port 1.
			Assert.False(manager.Login(DatabaseClientType.ADONETClient, false, "localhost,1", "sa", "x"));
			// Either failure text is accepted, as the one that appears depends on how the
			// connection fails.
			Assert.Contains(manager.ErrorMessage, new[] { "SQL server instance is incorrect or is not started!", "Connection Failed !" });
			// A failed login leaves no entry for the user.
			Assert.Null(manager["sa"]);
		}

		public class Entry : ICsvEntry
		{
			public string[] Fields;
			public bool Editable { get; set; }
			public void Clear() { }
			public int GetInvalidColumnIndex() { return -1; }
			public bool IsValid() { return true; }
		}

		public class Entries : List<Entry>, ICsvEntryCollection<Entry>
		{
			/// <summary>
			/// Only FindAll, Generic and the explicit Remove do anything here; the other members
			/// throw NotSupportedException.
			/// </summary>
			public IEnumerable<Entry> FindAll(Predicate<Entry> findPredicate) { return this.Where(e => findPredicate(e)); }
			public int Merge(ICsvEntryCollection<Entry> other, bool removeDuplicates) { throw new NotSupportedException(); }
			public int Merge(ICsvEntryCollection<Entry> other, bool removeDuplicates, Func<Entry, Entry> OnAdd) { throw new NotSupportedException(); }
			public int AddRange(IEnumerable<Entry> list, Func<Entry, Entry> onAdd) { throw new NotSupportedException(); }
			int ICsvEntryCollection<Entry>.AddRange(IEnumerable<Entry> list) { throw new NotSupportedException(); }
			public IEnumerable<Entry> Generic() { return this; }
			void ICsvEntryCollection<Entry>.Remove(Entry entry) { Remove(entry); }
			public void Diff(ICsvEntryCollection<Entry> other, out IEnumerable<Entry> added, out IEnumerable<Entry> removed, IEqualityComparer<Entry> comparer) { throw new NotSupportedException(); }
		}

		public class Importer : CsvImporter<Entry>
		{
			/// <summary>
			/// 5 is passed to the base as it stands; ColumnCount = 2 makes a line with any other
			/// number of fields an error.
			/// </summary>
			public Importer() : base(5) { ColumnCount = 2; }
			/// <summary>
			/// The fields are cloned, so an entry keeps its values even if the array passed in is
			/// reused.
			/// </summary>
			public override Entry CreateEntry(Type type, string[] fields) { return new Entry { Fields = (string[])fields.Clone() }; }
			public override ICsvEntryCollection<Entry> CreateCollection() { return new Entries(); }
		}

		private static CsvImportResult Import(Importer importer, string text)
		{
			// ProcessFile reads from a StreamReader, so the text goes into a temporary file that
			// finally deletes.
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			try
			{
				using (StreamReader reader = new StreamReader(path))
					return importer.ProcessFile(reader);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void CsvImporterReadsQuotedFieldsAndReportsLineErrors()
		{
			Importer importer = new Importer();
			importer.CsvLineReadEvent += (s, e) =>
			{
				// An empty second field is reported against column index 1; any other line becomes
				// an entry.
				if (e.Fields[1].Length == 0)
					importer.SetErrorMessage(e, 1);
				else
					e.ImportedEntries.Add(importer.CreateEntry(null, e.Fields));
			};

			// Trace: the # line is a comment. The next line gives a and b;"c", because the quotes
			// protect the ; and a doubled quote stands for one. The blank line is skipped, and " d
			// ;" has an empty second field, which raises the error. One imported line plus one
			// error gives Warning.
			CsvImportResult result = Import(importer, "# comment\r\na;\"b;\"\"c\"\"\"\r\n\r\n d ;\r\n");

			Assert.Equal(CsvImportResult.Warning, result);
			Assert.Equal(1, importer.ImportedLines);
			Assert.Equal(new[] { "a", "b;\"c\"" }, importer.ImportedEntries.Single().Fields);
			Assert.Equal(Messages.FormatString("__g__csv_import_invalid_value__", "", 2), importer.Errors.Single());
		}

		[Fact]
		public void CsvImporterStopsOnALineOfAnotherWidth()
		{
			Importer importer = new Importer();
			// The first line sets two fields and the second has three, so the import stops with
			// Error. InvalidData is expected to hold c;d, and f;g is never read.
			Assert.Equal(CsvImportResult.Error, Import(importer, "a;b\r\nc;d;e\r\nf;g\r\n"));
			Assert.Equal("c;d", importer.InvalidData);
			// A three-field first line is an Error too.
			Assert.Equal(CsvImportResult.Error, Import(importer, "a;b;c\r\n"));
			// An Error import result maps to the Error severity in the message arguments built
			// from it.
			Assert.Equal((int)eMessageSeverity.Error, new UserMessageEventArgs(Import(importer, "a;b;c\r\n"), "bad file").Severity);
		}

		[Fact]
		public void MessagesReturnTheKeyWithTheProductNamed()
		{
			// With true, the %PRODUCT% and %COMPANY% markers are replaced; with false the key
			// comes back unchanged.
			Assert.Equal("VelraBex by DalsaVio", Messages.GetString("%PRODUCT% by %COMPANY%", true));
			Assert.Equal("%PRODUCT%", Messages.GetString("%PRODUCT%", false));
			Assert.Equal("File x : 2", Messages.FormatString("File {0} : {1}", "x", 2));
		}

		[Fact]
		public void LoggerHandsUserMessagesToItsHandlersAndWritesItsFile()
		{
			List<UserMessageEventArgs> received = new List<UserMessageEventArgs>();
			UserMessageEventHandler handler = args => received.Add(args);
			Logger.Instance._UserMessageEventHandler += handler;
			try
			{
				Logger.Instance.LogUserMessage("disk full", eMessageSeverity.warning);
				Logger.Instance.ShowException(new InvalidOperationException("no %PRODUCT% key"), Logger.eLogMode.NOTIFY);
				// SILENT keeps this exception away from the handlers; it only goes to the log file
				// checked below.
				Logger.Instance.ShowException(new InvalidOperationException("only in the file"), Logger.eLogMode.SILENT);
			}
			finally
			{
				Logger.Instance._UserMessageEventHandler -= handler;
			}

			Assert.Equal(new[] { "disk full", "no VelraBex key" }, received.Select(a => a.Message));
			// The warning passed in is expected to arrive as eMessageSeverity.Warning and the
			// NOTIFY exception as Error, both compared as ints.
			Assert.Equal(new[] { (int)eMessageSeverity.Warning, (int)eMessageSeverity.Error }, received.Select(a => a.Severity));
			Assert.Contains("only in the file", File.ReadAllText(Logger.Instance.FileName));
		}

		[Fact]
		public void CanonicalNameNeedsADistinguishedName()
		{
			// Parsing a DN goes through wldap32, which only Windows has; a value without '=' is
			// refused before that.
			Assert.Equal(string.Empty, ActiveDirectoryUtils.ConvertDnToCanonical("example.com/Users"));
		}
	}
}
