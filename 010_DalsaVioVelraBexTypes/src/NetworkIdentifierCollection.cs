/*
 * XML collection of NetworkIdentifier items with predicate removal and search, optional duplicate
 * removal before writing, and lookup by address for diffing. Two identifiers count as the same
 * when their address text without type matches. Setting CheckDoublon makes the next ToXml drop
 * null entries and later duplicates, keeping the first occurrence, and then clear the flag. After
 * PrepareDiffComparison builds an address index, GetElementByValue uses it; before that, lookups
 * scan the list.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Utils;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.ComponentModel;

    public class NetworkIdentifierCollection : XmlGenerableCollection, IDiffCollection<NetworkIdentifier>, IDiffCollection
    {
        private bool _checkDoublon = false;

        /// <summary>
        /// Allocated and cleared only around the duplicate pass in ToXml.
        /// </summary>
        private List<NetworkIdentifier> tmp;

        /// <summary>
        /// Stays null until PrepareDiffComparison runs, and GetElementByValue checks that to choose
        /// between the index and a scan.
        /// </summary>
        private Dictionary<string, NetworkIdentifier> _diffDictionary;

        [Browsable(false)]
        public bool CheckDoublon
        {
            // Write-only; ToXml resets it to false after one duplicate pass.
            set { this._checkDoublon = value; }
        }

        public int RemoveAll(Predicate<NetworkIdentifier> match)
        {
            int count = 0;
            // Walks backward so that a removal never shifts an item not yet visited; the return
            // value counts the removals made.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                NetworkIdentifier item = this[i] as NetworkIdentifier;
                if (item == null)
                {
                    Remove(item);
                    count++;
                }
                else
                {
                    if (match(item))
                    {
                        Remove(item);
                        count++;
                    }
                }
            }
            return count;
        }

        public bool Exists(Predicate<NetworkIdentifier> match)
        {
            // Stops at the first match; an empty collection gives false.
            foreach (NetworkIdentifier item in this)
            {
                if (match(item))
                {
                    return true;
                }
            }
            return false;
        }

        private void RemoveDuplicateItems()
        {
            Dictionary<string, NetworkIdentifier> dic = new Dictionary<string, NetworkIdentifier>();
            // The index advances only when an item is kept, because RemoveAt shifts the next item
            // into position i. Example: A, B, A, null leaves A, B.
            for (int i = 0; i < this.Count; )
            {
                NetworkIdentifier item = this[i] as NetworkIdentifier;
                if ((item == null) || dic.ContainsKey(item.IPAddress.ToStringWithoutType()))
                {
	                List.RemoveAt(i);
                    continue;
                }
                dic.Add(item.IPAddress.ToStringWithoutType(), item);
                i++;
            }
        }


        private bool RemoveDuplicateItem(NetworkIdentifier value)
        {
            if (tmp.Exists(delegate(NetworkIdentifier item)
            {
                return (item.CompareTo(value) == 0);
            }))
            {
                return true;
            }

            tmp.Add(value);

            return false;
        }

        public override void ToXml(XmlTextWriter writer)
        {
            if (this._checkDoublon)
            {
                // The duplicate pass runs at most once per CheckDoublon setting, before the base
                // class writes the items.
                tmp = new List<NetworkIdentifier>(base.Count);
                RemoveDuplicateItems();
                tmp.Clear();
                tmp = null;
                this._checkDoublon = false;
            }
            base.ToXml(writer);
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillCollectionFromXml(this, Type, node);
        }

        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(NetworkIdentifier); }
        }

        #region IDiffCollection Members

        public void PrepareDiffComparison()
        {
            _diffDictionary = new Dictionary<string, NetworkIdentifier>();
            foreach (NetworkIdentifier item in List)
            {
                // Dictionary.Add throws ArgumentException when two items share the same address
                // text, so the collection must hold no duplicates when this runs.
                _diffDictionary.Add(item.IPAddress.ToStringWithoutType(), item);
            }
        }

        public NetworkIdentifier GetElementByValue(NetworkIdentifier obj)
        {
            // Once the index exists it serves all later lookups, and items added after it was
            // built are not in it.
            if (_diffDictionary != null)
            {
                return _diffDictionary.ContainsKey(obj.IPAddress.ToStringWithoutType()) ? _diffDictionary[obj.IPAddress.ToStringWithoutType()] : null;
            }
            else
            {
                foreach (NetworkIdentifier item in this)
                {
                    // Without the index, a linear scan returns the first item with the same
                    // address text, or null.
                    if (item.IPAddress.ToStringWithoutType().Equals(obj.IPAddress.ToStringWithoutType()))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        #endregion

    }
}
