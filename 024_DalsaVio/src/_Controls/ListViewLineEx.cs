using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	/// <summary>
	/// One line of a ListViewEx: the object shown (Tag) and one cell per column. A line built
	/// with a collection adds itself to it.
	/// </summary>
	public class ListViewLineEx : PropertyListViewElement
	{
		private readonly ListViewItemExCollection _Items = new ListViewItemExCollection();
		private Color? _CustomTextColor;

		public ListViewLineEx(int itemCount, ListViewLineCollectionEx lines, object tag)
			: this(itemCount, lines, tag, Rectangle.Empty)
		{
		}

		public ListViewLineEx(int itemCount, ListViewLineCollectionEx lines, object tag, Rectangle bounds)
		{
			Tag = tag;
			Bounds = bounds;
			Index = -1;
			// A cell learns its line and column when added, so its text can be built at once.
			_Items.Added += delegate(object value)
			{
				var item = (ListViewItemEx)value;
				item.ParentLine = this;
				item.ColumnIndex = _Items.IndexOf(item);
			};
			if (lines != null)
				lines.Add(this);
		}

		public ListViewItemExCollection Items
		{
			get { return _Items; }
		}

		public int Index { get; set; }
		public ListViewEx ListViewEx { get; set; }
		public bool Selected { get; set; }
		public Rectangle Bounds { get; set; }
		public bool Italic { get; set; }
		public bool Bold { get; set; }
		public SolidBrush BackGroundBrush { get; set; }
		public SolidBrush TwoLineColorationBrush { get; set; }

		public Color? CustomTextColor
		{
			get { return _CustomTextColor; }
			set
			{
				_CustomTextColor = value;
				CustomTextColorBrush = value.HasValue ? new SolidBrush(value.Value) : null;
			}
		}

		public SolidBrush CustomTextColorBrush { get; private set; }
	}

	/// <summary>
	/// The older name of a line of a property list, kept for its callers.
	/// </summary>
	public class PropertyListViewElement
	{
		public object Tag { get; set; }
	}

	/// <summary>
	/// The lines of a ListViewEx. Added and Removed fire once per line, Clear included.
	/// </summary>
	public class ListViewLineCollectionEx : CollectionWithEvents, IEnumerable<ListViewLineEx>
	{
		/// <summary>
		/// An index out of range gives null.
		/// </summary>
		new public ListViewLineEx this[int index]
		{
			get { return (index >= 0 && index < Count) ? (ListViewLineEx)List[index] : null; }
			set { List[index] = value; }
		}

		public void Add(ListViewLineEx line)
		{
			base.Add(line);
		}

		public void AddRange(IEnumerable<ListViewLineEx> lines)
		{
			foreach (var line in lines)
				base.Add(line);
		}

		public void Remove(ListViewLineEx line)
		{
			base.Remove(line);
		}

		new public void Clear()
		{
			for (int i = Count - 1; i >= 0; i--)
				List.RemoveAt(i);
		}

		new public IEnumerator<ListViewLineEx> GetEnumerator()
		{
			foreach (ListViewLineEx line in InnerList)
				yield return line;
		}

		IEnumerator<ListViewLineEx> IEnumerable<ListViewLineEx>.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
