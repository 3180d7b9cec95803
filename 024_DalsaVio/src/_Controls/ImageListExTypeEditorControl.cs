/*
 * Provides a list control, built on ListViewEx, for picking an entry from an arbitrary collection
 * or from an image list. Init fills one row per non-null collection value and preselects the value
 * matching current. Each row is labelled through the context's type converter when the edited
 * control is an EnumDisplayControl with DrawString set. The ImageList/ImageIndex constructor
 * instead lists every image by its StaticImageList.eImages name and index. On mouse-up it writes
 * the chosen row into the ImageIndex and raises ValueChanged. RecalculateBounds sizes the control
 * to the widest row and at most ten rows, and the SizeChanged handler then fits the column to that
 * width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;

namespace DalsaVio._Controls
{
    [ToolboxItem(false)]
    public class ImageListExTypeEditorControl : UserControl
    {
        /// <summary>
        /// Backing delegate for ValueChanged. It is raised only from listViewEx1_MouseUp, which
        /// only InitEditor subscribes.
        /// </summary>
        private EventHandler _valueChanged;
        public event EventHandler ValueChanged
        {
            add
            {
                _valueChanged += value;
            }
            remove
            {
                _valueChanged -= value;
            }
        }
        /// <summary>
        /// Set by Init; supplies the property handler whose control and converter decide each row's
        /// text.
        /// </summary>
        _Utils.Context _Context;

        /// <summary>
        /// Set only by the two-argument constructor; listViewEx1_MouseUp writes the picked image
        /// into it.
        /// </summary>
        ImageIndex _ImageIndex;
        public ImageIndex ImageIndex
        {
            get { return _ImageIndex; }
        }

        public int SelectedIndex
        {
            get
            {
                // Returns the Index of the first line that is still marked Selected, or -1 when
                // there is none.
                foreach (ListViewLineEx line in listViewEx1.SelectedLines)
                {
                    if (line.Selected)
                    {
                        return line.Index;
                    }
                }
                return -1;
            }
            set
            {
                // The selection change is followed by a refresh so the list repaints with the new
                // highlight.
                listViewEx1.SetSelection(value);
                listViewEx1.RefreshList();
            }
        }
        public string Text
        {
            get
            {
                int index = SelectedIndex;
                // Yields the Tag of the selected row as a string, or an empty string when nothing
                // valid is selected.
                if (index >= 0 && index < listViewEx1.Lines.Count && listViewEx1.Lines.Count > 0)
                {
                    return listViewEx1.Lines[index].Tag.ToString();
                }
                return string.Empty;
            }
        }
        public void Init(_Utils.Context context, ImageListEx ImageList, ICollection collection, object current)
        {
            try
            {
                listViewEx1._AutoResizeLastColumn = false;
                _Context = context;
                // An empty image list is treated like none, so no row receives an ImageIndex.
                if (ImageList != null && ImageList.Images.Count > 0)
                {
                    listViewEx1.ImageList = ImageList;
                }
                else
                {
                    listViewEx1.ImageList = null;
                }
                // Selection and rows are both cleared first, so Init can be called again on the
                // same control.
                listViewEx1.SelectedLines.Clear();
                listViewEx1.Lines.Clear();
                listViewEx1.BeginInit();
                if (collection != null)
                {
                    // i counts only non-null values, so it serves as both the row index and the
                    // image slot; nulls consume neither.
                    int i = 0;
                    foreach (object value in collection)
                    {
                        if (value != null)
                        {
                            object nv = null;
                            // Row text is filled only when the edited control is an
                            // EnumDisplayControl that draws strings. Otherwise nv stays null and
                            // the row text is empty.
                            if (
                                _Context != null && _Context.PropertyHandler != null &&
                                _Context.PropertyHandler.control != null &&
                                (_Context.PropertyHandler.control is EnumDisplayControl)
                                )
                            {
                                EnumDisplayControl display = _Context.PropertyHandler.control as EnumDisplayControl;
                                if (display != null && display.DrawString)
                                {
                                    nv = value;
                                }
                                if (nv != null && _Context != null && _Context.PropertyHandler != null && _Context.PropertyHandler.converter != null)
                                {
                                    // The converter runs on the raw value with the context, so the
                                    // label is the converter's string rather than
                                    // value.ToString().
                                    nv = _Context.PropertyHandler.converter.ConvertToString(context, null, nv);
                                }
                            }
                            ListViewItemEx item = new ListViewItemEx(nv == null ? string.Empty : nv.ToString(), eItemInfo.DataItem);
                            if (ImageList != null && ImageList.Images.Count > 0)
                            {
                                // Image 0 is the fallback: with 3 images and 5 values the rows get
                                // images 0, 1, 2, 0, 0.
                                item.ImageIndex = 0;
                                if (i >= 0 && i < ImageList.Images.Count)
                                {
                                    item.ImageIndex = i;
                                }
                            }
                            // The line is created against listViewEx1.Lines and carries the raw
                            // collection value.
                            ListViewLineEx _line = new ListViewLineEx(1, listViewEx1.Lines, value);
                            _line.Items.Add(item);
                            // current is matched by ToString equality, so a distinct object with
                            // the same string form still counts as the current value.
                            if (current != null && value.ToString() == current.ToString())
                            {
                                SelectedIndex = i;
                            }
                            i++;
                        }
                    }
                }
                // Closes the BeginInit above before sizing, so RecalculateBounds measures the
                // filled list.
                listViewEx1.EndRefresh();
                RecalculateBounds();
            }
            catch (Exception ex)
            {
                // Failures are logged in Debug mode and leave in place whatever rows were added
                // before the error.
                _Utils.Logger.Instance.ShowException(ex, _Utils.Logger.eLogMode.Debug);
            }
        }
        /// <summary>
        ///Constructeur
        /// </summary>
        /// 
        public ImageListExTypeEditorControl()
        {
            InitializeComponent();
        }
        public ImageListExTypeEditorControl(
            ImageListEx ImageList, ImageIndex ImageIndex
            ): this()
        {
            // The stored ImageIndex is the object updated on each pick; it is not used to
            // preselect a row.
            _ImageIndex = ImageIndex;
            InitEditor(ImageList);
        }

        private void InitEditor(
            ImageListEx ImageList
            )
        {
            try
            {
                // Without an image list the control stays empty and MouseUp is never hooked, so
                // ValueChanged never fires.
                if (ImageList == null || ImageList.Images == null)
                {
                    return;
                }
                listViewEx1.ImageList = ImageList;
                listViewEx1.BeginInit();
                for (int i = 0; i < ImageList.Images.Count; i++)
                {
                    // Each row's value is the index as a string. Its label is the eImages name
                    // cast from the index plus the index, with image i shown beside it.
                    ListViewLineEx _Line = new ListViewLineEx(
                        1, listViewEx1.Lines, i.ToString());
                    ListViewItemEx _Item = new ListViewItemEx(
                        ((StaticImageList.eImages)i).ToString() + " : " + i.ToString(),
                        i, eItemInfo.DataItem);
                    _Line.Items.Add(_Item);
                }
                listViewEx1.EndRefresh();
                RecalculateBounds();
                // Subscribed only here and after the list is filled, so picks are reported only in
                // this mode.
                listViewEx1.MouseUp += new MouseEventHandler(listViewEx1_MouseUp);
            }
            catch (Exception ex)
            {
                _Utils.Logger.Instance.ShowException(ex, _Utils.Logger.eLogMode.Debug);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Code généré par le Concepteur Windows Form

        ListViewEx listViewEx1;
        ListViewColumnEx listViewColumnEx1;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewEx1 = new ListViewEx();
            this.listViewColumnEx1 = new ListViewColumnEx();
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewEx1
            // 
            this.listViewEx1.AutoScroll = true;
            this.listViewEx1.ClickableHeader = true;
            this.listViewEx1.ColumnHeaderHeight = 0;
            this.listViewEx1.Columns.AddRange(new ListViewColumnEx[] {
            this.listViewColumnEx1});
            this.listViewEx1.ContextMenuLine = null;
            this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewEx1.ImageList = null;
            this.listViewEx1.LineColoration = DalsaVio._Controls.ListViewColoration.None;
            this.listViewEx1.Location = new System.Drawing.Point(0, 0);
            this.listViewEx1.MultipleSelection = false;
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(240, 200);
            this.listViewEx1.TabIndex = 0;
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Bounds = new System.Drawing.Rectangle(0, 0, 222, 200);
            this.listViewColumnEx1.ImageIndex = -1;
            this.listViewColumnEx1.Text = "NoName";
            // 
            // ImageListExTypeEditorForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 200);
            this.Controls.Add(this.listViewEx1);
            this.Name = "ImageListExTypeEditorForm";
            this.SizeChanged += new System.EventHandler(this.ImageListExTypeEditorForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// list and List return the same inner ListViewEx.
        /// </summary>
        public ListViewEx list
        {
            get
            {
                return listViewEx1;
            }
        }
        public ListViewEx List
        {
            get { return listViewEx1; }
        }
        public void RecalculateBounds()
        {
            if (listViewEx1.Lines.Count > 0)
            {
                // Example: row height 18 with 25 rows gives 18 * 10 + 5 = 185 pixels tall, and 4
                // rows give 18 * 4 + 5 = 77. The width is the widest entry of column 0.
                int maxWidth = listViewEx1.MaxWidth(0);
                Bounds = new Rectangle(Bounds.X, Bounds.Y, maxWidth,
                    listViewEx1.Lines[0].Bounds.Height * Math.Min(listViewEx1.Lines.Count, 10) + 5);
            }
        }
        private void ImageListExTypeEditorForm_SizeChanged(object sender, EventArgs e)
        {
            // Beyond ten rows the column leaves room for the vertical scrollbar plus 2 pixels, so
            // width 240 with a 17-pixel scrollbar gives 221. Otherwise 1 pixel is left.
            listViewColumnEx1.Bounds = new Rectangle(listViewColumnEx1.Bounds.X,
                    listViewColumnEx1.Bounds.Y, Bounds.Width - (listViewEx1.Lines.Count > 10 ? listViewEx1.VSC.Bounds.Width + 2 : 1), listViewColumnEx1.Bounds.Height);
            listViewEx1.RefreshList();
        }
        private void listViewEx1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // The selected row number is taken directly as the eImages value; this relies on
                // InitEditor listing rows in index order.
                _ImageIndex.Index = (StaticImageList.eImages)SelectedIndex;
                // Subscriber errors are caught and logged on their own, apart from failures of the
                // assignment above.
                try
                {
                    if (_valueChanged != null)
                    {
                        // The sender is the list control and the event args are null, so handlers
                        // read ImageIndex or SelectedIndex for the result.
                        _valueChanged.Invoke(sender, null);
                    }
                }
                catch (Exception exb)
                {
                    _Utils.Logger.Instance.ShowException(exb, _Utils.Logger.eLogMode.Debug);
                }
            }
            catch (Exception ex)
            {
                _Utils.Logger.Instance.ShowException(ex, _Utils.Logger.eLogMode.Debug);
            }
        }
    }
}
