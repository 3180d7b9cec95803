using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// The management servers of a synchronization: their connection check, the configuration
    /// built from a server's index, and its sending (NetworkConnection).
    /// </summary>
    public static class Master
    {
        /// <summary>
        /// The port of the servers' configuration service.
        /// </summary>
        public const int ServerPort = 16007;

        /// <summary>
        /// The archive entry path under which the configuration is sent. The MD5 entry on the next
        /// line travels beside it.
        /// </summary>
        public const string ConfigurationFileName = "conf/conf.zip";
        public const string ConfigurationMd5FileName = "conf/conf.md5";

        /// <summary>
        /// These are shared by every caller and overwritten by each failure. Success never clears
        /// them, so read them only right after a false or null result.
        /// </summary>
        private static string _LastErrorMessage = null;
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

        public static string LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        /// <summary>
        /// Loads the agent groups of the server into its Networks; a server without an agent
        /// collection is incorrect data.
        /// </summary>
        public static bool LoadMasterNetworks(skMaster master, skEnvironment environment)
        {
            // A Guid.Empty agent collection counts as no collection, the same as a null server or
            // configuration.
            if (master == null || master.WanServerNetworkConfiguration == null || master.WanServerNetworkConfiguration.AgentsCollection == Guid.Empty)
            {
                _LastErrorMessage = Messages.GetString("__g_err_load_master_networks__");
                _LastErrorSeverity = eMessageSeverity.incorrect_data;
                return false;
            }

            NetworkCollection networks;
            bool result = AgentGroups.GetAgentGroups(master, environment, out networks);
            // Networks is replaced whenever a collection comes back, even when the load reports
            // failure. A null result keeps the previous Networks.
            if (networks != null)
            {
                master.Networks = networks;
            }
            // The error is copied from AgentGroups so that callers only need to read Master's
            // LastErrorMessage.
            if (!result)
            {
                _LastErrorMessage = AgentGroups.LastErrorMessage;
                _LastErrorSeverity = AgentGroups.LastErrorSeverity;
            }
            return result;
        }

        /// <summary>
        /// Before sending, what is still checked out is checked in, once the user agrees; false
        /// when he refuses or a check-in fails.
        /// </summary>
        public static bool CheckingBeforeSendConfig()
        {
            var environment = Core.Instance.CurrentEnvironment;
            // The lists are materialized before the question, so exactly the elements counted here
            // are checked in.
            List<SKGpo> gpos = Gpo.GetGpoList(environment, EDBState.CheckedOut).ToList();
            var identifiers = ApplicationIdentifier.GetCheckedOutIdentifiers().ToList();
            List<SKAgentGroup> agentGroups = InternalDirectory.GetCheckedOutAgentGroups(environment).ToList();
            if (gpos.Count == 0 && identifiers.Count == 0 && agentGroups.Count == 0)
            {
                return true;
            }

            if (MessageBoxes.ShowQuestionYesNo(null, Messages.GetString("Some elements are still in checked out. Do you want to check them in and proceed ?")) != DialogResult.Yes)
            {
                return false;
            }
            // The non-short-circuit & runs all three check-ins even when an earlier one fails.
            return Gpo.Checkin(gpos, true) & ApplicationIdentifier.Checkin(identifiers, true) & AgentGroup.Checkin(agentGroups, true);
        }

        /// <summary>
        /// Connects to each server: ConnectionSucceeded tells which ones answered, and with
        /// checkRootRenewal each one's root certificate renewal state is read.
        /// </summary>
        public static void CheckConnection(List<SyncServerObject> servers, IProgress<string> progress, IProgress<string> trace, CancellationToken cancelToken, bool checkRootRenewal)
        {
            foreach (SyncServerObject server in servers)
            {
                // Cancellation is checked outside the try, so it propagates instead of being
                // counted as a failed connection. Servers after that point keep their previous
                // flags.
                cancelToken.ThrowIfCancellationRequested();
                progress?.Report(server.FullName);
                trace?.Report($"CheckConnection {server.FullName}");

                // Each server gets its own connection, closed in finally whatever the outcome.
                var connection = new NetworkConnection(eSecureProtocol.SecureTLS);
                try
                {
                    server.ConnectionSucceeded = connection.CreateConnection(server.ConsoleIPSync, ServerPort, Core.Instance.Configuration.CertificateConfiguration);
                    if (server.ConnectionSucceeded && checkRootRenewal)
                    {
                        // The renewal state is read only on a successful connection when
                        // requested. Otherwise RootCertRenewed keeps its previous value.
                        server.RootCertRenewed = connection.CheckRootRenewal();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from CheckRootRenewal, marks the server as not
                    // connected. The loop then goes on to the next server.
                    server.ConnectionSucceeded = false;
                    trace?.Report(ex.Message);
                }
                finally
                {
                    connection.Close();
                }

                if (!server.ConnectionSucceeded)
                {
                    Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__error_synchro_slave__"), server.ConsoleIPSync), eMessageSeverity.Error);
                }
            }
        }

        /// <summary>
        /// The configuration of the index's server: an archive of the index, the policies it names
        /// (gpo path), the agent groups' configurations, the files to send, the identifiers'
        /// hashes and the enrollment lists, with a file index of their MD5s. Null on failure.
        /// </summary>
        public static byte[] GenerateConfiguration(IGlobalIndex index, byte[] preEnrollmentData, byte[] revokedData, IProgress<string> trace, CancellationToken cancelToken)
        {
            // Every MD5 entry of the file index is stamped with this environment Guid.
            Guid environmentGuid = Core.Instance.CurrentEnvironment.Guid;
            var files = new List<KeyValuePair<string, byte[]>>();
            using (var indexStream = new MemoryStream())
            {
                // The serializer uses the runtime type, so the fields of the concrete index class
                // are written, not only the interface's.
                new XmlSerializer(index.GetType()).Serialize(indexStream, index);
                files.Add(new KeyValuePair<string, byte[]>("index.xml", indexStream.ToArray()));
            }

            foreach (SKGpoGuidVersionDatabaseInfo gpo in index.GpoIndex.GpoGuidCollection)
            {
                cancelToken.ThrowIfCancellationRequested();
                byte[] data;
                // A missing or failed policy aborts the whole configuration with null. Only the
                // message is set here; the severity keeps its last value.
                if (!StoredProcedures.GetGpoDataFromGpoGuid(Core.Instance.DatabaseConnection, gpo.Guid, out data) || data == null)
                {
                    _LastErrorMessage = Messages.FormatString("__err_gpo_load__", gpo.Guid);
                    trace?.Report(_LastErrorMessage);
                    return null;
                }
                // The entry name is GpoPath + Guid + GpoExt, so the server finds the policy by the
                // Guid the index names.
                files.Add(new KeyValuePair<string, byte[]>(GlobalIndexFactory.GpoPath + gpo.Guid + GlobalIndexFactory.GpoExt, data));
            }

            var agentGroups = InternalDirectory.GetInternalDirectoryList(Core.Instance.CurrentEnvironment).SelectMany(d => d.AgentGroups).ToList();
            // Index groups absent from the internal directories are skipped without an error and
            // get no configuration entry.
            foreach (AgentGroupIndexInfo group in index.EnumerateGroups().OfType<AgentGroupIndexInfo>())
            {
                SKAgentGroup agentGroup = agentGroups.FirstOrDefault(g => g.Guid == group.Guid);
                if (agentGroup != null)
                {
                    files.Add(new KeyValuePair<string, byte[]>(group.Path, XmlUtils.SaveConfigurationToByteArray(agentGroup)));
                }
            }

            if (index.FileContainer != null)
            {
                foreach (var file in index.FileContainer.Files)
                {
                    // Names are used as they are. Two files of the same name give two archive
                    // entries of that name.
                    files.Add(new KeyValuePair<string, byte[]>("files/" + file.Name, file.GetData()));
                }
            }
            if (index.ApplicationIdentifiersHash != null)
            {
                // Each line is "value;key\r\n" with the value as an integer, e.g. value 3 and key
                // "ab12" give "3;ab12\r\n". ASCII encoding turns any non-ASCII character into '?'.
                string hashes = string.Concat(index.ApplicationIdentifiersHash.Select(h => string.Format(CultureInfo.InvariantCulture, "{0};{1}\r\n", (int)h.Value, h.Key)));
                files.Add(new KeyValuePair<string, byte[]>("identifiers/hashes.txt", System.Text.Encoding.ASCII.GetBytes(hashes)));
            }
            // A null enrollment list is left out of the archive rather than written empty.
            if (preEnrollmentData != null)
            {
                files.Add(new KeyValuePair<string, byte[]>("enrollment/preenrollment", preEnrollmentData));
            }
            if (revokedData != null)
            {
                files.Add(new KeyValuePair<string, byte[]>("enrollment/revoked", revokedData));
            }

            // The file index is built before its own entry is added, so it lists every other file
            // but not itself. Each entry has version 0 and type CommonFile.
            var zipIndex = new ZipIndex(new System.Collections.ObjectModel.Collection<NameMD5Pono>(files
                .Select(f => new NameMD5Pono(f.Key, ComputeMD5(f.Value), environmentGuid, 0, ESyncType.CommonFile)).ToList()));
            using (var zipIndexStream = new MemoryStream())
            {
                new XmlSerializer(typeof(ZipIndex)).Serialize(zipIndexStream, zipIndex);
                files.Add(new KeyValuePair<string, byte[]>("zipindex.xml", zipIndexStream.ToArray()));
            }

            using (var archive = new MemoryStream())
            {
                // leaveOpen keeps the MemoryStream usable after the archive is disposed. Disposing
                // writes the zip's central directory, so ToArray must come after this using.
                using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> file in files)
                    {
                        using (Stream entry = zip.CreateEntry(file.Key).Open())
                        {
                            entry.Write(file.Value, 0, file.Value.Length);
                        }
                    }
                }
                return archive.ToArray();
            }
        }

        /// <summary>
        /// Returns the 16-byte digest of the data.
        /// </summary>
        private static byte[] ComputeMD5(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        /// <summary>
        /// Sends the configuration and its MD5 to the server, then marks its configuration up to
        /// date; throws with the message key when the server can't be reached.
        /// </summary>
        public static void SendConfiguration(SyncServerObject server, byte[] configurationData, byte[] configurationMd5, IProgress<string> trace, CancellationToken cancelToken)
        {
            // Cancellation is checked only before connecting; once started, the send isn't
            // interrupted.
            cancelToken.ThrowIfCancellationRequested();
            var connection = new NetworkConnection(eSecureProtocol.SecureTLS);
            try
            {
                if (!connection.CreateConnection(server.ConsoleIPSync, ServerPort, Core.Instance.Configuration.CertificateConfiguration))
                {
                    // The exception carries the message key. The connection is still closed by
                    // finally.
                    throw new DalsaVio._Types.DalsaVioException("__error_synchro_slave__");
                }

                // The synchronization is stamped with the database time, not the local clock.
                using (var sync = new ModSynchro(StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection)))
                {
                    sync.AddFileToSend(ConfigurationFileName, new MemoryStream(configurationData));
                    sync.AddFileToSend(ConfigurationMd5FileName, new MemoryStream(configurationMd5));
                    connection.UpdateConfigurationFileV4(sync);
                }
                trace?.Report($"SendConfiguration {server.FullName} sent");
            }
            finally
            {
                connection.Close();
            }

            // The outdated flag is cleared only when the send returned without an exception. A
            // failure leaves the server outdated for the next synchronization.
            StoredProcedures.SetServerConfOutdated(Core.Instance.DatabaseConnection, false, server.Guid);
            Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__info_synchro_slave__"), server.ConsoleIPSync), eMessageSeverity.Info);
        }
    }
}
