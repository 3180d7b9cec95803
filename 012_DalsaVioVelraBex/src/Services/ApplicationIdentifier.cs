using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.InternalDirectory;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The application identifiers of the environment and their path/certificate and hash entries,
    /// read from and written to the database (sk_application_identifier_*). The last list read is
    /// kept for the lookups by name.
    /// </summary>
    public static class ApplicationIdentifier
    {
        /// <summary>
        /// The most hashes one directory's index sends to a server.
        /// </summary>
        public const int HashCountLimitPerIndex = 1000000;

        /// <summary>
        /// Static state shared by every caller. _identifiers is replaced on each successful list
        /// read.
        /// </summary>
        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;
        private static List<SKApplicationIdentifier> _identifiers = new List<SKApplicationIdentifier>();

        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        private static bool Fail(string key, string name)
        {
            _LastErrorMessage = Messages.FormatString(key, name);
            _LastErrorSeverity = eMessageSeverity.Error;
            return false;
        }

        #region Reading

        private static SKApplicationIdentifier FromDatabaseInfo(SKApplicationIdentifierDatabaseInfo info, bool getEntries, bool getHash)
        {
            var identifier = new SKApplicationIdentifier();
            Fill(identifier, info, getEntries, getHash);
            return identifier;
        }

        private static void Fill(SKApplicationIdentifier identifier, SKApplicationIdentifierDatabaseInfo info, bool getEntries, bool getHash)
        {
            identifier.Guid = info.Guid;
            identifier.Name = info.Name;
            identifier.Description = info.Description;
            identifier.CreateDate = info.CreateDate;
            identifier.UpdateDate = info.UpdateDate;
            identifier.GpoCount = info.GpoCount;
            identifier.IdentifierAttributes = info.IdentifierAttributes;
            EntityLock.SetLockOwner(identifier, info.LockOwner);
            if (!getEntries)
            {
                return;
            }

            identifier.IdentifierEntries.Clear();
            foreach (ApplicationIdentifierEntryDatabaseInfo entryInfo in info.Entries)
            {
                identifier.IdentifierEntries.Add(FromDatabaseInfo(entryInfo, getHash));
            }
            // EntriesLoaded is set only when the entries were read. Checkin uses it to decide
            // whether to read them back.
            identifier.EntriesLoaded = true;
        }

        /// <summary>
        /// An entry with a path or a certificate is a path/certificate entry, else a hash entry
        /// (its hashes, or only their counts without getHash).
        /// </summary>
        private static ApplicationIdentifierEntry FromDatabaseInfo(ApplicationIdentifierEntryDatabaseInfo info, bool getHash)
        {
            // A path or a non-negative certificate id makes a path/certificate entry, and -1 means
            // no certificate. An empty path is kept as null.
            if (!string.IsNullOrEmpty(info.Path) || info.CertificateId >= 0)
            {
                return new ApplicationIdentifierPathCertEntry
                {
                    Index = info.Index,
                    Description = info.Description,
                    Path = string.IsNullOrEmpty(info.Path) ? null : info.Path,
                    Certificate = Certificate.GetCertificate(Core.Instance.CurrentEnvironment, info.CertificateId)
                };
            }

            var entry = new ApplicationIdentifierHashEntry { Index = info.Index, Description = info.Description };
            if (getHash)
            {
                entry.HashList.AddRange(info.HashList.Select(ToHashEntry));
            }
            else
            {
                // Without getHash only the counts are read. HashLoaded false makes WriteEntries
                // skip this entry's hashes, so the hashes not read are not deleted.
                entry.HashLoaded = false;
                entry.MD5DBCount = info.MD5Count;
                entry.SHA1DBCount = info.SHA1Count;
            }
            return entry;
        }

        private static HashEntry ToHashEntry(ApplicationIdentifierHashEntryDatabaseInfo info)
        {
            return new HashEntry { Value = info.Value, Description = info.Description, DatabaseIndex = info.Index };
        }

        /// <summary>
        /// Fills the list with the environment's identifiers (and keeps them for the lookups by name).
        /// </summary>
        public static bool FeedApplicationIdentifierListFromDatabase(SKEnvironment environment, List<SKApplicationIdentifier> list, bool getEntries, bool getHash = false)
        {
            List<SKApplicationIdentifierDatabaseInfo> infos;
            if (environment == null || list == null
                || !StoredProcedures.GetApplicationIdentifiers(Core.Instance.DatabaseConnection, environment.Guid, getEntries, getHash, out infos))
            {
                return Fail("__err_application_identifier_list__", environment == null ? string.Empty : environment.Name);
            }

            // The list is cleared only after the read succeeded, so a failure leaves the caller's
            // list as it was.
            list.Clear();
            list.AddRange(infos.Select(info => FromDatabaseInfo(info, getEntries, getHash)));
            // The cache is a copy of the list, so later changes to the caller's list do not alter
            // it.
            _identifiers = new List<SKApplicationIdentifier>(list);
            return true;
        }

        /// <summary>
        /// The environment's identifiers, read again from the database with reload, else the last list read.
        /// </summary>
        public static IEnumerable<SKApplicationIdentifier> GetApplicationIdentifiersList(SKEnvironment environment, bool reload)
        {
            // An empty cache also triggers a read, so an environment with no identifiers is read
            // on every call. A failed read keeps the previous cache.
            if (reload || _identifiers.Count == 0)
            {
                FeedApplicationIdentifierListFromDatabase(environment, new List<SKApplicationIdentifier>(), false);
            }
            return _identifiers;
        }

        public static SKApplicationIdentifier GetApplicationIdentifiersFromList(string name)
        {
            return _identifiers.FirstOrDefault(identifier => identifier.CompareNames(name, true) == 0);
        }

        public static IEnumerable<SKApplicationIdentifier> GetCheckedOutIdentifiers()
        {
            // ToList gives a snapshot, so later changes to the cache do not alter the result.
            return _identifiers.Where(identifier => identifier.DBState == EDBState.CheckedOut).ToList();
        }

        public static bool RefreshStoreFromDatabase(SKApplicationIdentifierStore store, bool getEntries, bool getHash = false)
        {
            var list = new List<SKApplicationIdentifier>();
            // The store's own environment is used when set, else the current one.
            if (store == null || !FeedApplicationIdentifierListFromDatabase(store.Environment ?? Core.Instance.CurrentEnvironment, list, getEntries, getHash))
            {
                return false;
            }

            // The store is cleared only after a successful read.
            store.IdentifierCollection.Clear();
            foreach (SKApplicationIdentifier identifier in list)
            {
                store.IdentifierCollection.Add(identifier);
            }
            return true;
        }

        /// <summary>
        /// Reads the identifier (and its entries) again; false when it is gone.
        /// </summary>
        public static bool RefreshFromDatabase(SKApplicationIdentifier identifier, bool getEntries, bool getHash = false)
        {
            SKApplicationIdentifierDatabaseInfo info;
            if (identifier == null || !StoredProcedures.GetApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid, getEntries, getHash, out info))
            {
                return Fail("__err_application_identifier_load__", identifier == null ? string.Empty : identifier.Name);
            }

            if (!info.Found)
            {
                // A vanished identifier is marked NotFound and reported as a failure.
                identifier.DBState = EDBState.NotFound;
                return Fail("__err_application_identifier_load__", identifier.Name);
            }

            Fill(identifier, info, getEntries, getHash);
            return true;
        }

        /// <summary>
        /// The identifiers a policy applies, read from the database; null on failure.
        /// </summary>
        public static SKApplicationIdentifierCollection GetAppliedApplicationIdentifiersFromDatabase(SKGpo gpo, bool getEntries, bool getHash)
        {
            List<SKApplicationIdentifierDatabaseInfo> infos;
            if (gpo == null || !StoredProcedures.GetApplicationIdentifiersForGpo(Core.Instance.DatabaseConnection, gpo.Guid, getEntries, getHash, out infos))
            {
                Fail("__err_application_identifier_list__", gpo == null ? string.Empty : gpo.Name);
                return null;
            }

            var collection = new SKApplicationIdentifierCollection();
            foreach (SKApplicationIdentifierDatabaseInfo info in infos)
            {
                collection.Add(FromDatabaseInfo(info, getEntries, getHash));
            }
            return collection;
        }

        /// <summary>
        /// Loads the hashes of one hash entry.
        /// </summary>
        public static bool GetHashForSingleEntry(ApplicationIdentifierHashEntry entry)
        {
            List<ApplicationIdentifierHashEntryDatabaseInfo> infos;
            if (entry == null || !StoredProcedures.GetApplicationIdentifierEntrieHashes(Core.Instance.DatabaseConnection, entry.Index, out infos))
            {
                // An entry has no name, so the message gets an empty string.
                return Fail("__err_application_identifier_load__", string.Empty);
            }

            entry.HashList.Clear();
            entry.HashList.AddRange(infos.Select(ToHashEntry));
            entry.HashLoaded = true;
            return true;
        }

        /// <summary>
        /// The distinct hashes of all the identifier's entries; null on failure.
        /// </summary>
        public static IList<HashEntry> GetHashForIdentifier(SKApplicationIdentifier identifier)
        {
            List<HashEntry> hashes;
            if (identifier == null || !StoredProcedures.GetApplicationIdentifierHashes(Core.Instance.DatabaseConnection, identifier.Guid, out hashes))
            {
                return null;
            }
            return hashes;
        }

        /// <summary>
        /// The hashes sent with a directory's index, each with its type.
        /// </summary>
        public static bool GetHashValuesFromDatabase(SKEnvironment environment, bool activeDirectory, int internalDirectoryId, out Dictionary<string, EHashType> hashes)
        {
            hashes = new Dictionary<string, EHashType>();
            Dictionary<string, int> hashList;
            if (environment == null || !StoredProcedures.GetHashStringList(Core.Instance.DatabaseConnection, environment.Guid, activeDirectory, internalDirectoryId, out hashList))
            {
                return Fail("__err_application_identifier_hash_list__", environment == null ? string.Empty : environment.Name);
            }

            foreach (KeyValuePair<string, int> hash in hashList)
            {
                // The int from the database is cast to EHashType without a range check.
                hashes.Add(hash.Key, (EHashType)hash.Value);
            }
            return true;
        }

        /// <summary>
        /// The names of the directories whose hash count passes HashCountLimitPerIndex: Active Directory
        /// and/or the internal directory of that id.
        /// </summary>
        public static bool CheckHashLimitExceedForDirectories(SKEnvironment environment, bool activeDirectory, int internalDirectoryId, out List<string> exceededDirectories)
        {
            exceededDirectories = new List<string>();
            long hashCount;
            if (activeDirectory)
            {
                // The Active Directory count is requested with directory id -1. A negative
                // internalDirectoryId skips the internal directory check.
                if (environment == null || !StoredProcedures.GetHashCountPerDirectory(Core.Instance.DatabaseConnection, environment.Guid, true, -1, out hashCount))
                {
                    return Fail("__err_application_identifier_hash_list__", environment == null ? string.Empty : environment.Name);
                }
                // Only a count above the limit is reported; exactly 1,000,000 passes.
                if (hashCount > HashCountLimitPerIndex)
                {
                    // Active Directory is reported under the environment's name.
                    exceededDirectories.Add(environment.Name);
                }
            }

            if (internalDirectoryId >= 0)
            {
                if (environment == null || !StoredProcedures.GetHashCountPerDirectory(Core.Instance.DatabaseConnection, environment.Guid, false, internalDirectoryId, out hashCount))
                {
                    return Fail("__err_application_identifier_hash_list__", environment == null ? string.Empty : environment.Name);
                }
                if (hashCount > HashCountLimitPerIndex)
                {
                    SKInternalDirectory directory = InternalDirectory.GetInternalDirectoryList(environment).FirstOrDefault(d => d.Id == internalDirectoryId);
                    // An id not found in the environment's directory list is reported as its
                    // invariant number, for example "7".
                    exceededDirectories.Add(directory == null ? internalDirectoryId.ToString(System.Globalization.CultureInfo.InvariantCulture) : directory.Name);
                }
            }
            return true;
        }

        #endregion

        #region Names

        /// <summary>
        /// The name itself when no identifier of the environment has it, else the first free "name (n)".
        /// </summary>
        public static string GetNewValidName(SKEnvironment environment, string name, bool reload)
        {
            var collection = new SKApplicationIdentifierCollection();
            foreach (SKApplicationIdentifier identifier in GetApplicationIdentifiersList(environment, reload))
            {
                collection.Add(identifier);
            }
            // Unless reload is set, this checks against the cached list, so identifiers created
            // elsewhere since the last read are not seen.
            return collection.FindByName(name) == null ? name : collection.GenerateDuplicateName(name);
        }

        #endregion

        #region Writing

        /// <summary>
        /// A new identifier of that name, created in the database and checked out; null on failure.
        /// </summary>
        public static SKApplicationIdentifier Create(string name, string description)
        {
            var identifier = new SKApplicationIdentifier { Name = name, Description = description };
            return Create(identifier) ? identifier : null;
        }

        /// <summary>
        /// Creates the identifier with its entries; it stays checked out by the current login.
        /// </summary>
        public static bool Create(SKApplicationIdentifier identifier)
        {
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            if (identifier == null || environment == null)
            {
                return Fail("__err_application_identifier_create__", identifier == null ? string.Empty : identifier.Name);
            }

            // A guid set by the caller is kept; a new one is generated only when it is empty.
            if (identifier.Guid == Guid.Empty)
            {
                identifier.Guid = Guid.NewGuid();
            }
            if (!StoredProcedures.CreateApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid, environment.Guid,
                    identifier.Name, identifier.Description, (int)identifier.IdentifierAttributes))
            {
                return Fail("__err_application_identifier_create__", identifier.Name);
            }

            EntityLock.SetLockOwner(identifier, Core.Instance.CurrentSqlLogin);
            // The identifier enters the cache before its entries are written. If WriteEntries
            // fails, the row and the cache entry stay and false is returned.
            _identifiers.Add(identifier);
            return identifier.IdentifierEntries.Count == 0 || WriteEntries(identifier);
        }

        public static bool Delete(SKApplicationIdentifier identifier)
        {
            if (identifier == null || !StoredProcedures.DeleteApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid))
            {
                return Fail("__err_application_identifier_delete__", identifier == null ? string.Empty : identifier.Name);
            }

            _identifiers.Remove(identifier);
            return true;
        }

        public static bool CanCheckOut(SKApplicationIdentifier identifier)
        {
            return identifier != null && !identifier.IsAutoGenerated && RefreshFromDatabase(identifier, false) && identifier.DBState == EDBState.None;
        }

        public static bool Checkout(SKApplicationIdentifier identifier)
        {
            if (identifier == null || !StoredProcedures.CheckOutApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid))
            {
                return Fail("__err_application_identifier_checkout__", identifier == null ? string.Empty : identifier.Name);
            }

            EntityLock.SetLockOwner(identifier, Core.Instance.CurrentSqlLogin);
            // After checkout the entries are read without hashes. Hash entries then have
            // HashLoaded false until GetHashForSingleEntry loads them.
            return RefreshFromDatabase(identifier, true);
        }

        /// <summary>
        /// Releases the identifier; with commitChanges its name, description and entries are
        /// written first, else the stored ones are read back.
        /// </summary>
        public static bool Checkin(SKApplicationIdentifier identifier, bool commitChanges)
        {
            if (identifier == null)
            {
                return Fail("__err_application_identifier_checkin__", string.Empty);
            }

            // Changes are written while the identifier is still checked out, before the check-in
            // releases it.
            if (commitChanges
                && (!StoredProcedures.UpdateApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid, identifier.Name, identifier.Description, null)
                    || !WriteEntries(identifier)))
            {
                return Fail("__err_application_identifier_update__", identifier.Name);
            }

            if (!StoredProcedures.CheckInApplicationIdentifier(Core.Instance.DatabaseConnection, identifier.Guid))
            {
                return Fail("__err_application_identifier_checkin__", identifier.Name);
            }

            EntityLock.SetLockOwner(identifier, null);
            // Entries are read back only if they were loaded before.
            return commitChanges || RefreshFromDatabase(identifier, identifier.EntriesLoaded);
        }

        public static bool Checkin(IEnumerable<SKApplicationIdentifier> identifiers, bool commitChanges)
        {
            bool result = true;
            foreach (SKApplicationIdentifier identifier in identifiers.ToList())
            {
                result &= Checkin(identifier, commitChanges);
            }
            return result;
        }

        /// <summary>
        /// Replaces the stored entries of the identifier by its current ones.
        /// </summary>
        public static bool ReplaceEntries(SKApplicationIdentifier identifier)
        {
            if (identifier == null || !StoredProcedures.DeleteApplicationIdentifierEntries(Core.Instance.DatabaseConnection, identifier.Guid))
            {
                return Fail("__err_application_identifier_update__", identifier == null ? string.Empty : identifier.Name);
            }

            foreach (ApplicationIdentifierEntry entry in identifier.IdentifierEntries)
            {
                // Index -1 marks every entry as new, so after the stored entries are deleted
                // WriteEntries inserts them all. Resetting the hash indices does the same for the
                // hashes.
                entry.Index = -1;
                ApplicationIdentifierHashEntry hashEntry = entry as ApplicationIdentifierHashEntry;
                if (hashEntry != null)
                {
                    foreach (HashEntry hash in hashEntry.HashList)
                    {
                        hash.DatabaseIndex = -1;
                    }
                }
            }
            return WriteEntries(identifier) || Fail("__err_application_identifier_update__", identifier.Name);
        }

        /// <summary>
        /// Writes the entries against the stored ones: new entries (Index -1) are inserted, kept ones
        /// updated, the others deleted; likewise the hashes of the loaded hash entries.
        /// </summary>
        private static bool WriteEntries(SKApplicationIdentifier identifier)
        {
            IDatabaseClient db = Core.Instance.DatabaseConnection;
            SKApplicationIdentifierDatabaseInfo stored;
            if (!StoredProcedures.GetApplicationIdentifier(db, identifier.Guid, true, true, out stored))
            {
                return false;
            }

            var entries = identifier.IdentifierEntries.Cast<ApplicationIdentifierEntry>().ToList();
            bool result = true;
            // Stored entries whose index no current entry carries are deleted first.
            foreach (ApplicationIdentifierEntryDatabaseInfo storedEntry in stored.Entries.Where(s => entries.All(e => e.Index != s.Index)))
            {
                result &= StoredProcedures.DeleteApplicationIdentifierEntry(db, storedEntry.Index);
            }

            foreach (ApplicationIdentifierEntry entry in entries)
            {
                var pathCert = entry as ApplicationIdentifierPathCertEntry;
                string path = pathCert == null ? null : pathCert.Path;
                long certificateId = pathCert == null || pathCert.Certificate == null ? -1 : pathCert.Certificate.Index;
                ApplicationIdentifierEntryDatabaseInfo storedEntry = stored.Entries.FirstOrDefault(s => s.Index == entry.Index);
                if (storedEntry == null)
                {
                    long index;
                    // An insert failure stops at once. The earlier deletions and updates stay
                    // done.
                    if (!StoredProcedures.InsertApplicationIdentifierEntry(db, identifier.Guid, path, certificateId, entry.Description, out index))
                    {
                        return false;
                    }
                    // The index from the database replaces -1, so a later write updates this entry
                    // instead of inserting it again.
                    entry.Index = index;
                }
                else
                {
                    result &= StoredProcedures.UpdateApplicationIdentifierEntry(db, entry.Index, path, certificateId, entry.Description);
                }

                var hashEntry = entry as ApplicationIdentifierHashEntry;
                if (hashEntry != null && hashEntry.HashLoaded)
                {
                    // A new entry has no stored entry, so all of its hashes are inserted.
                    result &= WriteHashes(db, hashEntry, storedEntry);
                }
            }
            return result;
        }

        private static bool WriteHashes(IDatabaseClient db, ApplicationIdentifierHashEntry entry, ApplicationIdentifierEntryDatabaseInfo storedEntry)
        {
            var hashes = entry.HashList.ToList();
            var storedHashes = storedEntry == null ? new List<ApplicationIdentifierHashEntryDatabaseInfo>() : storedEntry.HashList.ToList();
            Func<HashEntry, ApplicationIdentifierHashEntryDatabaseInfo> toInfo = h => new ApplicationIdentifierHashEntryDatabaseInfo
            {
                HashType = (int)h.HashType, Value = h.Value, Index = h.DatabaseIndex, Description = h.Description
            };

            // Hashes are matched by DatabaseIndex and processed as delete, then update, then
            // insert, each only if the previous step succeeded. A hash with index -1 matches no
            // stored one and is inserted.
            return StoredProcedures.DeleteMultipleHash(db, storedHashes.Where(s => hashes.All(h => h.DatabaseIndex != s.Index)).ToList(), entry.Index)
                && StoredProcedures.UpdateMultipleHash(db, hashes.Where(h => storedHashes.Any(s => s.Index == h.DatabaseIndex)).Select(toInfo).ToList(), entry.Index)
                && StoredProcedures.InsertMultipleHash(db, hashes.Where(h => storedHashes.All(s => s.Index != h.DatabaseIndex)).Select(toInfo).ToList(), entry.Index);
        }

        #endregion

        #region Background operations

        /// <summary>
        /// Runs the operation on each identifier out of the UI thread, then reports the overall result.
        /// </summary>
        private static void RunAsync(IEnumerable<SKApplicationIdentifier> identifiers, Func<SKApplicationIdentifier, bool> operation, Action<bool> finished)
        {
            // The list is copied on the calling thread, so later changes to the source do not
            // affect the work.
            List<SKApplicationIdentifier> list = identifiers.ToList();
            // finished is called on a thread-pool thread, not the caller's, so UI code must
            // marshal back itself.
            ThreadPool.QueueUserWorkItem(state =>
            {
                bool result = true;
                foreach (SKApplicationIdentifier identifier in list)
                {
                    result &= operation(identifier);
                }
                if (finished != null)
                {
                    finished(result);
                }
            });
        }

        public static void CheckinAsync(SKApplicationIdentifier identifier, bool commitChanges, Action<bool> finished)
        {
            RunAsync(new[] { identifier }, i => Checkin(i, commitChanges), finished);
        }

        public static void CheckinAsync(IEnumerable<SKApplicationIdentifier> identifiers, bool commitChanges, Action<bool> finished)
        {
            RunAsync(identifiers, i => Checkin(i, commitChanges), finished);
        }

        public static void CheckoutAsync(IEnumerable<SKApplicationIdentifier> identifiers, Action<bool> finished)
        {
            RunAsync(identifiers, Checkout, finished);
        }

        public static void RollbackAsync(IEnumerable<SKApplicationIdentifier> identifiers, Action<bool> finished)
        {
            // A rollback is a check-in without commit: the lock is released and the stored values
            // are read back.
            RunAsync(identifiers, i => Checkin(i, false), finished);
        }

        #endregion
    }
}
