/*
 * Abstract ArrayList-backed collection that loads and saves itself as XML through XmlUtils, with
 * the subclass's abstract Type as the element type, and that adds sorting. ToXmlCallBack writes
 * the current item count as a Count attribute. Sort orders items by their text, by a caller's
 * comparer, or by a key taken from each item, always reordering the protected list directly. It
 * raises no change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace DalsaVio._Utils{
	public abstract class XmlGenerableCollection : DalsaVioCollectionBase, IXmlGenerableCollection
	{
		protected string _Key = null;

		[Browsable(false)]
		public abstract Type Type{get;}

		protected XmlGenerableCollection() { }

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

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public byte[] Data {
			get{
				return null;
			}

			set
			{
				/* just do nothing ; DO NOT REMOVE */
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

		public virtual void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Count", Count, w);
		}

		public virtual void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillCollectionFromXml( this, Type, node);
		}

		public virtual void ToXml(XmlTextWriter writer)
		{
			XmlUtils.WriteCollectionToXml(this, writer);
		}

		#region Sort

		#region Comparers

		private class  XmlGenerableNameComparer: IComparer, IComparer<XmlGenerable>
		{
			public int Compare(object x, object y)
			{
				return Compare( x as XmlGenerable, y as XmlGenerable);
			}

			public int Compare(XmlGenerable x, XmlGenerable y)
			{
				// Nulls sort first; other items compare by ToString ignoring case, so 'abc' comes
				// before 'ABD'.
				if( x == null && y != null)  return -1;
				if( x != null && y == null)  return 1;
				if( x == null && y == null)  return 0;

				return String.Compare( x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase);
			}
		}

		private class ComparerWithKeySelector<TElem, TKey> : IComparer where TKey : IComparable<TKey>
		{
			private readonly Func<TElem, TKey> keyExtractFunc;

			public ComparerWithKeySelector(Func<TElem, TKey> keyExtractFunc)
			{
				this.keyExtractFunc = keyExtractFunc;
			}

			public int Compare(object x, object y)
			{
				// Each item is cast to TElem, so an item of another type throws
				// InvalidCastException.
				return keyExtractFunc((TElem) x).CompareTo(keyExtractFunc((TElem) y));
			}
		}
		#endregion

		public void Sort(IComparer compareString)
		{
			// A null comparer makes ArrayList use each item's own IComparable implementation.
			List.Sort(compareString);
		}

		public virtual void Sort()
		{
			List.Sort(new XmlGenerableNameComparer());
		}

		public virtual void Sort<TElem, TKey>(Func<TElem, TKey> keySelector) where TKey : IComparable<TKey>
		{
			// Example: Sort<Item,int>(i => i.Index) orders items by ascending Index.
			// ArrayList.Sort is not stable, so items with equal keys may swap.
			List.Sort(new ComparerWithKeySelector<TElem, TKey>(keySelector));
		}

		#endregion

	}

}
