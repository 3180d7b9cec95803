/*
 * Maps targets to the GPOs linked to them and keeps two GUID/version lists used for hashing: the
 * GPOs referenced and the link conditions. The dictionary constructor groups database records by
 * target, drops server configuration GPOs, then fills the GPO list from what remains.
 * GenerateServerIndex needs Master set and yields a new container holding only the master GPO
 * under an empty target GUID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public class GpoIndexContainer<T> : IGpoIndexContainer where T : GpoTarget
    {
        private List<T> _targetObjects;
        /// <summary>
        /// GpoTarget.AddGpoCollection fills this through AddMember, adding one entry per GPO.
        /// </summary>
        private ICollection<SKGpoGuidVersionDatabaseInfo> _linkGuidCollection;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [XmlElement("Target")]
        public List<T> TargetObjects => _targetObjects;
        
        [XmlIgnore]
        public SyncServerObject Master { get; set; }

        [XmlIgnore]
        public ICollection<SKGpoGuidVersionDatabaseInfo> GpoGuidCollection { get; private set; }

        [XmlIgnore]
        public ICollection<SKGpoGuidVersionDatabaseInfo> LinkGuidCollection
        {
            get => _linkGuidCollection;
            private set => _linkGuidCollection = value;
        }

        public GpoIndexContainer()
        {
            _targetObjects = new List<T>();
            GpoGuidCollection = new List<SKGpoGuidVersionDatabaseInfo>();
            _linkGuidCollection = new List<SKGpoGuidVersionDatabaseInfo>();
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public GpoIndexContainer(IDictionary<Guid, List<GpoIndexDatabaseInfo>> linksDictionary)
        {
            if (linksDictionary == null)
            {
                throw new ArgumentNullException(nameof(linksDictionary));
            }

            _targetObjects = new List<T>();
            GpoGuidCollection = new List<SKGpoGuidVersionDatabaseInfo>();
            LinkGuidCollection = new List<SKGpoGuidVersionDatabaseInfo>();

            // Each key is a target GUID and each value holds that target's linked GPO records.
            foreach (KeyValuePair<Guid, List<GpoIndexDatabaseInfo>> pair in linksDictionary)
            {
                AddMember(pair.Key, pair.Value);
            }
            // The removal must come before addLinks so server configuration GPOs never reach
            // GpoGuidCollection; the link list was already filled during AddMember and keeps their
            // condition entries.
            RemoveServers();
            addLinks();
        }

        public void AddMember(Guid value, ICollection<GpoIndexDatabaseInfo> gpoCollection)
        {
            if (gpoCollection == null)
            {
                throw new ArgumentNullException(nameof(gpoCollection));
            }
            var alePair = gpoCollection.GetEnumerator();
            // An empty collection adds nothing and creates no target.
            if (alePair.MoveNext())
            {
                // Records for a target GUID already present merge into that target, so a second
                // call with the same GUID extends its GPO list instead of adding a target; a new
                // target takes the FullName of the first record.
                var target = TargetObjects.Find(target1 => target1.AppliedToGuid == value);
                if (target == null)
                {
                    target = CreateGpoTarget(value, alePair.Current.FullName);
                    TargetObjects.Add(target);
                }
                target.AddGpoCollection(gpoCollection, _linkGuidCollection);
            }
        }

        /// <summary>
        /// Removes the server configuration GPOs and the targets left without GPO
        /// </summary>
        public void RemoveServers()
        {
            foreach(T target in TargetObjects)
            {
                target.GpoCollection.RemoveAll(gpoIndexInfo => gpoIndexInfo.GpoType == GpoType.ServerConfiguration);
            }
            
            // Runs after the filter, so a target whose only GPOs were server configuration ones is
            // dropped entirely.
            TargetObjects.RemoveAll(gpoTarget => gpoTarget.GpoCollection.Count == 0);
        }

        /// <summary>
        /// Fills the GPO list with the GPOs referenced by the targets
        /// </summary>
        private void addLinks()
        {
            foreach(T target in _targetObjects)
            {
                target.FillMissingGpo(GpoGuidCollection);
            }
        }

        public void AddMasterLink(SyncServerObject master)
        {
            if (master == null)
            {
                throw new ArgumentNullException(nameof(master));
            }

            Master = master;
            // Server GPOs are cleared before the master GPO is added, so the master entry stays
            // even when its type is ServerConfiguration.
            RemoveServers();

            // The record leaves Version and ConditionGuid at their defaults, so the GPO entry gets
            // version 0 and the link list gets an empty-GUID condition with version 0.
            GpoIndexDatabaseInfo gpoIndexDatabaseInfo = new GpoIndexDatabaseInfo
            {
                FullName = string.Empty,
                TargetGuid = Guid.Empty,
                GpoGuid = master.Gpo.Guid,
                GpoType = master.Gpo.GpoType,
                Name = master.Gpo.Name
            };
            var alGpoLinked = new System.Collections.ObjectModel.Collection<GpoIndexDatabaseInfo> { gpoIndexDatabaseInfo };
            // Guid.Empty is used as the target, with an empty FullName; for HybridGpoTarget this
            // selects the internal directory type.
            AddMember(gpoIndexDatabaseInfo.TargetGuid, alGpoLinked);
            // The GPO list gets the master's own GUID and version, not those of its GPO.
            GpoGuidCollection.Add(new SKGpoGuidVersionDatabaseInfo(master.Guid, master.Version));
        }

        public IGpoIndexContainer GenerateServerIndex()
        {
            if (Master == null)
            {
                throw new InvalidOperationException("No server associated with this index");
            }
            // A fresh container is used, so this container's targets and lists are not carried
            // over.
            var gpoIndexContainer = new GpoIndexContainer<T>();
            gpoIndexContainer.AddMasterLink(Master);
            return gpoIndexContainer;
        }


        internal static T CreateGpoTarget(Guid value, string fullName)
        {
            // Chooses the target class from the type argument; a blank fullName makes a hybrid
            // target internal and any other makes it Active Directory, while other types throw.
            if (typeof(T) == typeof(InternalDirectoryGpoTarget))
            {
                return new InternalDirectoryGpoTarget(value) as T;
            }
            if (typeof(T) == typeof(ActiveDirectoryGpoTarget))
            {
                return new ActiveDirectoryGpoTarget(value, fullName) as T;
            }
            if (typeof(T) == typeof(HybridGpoTarget))
            {
                return new HybridGpoTarget(value, fullName, string.IsNullOrWhiteSpace(fullName) ? EIndexType.InternalDirectory : EIndexType.ActiveDirectory) as T;
            }
            throw new InvalidOperationException("Unable to create gpo target of type: " + typeof(T));
        }
    }

    public class GpoIndexDatabaseInfo : IEquatable<GpoIndexDatabaseInfo>
    {
        public Guid TargetGuid { get; set; }

        public string FullName { get; set; }

        public string Name { get; set; }

        public GpoType GpoType { get; set; }

        public Guid GpoGuid { get; set; }

        public Guid ConditionGuid { get; set; }

        public long ConditionVersion { get; set;}

        public long Version { get; set; }

        public Guid GpoLinkId { get; set; }

        public int LinkOrder { get; set; }

        public GpoIndexDatabaseInfo() 
        {}

        /// <summary>
        /// A null source yields an all-default object.
        /// </summary>
        public GpoIndexDatabaseInfo(GpoIndexDatabaseInfo other)
        {
            if (other == null)
            {
                return;
            }
            TargetGuid = other.TargetGuid;
            FullName = other.FullName;
            Name = other.Name;
            GpoType = other.GpoType;
            GpoGuid = other.GpoGuid;
            ConditionGuid = other.ConditionGuid;
            ConditionVersion = other.ConditionVersion;
            Version = other.Version;
            GpoLinkId = other.GpoLinkId;
            LinkOrder = other.LinkOrder;
        }

        public bool Equals(GpoIndexDatabaseInfo other)
        {
            // Equality ignores TargetGuid, FullName, versions, link id and link order, so two
            // records differing only in Version are equal.
            return other != null && Name == other.Name && GpoType == other.GpoType &&
                GpoGuid == other.GpoGuid && ConditionGuid == other.ConditionGuid;
        }

    }
}
