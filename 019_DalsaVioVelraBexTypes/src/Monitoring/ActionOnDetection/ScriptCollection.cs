/*
 * Stores script Guids as ScriptGuid elements in an XML-serialisable list, and accepts either raw
 * Guids, which it wraps, or ScriptGuid objects. The typed enumerator walks the list by index, so a
 * caller using IEnumerable<ScriptGuid> gets ScriptGuid items. The non-generic enumerator returns
 * whatever the underlying list holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection
{
    public class ScriptCollection : XmlGenerableCollection, ICollection<ScriptGuid>
    {
        /// <summary>
        /// Reports ScriptGuid as the collection's element type.
        /// </summary>
        public override Type Type
        {
            get
            {
                return typeof(ScriptGuid);
            }
        }

        /// <summary>
        /// Wraps the raw Guid, so the list holds only ScriptGuid objects when this overload is
        /// used.
        /// </summary>
        public void Add(Guid item)
        {
            ScriptGuid scriptGuid = new ScriptGuid(item);
            List.Add(scriptGuid);
        }

        public void Add(ScriptGuid item)
        {
            List.Add(item);
        }

        public void AddRange(ICollection<Guid> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (Guid item in collection)
                Add(item);
        }

        public void AddRange(ICollection<ScriptGuid> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (ScriptGuid item in collection)
                Add(item);
        }

        /// <summary>
        /// Throws on a null collection.
        /// </summary>
        public void InsertRange(int index, ICollection<Guid> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Each item is inserted after the previous one, so the inserted block keeps the given
            // order; for A then B at index 0 the list starts A, B.
            foreach (Guid item in collection)
                List.Insert(index++, new ScriptGuid(item));
        }

        public void InsertRange(int index, ICollection<ScriptGuid> collection)
        {
            // A non-null argument that does not also implement the non-generic ICollection fails
            // this cast, and it is reported as ArgumentNullException as well.
            ICollection sgCollection = collection as ICollection;
            if (sgCollection == null)
                throw new ArgumentNullException("collection");

            List.InsertRange(index, sgCollection);
        }

        public bool Contains(Guid item)
        {
            // The Guid is passed to the list as it is, not wrapped in a ScriptGuid as Add(Guid)
            // does.
            return List.Contains(item);
        }

        public bool Contains(ScriptGuid item)
        {
            return List.Contains(item);
        }

        public void CopyTo(ScriptGuid[] array, int arrayIndex)
        {
            List.CopyTo(array, arrayIndex);
        }

        #region ICollection<ScriptGuid> Membres

        public bool IsReadOnly
        {
            get { return List.IsReadOnly; }
        }

        public bool Remove(Guid item)
        {
            // Looks up the raw Guid without wrapping it, and removes at most the first matching
            // position.
            int index = List.IndexOf(item);

            if (index != -1)
                List.RemoveAt(index);

            // True when an element was found and removed, false otherwise.
            return !(index == -1);
        }

        public bool Remove(ScriptGuid item)
        {
            int index = List.IndexOf(item);

            if (index != -1)
                List.RemoveAt(index);

            return !(index == -1);
        }

        #endregion

        #region IEnumerable<ScriptGuid> Membres

        /// <summary>
        /// The typed enumeration goes through ScriptGuidEnumerator, while the non-generic one below
        /// hands back the list's own enumerator.
        /// </summary>
        IEnumerator<ScriptGuid> IEnumerable<ScriptGuid>.GetEnumerator()
        {
            return new ScriptGuidEnumerator(this);
        }

        #endregion

        #region IEnumerable Membres

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return List.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Steps through the collection by index and reads each element live through the indexer. Items
    /// added during enumeration are therefore reached, and Count is checked on every step.
    /// </summary>
    public sealed class ScriptGuidEnumerator : IEnumerator<ScriptGuid>
    {
        private ScriptCollection _collection;
        private int curIndex;
        private ScriptGuid curFilterParams;

        #region IEnumerator<ScriptGuid> Membres

        public ScriptGuidEnumerator(ScriptCollection collection)
        {
            _collection = collection;
            curIndex = -1;
            // Current is null until the first successful MoveNext.
            curFilterParams = null;
        }

        public ScriptGuid Current
        {
            get
            {
                return curFilterParams;
            }
        }

        #endregion IEnumerator

        #region IDisposable

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IEnumerator
        object System.Collections.IEnumerator.Current
        {
            get
            {
                return (Current);
            }
        }

        /// <summary>
        /// Determines if a next object exists in the collection
        /// </summary>
        public bool MoveNext()
        {
            if (++curIndex >= _collection.Count)
                return false;

            // An element that is not a ScriptGuid gives a null Current, and enumeration still
            // continues.
            curFilterParams = _collection[curIndex] as ScriptGuid;

            return true;
        }

        /// <summary>
        /// Resets the iterator to the default index of -1
        /// </summary>
        public void Reset()
        {
            // Only the index is reset; Current keeps the last item until MoveNext runs again.
            curIndex = -1;
        }

        #endregion
    }
}
