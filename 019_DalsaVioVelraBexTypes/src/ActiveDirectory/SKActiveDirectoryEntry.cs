/*
 * Represents one directory object that GPO links can point at, with Kind telling what sort of
 * object it is. Instances come only from the two static factories, which reject a null or empty
 * distinguished name before calling the private constructor. CreateDomain derives the name itself,
 * while Create takes it as given. The entry keeps its own list of SKGpoLink objects, and
 * AddGpoLink stamps each link's LinkTarget with this entry before storing it. Equality compares
 * Guid and environment Name only.
 */
using System;
using DalsaVio._Utils;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.Utils.ActiveDirectory;
using DalsaVio.VelraBex.Types.Environment;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public class SKActiveDirectoryEntry : XmlGenerable, IGpoLinksTarget, IEquatable<IGpoLinksTarget>, IServerLinksTarget, IEquatable<SKActiveDirectoryEntry>
    {
        private SKActiveDirectoryEntry(SKEnvironment environment, ELinkTargetKind kind, string id, Guid objectGuid, string name)
        {
            Environment = environment;
            Kind = kind;
            FullPath = id;
            Guid = objectGuid;
            Name = name;
        }
        
        public static SKActiveDirectoryEntry CreateDomain(SKEnvironment environment, string distinguishedName, Guid objectId)
        {
            if (string.IsNullOrEmpty(distinguishedName))
            {
                // An empty string is rejected with the same ArgumentNullException as null.
                throw new ArgumentNullException("distinguishedName");
            }
            // Strips every "DC=" and turns commas into dots, so "DC=corp,DC=example" becomes
            // "corp.example".
            return new SKActiveDirectoryEntry(environment, ELinkTargetKind.Domain, distinguishedName, objectId, distinguishedName.Replace("DC=", "").Replace(",", "."));
        }

        public static SKActiveDirectoryEntry Create(SKEnvironment environment, string distinguishedName, string name, ELinkTargetKind kind, Guid objectId)
        {
            if (string.IsNullOrEmpty(distinguishedName))
            {
                throw new ArgumentNullException("distinguishedName");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            return new SKActiveDirectoryEntry(environment, kind, distinguishedName, objectId, name);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // The base class writes its part first, then the Guid is added as an attribute.
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }

        /// <summary>
        /// The list is created once and lives as long as the entry. GpoLinks hands out this same
        /// instance, so callers who add to it directly skip the LinkTarget step in AddGpoLink.
        /// </summary>
        private readonly Collection<SKGpoLink> _GpoLinkList = new Collection<SKGpoLink>();

        public string Name { get; set; }

        public Guid Guid { get; set; }

        public ELinkTargetKind Kind { get; private set; }

        public string FullPath { get; private set; }
        
        public SKEnvironment Environment { get; private set; }

        #region Links management

        public Collection<SKGpoLink> GpoLinks
        {
            get { return _GpoLinkList; }
        }
        
        public void AddGpoLink(SKGpoLink link)
        {
            if (link == null)
            {
                throw new ArgumentNullException("link");
            }
            link.LinkTarget = this;
            _GpoLinkList.Add(link);
        }

        public void RemoveGpoLink(SKGpoLink link)
        {
            if (link == null)
            {
                throw new ArgumentNullException("link");
            }
            // LinkTarget on the removed link is left as it was, and removing a link that is not in
            // the list does nothing.
            _GpoLinkList.Remove(link);
        }
        #endregion

        #region IGpoLinkTarget implementation
        
        public string DisplayPath
        {
            get
            {
                // if this is the default entry return the name
                if (Guid == SKDefinedGuids.DefaultActiveDirectoryGroup)
                {
                    return Name;
                }

                var displayPath = ActiveDirectoryUtils.ConvertDnToCanonical(FullPath);
                // Uses the canonical form when the conversion yields text, and otherwise falls
                // back to the raw FullPath.
                return !string.IsNullOrEmpty(displayPath) ? displayPath : FullPath;
            }
        }

        public bool Equals(SKActiveDirectoryEntry other)
        {
            if (other == null) return false;
            
            return Guid == other.Guid && Environment.Name == other.Environment.Name;
        }

        public bool Equals(IGpoLinksTarget other)
        {
            // A target of any other implementing type casts to null and so compares unequal.
            return Equals(other as SKActiveDirectoryEntry);
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
