/*
 * Outcome codes of a CSV import, numbered 0 to 3 from Success up to Error.
 */
namespace DalsaVio._Utils.Csv
{
    public enum CsvImportResult { Success = 0, Warning = 1, Abort = 2, Error = 3 }
}
