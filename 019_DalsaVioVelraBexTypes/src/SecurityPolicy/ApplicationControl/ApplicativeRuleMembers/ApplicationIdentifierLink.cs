/*
 * Gives an application identifier a Guid identity and a display name, and keeps a collection of
 * such links. The collection stores its items twice: in the base class List, which sets the
 * enumeration, indexing and sort order, and in a Guid-keyed dictionary used for lookups. Only Add
 * and Remove update both stores. RebuildDictionary brings the dictionary back in line with the
 * List after the List was changed another way. Links compare by Guid alone, so the dictionary and
 * the equality methods agree on what counts as a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    /**
    * Represents an AUS to AID link 
    */
    public class ApplicationIdentifierLink : XmlGenerable, IGuidIdentifiable, IEquatable<ApplicationIdentifierLink>
    {
        /// <summary>
        /// The Guid is the link's whole identity: Equals, GetHashCode and the collection's
        /// dictionary key all use it, and the name plays no part.
        /// </summary>
        public Guid Guid
        {
            get;
            set;
        }

        [
            LocalizableName("__g_column_name__"),
            Rank(2)
        ]
        public string IdentifierName
        {
            get;
            set;
        } 

        public ApplicationIdentifierLink()
            : base()
        {
            // Each default-built link gets a fresh Guid, so two such links are never equal;
            // IdentifierName stays null until it is set.
            Guid = Guid.NewGuid();
        }

        public ApplicationIdentifierLink(ApplicationIdentifierLink from)
            : base()
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }
            // Clone copies the Guid as well, so the copy is equal to its source and clashes with
            // it as a key in the same collection.
            Clone(from);
        }


        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
        public ApplicationIdentifierLink(Guid guid, string name)
        {
            // Reusing an existing Guid here builds a link that is equal to the one already holding
            // it, whatever the name.
            Guid = guid;
            IdentifierName = name;
        }

        public void Clone(ApplicationIdentifierLink otherLink)
        {
            if (otherLink == null)
            {
                throw new ArgumentNullException("otherLink");
            }

            Guid = otherLink.Guid;
            IdentifierName = otherLink.IdentifierName;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(this, "IdentifierName", IdentifierName, w);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ApplicationIdentifierLink);
        }

        public bool Equals(ApplicationIdentifierLink other)
        {
            if (other == null)
            {
                return false;
            }
            // For example, links (G1, "a") and (G1, "b") are equal, and GetHashCode below returns
            // the same value for both, which keeps Dictionary and HashSet lookups consistent.
            return other.Guid == Guid; 
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public override string ToString()
        {
            // Returns null when no name was ever set.
            return IdentifierName;
        }
    }


    /**
     * Every applicative rule refers to searchable elements (AUS for network, untrusted isolated). The aim of the collection is to:
     * - be able to search an item from its name
     * - be able to search an item from a filter and keep the settings of the other items
     */
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class ApplicationIdentifierLinkCollection : XmlGenerableCollection, IGuidIdentifiableCollection, IEnumerable<ApplicationIdentifierLink>
    {
        /// <summary>
        /// Mirrors List keyed by Guid, giving lookups by key; the order of items comes from List,
        /// not from this dictionary.
        /// </summary>
        Dictionary<Guid, ApplicationIdentifierLink> orderedList = new Dictionary<Guid, ApplicationIdentifierLink>();

        public ApplicationIdentifierLinkCollection()
            : base()
        {
        }

        public ApplicationIdentifierLinkCollection(ApplicationIdentifierLinkCollection from)
            : base()
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            foreach (ApplicationIdentifierLink applicationIdentifierLink in from)
            {
                // Each item is wrapped in a new link, so the two collections share no link
                // instances, yet their entries are equal by Guid.
                Add(new ApplicationIdentifierLink(applicationIdentifierLink));
            }
        }

        public void RebuildDictionary()
        {
            // Clears the dictionary and refills it from List; if List holds two links with the
            // same Guid, Dictionary.Add throws ArgumentException.
            orderedList.Clear();

            foreach (ApplicationIdentifierLink applicationIdentifierLink in List)
            {
                orderedList.Add(applicationIdentifierLink.Guid, applicationIdentifierLink);
            }
        }

        #region ICollection
        public override void Add(object value)
        {
            // An object that is not a link becomes null here and so ends in ArgumentNullException.
            Add(value as ApplicationIdentifierLink);
        }

        public void Add(ApplicationIdentifierLink value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            base.Add(value);
            // A Guid that is already present makes Dictionary.Add throw ArgumentException.
            orderedList.Add(value.Guid, value);
        }

        public override void Remove(object value)
        {
            Remove(value as ApplicationIdentifierLink);
        }

        public void Remove(ApplicationIdentifierLink value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            base.Remove(value);
            // Dictionary.Remove returns false for an absent Guid and does not throw.
            orderedList.Remove(value.Guid);
        }

        public void RemoveFromKey(Guid key)
        {
            // The dictionary indexer throws KeyNotFoundException when the key is absent; GetByGuid
            // returns null in that case instead.
            ApplicationIdentifierLink identifierLink = orderedList[key];
            Remove(identifierLink);
        }
        #endregion

        #region IEnumerable<ApplicationIdentifierLink> Members
        public void AddRange(IEnumerable<ApplicationIdentifierLink> enumerable)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }

            foreach (ApplicationIdentifierLink identifierLink in enumerable)
            {
                // Contains checks by Guid, and each Add updates the dictionary, so repeated Guids
                // are skipped even when they occur inside the given sequence itself.
                if (!Contains(identifierLink))
                {
                    Add(identifierLink);
                }
            }
        }
        #endregion
        
        public ApplicationIdentifierLink this[int index]
        {
            get
            {
                // The "as" cast yields null for an element that is not a link.
                return (List[index] as ApplicationIdentifierLink);
            }
            set
            {
                List[index] = value;
            }
        }

        public bool Contains(ApplicationIdentifierLink toFind)
        {
            if (toFind == null)
            {
                return false;
            }

            // Matches by Guid only, so a different instance with the same Guid is found.
            return orderedList.ContainsKey(toFind.Guid); 
        }

        public bool Contains(string filter)
        {
            foreach(ApplicationIdentifierLink applicationIdentifierLink in List)
            {
                // string.Contains is a case-sensitive ordinal substring test; the first hit
                // returns true, and an empty collection returns false.
                if (applicationIdentifierLink.IdentifierName.Contains(filter))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(TextBoxSearchArgs filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            foreach (ApplicationIdentifierLink applicationIdentifierLink in List)
            {
                if (filter.Matching(applicationIdentifierLink.IdentifierName))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsKey(Guid toFind)
        {
            return orderedList.ContainsKey(toFind);
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            if ((node != null) && (node.ChildNodes != null))
            {
                XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
            }
        }

        public override void ToXml(XmlTextWriter writer)
        {
            // A non-empty collection writes its items; an empty one is written as the bare object.
            if (Count > 0)
            {
                XmlUtils.WriteCollectionToXml(this, writer);
            }
            else
            {
                XmlUtils.WriteObjectoToXml(this, writer);
            }
        }

        public IGuidIdentifiable GetByGuid(Guid value)
        {
            ApplicationIdentifierLink entry;
            if (orderedList.TryGetValue(value, out entry))
            {
                return entry;
            }

            return null;
        }

        public override Type Type
        {
            get
            {
                return typeof(ApplicationIdentifierLink);
            }
        }

        #region IEnumerable<ApplicationIdentifierLink> Members
        public IEnumerator<ApplicationIdentifierLink> GetEnumerator()
        {
            // Yields items in List order, the order that Sort changes.
            foreach (ApplicationIdentifierLink identifierLink in List)
            {
                yield return identifierLink;
            }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            bool isFirst = true;

            foreach (ApplicationIdentifierLink identifierLink in List)
            {
                // Separators go only between names, so names "a" and "b" give "a, b".
                if (!isFirst)
                {
                    sb.Append(", ");
                }
                else
                {
                    isFirst = false;
                }
                sb.Append(identifierLink.IdentifierName);
            }

            return sb.ToString();
        }

        public virtual void Sort<TKey>(Func<ApplicationIdentifierLink, TKey> keySelector) where TKey : IComparable<TKey>
        {
            // Reorders only the base List; the dictionary is keyed by Guid, so its lookups still
            // work after the sort.
            base.Sort<ApplicationIdentifierLink, TKey>(keySelector);
        }
    }
}
