using System;
using System.Collections.Generic;
using System.IO;

namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// The set of files one synchronisation sends to a management server
   /// (NetworkConnection.UpdateConfigurationFileV4), stamped with the database time.
   /// </summary>
   public sealed class ModSynchro : IDisposable
   {
      public sealed class ModSynchroFile
      {
         public string Filename { get; private set; }
         public MemoryStream Mstream { get; private set; }

         public ModSynchroFile(string filename, MemoryStream mstream)
         {
            Filename = filename;
            Mstream = mstream;
         }
      }

      private readonly List<ModSynchroFile> _files = new List<ModSynchroFile>();

      /// <summary>
      /// Database time in seconds since 1970-01-01 UTC.
      /// </summary>
      public int DBTime { get; private set; }

      public IList<ModSynchroFile> Files
      {
         get { return _files; }
      }

      public int Count
      {
         get { return _files.Count; }
      }

      public ModSynchro(DateTime dbTime)
      {
         DBTime = (int)(dbTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
      }

      public void AddFileToSend(string filename, MemoryStream stream)
      {
         _files.Add(new ModSynchroFile(filename, stream));
      }

      /// <summary>
      /// Length of the file records as UpdateConfigurationFileV4 writes them: three ints, the
      /// terminated name, the data.
      /// </summary>
      public int GetLength()
      {
         int length = 0;
         foreach (ModSynchroFile file in _files)
         {
            length += 3 * sizeof(int) + file.Filename.Length + 1 + (int)file.Mstream.Length;
         }
         return length;
      }

      public void Dispose()
      {
         foreach (ModSynchroFile file in _files)
         {
            file.Mstream.Dispose();
         }
         _files.Clear();
      }
   }
}
