/*
 * Models one cell of a custom list view and the collection that holds a line's cells. A data item
 * shows its PropertyName as literal text. Any other item reads a property from its parent line's
 * Tag through a PropertyHandlerInfo that is fetched lazily and then cached. GenerateString builds
 * the display text and caches it, reshapes line breaks using the column's Splitter and Multiline
 * settings, shortens long text, and asks the owning list view for the row height. The collection
 * calls GenerateString in Add and AddRange, so a non-data item needs its ParentLine set before it
 * is added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	public sealed class ListViewItemEx
	{
        /// <summary>
        /// Replaces CRLF when a column with an empty Splitter is shown on one line: a comma with a
        /// non-breaking space on each side.
        /// </summary>
        static internal string _escapes = "\u00A0" + "," + "\u00A0";

        public delegate Color? ComputeItemColor(object tag);
        bool autoRefresh;
        PropertyHandlerInfo _PropertyHandler;
        public int TextAndImageOffset { get; set; }
        public int ItemWidth { get; internal set; }
        public Bitmap Image { get; set; }
        public int ColumnIndex { get; set; }
        public StaticImageList.eImages ImageId { get; set; } = StaticImageList.eImages.None;
        public int ImageIndex { get { return (int)ImageId; } set { ImageId = (StaticImageList.eImages)value; } }
        /// <summary>
        /// Resolves the column from ColumnIndex in the parent list view's Columns. It returns null
        /// when any link in the chain is null or the index is out of range; for example,
        /// ColumnIndex 3 with three columns gives null.
        /// </summary>
        public ListViewColumnEx Column 
        {
            get
            {
                if (ParentLine != null)
                {
                    if (ParentLine.ListViewEx != null)
                    {
                        if (ParentLine.ListViewEx.Columns != null)
                        {
                            if (ParentLine.ListViewEx.Columns.Count > 0)
                            {
                                if (ColumnIndex >= 0 && ColumnIndex < ParentLine.ListViewEx.Columns.Count)
                                {
                                    return ParentLine.ListViewEx.Columns[ColumnIndex];
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }
		public Object PropertyName { get; private set; }
        public ComputeItemColor ItemColorHandler { get; set; }
        /// <summary>
        /// Computed again on every read by passing the parent line's Tag to the handler; null means
        /// no colour override.
        /// </summary>
        public Color? ItemTextColor 
        {
            get
            {
                if (ItemColorHandler != null && ParentLine != null)
                {
                    return ItemColorHandler(ParentLine.Tag);
                }
                return null;
            }
        }
        /// <summary>
        /// Resolved on the first read and then cached. Data items never resolve a handler, so for
        /// them this stays null.
        /// </summary>
        public PropertyHandlerInfo PropertyHandler 
        { 
            get 
            {
                if (_PropertyHandler == null && !this.IsDataItem)
                {
                    _PropertyHandler = PropertyHandlerInfo.GetPropertyHandlerInfo(ParentLine.Tag, PropertyName as String);
                }
                return _PropertyHandler;
            }
        }
        public ListViewLineEx ParentLine { get; set; }
        /// <summary>
        /// True unless the ReadOnly flag is set; the other Is* properties test for their single
        /// flag being present.
        /// </summary>
        public bool IsEditable { get { return ((this.Info & eItemInfo.ReadOnly) != eItemInfo.ReadOnly); } }
		public bool IsDataItem { get { return ((this.Info & eItemInfo.DataItem) == eItemInfo.DataItem); } }
		public bool IsOnEdit { get { return ((this.Info & eItemInfo.OnEdit) == eItemInfo.OnEdit); } }
		public bool IsLocked { get { return ((this.Info & eItemInfo.Locked) == eItemInfo.Locked); } }
        public bool IsSpecialLock { get { return ((this.Info & eItemInfo.SpecialLock) == eItemInfo.SpecialLock); } }
        public bool IsDisplayControl { get { return ((this.Info & eItemInfo.DisplayControl) == eItemInfo.DisplayControl); } }

        public void RemoveInfo(eItemInfo info) { this.Info &= ~info; }
		public void AddInfo(eItemInfo info) { this.Info |= info; }
		public eItemInfo Info { get; set; }
		public int Height { get; private set; }
        string cacheString;
		public void GenerateString()
		{
            // A data item displays PropertyName itself; every other item formats the Tag's
            // property through the handler.
            if (this.IsDataItem == true) 
            {
                cacheString = this.PropertyName.ToString();
            } 
            else 
            {
                cacheString = PropertyHandler.ConvertToString(this.ParentLine.Tag);
            }
            ListViewColumnEx col = this.Column;
            if (col != null)
            {
                // With a non-empty Splitter, each splitter is turned into CRLF, but only when the
                // column both allows and uses multiline display.
                if (String.IsNullOrEmpty(col.Splitter) == false)
                {
                    if (col.CanMultiline == true )
                    {
                        if (col.Multiline == true )
                        {
                            this.cacheString = this.cacheString.Replace(col.Splitter, "\r\n");
                        }
                    }
                } else 
                if (col.Splitter != null && col.Splitter.Length == 0)
                {
                    // An empty but non-null Splitter on a multiline-capable column that is
                    // currently single-line folds each CRLF into _escapes. A null Splitter leaves
                    // the text untouched.
                    if (col.CanMultiline == true )
                    {
                        if (col.Multiline == false )
                        {
                            this.cacheString = this.cacheString.Replace("\r\n", _escapes);
                        }
                    }
                }
            }
            // Text of up to 8003 characters is kept whole. Text of 8004 characters is cut to 8000
            // plus "...", which is 8003 again, so a second call does not shorten it further.
            const int maxCharsForDisplay = 8000;
            const int maxCharsForCache = maxCharsForDisplay + 3;
            if (this.cacheString.Length > maxCharsForCache)
            {
                this.cacheString = this.cacheString.Substring(0, maxCharsForDisplay) + "...";
            }

            // Height is measured only when the list view exists, is not disposed and has a window
            // handle; otherwise Height keeps its previous value, which starts at 0.
            if (this.ParentLine != null)
            {
                if (this.ParentLine.ListViewEx != null)
                {
                    if (this.ParentLine.ListViewEx._Disposed == false)
                    {
                        if (this.ParentLine.ListViewEx.Handle != IntPtr.Zero)
                        {
                            this.Height = this.ParentLine.ListViewEx.CalculateItemHeight(this, this.cacheString);
                        }
                    }
                }
            }
		}
        /// <summary>
        /// With autoRefresh set, the text is rebuilt on every call so it follows changes to Tag.
        /// Otherwise this returns the text cached by the last GenerateString, which is null before
        /// the first call.
        /// </summary>
        public string ToString()
        {   
            if (this.autoRefresh)
            {
                GenerateString();
            }
            return cacheString;
        }

		public ListViewItemEx(String propertyname) : this(propertyname, eItemInfo.None) { }
		public ListViewItemEx(eItemInfo info) : this("____DUMMY____", info) { }
		/// <summary>
		/// Passes an empty imageId to the string-image constructor, which leaves Image null.
		/// </summary>
		public ListViewItemEx(String propertyname, eItemInfo info, bool autoRefresh = false) : this(propertyname, "", info, autoRefresh) { } 
		public ListViewItemEx(String propertyname, Bitmap image, eItemInfo info, bool autoRefresh = false) 
		{ 
			this.PropertyName = propertyname;
			this.Info = info;
			this.Image = image;
            this.autoRefresh = autoRefresh;
		}
		/// <summary>
		/// A cell that cannot be edited when edit is false.
		/// </summary>
		public ListViewItemEx(String propertyname, eItemInfo info, bool edit, bool autoRefresh = false)
			: this(propertyname, edit ? info : info | eItemInfo.ReadOnly, autoRefresh) { }
		/// <summary>
		/// Runs after the chained constructor; ImageIndex is stored as the eImages value ImageId.
		/// </summary>
		public ListViewItemEx(String propertyname, int imageIndex, eItemInfo info) : this(propertyname, info)
		{
			this.ImageIndex = imageIndex;
		}
		public ListViewItemEx(String propertyname, String imageId, eItemInfo info, bool autoRefresh = false) 
		{ 
			this.PropertyName = propertyname;
			this.Info = info;
            if (!String.IsNullOrEmpty(imageId))
            {
			    this.Image = Resources.GetBitmap(imageId);
            }
            else
            {
                this.Image = null;
            }
            this.autoRefresh = autoRefresh;
		}
	}

	public sealed class ListViewItemExCollection : CollectionWithEvents, IEnumerable<ListViewItemEx>
	{
		new public IEnumerator<ListViewItemEx> GetEnumerator()
		{
			foreach (ListViewItemEx item in InnerList)
				yield return item;
		}
		IEnumerator<ListViewItemEx> IEnumerable<ListViewItemEx>.GetEnumerator() { return GetEnumerator(); }
		/// <summary>
		/// Generates the item's text and height as soon as it is added, so ParentLine and the
		/// column should be set first.
		/// </summary>
		public void Add(ListViewItemEx item) { base.Add(item); item.GenerateString(); }
		public void AddRange(ListViewItemEx[] items) { foreach (var item in items) { base.Add(item); item.GenerateString(); } }
		public void Remove(ListViewItemEx item) { base.Remove(item); }
		/// <summary>
		/// The setter replaces the entry without calling GenerateString, so the new item keeps
		/// whatever text it has already cached.
		/// </summary>
		new public ListViewItemEx this[int Index] { get { return List[Index] as ListViewItemEx; } set { List[Index] = value; } }
	}}
