using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Files;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The files sent with the configuration to the servers (sk_*_file_to_send), read from the database.
    /// </summary>
    public static class FileService
    {
        /// <summary>
        /// A change made in the database since the files were listed.
        /// </summary>
        public enum FileInformationRemoteChange
        {
            AddFile,
            UpdateFile,
            RemoveFile,
            UploadBeforeDelete
        }

        public static Collection<FileInformation> GetFilesToSend(SKEnvironment environment)
        {
            Collection<FileInformation> files;
            StoredProcedures.GetFilesToSend(Core.Instance.DatabaseConnection, environment == null ? Guid.Empty : environment.Guid, out files);
            return files;
        }

        /// <summary>
        /// Whether a file of that content may pass the size limit.
        /// </summary>
        public static bool CheckFileBypass(byte[] md5)
        {
            bool exists;
            return md5 != null && StoredProcedures.CheckFileBypass(Core.Instance.DatabaseConnection, md5, out exists) && exists;
        }

        /// <summary>
        /// The stored files that differ from the listed ones (by name): added, changed or removed in
        /// the database, or changed there after being marked for deletion here.
        /// </summary>
        public static Dictionary<FileInformation, FileInformationRemoteChange> CheckChangesInDatabase(FileContainerInformation information, SKEnvironment environment)
        {
            var changes = new Dictionary<FileInformation, FileInformationRemoteChange>();
            Collection<FileInformation> stored = GetFilesToSend(environment);
            Func<IEnumerable<FileInformation>, FileInformation, FileInformation> byName = (list, file) =>
                list.FirstOrDefault(f => string.Equals(f.Name, file.Name, StringComparison.OrdinalIgnoreCase));

            foreach (FileInformation file in stored)
            {
                FileInformation listed = byName(information.Files, file);
                FileInformation deleted = byName(information.DistantFilesDeleted, file);
                if (deleted != null)
                {
                    if (!DalsavioComparer.ByteArrayEquals(deleted.GetDatabaseMD5(), file.GetDatabaseMD5()))
                    {
                        changes.Add(file, FileInformationRemoteChange.UploadBeforeDelete);
                    }
                }
                else if (listed == null)
                {
                    changes.Add(file, FileInformationRemoteChange.AddFile);
                }
                else if (listed.IsDistant && !DalsavioComparer.ByteArrayEquals(listed.GetDatabaseMD5(), file.GetDatabaseMD5()))
                {
                    changes.Add(file, FileInformationRemoteChange.UpdateFile);
                }
            }

            foreach (FileInformation file in information.Files.Where(f => f.IsDistant && byName(stored, f) == null))
            {
                changes.Add(file, FileInformationRemoteChange.RemoveFile);
            }
            return changes;
        }
    }
}
