/*
 * ArrayList-backed ICollection whose virtual members forward straight to the list, with no events
 * or validation, so subclasses can override single operations. It accepts null and duplicate
 * items, and removing an absent value does nothing rather than throwing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVio._Utils{

	public class DalsaVioCollectionBase : ICollection
	{
		/// <summary>
		/// Protected and used directly by subclasses (XmlGenerableCollection sorts it); operations
		/// on it bypass the virtual members.
		/// </summary>
		protected ArrayList List = new ArrayList();

		protected IEnumerable<T> Generic<T>()
		{
			// Lazy cast on enumeration; an item not of type T throws InvalidCastException when it
			// is reached.
			return List.Cast<T>().Select(entry => entry);
		}


		#region public virtual Methods

		#region public virtual int Count
		[Browsable(false)]
		public virtual int Count
		{
			get
			{
				return List.Count;
			}
		}
		#endregion


		#region public virtual IEnumerator GetEnumerator()
		public virtual IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
		#endregion


		#region public virtual object this[int index]
		[Browsable(false)]
		public virtual object this[int index]
		{
			set
			{
				List[index] = value;
			}
			get
			{
				return List[index];
			}
		}
		#endregion


		#region public virtual void Insert(int index, object value)
		public virtual void Insert(int index, object value)
		{
			// The index may equal Count, which appends; an index outside 0..Count throws
			// ArgumentOutOfRangeException.
			List.Insert(index, value);
		}
		#endregion


		#region public virtual void InsertRange(int index, ICollection collection)
		public virtual void InsertRange(int index, ICollection collection)
		{
			// Items are inserted in their enumeration order starting at index; a null collection
			// throws ArgumentNullException.
			List.InsertRange(index, collection);
		}
		#endregion


		#region public virtual void Remove(object value)
		public virtual void Remove(object value)
		{
			// Removes only the first item that is equal by Equals.
			List.Remove(value);
		}
		#endregion


		#region public virtual void Clear()
		public virtual void Clear()
		{
			List.Clear();
		}
		#endregion


		#region public virtual int IndexOf(object value)
		public virtual int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		#endregion


		#region public virtual void Add(object value)
		public virtual void Add(object value)
		{
			List.Add(value);
		}
		#endregion

		#endregion

		#region Interface Implementation

		#region Interface System.Collections.ICollection

		#region Property IsSynchronized
		[Browsable(false)]
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		#endregion


		#region Method CopyTo
		[Browsable(false)]
		public void CopyTo(Array array, int index)
		{
			// The array must have room for Count items starting at index, otherwise
			// ArgumentException is thrown.
			List.CopyTo(array, index);
		}
		#endregion


		#region Property SyncRoot
		[Browsable(false)]
		public object SyncRoot
		{
			get
			{
				return null;
			}
		}
		#endregion


		#endregion


		#endregion

	}
}
