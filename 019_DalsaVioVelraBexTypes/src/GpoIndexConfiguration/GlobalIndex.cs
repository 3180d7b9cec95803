/*
 * Base for the serializable index: it bundles a GPO container, a server list and a group list for
 * one index type and computes an MD5 over them. Constructors validate the type and ids, replace
 * null parts with empty ones and call Init for the shared defaults. GenerateMD5 concatenates GPO
 * and link GUID/version bytes, file hashes, an optional log hash and, for a full hash, an
 * XML-based hash, then stores the result as text in MD5Hash. GenerateServerIndex builds a new
 * index of the same type through GlobalIndexFactory, holding only the master GPO.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using DalsaVio._Utils;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// This class is used to generate the index and compute its hash
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public abstract class GlobalIndex<TGpoTarget, TServerContainer, TGroupIndexInfo> : IGlobalIndex
        where TGpoTarget : GpoTarget
        where TServerContainer : ServerContainer
        where TGroupIndexInfo : GroupIndexInfo
    {
        #region Fields
        /// <summary>
        /// Init writes this as text, e.g. Version(7, 2) gives "7.2" in the
        /// ProductVersionRequirement attribute.
        /// </summary>
        private static readonly Version _ProductVersionRequirement = new Version(7, 2);

        private GpoIndexContainer<TGpoTarget> _gpoIndex;

        private VelraBexServerList<TServerContainer> _VelraBexServerList;
        private VelraBexGroupList<TGroupIndexInfo> _VelraBexGroupList;

        /// <summary>
        /// Set only by the second constructor; the type-only constructor leaves both ids at 0.
        /// </summary>
        private readonly int _activeDirectoryId;
        private readonly int _internalDirectoryId;
        private readonly EIndexType _indexType;
        #endregion

        #region Properties
        /// <summary>
        /// The empty setter lets XmlSerializer write this property; a value read back from XML is
        /// dropped and the type fixed at construction stays.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        [XmlAttribute("DirectoryType")]
        public EIndexType GlobalIndexType { get { return _indexType; } set { } }

        [XmlAttribute]
        public int Version { get; set; }

        [XmlAttribute]
        public string ProductVersionRequirement { get; set; }

        [XmlAttribute("MD5")]
        public string MD5Hash { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        [XmlAttribute("GpoCount")]
        public int GpoCount
        {
            // Counts the GPO list of the current container, giving 0 when that list is null.
            get { return GpoIndex.GpoGuidCollection != null ? GpoIndex.GpoGuidCollection.Count : 0; }
            set { }
        }

        /// <summary>
        /// Both path attributes come from GlobalIndexFactory; as with the other empty setters,
        /// incoming values are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        [XmlAttribute("GpoPath")]
        public string GpoPath { get { return GlobalIndexFactory.GpoPath; } set { } }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        [XmlAttribute("GpoExt")]
        public string GpoExt { get { return GlobalIndexFactory.GpoExt; } set { } }

        /// <summary>
        /// Property GpoIndexContainer, contains the policies linked to the targets
        /// </summary>
        [XmlElement("Policies", Order = 1)]
        public GpoIndexContainer<TGpoTarget> GpoIndexContainer
        {
            get { return _gpoIndex; }
            set { _gpoIndex = value; }
        }

        /// <summary>
        /// Property VelraBexServerList: server containers
        /// </summary>
        [XmlElement("ServerList", Order = 2)]
        public VelraBexServerList<TServerContainer> VelraBexServerList
        {
            get { return _VelraBexServerList; }
            set { _VelraBexServerList = value; }
        }

        /// <summary>
        /// Property VelraBexGroupList: groups
        /// </summary>
        [XmlElement("GroupList", Order = 3)]
        public VelraBexGroupList<TGroupIndexInfo> VelraBexGroupList
        {
            get { return _VelraBexGroupList; }
            set { _VelraBexGroupList = value; }
        }
        #endregion

        #region Construcors & initialization
        protected GlobalIndex(EIndexType indexType)
        {
            // An Unknown type throws before any member is created.
            if (indexType == EIndexType.Unknown)
            {
                throw new ArgumentException("GenerateServerIndex: invalid index type", nameof(indexType));
            }
            _VelraBexServerList = new VelraBexServerList<TServerContainer>();
            _VelraBexGroupList = new VelraBexGroupList<TGroupIndexInfo>();
            _gpoIndex = new GpoIndexContainer<TGpoTarget>();
            _indexType = indexType;
            Init();
        }

        protected GlobalIndex(int activeDirectoryId, int internalDirectoryId, GpoIndexContainer<TGpoTarget> gpoDictionary,
           VelraBexServerList<TServerContainer> velraBexServerList, VelraBexGroupList<TGroupIndexInfo> velraBexGroupList,
           EIndexType indexType)
        {
            // -1 is the lowest id accepted, matching the -1 the id properties report for a
            // directory the index type leaves out.
            if (activeDirectoryId < -1 || internalDirectoryId < -1 || indexType == EIndexType.Unknown)
            {
                throw new ArgumentException("GlobalIndex: invalid index type", nameof(indexType));
            }
            _activeDirectoryId = activeDirectoryId;
            _internalDirectoryId = internalDirectoryId;
            // Null parts are replaced with empty ones so later enumeration and hashing find
            // non-null containers.
            _gpoIndex = gpoDictionary ?? new GpoIndexContainer<TGpoTarget>();
            _VelraBexServerList = velraBexServerList ?? new VelraBexServerList<TServerContainer>();
            _VelraBexGroupList = velraBexGroupList ?? new VelraBexGroupList<TGroupIndexInfo>();
            _indexType = indexType;

            Init();
        }

        /// <summary>
        /// Init all private members fields commons to all index type
        /// </summary>
        private void Init()
        {
            // Each constructor must run Init; without it FileContainer stays null and GenerateMD5
            // throws when it reads the files.
            FileContainer = new FileContainerInformation();

            Version = 2;
            ProductVersionRequirement = _ProductVersionRequirement.ToString();
        }
        #endregion        

        #region Interface IGlobalIndex
        /// <summary>
        /// Property SSLogMD5 not serialized containing the SSLog MD5
        /// </summary>
        [XmlIgnore]
        public byte[] SSLogMD5 { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [XmlIgnore]
        public Dictionary<string, EHashType> ApplicationIdentifiersHash { get; set; }

        /// <summary>
        /// Property FileContainer used to store the file dependencies
        /// </summary>
        [XmlIgnore]
        public FileContainerInformation FileContainer { get; set; }

        [XmlIgnore]
        public SyncServerObject Master
        {
            // Master lives on the GPO container, so replacing GpoIndexContainer also replaces it.
            get { return _gpoIndex.Master; }
            set { _gpoIndex.Master = value; }
        }

        [XmlIgnore]
        public IGpoIndexContainer GpoIndex
        {
            get { return GpoIndexContainer; }
            // The as cast gives null for a container of another target type.
            set { GpoIndexContainer = value as GpoIndexContainer<TGpoTarget>; }
        }

        /// <summary>
        /// Example: an InternalDirectory index reports -1 here whatever id it was built with; the
        /// other two types report the stored id.
        /// </summary>
        [XmlIgnore]
        public int ActiveDirectoryId { get { return IndexType == EIndexType.InternalDirectory ? -1 : _activeDirectoryId; } }

        /// <summary>
        /// Mirror rule: an ActiveDirectory index reports -1 here.
        /// </summary>
        [XmlIgnore]
        public int InternalDirectoryId { get { return IndexType == EIndexType.ActiveDirectory ? -1 : _internalDirectoryId; } }

        [XmlIgnore]
        public EIndexType IndexType { get { return GlobalIndexType; } }

        [XmlIgnore]
        public byte[] AgentZipBuffer { get; set; }

        [XmlIgnore]
        public int AgentZipVersion { get; set; }

        public virtual IGlobalIndex GenerateServerIndex()
        {
            // The factory builds an empty index of the same type; only its GPO container is then
            // replaced by one holding the master GPO, and that step throws
            // InvalidOperationException when Master is unset.
            var newGlobalIndex = GlobalIndexFactory.CreateGlobalIndex(GlobalIndexType);
            newGlobalIndex.GpoIndex = _gpoIndex.GenerateServerIndex();
            return newGlobalIndex;
        }
        #endregion

        public IEnumerable<VelraBexServer> EnumerateServers()
        {
            // Because this is an iterator, the null checks run when the result is enumerated, not
            // when the method is called.
            if (VelraBexServerList != null)
            {
                foreach (var servers in VelraBexServerList.ServerContainers)
                {
                    // Containers with a null server collection are skipped; the rest are flattened
                    // in list order.
                    if (servers.Servers != null)
                    {
                        foreach (VelraBexServer Server in servers.Servers)
                        {
                            yield return Server;
                        }
                    }
                }
            }
        }

        public IEnumerable<GroupIndexInfo> EnumerateGroups()
        {
            // Yields the groups as the base GroupIndexInfo type, and nothing when no list is set.
            if (VelraBexGroupList != null)
            {
                foreach (var group in VelraBexGroupList.VelraBexGroups)
                {
                    yield return group;
                }
            }
        }

        /// <summary>
        /// Method GenerateMD5, compute the hash of the index
        /// </summary>
        /// <returns>Returns the index hash</returns>
        public byte[] GenerateMD5()
        {
            // The parameterless form always includes the XML hash.
            return GenerateMD5(true);
        }

        public byte[] GenerateMD5(bool full)
        {
            // The order of the blocks below fixes the byte layout; reordering or adding a block
            // changes every hash.
            using (var msCompleteIndex = new MemoryStream())
            {
                // We add all Policies to have a check sum
                foreach (SKGpoGuidVersionDatabaseInfo gpoVersion in _gpoIndex.GpoGuidCollection)
                {
                    // Each GPO contributes its 16 GUID bytes followed by the bytes of its version,
                    // in collection order.
                    var guidBuffer = gpoVersion.Guid.ToByteArray();
                    var sequenceNumberBuffer = BitConverter.GetBytes(gpoVersion.Version);
                    msCompleteIndex.Write(guidBuffer, 0, guidBuffer.Length);
                    msCompleteIndex.Write(sequenceNumberBuffer, 0, sequenceNumberBuffer.Length);
                }

                // We add all links to have a check sum
                foreach (SKGpoGuidVersionDatabaseInfo gpoVersion in _gpoIndex.LinkGuidCollection)
                {
                    // Link conditions are appended the same way, after all GPOs.
                    var guidBuffer = gpoVersion.Guid.ToByteArray();
                    var sequenceNumberBuffer = BitConverter.GetBytes(gpoVersion.Version);
                    msCompleteIndex.Write(guidBuffer, 0, guidBuffer.Length);
                    msCompleteIndex.Write(sequenceNumberBuffer, 0, sequenceNumberBuffer.Length);
                }

                foreach (FileInformation fileInfo in FileContainer.Files)
                {
                    // IsLocal selects GetLocalMD5, otherwise GetDatabaseMD5 is used; a null or
                    // empty result throws IOException, so no index hash is produced while a file
                    // hash is missing.
                    var hashBuffer = fileInfo.IsLocal ? fileInfo.GetLocalMD5() : fileInfo.GetDatabaseMD5();
                    if (hashBuffer == null || hashBuffer.Length == 0)
                    {
                        throw new IOException();
                    }
                    msCompleteIndex.Write(hashBuffer, 0, hashBuffer.Length);
                }

                // The log hash is optional and adds no bytes when unset.
                if (SSLogMD5 != null)
                {
                    msCompleteIndex.Write(SSLogMD5, 0, SSLogMD5.Length);
                }

                // When full is true, the hash XmlUtils computes for this object is added;
                // GenerateMD5(false) leaves it out.
                if (full)
                {
                    var xmlIndexHashBuffer = XmlUtils.AutoGenerateDataAndGetMd5(this);
                    msCompleteIndex.Write(xmlIndexHashBuffer, 0, xmlIndexHashBuffer.Length);
                }

                stringMD5 s = new stringMD5();
                using (MD5 md5 = new MD5CryptoServiceProvider())
                {
                    // Hashes all concatenated bytes; an empty stream, e.g. no GPOs, links, files
                    // or log hash with full false, still yields the MD5 of zero bytes.
                    s.md5 = md5.ComputeHash(msCompleteIndex.ToArray());
                }
                // MD5Hash keeps the text form for the MD5 attribute, while the raw bytes are
                // returned.
                MD5Hash = s.GetMd5HashString();
                return s.md5;
            }
        }
    }
}
