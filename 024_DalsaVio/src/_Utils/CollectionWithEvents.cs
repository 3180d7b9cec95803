/*
 * Abstract CollectionBase list that raises Added after an item is inserted and Removed after one
 * is removed, and reads or writes itself as XML through XmlUtils, with the subclass's Type as the
 * element type. Add, Remove and the indexer go through CollectionBase.List, so its insert and
 * remove hooks run. Sort reorders InnerList directly and raises nothing. Replacing an item through
 * the indexer, or calling Clear, goes through the set and clear hooks, so neither raises Added or
 * Removed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Summary description for CollectionType.
	/// </summary>
	public abstract class CollectionWithEvents : CollectionBase, IXmlGenerableCollection
	{
		#region public events
		public event CollectionUpdateDelegate Added;
		public event CollectionUpdateDelegate Removed;
		#endregion

		protected string _Key = null;


		protected CollectionWithEvents(){}

		public void Add(object value)
		{
			// CollectionBase validation rejects null with ArgumentNullException; duplicates are
			// accepted, and each insert raises Added.
			List.Add(value);
		}

		public void Remove(object value)
		{
			// Through CollectionBase, a value not in the list raises ArgumentException and no
			// event fires; only the first equal item is removed.
			List.Remove(value);
		}

		public virtual void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		protected IEnumerable<T> Generic<T>()
		{
			// Lazy: items are cast as they are enumerated, so later changes show up, and an item
			// not of type T throws InvalidCastException when it is reached.
			return InnerList.Cast<T>().Select(entry => entry);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			if (Added != null) {
				Added(value);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			// Runs after the item has left InnerList, so handlers already see the shortened list.
			if (Removed != null) {
				Removed(value);
			}

			base.OnRemoveComplete(index, value);
		}

		#region InterfaceXmlGenerableCollection
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public byte[] Data
		{
			get { return null; }
			set { }
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool FromXmlSuccessful
		{
			get
			{
				return true;
			}
			set {/* just do nothing ; DO NOT REMOVE */}
		}

		public virtual void ToXmlCallBack(object sender, XmlTextWriter w)
		{
		}

		public int IndexOf(object obj)
		{
			return List.IndexOf(obj);
		}

		public object this[int index]
		{
			get
			{
				return List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string Key
		{
			get
			{
				return _Key;
			}
			set
			{
				_Key = value;
			}
		}
		#endregion

		#region IXmlGenerable Membres

		public virtual void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillCollectionFromXml( this, Type, node);
		}

		public virtual void ToXml(XmlTextWriter writer)
		{
			XmlUtils.WriteCollectionToXml(this, writer);
		}

		#endregion

		#region IXmlGenerableCollection Membres


		[Browsable(false)]
		public virtual Type Type
		{
			get
			{
				// Null unless a subclass overrides it; FromXml hands this value to XmlUtils as the
				// element type.
				return null;
			}
		}

		#endregion
	}
}
