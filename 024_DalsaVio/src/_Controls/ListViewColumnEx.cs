using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A column of a ListViewEx. Changing its width, visibility or display order lays out the
	/// columns of its list again.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ListViewColumnEx : Component
	{
		public event ListViewColumnCompareEventHandler compareColumns;

		private int _Width = 60;
		internal bool _Visible = true;
		private bool _Invisible;
		private int _VisibleIndex = -1;
		private bool _Multiline;
		public bool _AllowFullMinimize = false;
		public bool _CanResize = true;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ListViewColumnExCollection Parent { get; set; }

		[DefaultValue("")]
		public string Text { get; set; } = "";

		/// <summary>
		/// Setting the bounds of a shown column sets its width; a hidden column keeps its width.
		/// </summary>
		public Rectangle Bounds
		{
			get { return _Bounds; }
			set
			{
				_Bounds = value;
				if (Visible && value.Width != _Width)
				{
					_Width = value.Width;
					Relayout();
				}
			}
		}
		private Rectangle _Bounds;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle HeaderBounds { get; set; }

		[DefaultValue(60)]
		public int Width
		{
			get { return _Width; }
			set { _Width = value; Relayout(); }
		}

		public int? MinWidth { get; set; }

		[DefaultValue(90)]
		public int DefaultWidth { get; set; } = 90;

		/// <summary>
		/// A column marked Invisible is never offered in the column menu; Visible alone shows or hides it.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _Visible; }
			set { _Visible = value; Relayout(); }
		}

		[DefaultValue(false)]
		public bool Invisible
		{
			get { return _Invisible; }
			set { _Invisible = value; Relayout(); }
		}

		/// <summary>
		/// The display position; a column never placed keeps its definition position.
		/// </summary>
		public int VisibleIndex
		{
			get { return _VisibleIndex < 0 ? Index : _VisibleIndex; }
			set { _VisibleIndex = value; Relayout(); }
		}

		[Browsable(false)]
		public int Index
		{
			get { return Parent == null ? -1 : Parent.IndexOf(this); }
		}

		/// <summary>
		/// The position of the column's cells in each line, which follows definition order.
		/// </summary>
		[Browsable(false)]
		public int AbsoluteIndex
		{
			get { return Index; }
		}

		[DefaultValue(StaticImageList.eImages.None)]
		public StaticImageList.eImages ImageId { get; set; } = StaticImageList.eImages.None;

		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return (int)ImageId; }
			set { ImageId = (StaticImageList.eImages)value; }
		}

		[DefaultValue(null)]
		public string ImageName { get; set; }

		[DefaultValue(false)]
		public bool CanMultiline { get; set; }

		[DefaultValue(false)]
		public bool Multiline
		{
			get { return _Multiline; }
			set { _Multiline = value; }
		}

		[DefaultValue(null)]
		public string Splitter { get; set; }

		[DefaultValue(false)]
		public bool RightToLeft { get; set; }

		[Browsable(false)]
		public bool ComparableColumn
		{
			get { return compareColumns != null; }
		}

		public int CompareColumn(object obj1, object obj2)
		{
			return compareColumns(obj1, obj2);
		}

		private void Relayout()
		{
			if (Parent != null && Parent.Owner != null)
				Parent.Owner.RecomputeColumnBounds();
		}
	}

	/// <summary>
	/// The columns of a ListViewEx in definition order. Its XML holds the layout the user made
	/// (shown, width, display order, wrapping, alignment), applied back by column index.
	/// </summary>
	public class ListViewColumnExCollection : ObservableCollection<ListViewColumnEx>, IXmlGenerable
	{
		public ListViewEx Owner { get; private set; }

		public string Key { get; set; }
		public byte[] Data { get; set; }
		public bool FromXmlSuccessful { get; set; }

		/// <summary>
		/// The columns by their Index, as ColumnClick reports it.
		/// </summary>
		public ListViewColumnExCollection Map
		{
			get { return this; }
		}

		public void ToXml(XmlTextWriter writer)
		{
			writer.WriteStartElement(GetType().Name);
			if (Key != null)
				writer.WriteAttributeString("Key", Key);
			ToXmlCallBack(this, writer);
			writer.WriteEndElement();
		}

		public void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			foreach (ListViewColumnEx column in this)
			{
				w.WriteStartElement("Column");
				w.WriteAttributeString("Index", XmlConvert.ToString(column.Index));
				w.WriteAttributeString("Visible", XmlConvert.ToString(column._Visible));
				w.WriteAttributeString("Width", XmlConvert.ToString(column.Width));
				w.WriteAttributeString("VisibleIndex", XmlConvert.ToString(column.VisibleIndex));
				w.WriteAttributeString("Multiline", XmlConvert.ToString(column.Multiline));
				w.WriteAttributeString("RightToLeft", XmlConvert.ToString(column.RightToLeft));
				w.WriteEndElement();
			}
		}

		public void FromXml(XmlNode node, XmlGenerableEvent xmlevent)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element || child.Attributes["Index"] == null)
					continue;
				int index = XmlConvert.ToInt32(child.Attributes["Index"].Value);
				if (index < 0 || index >= Count)
					continue;
				ListViewColumnEx column = this[index];
				column.Visible = XmlConvert.ToBoolean(child.Attributes["Visible"].Value);
				column.Width = XmlConvert.ToInt32(child.Attributes["Width"].Value);
				column.VisibleIndex = XmlConvert.ToInt32(child.Attributes["VisibleIndex"].Value);
				column.Multiline = XmlConvert.ToBoolean(child.Attributes["Multiline"].Value);
				column.RightToLeft = XmlConvert.ToBoolean(child.Attributes["RightToLeft"].Value);
			}
			FromXmlSuccessful = true;
		}

		public ListViewColumnExCollection(ListViewEx owner)
		{
			Owner = owner;
		}

		public ListViewColumnEx GetColumn(int index)
		{
			return this[index];
		}

		public void AddRange(ListViewColumnEx[] columns)
		{
			foreach (var column in columns)
				Add(column);
		}

		protected override void InsertItem(int index, ListViewColumnEx item)
		{
			item.Parent = this;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Parent = null;
			base.RemoveItem(index);
		}
	}
}
