/*
 * Wraps LDAP access, through System.DirectoryServices.Protocols, to an Active Directory domain or
 * forest. Each constructor binds to the server, reads its root DSE and records one base object per
 * domain naming context. It also fills a static table from naming-context DN to NetBIOS name that
 * every instance shares. Public searches build escaped filters from the configurable filter
 * properties and run them through a paged, lazily enumerated Search helper, mostly once for each
 * stored base DN. In forest mode the main connection goes to the global catalog port, and a
 * thread-pool worker opens one connection per domain; a ManualResetEvent holds back the connection
 * properties until that worker finishes, and the sub-domain connections serve as fallbacks for
 * group memberships and user lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.Utils.ActiveDirectory;

using Msgs = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Directory.Data
{
#pragma warning disable CS8618
#pragma warning disable CS8603

    /// <summary>
    /// Wrapper for LDAP directory access.
    /// </summary>
    public sealed class DirectoryDao : IDirectoryDao, IDisposable
    {
        // Attributes
        private static Dictionary<string, string> nCNameToNetBIOSTable = new Dictionary<string, string>();

        /// <summary>
        /// Filled only when the forest constructor asks for all domains; in single-domain mode the
        /// connection leaves this field null, so readers such as RootDomainDn test for null or
        /// empty, and the Contains checks against it run only after isForest is true.
        /// </summary>
        private string rootDomainNamingContext = String.Empty;
        /// <summary>
        /// Stays Guid.Empty for the server/credential constructor. The settings constructor sets it
        /// to the GUID of the default naming context in single-domain mode, or to that of the
        /// partition entry whose nCName equals the root domain naming context in forest mode.
        /// </summary>
        private Guid uniqueIdentifier = Guid.Empty;
        /// <summary>
        /// One entry per domain base DN, in the order the server returned them. Most searches loop
        /// over this list, and LoadForestSubdomains uses each entry's Name as the host to connect
        /// to.
        /// </summary>
        private readonly Collection<DirectoryObject> directoryObjectParameters = new Collection<DirectoryObject>();


        // Properties
        private enum EStoreDomainOption
        {
            /// <summary>
            /// Binds only: no root DSE or partition searches are made, so BaseDN, BaseObjectGuid
            /// and RootDomainNamingContext stay unset.
            /// </summary>
            dont_store,
            /// <summary>
            /// Stores the default naming context as the only base DN and adds every partition's
            /// NetBIOS name to the shared table.
            /// </summary>
            one_domain,
            /// <summary>
            /// Stores every partition found under the configuration naming context as a base DN,
            /// and records the root domain naming context.
            /// </summary>
            all_domains
        }

        /// <summary>
        /// Result of CreateConnection. BaseDN and BaseObjectGuid are parallel arrays that share one
        /// index per domain.
        /// </summary>
        private struct DirectoryConnection
        {
            public string RootDomainNamingContext;
            public Guid UniqueIdentifier;
            public Guid[] BaseObjectGuid;
            public LdapConnection LdapConnection;
            public string[] BaseDN;
        }

        /// <summary>
        /// Null until a constructor assigns it; in forest mode that happens on the background
        /// worker, not in the constructor.
        /// </summary>
        private LdapConnection underlyingLdapConnection;
        /// <summary>
        /// Reading through this property blocks on WaitForReady while the backing field is null, so
        /// in forest mode a search issued right after construction waits for the worker to install
        /// the global catalog connection.
        /// </summary>
        private LdapConnection ldapConnection {
            get
            {
                if (underlyingLdapConnection == null) {
                    WaitForReady();
                }

                return underlyingLdapConnection;
            }
            set
            {
                underlyingLdapConnection = value;
            }
        }

        /// <summary>
        /// Created unsignaled only in forest mode and set by the worker once loading is done; it
        /// stays null in single-domain mode, where nothing has to wait.
        /// </summary>
        private ManualResetEvent forestSubdomainsLoaded;
        private List<DirectoryConnection> underlyingSubDomainConnections;
        /// <summary>
        /// Stays null outside forest mode, so every caller tests isForest before reading it; in
        /// forest mode the getter waits until LoadForestSubdomains has assigned the list.
        /// </summary>
        private List<DirectoryConnection> subDomainConnections
        {
            get
            {
                if (underlyingSubDomainConnections == null) {
                    WaitForReady();
                }

                return underlyingSubDomainConnections;
            }
            set
            {
                underlyingSubDomainConnections = value;
            }
        }
        /// <summary>
        /// Set only by the settings constructor; when true, lookups add the sub-domain connection
        /// fallbacks and SearchAdministrator matches on userPrincipalName only.
        /// </summary>
        private bool isForest;

        private bool disposed = false;

        /// <summary>
        /// No finalizer is declared, so releasing the connection and the event happens only through
        /// this call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        public void Dispose(bool disposing)
        {
            // Only the main connection and the event are released here. The field is set to null
            // after disposal, so IsReady and WaitForReady then return at once.
            if (!this.disposed) {
                if (disposing) {
                    if (this.underlyingLdapConnection != null) {
                        this.underlyingLdapConnection.Dispose();
                    }

                    if (this.forestSubdomainsLoaded != null) {
                        this.forestSubdomainsLoaded.Dispose();
                        this.forestSubdomainsLoaded = null;
                    }
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Non-blocking check: WaitOne(0) reports whether the worker has signalled, and a missing
        /// event (single-domain mode or after Dispose) counts as ready.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return this.forestSubdomainsLoaded == null || this.forestSubdomainsLoaded.WaitOne(0);
            }
        }

        /// <summary>
        /// Blocks the caller until the forest worker has loaded the sub-domains and set the main
        /// connection; returns at once when there is no event.
        /// </summary>
        public void WaitForReady()
        {
            if (this.forestSubdomainsLoaded != null) {
                this.forestSubdomainsLoaded.WaitOne();
            }
        }

        // Methods

        public void SetFirstBaseDN(string value)
        {
            if (this.directoryObjectParameters == null && value != null) {
                var dirObj = new DirectoryObject();
                dirObj.DN = value;
                dirObj.Name = value.Replace(",DC=", ".").Replace("DC=", "");
                this.directoryObjectParameters.Add(dirObj);
            }

            // Index 0 must already exist, so at least one base object has to have been loaded by a
            // constructor; with an empty list this indexer throws ArgumentOutOfRangeException.
            this.directoryObjectParameters[0].DN = value;
        }
        /// <summary>
        /// AutoCompleteFilter, SearchUserFilter and SearchDepartmentFilter get no default in
        /// InitPropertiesDefaultValue and must be assigned before the methods that format them; the
        /// other filters below start with defaults that callers may replace.
        /// </summary>
        public string AutoCompleteFilter { get; set; }

        public string GuidAttribute { get; set; }

        public string UserFilter { get; set; }

        public string SearchUserFilter { get; set; }

        public string SearchDepartmentFilter { get; set; }

        public string SearchNameFilter { get; set; }

        public string OrganizationalUnitFilter { get; set; }

        public string DomainFilter { get; set; }

        public string ComputerFilter { get; set; }

        public string GroupFilter { get; set; }

        public string ContainerFilter { get; set; }

        /// <summary>
        /// Returns the instance's own collection rather than a new list, so changes a caller makes
        /// to it affect every later search that loops over the base objects.
        /// </summary>
        public Collection<DirectoryObject> GetBaseDirectoryObjectList() {
            return this.directoryObjectParameters;
        }

        /// <summary>
        /// The setter is private, so only the settings constructor can change the value after
        /// construction.
        /// </summary>
        public Guid UniqueIdentifier
        {
            get
            {
                return this.uniqueIdentifier;
            }
            private set
            {
                this.uniqueIdentifier = value;
            }
        }

        /// <summary>
        /// Converted from rootDomainNamingContext, which is filled only in forest mode.
        /// </summary>
        public string Name
        {
            get
            {
                return ActiveDirectoryUtils.ConvertDnToCanonical(this.rootDomainNamingContext);
            }
        }

        /// <summary>
        /// Falls back to the first base DN when no root naming context was stored, which is the
        /// single-domain case; the list must then hold at least one entry.
        /// </summary>
        public string RootDomainDn
        {
            get
            {
                if (!string.IsNullOrEmpty(this.rootDomainNamingContext)) {
                    return this.rootDomainNamingContext;
                }

                return this.directoryObjectParameters[0].DN;
            }
        }

        /// <summary>
        /// Runs first in every constructor, so the filters exist before any connection work. Each
        /// {0} in SearchNameFilter is later filled with the same encoded name by string.Format.
        /// </summary>
        private void InitPropertiesDefaultValue()
        {
            this.SearchNameFilter = @"(|(name={0})(dNSHostName={0})(SAmAccountName={0}))";
            this.OrganizationalUnitFilter = @"(objectCategory=organizationalUnit)";
            this.DomainFilter = @"(objectCategory=domain)";
            this.ComputerFilter = @"(objectCategory=Computer)";
            this.GroupFilter = @"(objectCategory=group)";
            this.UserFilter = @"(objectCategory=person)";
            this.ContainerFilter = @"(objectCategory=container)";
            this.GuidAttribute = @"objectguid";
        }

        /// <summary>
        /// Only sets the filter defaults; no connection or base object is created.
        /// </summary>
        private DirectoryDao()
        {
            this.InitPropertiesDefaultValue();
        }

        /// <summary>
        /// Creates a new instance on the specified server.
        /// </summary>
        /// <param name="server">Host name or IP address of the server to connect.</param>
        /// <param name="credential">Credential to connect to the server.</param>
        /// <param name="authType">Authentication type.</param>
        /// <exception cref="ArgumentNullException">one of given parameters is null.</exception>
        /// <exception cref="DirectoryException">bad credentials.</exception>
        public DirectoryDao(string server, NetworkCredential credential, AuthType authType)
        {
            // Filters are set up first; this constructor never sets isForest, so the instance runs
            // in single-domain mode with no readiness event.
            this.InitPropertiesDefaultValue();

            // Single-domain mode: the root DSE is read and the default naming context becomes the
            // only base object.
            var connection = DirectoryDao.CreateConnection(new LdapDirectoryIdentifier(server), credential, authType, EStoreDomainOption.one_domain);
            this.ldapConnection = connection.LdapConnection;
            this.ldapConnection.Timeout = new TimeSpan(0, 1, 0);
            this.rootDomainNamingContext = connection.RootDomainNamingContext;

            // Get Domain dns Name
            for (int i = 0; i < connection.BaseDN.Length; i++) {
                // Only DN and Guid are copied here; Name stays unset, unlike in the settings
                // constructor, which derives it from the DN.
                var dirObj = new DirectoryObject();
                dirObj.DN = connection.BaseDN[i];
                dirObj.Guid = connection.BaseObjectGuid[i];
                this.directoryObjectParameters.Add(dirObj);
            }
        }


        /// <summary>
        /// Builds the connection from stored settings. In forest mode this constructor returns
        /// before the sub-domain connections exist, and later calls wait on the readiness event.
        /// </summary>
        public DirectoryDao(ActiveDirectorySettings settings)
        {
            this.InitPropertiesDefaultValue();

            // A null settings object raises ArgumentException rather than ArgumentNullException.
            if (settings == null) {
                throw new ArgumentException("Please provide non-null parameter to constructor.");
            }

            // Invalid directory types are rejected before any network access.
            if (settings.DirectoryType == (EActiveDirectoryType.Invalid)) {
                throw new ArgumentException("Please do not use DirectoryDao with an invalid directory.");
            }

            var credentials = null as NetworkCredential;
            var authType = AuthType.Anonymous;

            // Windows mode uses the process's default network credentials and Specific mode uses
            // the stored user name and password, both with Negotiate; Anonymous and any other mode
            // bind with no credentials and AuthType.Anonymous.
            switch (settings.AuthenticationMode) {
                case (AuthenticationMode.Windows):
                    credentials = CredentialCache.DefaultNetworkCredentials;
                    authType = AuthType.Negotiate;
                    break;
                case (AuthenticationMode.Specific):
                    credentials = new NetworkCredential(settings.UserName, settings.PlainPassword);
                    authType = AuthType.Negotiate;
                    break;
                case (AuthenticationMode.Anonymous):
                default:
                    break;
            }

            // Decides between listing all forest partitions and using only the server's default
            // naming context.
            isForest = settings.DirectoryType == (EActiveDirectoryType.Forest);

            // The naming context and identifier are copied before the mode split, so both branches
            // below share them.
            var connection = DirectoryDao.CreateConnection(new LdapDirectoryIdentifier(settings.Server), credentials, authType, isForest ? EStoreDomainOption.all_domains : EStoreDomainOption.one_domain);
            this.rootDomainNamingContext = connection.RootDomainNamingContext;
            UniqueIdentifier = connection.UniqueIdentifier;

            // Get Domain dns Name
            for (int i = 0; i < connection.BaseDN.Length; i++) {
                var dirObj = new DirectoryObject();
                dirObj.DN = connection.BaseDN[i];
                dirObj.Guid = connection.BaseObjectGuid[i];
                // Derives a DNS-style name from the DN: "DC=corp,DC=local" becomes "DC=corp.local"
                // after the first replace and "corp.local" after the second. LoadForestSubdomains
                // later uses this name as the host to connect to.
                dirObj.Name = connection.BaseDN[i].Replace(",DC=", ".").Replace("DC=", "");
                this.directoryObjectParameters.Add(dirObj);
            }

            // Handle case of a DirectoryType different from EActiveDirectoryType.Forest
            // It will use BaseDN as such without searching all them
            if ( ! isForest) {
                // Single-domain mode: the connection opened above becomes the main connection at
                // once, so the instance is ready when the constructor returns.
                this.ldapConnection = connection.LdapConnection;
                this.ldapConnection.Timeout = new TimeSpan(0, 1, 0);

                return;
            }

            // Forest mode reconnects to the same server on port 3268, the global catalog, for the
            // main connection.
            var globalCatalogIdentifier = settings.Server + ":3268";

            // Only a bind is made here (dont_store), so the base objects collected above are kept;
            // the connection variable now holds the global catalog connection, and that is what
            // the worker below installs.
            try {
              connection = CreateConnection(new LdapDirectoryIdentifier(globalCatalogIdentifier), credentials, authType, EStoreDomainOption.dont_store);
            }
            catch (LdapException lex) {
                // LDAP error code 81 is replaced by a localized global-catalog connection message;
                // every other code is rethrown unchanged.
                if (lex.ErrorCode == 81) {
                    throw new LdapException(Msgs.GetString("__directory_err_global_catalog_connection__", true));
                }
                else {
                    throw;
                }
            }

            // The event must exist before the worker is queued so that the property getters see it
            // and block until the worker signals.
            this.forestSubdomainsLoaded = new ManualResetEvent(false);
            // Dispose sets the field to null, so the worker keeps its own reference; a Set after
            // disposal throws ObjectDisposedException, which is caught below.
            var loadedEvent = this.forestSubdomainsLoaded;
            // Loading runs on the thread pool and the constructor returns right away; the order
            // inside (sub-domains, then main connection, then signal) lets waiting callers find
            // both connections set once the event fires.
            ThreadPool.QueueUserWorkItem(
                (o) =>
                {
                    // Opens one connection per stored base object in parallel and assigns
                    // subDomainConnections before the main connection is set.
                    LoadForestSubdomains(credentials, authType);

                    // The main connection is installed only after sub-domain loading, so searches
                    // cannot start against the global catalog until loading has finished.
                    this.ldapConnection = connection.LdapConnection;
                    this.ldapConnection.Timeout = new TimeSpan(0, 1, 0);

                    // Signalling releases every caller blocked in WaitForReady or in the lazy
                    // property getters.
                    try {
                        loadedEvent.Set();
                    }
                    catch (ObjectDisposedException) {
                        // The instance was disposed before loading finished.
                    }
                }
                );
        }

        /// <summary>
        /// Runs on the worker thread. A domain whose connection raises DirectoryException is left
        /// out of the result, so the list may hold fewer entries than there are base objects, or
        /// none.
        /// </summary>
        private void LoadForestSubdomains(NetworkCredential credentials, AuthType authType)
        {
            var tasks = new List<Task>();
            var connections = new List<DirectoryConnection>();

            foreach (var baseObject in this.directoryObjectParameters) {
                // Copies the loop variable so that each task captures its own base object.
                var theBaseObject = baseObject;
                var task = Task.Factory.StartNew(() => {
                    try {
                        // Connects by the DNS-style Name derived from the DN and stores that
                        // domain's own base DN and GUID; it also adds to the shared NetBIOS table,
                        // which CreateConnection locks for this reason.
                        var connection = CreateConnection(new LdapDirectoryIdentifier(theBaseObject.Name), credentials, authType, EStoreDomainOption.one_domain);
                        lock (connections)
                        {
                            connections.Add(connection);
                        }
                    } 
                    catch (DirectoryException) {
                        // skip error since for a given theBaseObject, DirectoryException can
                        // be raised when accessing with saved user credentials
                    }
                });
                tasks.Add(task);
            }

            // Waits for every per-domain task before publishing the list, so readers never see it
            // half filled.
            Task.WaitAll(tasks.ToArray());

            tasks.ForEach(t => t.Dispose());

            // Assigned through the property setter; threads waiting in the getter are released
            // only by the event, which is set after this.
            subDomainConnections = connections;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static DirectoryOperationException BuildLdapException(Exception ex)
        {
            var ldapExText = null as string;
            var ldapEx = ex as DirectoryOperationException;

            if (ldapEx != null) {
                try {
                    // The server message is split on ':' and its first part is parsed as a
                    // hexadecimal number; if reading or parsing the message throws, the catch
                    // below returns a new exception built from the server text, or from the
                    // original message when that text is empty.
                    var strArray = ldapEx.Response.ErrorMessage.Split(':');
                    if ((strArray.Length >= 1) && int.TryParse(strArray[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result)) {
                        ldapExText = new Win32Exception(result).Message;
                    }
                }
                catch (Exception) {
                    ldapExText = !String.IsNullOrEmpty(ldapEx.Response.ErrorMessage) ? ldapEx.Response.ErrorMessage : ex.Message;
                    return new DirectoryOperationException(ldapExText);
                }
            }
            return null;
        }

        /// <summary>
        /// Opens, configures and binds one LDAP connection, then, depending on storageOption, reads
        /// the root DSE and the partition entries to fill the returned struct. On any failure the
        /// connection is disposed before the exception leaves.
        /// </summary>
        private static DirectoryConnection CreateConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential, AuthType authType, EStoreDomainOption storageOption)
        {
            // UniqueIdentifier starts empty and is filled only when a matching naming context is
            // found.
            var connection = new DirectoryConnection() {
                    LdapConnection = new LdapConnection(identifier, credential, authType),
                    UniqueIdentifier = Guid.Empty,
                };

            // http://msdn.microsoft.com/en-us/library/system.directoryservices.protocols.ldapsessionoptions(v=vs.80).aspx
            try {
                // The session options are set before the bind, so a credential failure is
                // raised here and the connection is disposed in the catch.
                connection.LdapConnection.SessionOptions.ProtocolVersion = 3;
                // LDAP_OPT_ENCRYPT
                connection.LdapConnection.SessionOptions.Sealing = true;
                // LDAP_OPT_SIGN
                connection.LdapConnection.SessionOptions.Signing = true;
                // The bind is explicit here, and AutoBind is turned on afterwards so that later
                // requests can bind again by themselves.
                connection.LdapConnection.Bind(credential);
                connection.LdapConnection.AutoBind = true;

                // A search with an empty base DN, base scope and (ObjectClass=*) reads the root
                // DSE, which supplies the naming contexts used below.
                if (storageOption != EStoreDomainOption.dont_store) {
                    var request = new SearchRequest(String.Empty, @"(ObjectClass=*)", SearchScope.Base);
                    var response = (SearchResponse)connection.LdapConnection.SendRequest(request);

                    if (response.Entries.Count > 0) {
                        // configurationNamingContext is read first because both modes look under
                        // it for partition entries that carry a NETBIOSName and an nCName.
                        var configurationNamingContext = response.Entries[0].Attributes["configurationNamingContext"][0].ToString();

                        switch (storageOption) {
                            case EStoreDomainOption.one_domain:
                            default:
                                // Single-domain mode reads the default naming context object
                                // itself with a base-scope search.
                                request = new SearchRequest(response.Entries[0].Attributes["defaultnamingcontext"][0].ToString(), (string)null, SearchScope.Base, null);
                                break;
                            case EStoreDomainOption.all_domains:
                                // Only forest mode records the root domain naming context;
                                // single-domain connections leave it null.
                                connection.RootDomainNamingContext = response.Entries[0].Attributes["rootDomainNamingContext"][0].ToString();
                                // Forest mode searches the whole configuration subtree for
                                // partition entries and turns each one into a base DN.
                                request = new SearchRequest(
                                    configurationNamingContext,
                                    @"(&(NETBIOSName=*)(nCName=*))",
                                    SearchScope.Subtree
                                    );
                                break;
                        }

                        response = (SearchResponse)connection.LdapConnection.SendRequest(request);
                        if (storageOption == EStoreDomainOption.all_domains) {
                            // A forest with no partition entries fails with DirectoryException;
                            // the catch below disposes the connection and rethrows it.
                            if (response.Entries.Count == 0) {
                                throw new DirectoryException(@"Could not list domains");
                            }

                            // Arrays are sized to the number of partitions, one slot per entry, so
                            // BaseDN[i] and BaseObjectGuid[i] describe the same partition.
                            connection.BaseDN = new string[response.Entries.Count];
                            connection.BaseObjectGuid = new Guid[response.Entries.Count];
                            for (int i = 0; i < response.Entries.Count; ++i) {
                                var nc = response.Entries[i].Attributes["ncname"][0].ToString();
                                var nb = response.Entries[i].Attributes["netbiosname"][0].ToString();

                                connection.BaseDN[i] = nc;
                                // objectGUID is read as raw bytes and turned into a Guid with the
                                // byte-array constructor.
                                connection.BaseObjectGuid[i] = new Guid(response.Entries[i].Attributes["objectGUID"][0] as byte[]);
                                // Ordinal comparison: the partition whose nCName matches the root
                                // naming context exactly supplies the connection's identifier.
                                if (string.CompareOrdinal(connection.BaseDN[i], connection.RootDomainNamingContext) == 0) {
                                    connection.UniqueIdentifier = connection.BaseObjectGuid[i];
                                }


                                // The NetBIOS table is static and shared by all instances. The
                                // first mapping seen for a naming context is kept, and later ones
                                // are ignored. It is locked, since sub-domain connections are
                                // created in parallel.
                                lock (nCNameToNetBIOSTable) {
                                    if (!nCNameToNetBIOSTable.ContainsKey(nc)) {

                                        nCNameToNetBIOSTable.Add(nc, nb);
                                    }
                                }
                            }
                        } else {
                            // Single-domain mode keeps only the default naming context entry as
                            // its base DN and takes its GUID as the connection identifier.
                            var responseEntry = response.Entries[0];
                            connection.BaseDN = new string[1];
                            connection.BaseObjectGuid = new Guid[1];
                            connection.BaseDN[0] = responseEntry.DistinguishedName;
                            connection.BaseObjectGuid[0] = new Guid(responseEntry.Attributes["objectGUID"][0] as byte[]);
                            connection.UniqueIdentifier = connection.BaseObjectGuid[0];

                            // The partitions are then read one level below CN=Partitions so that
                            // NetBIOS names are known for every domain, not only this one.
                            request = new SearchRequest(
                                @"CN=Partitions," + configurationNamingContext,
                                @"(&(NETBIOSName=*)(nCName=*))",
                                SearchScope.OneLevel
                                );
                            response = (SearchResponse)connection.LdapConnection.SendRequest(request);

                            foreach (var res in response.Entries) {
                                var resEntry = (SearchResultEntry)res;
                                // Entries lacking nCName or DistinguishedName are skipped; the
                                // first mapping stored for a naming context is kept, as in the
                                // forest branch.
                                if (resEntry.Attributes["nCName"] != null && resEntry.Attributes["DistinguishedName"] != null) {
                                    var nc = resEntry.Attributes["nCName"][0].ToString();
                                    var nb = resEntry.Attributes["NetBIOSName"][0].ToString();
                                    lock (nCNameToNetBIOSTable) {
                                        if (!nCNameToNetBIOSTable.ContainsKey(nc)) {
                                            nCNameToNetBIOSTable.Add(nc, nb);
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // An empty root DSE response fails with DirectoryException, which the
                        // catch below rethrows after disposing.
                        throw new DirectoryException("Could not get base DN");
                    }
                }
            } catch (Exception ex) {
                // The half-built connection is disposed on every failure, so callers never receive
                // or leak an unusable connection.
                connection.LdapConnection.Dispose();
                // A translated DirectoryOperationException replaces the original when
                // BuildLdapException returns one; otherwise the original is rethrown with its
                // stack trace.
                var ldapEx = BuildLdapException(ex);
                if (ldapEx == null) {
                    throw;
                }
                throw ldapEx;
            }

            return connection;
        }


        /// <summary>Extract information from a search entry.</summary>
        /// <param name="entry">Search entry.</param>
        /// <returns>Information in a directory entry.</returns>
        /// <exception cref="ArgumentNullException">entry is null.</exception>
        private static DirectoryObject GetDirectoryObjectFromSearchEntry(SearchResultEntry entry)
        {
            var kind = ELinkTargetKind.Group;
            // The kind is chosen from the objectCategory DN by substring, with the first match
            // winning. Unmatched categories default to Group, which is the AdGroup kind.
            var category = (entry.Attributes["objectCategory"][0].ToString());
            if (category.Contains(@"CN=Computer")) {
                kind = ELinkTargetKind.Computer;
            }
            else if (category.Contains(@"CN=Group")) {
                kind = ELinkTargetKind.AdGroup;
            }
            else if (category.Contains(@"CN=Person")) {
                kind = ELinkTargetKind.User;
            }
            else if (category.Contains(@"CN=Container")) {
                kind = ELinkTargetKind.Container;
            }
            else if (category.Contains(@"CN=Organizational-Unit")) {
                kind = ELinkTargetKind.OrganizationalUnit;
            }
            else if (category.Contains(@"CN=Domain")) {
                kind = ELinkTargetKind.Domain;
                //ATTENTION, it could be also a organizationalUnit
            }

            // Only group kinds become AdGroup instances, so callers that cast with "as AdGroup"
            // get null for any other kind.
            DirectoryObject oDirectoryEntry = null;
            if (kind == ELinkTargetKind.AdGroup) {
                oDirectoryEntry = new AdGroup();
            }
            else {
                oDirectoryEntry = new DirectoryObject();
            }
            oDirectoryEntry.DN = entry.DistinguishedName;
            // objectCategory, canonicalName and objectGUID, and Name for kinds other than Domain,
            // are read without null checks and must be among the requested attributes; the
            // optional ones below are checked.
            oDirectoryEntry.CanonicalName = entry.Attributes["canonicalName"][0].ToString();
            if (kind != ELinkTargetKind.Domain) {
                oDirectoryEntry.Name = entry.Attributes["Name"][0].ToString();
            }
            else {
                // Domain names are rebuilt from the DN: "DC=corp,DC=local" gives "corp,local" and
                // then "corp.local".
                oDirectoryEntry.Name = oDirectoryEntry.DN.Replace("DC=", "").Replace(",", ".");
            }
            oDirectoryEntry.Kind = kind;
            // objectGUID is read as raw bytes, unlike ExtractGuidFromSearchResultEntry, which also
            // accepts the string form.
            oDirectoryEntry.Guid = new Guid(entry.Attributes["objectGUID"][0] as byte[]);

            if (entry.Attributes["SAmAccountName"] != null && entry.Attributes["SAmAccountName"].Count > 0 && entry.Attributes["SAmAccountName"][0] != null) {
                oDirectoryEntry.SAmAccountName = entry.Attributes["SAmAccountName"][0].ToString();
            }
            if (entry.Attributes["dNSHostName"] != null && entry.Attributes["dNSHostName"].Count > 0 && entry.Attributes["dNSHostName"][0] != null) {
                oDirectoryEntry.DnsHostName = entry.Attributes["dNSHostName"][0].ToString();
            }

            // ParentGroups is always a new collection, empty when memberOf is absent; only the DN
            // of each parent group is filled.
            oDirectoryEntry.ParentGroups = new Collection<AdGroup>();
            if (entry.Attributes["memberOf"] != null) {
                for (int i = 0; i < entry.Attributes["memberOf"].Count; i++) {
                    oDirectoryEntry.ParentGroups.Add(new AdGroup() { DN = entry.Attributes["memberOf"][i].ToString() });
                }
            }

            // The DC part of the entry's DN is looked up in the static table filled by
            // CreateConnection; with no match DomainShortName stays unset.
            var canonTemp = ActiveDirectoryUtils.ExtractDCFieldsFromDN(entry.DistinguishedName);
            if (nCNameToNetBIOSTable.ContainsKey(canonTemp)) {
                oDirectoryEntry.DomainShortName = nCNameToNetBIOSTable[canonTemp];
            }

            return oDirectoryEntry;
        }

        /// <summary>
        /// Takes the object by ref because it may be replaced by a fresh object built from a
        /// sub-domain connection.
        /// </summary>
        private void GetMemberOfFromSubConnections(ref DirectoryObject objectToFill)
        {
            if (objectToFill == null) {
                return;
            }

            // An object outside the root naming context has its memberships cleared first, so if
            // no sub-domain finds it the caller gets null ParentGroups instead of an empty
            // collection.
            if (!objectToFill.DN.Contains(this.rootDomainNamingContext)) {
                objectToFill.ParentGroups = null;
            }

            // Reading subDomainConnections here waits for forest loading; the connections are
            // tried in order, and the first one whose base-scope search returns the DN wins.
            foreach (var connection in this.subDomainConnections) {
                foreach (var entry in Search(connection.LdapConnection, objectToFill.DN, @"(objectClass=*)",
                  new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                    "canonicalName", "dNSHostName", "memberOf"}, 1, SearchScope.Base)) {
                    // The whole object is replaced by the sub-domain's view, including its
                    // memberOf values, and the search stops.
                    objectToFill = GetDirectoryObjectFromSearchEntry(entry);
                    return;
                }
            }
        }


        /// <summary>Search information about a single entry in directory.</summary>
        /// <param name="dn">Distinguished name of element.</param>
        /// <returns>An entry in the LDAP (if found), null otherwise.</returns>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        public DirectoryObject SearchSingleElementByDN(string dn)
        {
            // Stays null when the DN does not exist, because NoSuchObject is caught below.
            DirectoryObject directoryObjectFound = null;

            // Search is lazy, so the request is sent while the foreach enumerates; that is why the
            // try block has to enclose the loop.
            try {
                foreach (var entry in this.Search(dn, @"(objectClass=*)",
                  new [] { "distinguishedName", "name", "objectCategory", "objectGUID",
                    "canonicalName", "dNSHostName", "memberOf"}, 1, SearchScope.Base)) {
                    directoryObjectFound = GetDirectoryObjectFromSearchEntry(entry);
                }
            }
            catch (DirectoryOperationException directoryOperationException) {
                // A missing object counts as "not found"; every other LDAP error propagates.
                if (directoryOperationException.Response.ResultCode != ResultCode.NoSuchObject) {
                    throw;
                }
            }

            // In forest mode the sub-domain connections are asked again when the main connection
            // returned no group memberships for the object.
            if (directoryObjectFound != null && directoryObjectFound.ParentGroups.Count == 0 && isForest) {
                GetMemberOfFromSubConnections(ref directoryObjectFound);
            }

            return directoryObjectFound;
        }


        /// <summary>Search information about a single element in directory.</summary>
        /// <param name="element">GUID of element.</param>
        /// <returns>An entry in the LDAP (if found), null otherwise.</returns>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        public DirectoryObject SearchSingleElementByGuid(Guid element)
        {
            // The filter holds the GUID as escaped octets, for example "\33\22\11\00..." for a
            // GUID that starts 00112233, following the byte order of Guid.ToByteArray.
            var t_filter = @"(objectGUID={0})";
            t_filter = string.Format(CultureInfo.InvariantCulture, t_filter, (ConvertGuidToOctetString(element.ToString() ) ?? ""));

            // Test if element is searched in right context; avoid unnecessary iteration in baseDN access
            if (element == SKDefinedGuids.DefaultActiveDirectoryGroup || element == Core.Instance.CurrentEnvironment.Guid) {
                // The default group GUID and the current environment's GUID both return the
                // synthetic default group without any LDAP request.
                return new DirectoryObject() { Guid = DefaultGroup.Guid, Name = DefaultGroup.Name, Kind = DefaultGroup.Kind, DN = DefaultGroup.FullPath };
            }

            // A GUID equal to a stored base object answers from memory through the
            // DirectoryObject(dirObj) constructor.
            foreach (var dirObj in this.directoryObjectParameters) {
                if (element == dirObj.Guid) {
                    return new DirectoryObject(dirObj);
                }
            }

            // Search iteratively: bind can be done only in a directory that contains the object

            DirectoryObject directoryObjectFound = null;
            // Each base DN is searched in turn with a subtree scope and a limit of one; the loop
            // stops at the first base DN that yields a match.
            foreach (var dirObj in this.directoryObjectParameters) {
                foreach (var entry in this.Search(dirObj.DN, t_filter,
                  new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                    "canonicalName", "dNSHostName", "memberOf"}, 1, SearchScope.Subtree)) {
                    directoryObjectFound = GetDirectoryObjectFromSearchEntry(entry);
                }
                // A later base DN is searched only when the earlier ones found nothing.
                if (directoryObjectFound != null) {
                    break;
                }
            }

            // The same forest fallback as in SearchSingleElementByDN fills memberships that the
            // main connection did not return.
            if (directoryObjectFound != null && directoryObjectFound.ParentGroups.Count == 0 && isForest) {
                GetMemberOfFromSubConnections(ref directoryObjectFound);
            }

            return directoryObjectFound;
        }

        /// <summary>Retrieves the default group definition.</summary>
        public SKActiveDirectoryEntry DefaultGroup
        {
            // Built anew on each access from the current environment, the predefined default-group
            // GUID and a localized display name.
            get { return SKActiveDirectoryEntry.Create(Core.Instance.CurrentEnvironment, SKDefinedGuids.DefaultActiveDirectoryGroup.ToString(), Msgs.GetString("__g_active_directory__", true), ELinkTargetKind.ActiveDirectory, SKDefinedGuids.DefaultActiveDirectoryGroup); }
        }

        /// <summary>Search common name entries in directory.</summary>
        /// <param name="distinguishedName">Distinguished name where to search.</param>
        /// <param name="name">Commonname.</param>
        /// <param name="recursive">Search a non-leaf node.</param>
        /// <param name="sizeLimit">Limit number of result.</param>
        /// <param name="kindFilters">Types of element to search specified by mask.</param>
        /// <returns>Found entries.</returns>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentOutOfRangeException">SizeLimit must be > 0 or < -1.</exception>
        public IList<DirectoryObject> SearchEntries(string distinguishedName, string name, bool recursive, int sizeLimit, EDirectoryKindFilters kindFilters)
        {
            // Returns an empty list, not null, when nothing matches.
            IList<DirectoryObject> searchedResponse = new List<DirectoryObject>();

            // 0 and values from -2 down are rejected; -1 is accepted and, like any value of 0 or
            // less in Search, lets paging run until the server has nothing more.
            if (sizeLimit == 0 || sizeLimit <= -2) {
                throw new ArgumentOutOfRangeException("sizeLimit");
            }

            // Kind filters are OR-ed one at a time: Computer plus Group gives
            // "(|(objectCategory=Computer)(objectCategory=group))", and a third kind wraps that
            // again as "(|(|A B)C)".
            var t_kindFilters = string.Empty;
            if ((kindFilters & EDirectoryKindFilters.Computer) != 0) {
                t_kindFilters += ComputerFilter;
            }
            if ((kindFilters & EDirectoryKindFilters.OrganizationalUnit) != 0) {
                // Each kind after the first is nested into a new OR; the first kind that is set is
                // used as is.
                t_kindFilters = string.IsNullOrEmpty(t_kindFilters) ? OrganizationalUnitFilter : $"(|{t_kindFilters}{OrganizationalUnitFilter})";
            }
            if ((kindFilters & EDirectoryKindFilters.Group) != 0) {
                t_kindFilters = string.IsNullOrEmpty(t_kindFilters) ? GroupFilter : $"(|{t_kindFilters}{GroupFilter})";
            }
            if ((kindFilters & EDirectoryKindFilters.Person) != 0) {
                t_kindFilters = string.IsNullOrEmpty(t_kindFilters) ? UserFilter : $"(|{t_kindFilters}{UserFilter})";
            }
            if ((kindFilters & EDirectoryKindFilters.Container) != 0) {
                t_kindFilters = string.IsNullOrEmpty(t_kindFilters) ? ContainerFilter : $"(|{t_kindFilters}{ContainerFilter})";
            }
            if ((kindFilters & EDirectoryKindFilters.Domain) != 0) {
                t_kindFilters = string.IsNullOrEmpty(t_kindFilters) ? DomainFilter : $"(|{t_kindFilters}{DomainFilter})";
            }
            // The kind filter is AND-ed with the name filter; with no kind flags set, only the
            // name filter remains inside the AND.
            t_kindFilters = $"(&{t_kindFilters}{SearchNameFilter})";

            // A blank or null name becomes "*", which matches every name; '*' inside a given name
            // is not escaped, so callers can pass wildcards.
            var t_filter = string.Format(CultureInfo.InvariantCulture, t_kindFilters, (EncodeAttributeValue(name) ?? @"*"));
            // Collapses doubled wildcards, for example when the name itself is "*" and the
            // template already places a '*' next to {0}.
            t_filter = t_filter.Replace("**", "*");

            // A recursive search covers the whole subtree; otherwise only the direct children of
            // the given DN are searched.
            foreach (var entry in this.Search(distinguishedName, t_filter,
              new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                "canonicalName", "dNSHostName", "memberOf", "SAmAccountName"}, sizeLimit, recursive ? SearchScope.Subtree : SearchScope.OneLevel)) {
              searchedResponse.Add(GetDirectoryObjectFromSearchEntry(entry));
            }

            return searchedResponse;
        }

        /// <summary>
        /// AutoCompleteFilter has no default and must be set first; a blank name is inserted as an
        /// empty string.
        /// </summary>
        public IList<User> AutoCompleteUsers(string name)
        {
            // The caller's template is AND-ed with UserFilter so that only person objects match.
            var t_filter = @"(&" + string.Format(CultureInfo.InvariantCulture, AutoCompleteFilter, (EncodeAttributeValue(name) ?? "")) + UserFilter + ")";

            return SearchUsers(t_filter);
        }


        /// <summary>Search the principal administrator user.</summary>
        /// <param name="domain">Domain NetBIOS name.</param>
        /// <param name="name">Employee number or common name.</param>
        /// <returns>Information about a user.</returns>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentNullException">dirAuthDomainName is null.</exception>
        public User SearchAdministrator(string domain, string name)
        {
            // Ticket #9185: the administrator's userPrincipalName is a ghost
            // => fallback on sAMAccountName
            const string userPrincipalNameFilterFormat = @"(&(userprincipalname={0}@{1}*)(objectcategory=person))";
            const string anyNameFilterFormat = @"(&(|(userprincipalname={0}@{1}*)(sAMAccountName={0}))(objectcategory=person))";

            // Forest mode matches on userPrincipalName only; single-domain mode also accepts an
            // exact sAMAccountName.
            var sNameFilterFormat = isForest ? userPrincipalNameFilterFormat : anyNameFilterFormat;
            // Both values are escaped for exact matching, so a '*' in them is taken literally; a
            // blank domain is inserted raw, since the encoder returns null for it.
            var t_filter = @"(&" + string.Format(CultureInfo.InvariantCulture, sNameFilterFormat, EncodeExactAttributeValue(name) ?? "", EncodeExactAttributeValue(domain) ?? domain)  + UserFilter + ")";

            // Searches every stored base DN through the main connection.
            var foundUsers = SearchUsers(t_filter);
            // isForest is tested before subDomainConnections, which is null outside forest mode
            // and waits for loading in forest mode.
            if (foundUsers.Count == 0 && isForest && subDomainConnections.Count > 0) {
                foundUsers = SearchUsersInSubDomains(t_filter);
            }

            // When the forest search found none or several, the name is tried as a sAMAccountName
            // in the sub-domains whose DNS-style DN matches the given domain.
            if (isForest && foundUsers.Count != 1) {
                // The regex keeps the first DC value of the first base DN, so "DC=corp,DC=local"
                // gives "corp", compared with the domain ignoring case.
                var searchConnMatchingDomain = subDomainConnections.
                    Where(c => c.BaseDN.Any()).
                    Where(c => String.Compare(Regex.Replace(c.BaseDN[0], @"^dc=(.+?)(,.*)?$", "$1", RegexOptions.IgnoreCase), domain, StringComparison.OrdinalIgnoreCase) == 0);

                foreach (var conn in searchConnMatchingDomain) {
                    foreach (var searchBase in conn.BaseDN) {
                        const string UserUniqueFilterFormat = @"(&(sAMAccountName={0})(objectcategory=person))";
                        var uniqueFilter = @"(&" + string.Format(CultureInfo.InvariantCulture, UserUniqueFilterFormat, EncodeExactAttributeValue(name) ?? "") + UserFilter + ")";

                        // Only the GUID attribute is asked for; a limit of 0 means no page size
                        // and no result limit.
                        var entries = Search(conn.LdapConnection, searchBase, uniqueFilter, new[] { GuidAttribute }, 0, SearchScope.Subtree);
                        foreach (var entry in entries) {
                            var user = new User();
                                user.Id = ExtractGuidFromSearchResultEntry(entry, GuidAttribute).ToString("N");
                                user.Display = FormatDN(entry.DistinguishedName);

                            // Duplicates are skipped as judged by User's equality, so a user found
                            // both ways is counted once.
                            if ( ! foundUsers.Contains(user)) {
                                foundUsers.Add(user);
                            }
                        }
                    }
                }
            }

            // Returns a user only when the match is unique; zero or several matches give null.
            return foundUsers.Count == 1 ? foundUsers[0] : null;
        }

        /// <summary>
        /// Applies the name and department criteria across every base DN and returns at most 500
        /// users per base DN.
        /// </summary>
        public IList<User> SearchUsers(UserFilter filter)
        {
            if (filter == null) {
                throw new ArgumentNullException("filter");
            }

            // Three parts are AND-ed: the name template, the optional department template, and
            // UserFilter.
            const string UserSearchFilterFormat = @"(&{0}{1}{2})";

            // SearchUserFilter and, when a department is given, SearchDepartmentFilter must be set
            // beforehand; an empty department drops its part so that only name and person criteria
            // remain.
            var t_filter = String.Format(CultureInfo.InvariantCulture, UserSearchFilterFormat, 
                                        (string.Format(CultureInfo.InvariantCulture, SearchUserFilter, (EncodeAttributeValue(filter.Name) ?? ""))).Replace("**", "*"),
                                        (string.IsNullOrEmpty(filter.Department) ? "" : string.Format(CultureInfo.InvariantCulture, SearchDepartmentFilter, EncodeAttributeValue(filter.Department)).Replace("**", "*")),
                                        UserFilter
                                        );

            // Matches from several base DNs are merged into one list, with duplicates removed.
            var foundUsers = new List<User>();

            // Each base DN is searched on the main connection, which in forest mode is the global
            // catalog.
            foreach (var dirObj in this.directoryObjectParameters) {
              var dirObjName = dirObj.DN;
              // The limit of 500 sets both the page size and the number of results taken from one
              // base DN.
              foreach (var entry in this.Search(dirObjName, t_filter,
                new []{GuidAttribute, "displayname", "cn", "mail"}, 500, SearchScope.Subtree)) {
                  var user = new User();
                  user.Id = ExtractGuidFromSearchResultEntry(entry, GuidAttribute).ToString("N");
                  user.Display = FormatDN(entry.DistinguishedName);

                  user.Mail = GetAttributeValue<string>(entry, "mail");
                  // The display name is preferred; cn is used when displayName is absent.
                  user.Name = GetAttributeValue<string>(entry, "displayname") ?? GetAttributeValue<string>(entry, "cn");

                  // User equality decides what counts as a duplicate.
                  if (!foundUsers.Contains(user)) {
                    foundUsers.Add(user);
                  }
              }
            }

            return foundUsers;
        }


        /// <summary>
        /// Search a user according to an identifier.
        /// </summary>
        /// <param name="filter">Filter criteria to apply for search.</param>
        /// <returns>Information about user account or null.</returns>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="filter"/> is null.</exception>
        private IList<User> SearchUsers(string filter)
        {
            // Takes a ready-made filter string, which callers have already escaped.
            var foundUsers = new List<User>();

            foreach (var dirObj in this.directoryObjectParameters) {
                var dirObjName = dirObj.DN;
                // A limit of 0 pages through every match in each base DN.
                foreach (var entry in this.Search(dirObjName, filter, new []{GuidAttribute}, 0, SearchScope.Subtree)) {
                    var user = new User();
                    user.Id = ExtractGuidFromSearchResultEntry(entry, GuidAttribute).ToString("N");
                    user.Display = FormatDN(entry.DistinguishedName);

                    if (!foundUsers.Contains(user)) {
                        foundUsers.Add(user);
                    }
                }
            }

            return foundUsers;
        }
        /// <summary>
        /// Runs the same filter over every base DN of every sub-domain connection.
        /// </summary>
        private IList<User> SearchUsersInSubDomains(string filter)
        {
            // Returns null outside forest mode or when no sub-domain could be connected;
            // SearchAdministrator checks both conditions before calling.
            if ( ! isForest || subDomainConnections.Count == 0) {
                return null;
            }

            var foundUsers = new List<User>();

            // Each sub-domain is queried on its own connection, not on the main one.
            foreach (var connection in this.subDomainConnections) {
              foreach (var dirObj in connection.BaseDN) {
                foreach (var entry in Search(connection.LdapConnection, dirObj, filter, new []{GuidAttribute}, 0, SearchScope.Subtree)) {
                    var user = new User();
                    user.Id = ExtractGuidFromSearchResultEntry(entry, GuidAttribute).ToString("N");
                    user.Display = FormatDN(entry.DistinguishedName);

                    if ( ! foundUsers.Contains(user)) {
                        foundUsers.Add(user);
                    }
                }
              }
            }

            return foundUsers;
        }



        /// <summary>Search entries according to search criteria expression.</summary>
        /// <param name="distinguishedName">Distinguished name where to search.</param>
        /// <param name="filter">LDAP filter criteria expression.</param>
        /// <param name="attributes">Set of returned attributes (by default all).</param>
        /// <param name="sizeLimit">Limit number of result.</param>
        /// <param name="scope">Structure search depths.</param>
        /// <returns>Entries found.</returns>
        /// <exception cref="DirectoryOperationException">Bad search parameter.</exception>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentNullException">sizeLimit is null or filter is null.</exception>
        private IEnumerable<SearchResultEntry> Search(string distinguishedName, string filter, string[] attributes, int sizeLimit, SearchScope scope)
        {
          // Goes through the ldapConnection property, so in forest mode it waits for loading
          // before sending anything.
          return Search(ldapConnection, distinguishedName, filter, attributes, sizeLimit, scope);
        }

        /// <summary>
        /// An iterator: nothing is sent until enumeration starts, errors surface from MoveNext, and
        /// a caller that stops enumerating early also stops further page requests.
        /// </summary>
        static private IEnumerable<SearchResultEntry> Search(LdapConnection ldapConnection, string distinguishedName, string filter, string[] attributes, int sizeLimit, SearchScope scope)
        {
            // A null filter is passed through as given, as IsValidDistinguishedName does.
            var request = new SearchRequest();
            request.DistinguishedName = distinguishedName;
            request.Filter = filter;
            request.Scope = scope;

            // With no attribute list the server returns its default attribute set.
            if (attributes != null && attributes.Length > 0) {
                request.Attributes.AddRange(attributes);
            }

            // The same control object is reused for every page, so setting its cookie below is
            // what asks for the next page.
            PageResultRequestControl pageResponseControl;
            // A positive limit is also the page size; for example, 500 asks for pages of 500 rows
            // and, after the first full page, the loop condition stops.
            if (sizeLimit > 0) {
                pageResponseControl = new PageResultRequestControl(sizeLimit);
            } else {
                pageResponseControl = new PageResultRequestControl();
            }

            // Together with the next line, which asks the server to keep the search inside the
            // domain and not return referrals to other domains.
            request.Controls.Add(pageResponseControl);

            // http://msdn.microsoft.com/en-us/library/ms677622(VS.85).aspx
            request.Controls.Add(new SearchOptionsControl(SearchOption.DomainScope));

            // Counts every yielded entry across pages and is checked against sizeLimit by the loop
            // condition.
            var resultsFound = 0;
            do {
                SearchResponse response;
                try {
                    // The request is sent again for each page with the updated cookie.
                    response = (SearchResponse)ldapConnection.SendRequest(request);
                }
                catch (DirectoryOperationException ex) {
                    // Only SizeLimitExceeded is tolerated: its partial response is used as a
                    // normal page, and every other error is rethrown, translated when
                    // BuildLdapException returns one.
                    if (ex.Response == null || ex.Response.ResultCode != ResultCode.SizeLimitExceeded) {
                        throw BuildLdapException(ex) ?? ex;
                    }
                    response = (SearchResponse)ex.Response;
                }


                // Entries are yielded page by page; resultsFound grows even when the caller stops
                // early.
                foreach (SearchResultEntry resEntry in response.Entries) {
                    resultsFound++;
                    yield return resEntry;
                }

                // A response with no controls has no paging cookie, so it is treated as the last
                // page.
                if (response.Controls.Length == 0) {
                    break;
                }

                // The first response control is taken as the page result control, and its cookie
                // is copied into the request.
                var responseControl = (PageResultResponseControl)response.Controls[0];
                pageResponseControl.Cookie = responseControl.Cookie;
            } while (pageResponseControl.Cookie != null && pageResponseControl.Cookie.Length != 0 && (sizeLimit <= 0 || resultsFound < sizeLimit));
        }

        /// <summary>
        /// Resolves an address to a host name and returns the first computer whose name, DNS host
        /// name or account name matches exactly; returns null when none does.
        /// </summary>
        public DirectoryObject SearchComputer(String hostNameOrAddress)
        {
            DirectoryObject directoryObjectFound = null;

            // On prend waTemp uniquement le nom du pc
            var t_waTemp = AddressToHost(hostNameOrAddress);
            // Names longer than 15 characters are cut: "webserver-production01" becomes
            // "webserver-produ".
            var t_machineName = (t_waTemp.Length > 15) ? t_waTemp.Substring(0,15) : t_waTemp; 

            // All '*' characters are removed from the formatted filter, including any in the given
            // name, so the name is compared exactly.
            var t_filter = @"(&" + string.Format(CultureInfo.InvariantCulture, SearchNameFilter, (EncodeAttributeValue(t_machineName) ?? "")).Replace("*", "") + ComputerFilter + ")";

            // Base DNs are searched in order, and the first match in any of them is returned.
            foreach (var dirObj in this.directoryObjectParameters) {
              foreach (var entry in this.Search(dirObj.DN, t_filter,
                new []{GuidAttribute, "name"}, 1, SearchScope.Subtree)) {
                // Only GUID, name and DN are filled, and the kind is set to Computer without
                // reading objectCategory.
                directoryObjectFound = new DirectoryObject();
                directoryObjectFound.Guid = ExtractGuidFromSearchResultEntry(entry, GuidAttribute);
                directoryObjectFound.Name = GetAttributeValue<string>(entry, "name");
                directoryObjectFound.DN = entry.DistinguishedName;
                directoryObjectFound.Kind = ELinkTargetKind.Computer;
                // Returns inside the loop, so later base DNs are never searched once one matches.
                return directoryObjectFound;
              }
            }

            return directoryObjectFound; ;
        }






        /// <summary>Indicate if a given distinguished name corresponds to existing LDAP entry.</summary>
        /// <param name="distinguishedName">Distinguished name of LDAP entry.</param>
        /// <returns>true if it exists, false else.</returns>
        /// <exception cref="ArgumentNullException">distinguishedName is null.</exception>
        public bool IsValidDistinguishedName(string distinguishedName)
        {
            // Null is rejected, but an empty string is passed on to the search.
            if (distinguishedName == null) {
                throw new ArgumentNullException("distinguishedName");
            }

            bool isValid = false;

            try {
                // A subtree search with a null filter and a limit of one; the enumerator is
                // advanced inside the try because the request is only sent then.
                var response = this.Search(distinguishedName, null, new []{"name"}, 1, SearchScope.Subtree);
                if (response != null) {
                    var responseEnum = response.GetEnumerator();
                    // At least one entry means the DN exists on the main connection.
                    if (responseEnum.MoveNext()) {
                        isValid = true;
                    }
                }
            }
            catch (DirectoryOperationException) {
                // Any DirectoryOperationException, including NoSuchObject or a translated one,
                // means "not valid"; other exception types propagate.
                isValid = false;
            }

            return isValid;
        }


        /// <summary>Search group in the directory.</summary>
        /// <param name="searchDN">Distinguish name of group to search or null.</param>
        /// <param name="name">Name filter expression.</param>
        /// <param name="sizeLimit">Limits result.</param>
        /// <returns>Collection of group matching criteria.</returns>
        /// <exception cref="ArgumentException">searchDN is invalid.</exception>
        /// <exception cref="DirectoryException">search error.</exception>
        public ICollection<AdGroup> GetGroups(string searchDN, string name, int sizeLimit)
        {
            // A null or empty name returns an empty collection before any validation or request.
            if (string.IsNullOrEmpty(name)) {
                return new Collection<AdGroup>();
            }

            // A given search DN is checked first by an extra request; an unknown DN raises
            // ArgumentException with a localized message.
            if (!string.IsNullOrEmpty(searchDN) && !this.IsValidDistinguishedName(searchDN)) {
                throw new ArgumentException(Msgs.GetString("__g_invalid_search_dn__", true));
            }

            ICollection<AdGroup> groups = new List<AdGroup>();

            // The group category is hard-coded here rather than read from GroupFilter.
            var t_filter = @"(objectCategory=group)";
            t_filter = @"(&" + t_filter + SearchNameFilter + ")";
            // The encoded name fills every {0} of SearchNameFilter, and doubled wildcards are
            // collapsed.
            t_filter = string.Format(CultureInfo.InvariantCulture, t_filter, (name == null ? @"*" : (EncodeAttributeValue(name) ?? ""))).Replace("**", "*");

            // Without a search DN, every stored base DN is searched with an equal share of the
            // limit.
            if (string.IsNullOrEmpty(searchDN)) {
              foreach (var dirObj in this.directoryObjectParameters) {
                // Integer division: a limit of 100 over 3 base DNs gives 33 each, and a limit
                // smaller than the number of base DNs gives 0, which Search treats as no limit.
                searchGroups(dirObj.DN, t_filter, sizeLimit / this.directoryObjectParameters.Count, ref groups);
              }
            }
            else {
                this.searchGroups(searchDN, t_filter, sizeLimit, ref groups);
            }

            return groups;
        }

        /// <summary>
        /// Adds the groups found under searchDN to the caller's collection; the ref parameter is
        /// never reassigned.
        /// </summary>
        private void searchGroups(String searchDN, string filter, int sizeLimit, ref ICollection<AdGroup> groups) {
            foreach (var entry in this.Search(searchDN, filter,
              new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                "canonicalName", "memberOf"}, sizeLimit, SearchScope.Subtree)) {
                // The "as" cast gives null for an entry whose objectCategory does not contain
                // CN=Group, and that null is still added.
                AdGroup o_group = GetDirectoryObjectFromSearchEntry(entry) as AdGroup;
                groups.Add(o_group);
            }
        }


        /// <summary>Retrieve group membership from its distinguished name.</summary>
        /// <param name="groupToFeed">DN of group; Remember that groupToFeed may be modified, so could be of type “ref”</param>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentNullException">dn is null.</exception>
        /// <exception cref="ArgumentException">groupToFeed is not a group.</exception>
        public void GetGroupHierarchy(ref AdGroup groupToFeed)
        {
            // Only null is rejected; a group whose DN does not exist makes the base search throw,
            // since nothing here catches it.
            if (groupToFeed == null) {
                throw new System.ArgumentNullException(nameof(groupToFeed));
            }

            // Works on a local copy of the reference, and the caller's variable is updated at each
            // exit.
            var groupResult = groupToFeed;
            var memberFound = false;

            // A base-scope read of the group itself, taking both member and memberOf.
            foreach (var entry in this.Search(groupResult.DN, @"(objectCategory=*)",
              new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                "canonicalName", "member", "memberOf"}, 1, SearchScope.Base)) {
                SetGroupMembers(entry, ref groupResult, ref memberFound);
            }

            // This test allows to leave early in the more frequent the case
            if (memberFound) {
                // Any member or memberOf value from the main connection counts as a full answer,
                // and the sub-domains are not asked.
                groupToFeed = groupResult;
                return ;
            }

            // A forest group outside the root domain with no sub-domain connections cannot be
            // resolved further, so both collections are set to null to mark "unknown" rather than
            // "empty".
            if (isForest 
             && ! groupResult.DN.Contains(this.rootDomainNamingContext)
			 && subDomainConnections.Count == 0) {
                groupResult.GroupMembers = null;
                groupResult.ParentGroups = null;
                groupToFeed = groupResult;
                return ;
            }

            // Search again the group in subDomains to check members
            // cf incident #9049
            if (isForest) {
                // Every sub-domain connection re-reads the group; each hit overwrites the
                // collections, so the last connection that finds the DN decides the result.
                foreach (var connection in this.subDomainConnections) {
                    foreach (var entry in Search(connection.LdapConnection, groupResult.DN, @"(objectCategory=*)",
                      new []{"distinguishedName", "name", "objectCategory", "objectGUID",
                        "canonicalName", "member", "memberOf"}, 1, SearchScope.Base)) {
                        SetGroupMembers(entry, ref groupResult, ref memberFound);
                    }
                }
            }

            // When nothing was found anywhere, the group keeps the empty collections set by the
            // last SetGroupMembers call.
            groupToFeed = groupResult;
        }



        /// <summary>
        /// Overwrites DN, Name, Kind and both collections on every call, and only ever sets
        /// memberFound to true, never back to false.
        /// </summary>
        private static void SetGroupMembers(SearchResultEntry entry, ref AdGroup group, ref bool memberFound)
        {
            // Name must be among the returned attributes, since it is read without a null check.
            group.DN = entry.DistinguishedName;
            group.Name = entry.Attributes["Name"][0].ToString();
            group.Kind = ELinkTargetKind.AdGroup;
            group.GroupMembers = new Collection<AdGroup>();
            group.ParentGroups = new Collection<AdGroup>();

            // Only the DN of each member is stored; members may be users or computers, not just
            // groups.
            if (entry.Attributes["member"] != null) {
                memberFound = true;
                for (int i = 0; i < entry.Attributes["member"].Count; i++) {
                    group.GroupMembers.Add(new AdGroup() { DN = entry.Attributes["member"][i].ToString() });
                }
            }

            // Parent group DNs come from memberOf, which covers only the groups that the queried
            // server reports.
            if (entry.Attributes["memberOf"] != null) {
                memberFound = true;
                for (int i = 0; i < entry.Attributes["memberOf"].Count; i++) {
                    group.ParentGroups.Add(new AdGroup() { DN = entry.Attributes["memberOf"][i].ToString() });
                }
            }
        }

        /// <summary>Get all a group of subgroup. Enumerator returns are distinct and can't contain group requested.</summary>
        /// <param name="groupToFeed"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">groupResult is null.</exception>
        /// <exception cref="DirectoryException">Bad search parameter.</exception>
        /// <exception cref="DirectoryException">A search error occured.</exception>
        /// <exception cref="ArgumentException">dn is not a group.</exception>
        public IEnumerable<AdGroup> GetAllSubgroupHierarchy(AdGroup groupToFeed)
        {
            // A null start group ends the enumeration without yielding anything.
            if (groupToFeed == null) {
                yield break;
            }

            // Holds the current breadth-first level; each found group is queued for the next level
            // as it is yielded.
            var groupToEnumerate = new List<AdGroup>();

            groupToEnumerate.Add(groupToFeed);
            // DNs already added to a filter; it stops cycles and repeated lookups of a group
            // reached through several parents.
            var dnAlreadyDones = new Dictionary<String, int>();
            // Member DNs waiting to be searched; they may run beyond one batch, so the outer loop
            // also keeps going while any remain.
            var nextValuesToAdd = new List<String>();
            // Each round expands the current level, then looks up at most 200 new member DNs; the
            // iteration is lazy, so requests are sent as the caller advances.
            while (groupToEnumerate.Count > 0 || nextValuesToAdd.Count > 0) {

                for (int i = 0; i < groupToEnumerate.Count; i++) {
                    var groupToUse = groupToEnumerate[i];
                    // Refreshes each group's members, falling back to sub-domains in forest mode;
                    // the start group itself is never yielded.
                    this.GetGroupHierarchy(ref groupToUse);

                    foreach(var grMember in groupToUse.GroupMembers ?? new Collection<AdGroup>()) {
                        // Members already looked up are skipped here, and again when the batch is
                        // built, in case the same DN was queued twice.
                        if (!dnAlreadyDones.ContainsKey(grMember.DN)) {
                            nextValuesToAdd.Add(grMember.DN);
                        }
                    }
                }

                groupToEnumerate.Clear();
                var builder = new StringBuilder();
                int slimit = 0;
                // At most 200 distinct DNs go into one filter; the rest wait for the next round.
                while (nextValuesToAdd.Count > 0 && slimit < 200) {
                    var valueToAdd = nextValuesToAdd[0];
                    if (!dnAlreadyDones.ContainsKey(valueToAdd)) {
                        dnAlreadyDones.Add(valueToAdd, 0);
                        // Escaped for exact matching, so characters such as '*' or parentheses
                        // inside a DN do not change the filter.
                        builder.AppendFormat(CultureInfo.InvariantCulture, "(distinguishedName={0})", EncodeExactAttributeValue(valueToAdd));
                        slimit++;
                    }
                    nextValuesToAdd.RemoveAt(0);
                }

                if (slimit > 0) {

                    // One DN needs no OR; two give
                    // "(&(objectCategory=group)(|(distinguishedName=X)(distinguishedName=Y)))",
                    // and the group category drops members that are users or computers.
                    var filter = slimit == 1 ?
                        String.Format(CultureInfo.InvariantCulture, "(&(objectCategory=group){0})", builder.ToString()) :
                        String.Format(CultureInfo.InvariantCulture, "(&(objectCategory=group)(|{0}))", builder.ToString());
                    ICollection<AdGroup> groups = new List<AdGroup>();

                    // Each base DN is searched without a limit (-1), so every group in the batch
                    // is found wherever it lives.
                    foreach (var dirObj in this.directoryObjectParameters) {
                        var dirObjName = dirObj.DN;
                        searchGroups(dirObjName, filter, -1, ref groups);
                    }

                    foreach (var foundGroup in groups) {

                        // The group is queued before it is yielded, so its own members are
                        // expanded in the next round.
                        groupToEnumerate.Add(foundGroup);
                        yield return foundGroup;
                    }
                }
            }

            yield break;
        }


        /// <summary>Convert an IP address or a host name into the corresponding host name.</summary>
        /// <param name="hostNameOrAddress">Host name or IP address.</param>
        /// <returns>Host name extracted.</returns>
        private static string AddressToHost(string hostNameOrAddress)
        {
            // Only IP addresses are resolved; any other text is returned unchanged as the host
            // name.
            IPAddress ipAddress = null;
            string hostName = null;

            // A reverse lookup through Dns.GetHostEntry; when it fails, the exception propagates
            // to the caller.
            if (IPAddress.TryParse(hostNameOrAddress, out ipAddress)) {
                IPHostEntry ipEntry = Dns.GetHostEntry(ipAddress);
                var dotHostNameIndex = ipEntry.HostName.IndexOf('.');

                // Keeps the first label of the resolved name, so "srv1.corp.local" becomes "srv1".
                if (dotHostNameIndex != -1) {
                    hostName = ipEntry.HostName.Substring(0, dotHostNameIndex);
                } else {
                    hostName = ipEntry.HostName;
                }
            } else {
                hostName = hostNameOrAddress;
            }

            return hostName;
        }

        /// <summary>Convert octet string into GUID.</summary>
        /// <remarks>As Microsoft doesn't provide a public Utilities class.</remarks>
        /// <param name="entry">Search entry that holds the attribute called “attributeName”.</param>
        /// <param name="guidAttributeName">Attribute name of byte array guid to convert.</param>
        /// <returns>A GUID.</returns>
        /// <exception cref="ArgumentNullException">some parameter are null.</exception>
        /// <exception cref="ArgumentException">invalid parameter are passed.</exception>
        public static Guid ExtractGuidFromSearchResultEntry(SearchResultEntry entry, string guidAttributeName)
        {
            // Both arguments are checked for null, but the attribute itself must be present, since
            // a missing one leaves a null array whose length is then read.
            if (entry == null) {
                throw new ArgumentNullException("entry");
            }
            if (guidAttributeName == null) {
                throw new ArgumentNullException("guidAttributeName");
            }

            // Read as bytes, so both raw binary GUIDs and GUIDs stored as text can be handled.
            var octetString = GetAttributeValue<byte[]>(entry, guidAttributeName);

            // Extract GUID from its string form when the value is not 16 raw bytes.
            if (octetString.Length != 16) {
                // Any length other than 16 is decoded as UTF-8 text, for example a 36-character
                // "xxxxxxxx-xxxx-..." string; text that is not a GUID makes the Guid constructor
                // throw FormatException.
                return new Guid(Encoding.UTF8.GetString(octetString));
            }

            // Extract GUID from an array of bytes.
            return new Guid(octetString);
        }


        /// <summary>Extract attributes from a search result entry as Strings; encodes them from UTF-8 format if necessary.</summary>
        /// <param name="entry">Search entry that holds the attribute called “attributeName”.</param>
        /// <param name="attributeName">Attribute name of byte array to convert.</param>
        /// <returns>An UTF-8 string.</returns>
        public static TResult GetAttributeValue<TResult>(SearchResultEntry entry, string attributeName)
        {
            // Only the entry is checked for null; a null attribute name is passed on to the
            // attribute collection.
            if (entry == null) {
                throw new ArgumentNullException("entry");
            }

            // A missing or empty attribute gives default(TResult), which is null for string and
            // byte[].
            var directoryAttribute = entry.Attributes[attributeName];
            if (directoryAttribute == null || directoryAttribute.Count == 0) {
                return default(TResult);
            }

            // DirectoryAttribute.GetValues converts to string or byte[] only, so TResult must be
            // one of them; only the first value is returned.
            return (TResult)entry.Attributes[attributeName].GetValues(typeof(TResult))[0];
        }


        /// <summary>Convert a string that acts as a parameter for LDAP search into a string without special characters.</summary>
        /// <param name="value">String that may contain special characters.</param>
        /// <returns>Filtered string that could be added to filter expression.</returns>
        public static string EncodeAttributeValue(string value) {
            // Null, empty or whitespace-only input returns null, which lets callers choose their
            // own fallback such as "" or "*".
            if (string.IsNullOrWhiteSpace(value)) {
                return null;
            }

            // The builder is created only when the first special character is met, so input with
            // nothing to escape is returned unchanged.
            StringBuilder builder = null;
            var istart = 0;
            var iend = 0;

            // Escapes '(', ')', '\' and NUL as hex pairs and leaves '*' alone so that wildcards
            // keep working; "a(b)" becomes "a\28b\29".
            for (int n = value.Length; iend < n; iend++) {
                switch (value[iend]) {
                case '(' :
                    builder = assertBuilder(builder, value, istart, iend, @"\28");
                    istart = iend + 1;
                    break;
                case ')' :
                    builder = assertBuilder(builder, value, istart, iend, @"\29");
                    istart = iend + 1;
                    break;
                case '\\' :
                    builder = assertBuilder(builder, value, istart, iend, @"\5c");
                    istart = iend + 1;
                    break;
                case '\0' :
                    builder = assertBuilder(builder, value, istart, iend, @"\00");
                    istart = iend + 1;
                    break;
                }
            }

            // No special character was found, so the original string is returned.
            if (builder == null) {
                return value;
            }

            // Appends the tail after the last escaped character; in "a(b)" nothing is left after
            // ')'.
            builder.Append(value, istart, iend - istart);
            return builder.ToString();
        }

        /// <summary>Encode a value for an equality match, so that '*' is taken literally.</summary>
        /// <param name="value">String that may contain special characters.</param>
        /// <returns>Filtered string that could be added to filter expression.</returns>
        private static string EncodeExactAttributeValue(string value)
        {
            // Escaping backslashes first means the "\2a" added next is never escaped again.
            var encoded = EncodeAttributeValue(value);
            // "a*b" becomes "a\2ab", so '*' matches only a literal asterisk; blank input still
            // gives null.
            return encoded == null ? null : encoded.Replace("*", @"\2a");
        }

        private static StringBuilder assertBuilder(StringBuilder builder, string value, int istart, int iend, string special)
        {
            // Allocated on first use with some room for the escape sequences.
            if (builder == null) {
                builder = new StringBuilder(value.Length + 15); // STYLECOP
            }

            // Copies the plain run from istart up to the special character, then its escape.
            builder.Append(value, istart, iend - istart);
            builder.Append(special);
            return builder;
        }

        /// <summary>Format distinguished name by adding «/» or «.»</summary>
        /// <returns>Formatted distinguished name.</returns>
        private static string FormatDN(string dn) {
            // Turns a DN into a path: "CN=John\, Smith,OU=Sales,DC=corp,DC=local" becomes "John,
            // Smith/Sales/corp.local".
            if (string.IsNullOrEmpty(dn)) {
                return string.Empty;
            }

            // Only the value after each '=' is kept; attribute names are dropped.
            var value = new StringBuilder(dn.Length);
            for (var pos = 0; pos >= 0; ) {
                var eqPos = dn.IndexOf('=', pos);
                // A DN, or remaining part, without '=' is returned as given, not the partial path
                // built so far.
                if (eqPos < 0) {
                    return dn;
                }

                // Escaped commas, as in "John\, Smith", do not end a component.
                var cmPos = IndexOfUnescapedComma(dn, eqPos + 1);
                if (cmPos < 0) {
                    AppendUnescaped(value, dn, eqPos + 1, dn.Length - eqPos - 1);
                    break;
                }

                AppendUnescaped(value, dn, eqPos + 1, cmPos - eqPos - 1);
                // The separator follows from the component's own name: upper-case "DC" gives '.',
                // anything else gives '/'; the last component gets no separator.
                value.Append((dn[pos] == 'D' && dn[pos + 1] == 'C') ? '.' : '/');
                pos = cmPos + 1;
            }

            return value.ToString();
        }

        private static int IndexOfUnescapedComma(string dn, int start) {
            // A backslash skips the character after it, so an escaped comma is never returned.
            for (var p = start; p < dn.Length; p++) {
                // The skipped character is then passed over by the loop's own increment.
                if (dn[p] == '\\') {
                    p++;
                } else if (dn[p] == ',') {
                    return p;
                }
            }
            return -1;
        }

        private static void AppendUnescaped(StringBuilder value, string dn, int start, int count) {
            // Copies count characters from start, dropping each backslash that has a following
            // character in range.
            var end = start + count;
            for (var p = start; p < end; p++) {
                // A backslash that is the last character of the range is kept as is.
                if (dn[p] == '\\' && p + 1 < end) {
                    p++;
                }
                value.Append(dn[p]);
            }
        }

        private static string ConvertGuidToOctetString(string objectGuid)
        {
            // Parsing the GUID string throws FormatException for text that is not a GUID.
            var g = new Guid(objectGuid);
            // ToByteArray puts the first three fields in little-endian order:
            // 00112233-4455-6677-... gives 33 22 11 00 55 44 77 66 and then the last eight bytes
            // unchanged.
            byte[] bGUID = g.ToByteArray();
            string octetGuid = "";
            // Each byte becomes a backslash and two lower-case hex digits, the form an LDAP filter
            // uses for binary values.
            foreach (byte oneByte in bGUID) {
                octetGuid += @"\" + oneByte.ToString("x2", CultureInfo.InvariantCulture);
            }
            return octetGuid;
        }
    }
}
