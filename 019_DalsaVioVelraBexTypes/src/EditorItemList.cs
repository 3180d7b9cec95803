/*
 * List of editor items that also serves the non-generic collection interfaces used by XML and Guid
 * lookup code. The object-typed Add, Remove, IndexOf and indexer cast to T and pass on to List<T>,
 * so a value of another type throws InvalidCastException. GetByGuid scans the list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types
{
    using DalsaVio._Utils;

    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class EditorItemList<T> : List<T>, IXmlGenerableCollection, IGuidIdentifiableCollection where T : EditorItem
    {
        /// <summary>
        /// Copies the element references, not the items themselves; a null list throws
        /// ArgumentNullException from the List&lt;T&gt; constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public EditorItemList(EditorItemList<T> itemExcludeList)
            : base(itemExcludeList)
        {
        }

        public EditorItemList()
        {
        }

        /// <summary>
        /// Sets the initial capacity; the list still starts empty.
        /// </summary>
        public EditorItemList(int count)
            : base(count)
        {
        }

        /// <summary>
        /// Hides List&lt;T&gt;.GetEnumerator with the non-generic enumerator; foreach over a
        /// variable typed as this class binds here.
        /// </summary>
        // The XML members throw: lists are read and written through XmlUtils.CallFromXml and
        // WriteToXml.
        public void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            throw new NotSupportedException();
        }

        public void ToXml(System.Xml.XmlTextWriter writer)
        {
            throw new NotSupportedException();
        }

        public void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            throw new NotSupportedException();
        }

        public new IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }

        public IGuidIdentifiable GetByGuid(Guid value)
        {
            // Each element is cast to EditorItem; the first match wins, so when copied items share
            // a Guid the earlier one is returned.
            foreach (EditorItem item in this)
            {
                if (item.Guid == value)
                {
                    return item;
                }
            }
            return null;
        }

        #region IList

        /// <summary>
        /// Arguments typed as T bind to List&lt;T&gt;.Add; this overload is reached with
        /// object-typed values.
        /// </summary>
        public void Add(object value)
        {
            base.Add((T)value);
        }

        public void Remove(object value)
        {
            base.Remove((T)value);
        }

        public int IndexOf(object obj)
        {
            return base.IndexOf((T)obj);
        }

        public new object this[int index]
        {
            get { return base[index]; }
            set
            {
                // A null assignment is dropped and leaves the slot unchanged.
                if (value != null)
                {
                    base[index] = (T)value;
                }
            }
        }

        #endregion

        public string Key { get; set; }

        public byte[] Data { get; set; }

        public Type Type { get; private set; }
    }
}
