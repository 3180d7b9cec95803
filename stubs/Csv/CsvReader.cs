// Stand-in for the outside CSV reader CsvImporter (024) is written against (CsvReader,
// ParseErrorEventArgs; no registry serves it in the namespace and with the enums the core
// declares). Reads records of separated fields with quoted values, doubled quotes, comment lines
// and empty lines skipped; the first record fixes the field count, and a record with another count
// raises ParseError. Compiled into DalsaVio.dll.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalsaVio._Utils.Csv
{
	public class ParseErrorEventArgs : EventArgs
	{
		public ParseErrorEventArgs(Exception error, ParseErrorAction defaultAction)
		{
			Error = error;
			Action = defaultAction;
		}

		public Exception Error { get; private set; }
		public ParseErrorAction Action { get; set; }
	}

	public class CsvReader : IDisposable
	{
		private TextReader _reader;
		private readonly bool _hasHeaders;
		private readonly char _quote;
		private readonly char _escape;
		private readonly char _comment;
		private readonly ValueTrimmingOptions _trimming;
		private List<string> _fields = new List<string>();
		private int _fieldCount = -1;
		private bool _pending;
		private int _line;

		public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
		{
			_reader = reader;
			_hasHeaders = hasHeaders;
			Delimiter = delimiter;
			_quote = quote;
			_escape = escape;
			_comment = comment;
			_trimming = trimmingOptions;
			DefaultParseErrorAction = ParseErrorAction.RaiseEvent;
		}

		public event EventHandler<ParseErrorEventArgs> ParseError;

		public ParseErrorAction DefaultParseErrorAction { get; set; }
		public bool SkipEmptyLines { get; set; }
		public char Delimiter { get; private set; }

		/// <summary>
		/// Number of fields of the first record (read on first use); 0 for an empty file.
		/// </summary>
		public int FieldCount
		{
			get
			{
				if (_fieldCount < 0)
				{
					_pending = ReadRecord();
					_fieldCount = _pending ? _fields.Count : 0;
					if (_pending && _hasHeaders)
						_pending = false;
				}
				return _fieldCount;
			}
		}

		public string this[int field]
		{
			get { return IsFieldMissing(field) ? null : _fields[field]; }
		}

		public bool IsFieldMissing(int field)
		{
			return field < 0 || field >= _fields.Count;
		}

		/// <summary>
		/// Moves to the next record; false at the end of the data.
		/// </summary>
		public bool ReadNextRecord()
		{
			int count = FieldCount;
			if (_pending)
			{
				_pending = false;
				return true;
			}
			while (ReadRecord())
			{
				if (_fields.Count == count)
					return true;
				ParseErrorEventArgs args = new ParseErrorEventArgs(new FormatException(String.Format("Line {0}: {1} fields, {2} expected", _line, _fields.Count, count)), DefaultParseErrorAction);
				if (args.Action == ParseErrorAction.RaiseEvent && ParseError != null)
					ParseError(this, args);
				if (args.Action != ParseErrorAction.AdvanceToNextLine)
					throw args.Error;
			}
			return false;
		}

		private bool ReadRecord()
		{
			if (_reader == null)
				return false;
			string line;
			do
			{
				line = _reader.ReadLine();
				_line++;
				if (line == null)
					return false;
			}
			while ((SkipEmptyLines && line.Trim().Length == 0) || (line.Length > 0 && line[0] == _comment));

			_fields.Clear();
			StringBuilder field = new StringBuilder();
			bool quoted = false, inQuotes = false;
			for (int i = 0; ; i++)
			{
				if (i == line.Length)
				{
					if (inQuotes)
					{
						string next = _reader.ReadLine();
						_line++;
						if (next != null)
						{
							field.Append('\n');
							line = next;
							i = -1;
							continue;
						}
					}
					AddField(field.ToString(), quoted);
					return true;
				}
				char c = line[i];
				if (inQuotes)
				{
					if (c == _escape && i + 1 < line.Length && line[i + 1] == _quote)
					{
						field.Append(_quote);
						i++;
					}
					else if (c == _quote)
						inQuotes = false;
					else
						field.Append(c);
				}
				else if (c == _quote && field.ToString().Trim().Length == 0)
				{
					field.Clear();
					quoted = inQuotes = true;
				}
				else if (c == Delimiter)
				{
					AddField(field.ToString(), quoted);
					field.Clear();
					quoted = false;
				}
				else
					field.Append(c);
			}
		}

		private void AddField(string value, bool quoted)
		{
			if ((quoted && (_trimming & ValueTrimmingOptions.QuotedOnly) != 0) || (!quoted && (_trimming & ValueTrimmingOptions.UnquotedOnly) != 0))
				value = value.Trim();
			_fields.Add(value);
		}

		public void Dispose()
		{
			if (_reader != null)
			{
				_reader.Dispose();
				_reader = null;
			}
		}
	}
}
