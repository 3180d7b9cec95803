/*
 * Imports delimited text records into a collection of entries of type T, with a derived class
 * supplying the collection and the entry factory. ProcessFile resets all counters, opens a reader
 * and checks the record format, then passes each record to OnCsvRecordRead, which raises
 * CsvLineReadEvent so subscribers can flag bad lines. A parse error reported by the reader goes to
 * CsvParseError, which sets a flag that ends the loop. The loop also ends once ErrorCount reaches
 * the error limit, and the counts and flag decide the returned result. The static helpers quote
 * values using the same delimiter character.
 */
#region Using directives

using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

#endregion Using directives

namespace DalsaVio._Utils.Csv
{
    public abstract class CsvImporter<T> : IDisposable where T : ICsvEntry
    {
        /// <summary>
        /// These three characters are static, so each constructor or property setter changes them
        /// for every importer with the same T, not only for this instance.
        /// </summary>
        static char _comment = '#';
        static char _separator = ';';
        static char _delimiter = '"';

        static readonly string _quoteFormat = _delimiter + "{0}" + _delimiter;
        /// <summary>
        /// Matches a value that begins and ends with the delimiter, such as "abc" with the default
        /// quote character; a lone delimiter does not match because the pattern needs two.
        /// </summary>
        static Regex _quotedRegex = new Regex("^" + String.Format(_quoteFormat, @"(.*)?") + "$");

        #region Members

        ICsvEntryCollection<T> _ImportedEntries { get; set; }
        CsvReader _csvReader;

        bool _parseError;

        #endregion Members

        #region Properties

        /// <summary>
        /// The collection is created lazily through CreateCollection on first access and then
        /// reused, and ProcessFile clears it on each run.
        /// </summary>
        public ICsvEntryCollection<T> ImportedEntries
        {
            get
            {
                if (_ImportedEntries == null)
                {
                    _ImportedEntries = CreateCollection();
                }
                return _ImportedEntries;
            }
        }
        public List<string> Errors { get; private set; }
        public string InvalidData { get; private set; }
        public int ImportedLines { get; private set; }
        public int ErrorCount { get; private set; }
        public int LineRead { get; private set; }
        public int ColumnCount { get; set; }

        public char Separator
        {
            get { return _separator; }
            set { _separator = value; }
        }
        public char Delimiter
        {
            get
            {
                return _delimiter;
            }
            set
            {
                _delimiter = value;
            }
        }
        public char Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        #endregion Properties

        #region Events

        public event EventHandler<CsvLineReadEventArgs<T>> CsvLineReadEvent;

        #endregion Events

        int _errorLimit = 5;
        /// <summary>
        /// ErrorLimit caps the number of failed records per run. ColumnCount starts at 0, so the
        /// default ValidateFormat rejects any reader whose FieldCount is not 0 until ColumnCount is
        /// set.
        /// </summary>
        public CsvImporter(int ErrorLimit)
        {
            Errors = new List<string>();
            _errorLimit = ErrorLimit;
            ColumnCount = 0;
        }

        public CsvImporter(int ErrorLimit, char separator) : this(ErrorLimit)
        {
            _separator = separator;
        }

        public CsvImporter(int ErrorLimit, char separator, char delimiter) : this(ErrorLimit, separator)
        {
            _delimiter = delimiter;
        }
        public CsvImporter(int ErrorLimit, char separator, char delimiter, char comment) : this(ErrorLimit, separator, delimiter)
        {
            _comment = comment;
        }

        public abstract T CreateEntry(Type type, string[] fields);
        public abstract ICsvEntryCollection<T> CreateCollection();
        /// <summary>
        /// Error is always set, but the message is filled only when column indexes an existing
        /// field.
        /// </summary>
        public virtual void SetErrorMessage(CsvLineReadEventArgs<T> args, int column)
        {
            if (column >= 0 && column < args.Fields.Length)
            {
                args.Message = _Localization.Messages.FormatString("__g__csv_import_invalid_value__", args.Fields[column], args.Line);
            }
            args.Error = true;
        }

        /// <summary>
        /// Validate either that a record has the required format or not.
        /// By default it checks if CsvReader currently read a valid number of fields, but derived objects can override this method for a different validation.
        /// </summary>
        /// <param name="reader">Csv reader that read the record to validate</param>
        protected virtual bool ValidateFormat(CsvReader reader)
        {
            return (reader != null && reader.FieldCount == ColumnCount);
        }
        /// <summary>
        /// Joins the non-missing fields among the first ColumnCount fields, with the reader's
        /// Delimiter between them, to keep the text of the record that failed to parse.
        /// </summary>
        protected virtual string ReconstructData(CsvReader reader)
        {
            string data = string.Empty;
            if (reader != null)
            {
                for (int i = 0; i < ColumnCount; i++)
                {
                    if (!reader.IsFieldMissing(i))
                    {
                        if (!string.IsNullOrEmpty(data)) { data += reader.Delimiter.ToString(); }
                        data += reader[i];
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Parse errors are raised as events and handled by CsvParseError instead of being thrown,
        /// and empty lines are skipped.
        /// </summary>
        protected virtual CsvReader CreateReader(System.IO.StreamReader fileReader, ValueTrimmingOptions trimming)
        {
            CsvReader csvReader = new CsvReader(fileReader, false, _separator, _delimiter, _delimiter, _comment, trimming)
            {
                DefaultParseErrorAction = ParseErrorAction.RaiseEvent
            };
            csvReader.ParseError += CsvParseError;
            csvReader.SkipEmptyLines = true;
            return csvReader;
        }

        /// <summary>
        /// Null or empty gives empty, an already quoted value is returned unchanged, and anything
        /// else is quoted, so ab"c becomes "ab""c".
        /// </summary>
        public static string EscapeValue(string value)
        {
            if (string.IsNullOrEmpty(value)) { return string.Empty; }
            if (!Csv.CsvImporter<T>.IsStringQuoted(value))
            {
                return Csv.CsvImporter<T>.QuoteValue(value);
            }

            return value;
        }
        public static bool IsStringQuoted(string value)
        {
            if (string.IsNullOrEmpty(value)) { return false; }

            return _quotedRegex.IsMatch(value);
        }
        public static string QuoteValue(string value)
        {
            if (string.IsNullOrEmpty(value)) { return string.Empty; }

            // Doubles each embedded delimiter before wrapping the value, so the quoted text can be
            // told apart from its closing delimiter.
            string quotedValue = value.Replace(_delimiter.ToString(), _delimiter + _delimiter.ToString());
            return string.Format(_quoteFormat, quotedValue);
        }

        public CsvImportResult ProcessFile(System.IO.StreamReader fileReader)
        {

            return ProcessFile(fileReader, ValueTrimmingOptions.UnquotedOnly);
        }

        public virtual CsvImportResult ProcessFile(System.IO.StreamReader fileReader, ValueTrimmingOptions trimming)
        {
            if (fileReader == null) { throw new ArgumentNullException("fileReader"); }

            CsvImportResult result = CsvImportResult.Success;
            string[] recordFields = null;

            // A reader left from an earlier run is released before any state is reset.
            if (_csvReader != null) { _csvReader.Dispose(); }

            LineRead = ErrorCount = ImportedLines = 0;
            ImportedEntries.Clear();
            _parseError = false;
            InvalidData = null;
            Errors.Clear();

            _csvReader = CreateReader(fileReader, trimming);

            if (ValidateFormat(_csvReader))
            {
                string ErrorMessage = string.Empty;
                // The buffer is sized once from the field count seen at validation and then reused
                // for every record.
                recordFields = new string[_csvReader.FieldCount];

                // With an error limit of 5, the fifth failed record stops the loop. With a limit
                // of 0, the loop never runs and the result is Abort.
                while (!_parseError && ErrorCount < _errorLimit && _csvReader.ReadNextRecord())
                {
                    LineRead++;

                    for (int i = 0; i < _csvReader.FieldCount; i++)
                    {
                        recordFields[i] = _csvReader[i];
                    }

                    // A parse error raised while this record was read counts the record as failed.
                    // ErrorMessage persists across records, so a failure without a message reuses
                    // the previous text.
                    if (!_parseError && OnCsvRecordRead(recordFields, LineRead, ref ErrorMessage)) { ImportedLines++; }
                    else
                    {
                        Errors.Add(ErrorMessage);
                        ErrorCount++;
                    }
                }
            }
            else { _parseError = true; }

            // Precedence is a parse error first, then reaching the limit, then any failure, then
            // Success.
            if (_parseError) { result = CsvImportResult.Error; }
            else if (ErrorCount >= _errorLimit) { result = CsvImportResult.Abort; }
            else if (ErrorCount > 0) { result = CsvImportResult.Warning; }

            return result;
        }
        protected virtual bool OnCsvRecordRead(string[] recordFields, int line, ref string ErrorMessage)
        {
            CsvLineReadEventArgs<T> args = new CsvLineReadEventArgs<T>(ImportedEntries, recordFields, line);
            // With no subscribers, every record counts as imported.
            if (CsvLineReadEvent != null) { CsvLineReadEvent(this, args); }

            if (args.Error)
            {
                if (!string.IsNullOrWhiteSpace(args.Message))
                {
                    ErrorMessage = args.Message;
                }
                return false;
            }
            return true;
        }

        private void CsvParseError(object sender, ParseErrorEventArgs e)
        {
            CsvReader row = sender as CsvReader;

            // Only the first parse error of a run is recorded. ProcessFile clears the flag at the
            // start of each run.
            if (_parseError) { return; }
            _parseError = true;

            if (row != null)
            {
                if (ValidateFormat(row)) { InvalidData = ReconstructData(row); }
                else { InvalidData = string.Empty; }
            }
            // Tells the reader to skip the bad line rather than stop, although the flag already
            // ends the loop.
            e.Action = ParseErrorAction.AdvanceToNextLine;
        }

        public void Dispose()
        {
            if (_csvReader != null)
            {
                _csvReader.Dispose();
                // Nulling the field makes a repeated Dispose do nothing.
                _csvReader = null;
            }
        }
    }
}
