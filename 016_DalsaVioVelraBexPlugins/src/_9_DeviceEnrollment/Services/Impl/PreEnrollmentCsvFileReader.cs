/*
 * Turns a pre-enrollment CSV file into validated device records, lazily and one line at a time.
 * Raw lines are split on the configured separator, then comment and header lines are skipped.
 * Every other line is checked for column count and parsed field by field through chained Result
 * steps. Each problem goes to the caller's callback with its source line number, and only complete
 * records whose identifier has not already appeared are yielded. Nothing is read or reported until
 * the caller enumerates the result.
 */
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl
{
    static class PreEnrollmentCsvFileReader
    {
        /// <summary>
        /// Only the first four names are compared when detecting a header line; "Comment" is never
        /// checked.
        /// </summary>
        public static readonly string[] csvHeaders = new string[]
        {
            "VendorId",
            "ProductId",
            "SerialId",
            "Owner",
            "Comment",
        };

        /// <summary>
        /// Both stages are iterators, so the callback fires during enumeration, and the file stays
        /// open until enumeration ends or is disposed.
        /// </summary>
        public static IEnumerable<CsvFileDatum> ReadPreEnrollmentFile(FileInfo file, Action<ImportMessage> messageCallback)
        {
            return ReadPreEnrollmentData(ReadCsvRawRecords(file), messageCallback);
        }

        static IEnumerable<string[]> ReadCsvRawRecords(FileInfo file)
        {
            using (var stream = File.OpenRead(file.FullName))
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Split always returns at least one element, so an empty line becomes a
                    // one-column record and record[0] below always exists.
                    yield return line.Split(Core.Instance.Configuration.CsvSeparator);
                }
            }
        }

        static IEnumerable<CsvFileDatum> ReadPreEnrollmentData(IEnumerable<string[]> records, Action<ImportMessage> messageCallback)
        {
            // The lambda captures lineNumber itself, so each error reports the line being
            // processed at that moment.
            int lineNumber = 1;
            Action<string> emitError = err => { messageCallback(new ImportMessage(ImportMessage.EType.Error, err, lineNumber)); };
            // Identifiers accepted so far, used to reject repeats within the same file.
            var usbKeySet = new System.Collections.Generic.HashSet<DeviceIdentifier>();

            foreach (var record in records)
            {
                if (record[0].Length > 0 && record[0][0] == '#')
                {
                    // Dump comment. Keep lineNumber accurate
                    lineNumber++;
                    continue;
                }

                var isValidRecord = record.Length >= 4 && record.Length <= 5;
                if (!isValidRecord)
                {
                    // The error is reported before the header test, so a six-column line whose
                    // first four fields match the headers gets this error and is then skipped as a
                    // header.
                    emitError(string.Format(Messages.GetString("__massPreEnroll_error_wrongColumnCount"), record.Length, 4, 5, Core.Instance.Configuration.CsvSeparator));
                }

                // Any line can match here, not just the first; the match trims each field and
                // ignores case.
                if (record.Length >= 4 &&
                    string.Compare(FieldTrim(record[0]).Value, csvHeaders[0], StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(FieldTrim(record[1]).Value, csvHeaders[1], StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(FieldTrim(record[2]).Value, csvHeaders[2], StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(FieldTrim(record[3]).Value, csvHeaders[3], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Skip header line.
                    lineNumber++;
                    continue;
                }

                // Records with a wrong column count are not parsed but still advance lineNumber
                // below.
                if (isValidRecord)
                {
                    var datum = new CsvFileDatum
                    {
                        SourceLineNumber = lineNumber,
                    };
                    // `&=` does not short-circuit, so every field is read and every field error on
                    // the line is reported.
                    var allCorrect = true;

                    // Steps run as non-empty check, trim, integer parse, then non-negative check.
                    // For example " 12 " gives 12, "abc" gives FieldMustBeInteger and "-3" gives
                    // FieldMustBePositiveInteger. The cast to uint only sees values of zero or
                    // more.
                    allCorrect &= ReadField(
                        record[0],
                        Messages.GetString("__massPreEnroll_csvColumn_vendorId"),
                        f => Result.Apply(
                            Result.Apply(
                                Result.Apply(
                                    Result.Apply((Result<string, CsvParseError>)f, FieldCheckNonEmpty),
                                    FieldTrim),
                                FieldReadInt),
                            FieldCheckPositiveInt),
                        v => { datum.Identifier.VendorId = (uint)v; },
                        emitError);

                    allCorrect &= ReadField(
                        record[1],
                        Messages.GetString("__massPreEnroll_csvColumn_productId"),
                        f => Result.Apply(
                            Result.Apply(
                                Result.Apply(
                                    Result.Apply((Result<string, CsvParseError>)f, FieldCheckNonEmpty),
                                    FieldTrim),
                                FieldReadInt),
                            FieldCheckPositiveInt),
                        v => { datum.Identifier.ProductId = (uint)v; },
                        emitError);

                    // The serial is kept as trimmed text with no numeric check.
                    allCorrect &= ReadField(
                        record[2],
                        Messages.GetString("__massPreEnroll_csvColumn_serialId"),
                        f => Result.Apply(
                            Result.Apply((Result<string, CsvParseError>)f, FieldCheckNonEmpty),
                            FieldTrim)
                        ,
                        v => { datum.Identifier.SerialId = v; },
                        emitError);

                    // Item1 of the parsed tuple is the domain and Item2 is the user name.
                    allCorrect &= ReadField(
                        record[3],
                        Messages.GetString("__massPreEnroll_csvColumn_user"),
                        f => Result.Apply(
                            Result.Apply(
                                Result.Apply((Result<string, CsvParseError>)f, FieldCheckNonEmpty),
                                FieldTrim),
                            FieldReadDomainUser)
                        ,
                        v => { datum.DomainName = v.Item1; datum.UserName = v.Item2; },
                        emitError);

                    // The comment column is optional and may be blank, because it is only trimmed.
                    if (record.Length == 5)
                    {
                        allCorrect &= ReadField(
                            record[4],
                            Messages.GetString("__massPreEnroll_csvColumn_comment"),
                            f => Result.Apply((Result<string, CsvParseError>)f, FieldTrim)
                            ,
                            v => { datum.Comment = v; },
                            emitError);
                    }

                    // Duplicates are checked only for fully valid rows, compared by
                    // DeviceIdentifier's own equality. The first occurrence is kept, and later
                    // ones are reported and dropped.
                    if (allCorrect)
                    {
                        if (usbKeySet.Contains(datum.Identifier))
                        {
                            allCorrect = false;
                            emitError(string.Format(Messages.GetString("__massPreEnroll_warning_keyAlreadySeenInFile"), datum.Identifier.FullIdentifier));
                        }
                        else
                        {
                            usbKeySet.Add(datum.Identifier);
                        }
                    }

                    if (allCorrect)
                    {
                        yield return datum;
                    }
                }

                lineNumber++;
            }
        }

        /// <summary>
        /// Runs the field's parse chain, hands the value to the setter on success, or emits a
        /// localized message naming the column and returns false.
        /// </summary>
        static bool ReadField<TProp>(string fieldValue, string colName, Func<string, Result<TProp, CsvParseError>> readFieldFunc, Action<TProp> setterFunc, Action<string> emitError)
        {
            var result = readFieldFunc(fieldValue);
            if (result.Success)
            {
                setterFunc(result.Value);
                return true;
            }

            emitError(string.Format(Messages.GetString(GetErrorStringKey(result.ErrorReason)), colName));
            return false;
        }

        enum CsvParseError
        {
            InvalidUserFormat,
            FieldRequired,
            FieldMustBeInteger,
            FieldMustBePositiveInteger,
        }

        /// <summary>
        /// Maps each parse error to its localization key; a value outside the enum throws.
        /// </summary>
        static string GetErrorStringKey(CsvParseError error)
        {
            switch (error)
            {
                case CsvParseError.InvalidUserFormat:
                    return "__massPreEnroll_error_invalidUserFormat";
                case CsvParseError.FieldRequired:
                    return "__massPreEnroll_error_expectedNonEmpty";
                case CsvParseError.FieldMustBeInteger:
                    return "__massPreEnroll_error_expectedInteger";
                case CsvParseError.FieldMustBePositiveInteger:
                    return "__massPreEnroll_error_expectedPositiveInteger";
                default: throw new DalsaVioException($"Unknown error {error}");
            }
        }

        static Result<Tuple<string, string>, CsvParseError> FieldReadDomainUser(string value)
        {
            if (value.Contains("@"))
            {
                string[] parts = value.Split('@');
                if (parts.Length != 2)
                {
                    return CsvParseError.InvalidUserFormat;
                }
                return Tuple.Create(parts[1].Trim(), parts[0].Trim());
            }
            if (value.Contains("\\"))
            {
                string[] parts = value.Split('\\');
                if (parts.Length != 2)
                {
                    return CsvParseError.InvalidUserFormat;
                }
                return Tuple.Create(parts[0].Trim(), parts[1].Trim());
            }
            return CsvParseError.InvalidUserFormat;
        }

        /// <summary>
        /// This step never fails.
        /// </summary>
        static Result<string, CsvParseError> FieldTrim(string value)
        {
            return value.Trim();
        }

        static Result<string, CsvParseError> FieldCheckNonEmpty(string value)
        {
            // A whitespace-only value counts as empty.
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            return CsvParseError.FieldRequired;
        }

        static Result<int, CsvParseError> FieldReadInt(string strValue)
        {
            // Values outside int's range fail here and are reported as not being an integer.
            if (int.TryParse(strValue, out int value))
            {
                return value;
            }
            return CsvParseError.FieldMustBeInteger;
        }

        static Result<int, CsvParseError> FieldCheckPositiveInt(int value)
        {
            // Zero is accepted.
            if (value >= 0)
            {
                return value;
            }
            return CsvParseError.FieldMustBePositiveInteger;
        }
    }
}
