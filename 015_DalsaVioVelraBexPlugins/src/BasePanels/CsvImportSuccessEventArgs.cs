using System;
using DalsaVio._Utils.Csv;

namespace DalsaVio.VelraBex.Plugins.BasePanels
{
   /// <summary>
   /// Raised once a CSV file was read: a handler merges the entries, sets how many were taken
   /// (ImportedCount) or aborts the import.
   /// </summary>
   public class CsvImportSuccessEventArgs<T> : EventArgs where T : ICsvEntry
   {
       public CsvImportSuccessEventArgs(string fileName, ICsvEntryCollection<T> importedEntries)
       {
            FileName = fileName;
            ImportedEntries = importedEntries;
       }

       public string FileName { get; private set; }
       public ICsvEntryCollection<T> ImportedEntries { get; private set; }
       public int ImportedCount { get; set; }
       public bool Aborted { get; set; }
   }
}
