using System;
using System.Collections;
using System.Collections.Generic;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems
{
    /// <summary>
    /// A list of exclusion items that also serves the non-generic collection interfaces used by the
    /// property editors.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class EditorItemList<T>
        :
        List<T>,
        IXmlGenerableCollection,
        IGuidIdentifiableCollection
        where T : EditorItem
    {
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public EditorItemList(EditorItemList<T> antivirusItemExcludeList) :
            base(antivirusItemExcludeList)
        {
        }

        /// <summary>
        /// needed for serialization instantiation
        /// </summary>
        public EditorItemList()
        {
        }

        /// <summary>
        /// constructs a new instance of EditorItemList
        /// </summary>
        /// <param name="count">The number of items in the list</param>
        public EditorItemList(int count)
            :
            base(count)
        {
        }

        #region IXmlGenerable Members
        //can't override basic class for deserialisation

        public void FromXml(System.Xml.XmlNode node,XmlGenerableEvent ev)
        {
            // The XML members always throw. Lists are read and written through
            // XmlUtils.CallFromXml and WriteToXml.
            throw new System.NotSupportedException();
        }

        public void ToXml(System.Xml.XmlTextWriter writer)
        {
            throw new System.NotSupportedException();
        }

        public void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            throw new System.NotSupportedException();
        }
        #endregion


        /// <summary>
        /// gets enumerator
        /// </summary>
        /// <returns></returns>
        public new IEnumerator GetEnumerator()
        {
            // Hides List<T>.GetEnumerator with the non-generic form the collection interfaces
            // expect.
            return base.GetEnumerator();
        }

        #region IGuidIdentifiable Members


        /// <summary>
        /// Gets an IdentifiableClass by it's Guid. Returns null in case of failure.
        /// </summary>
        /// <param name="value">The guid of the IdentifiableClass</param>
        public IGuidIdentifiable GetByGuid(Guid value)
        {
            // Linear search. It returns the first item with a matching Guid, or null. Copies share
            // a Guid, so only the first of them is found.
            foreach (EditorItem item in this)
            {
                if (item.Guid == value)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion

        #region IList interface implementation

        /// <summary>
        /// Adds an object to the end of the list
        /// </summary>
        /// <param name="value">the object to add</param>
        public void Add(object value)
        {
            // A value that is not a T throws InvalidCastException. A null value is added as a null
            // element.
            base.Add((T)value);
        }


        /// <summary>
        /// Removes an element in the list
        /// </summary>
        /// <param name="value">the object to remove</param>
        public void Remove(Object value)
        {
            base.Remove((T)value);
        }

        /// <summary>
        /// Determines the index of a specific item in the list. 
        /// </summary>
        /// <param name="obj">The object to locate.</param>
        public int IndexOf(object obj)
        {
            return base.IndexOf((T)obj);
        }

        /// <summary>
        /// Gets or sets the element at the specified index. In C#, this property is the indexer.
        /// </summary>
        /// <param name="index"></param>
        object IXmlGenerableCollection.this[int index]
        {
            // The getter returns the item typed as object.
            get { return base[index]; }
            set
            {
                // Assigning null through this indexer does nothing, so the slot keeps its old
                // item.
                if (value != null)
                {
                    base[index] = (T)value;
                }
            }
        }

        #endregion

        #region IXmlGenerableCollection Membres

        public string Key { get; set; }

        public byte[] Data { get; set; }

        public Type Type { get; private set; }

        #endregion
    }
}
