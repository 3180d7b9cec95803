/*
 * Draws a scrollable list of lines and columns on a UserControl that hosts its own two scrollbars,
 * and handles painting, selection, column resizing and column reordering itself.
 * RecalculateLineBounds stacks the lines below the header, and the scrollbar values become
 * zero-or-negative X and Y offsets that OnPaint applies as a translation.
 * RecalculateVisibleIndices keeps the range of lines near the view, so that drawing, hit testing
 * and paging only walk that range. Mouse and key handlers update one shared cursor state (selected
 * index, cell and item) and route line picks through SetSelection, which chooses single, control
 * or shift behaviour from the modifier keys. Bulk changes belong between BeginRefresh and
 * EndRefresh: painting and the line-count event are held back, then EndRefresh sorts, lays out,
 * sizes the scrollbars, sets colours, raises Refreshed and repaints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio._Controls
{
    /// <summary>
    /// ISupportInitialize lets designer code wrap setup in BeginInit and EndInit, which reuse
    /// BeginRefresh and EndRefresh so nothing is painted until EndInit has laid out the columns and
    /// lines.
    /// </summary>
    [ToolboxBitmap(typeof(ListView))]
    public class ListViewEx : UserControl, ISupportInitialize, IBrowsableListView
    {
        /// <summary>
        /// Refreshed is raised at the end of each EndRefresh; SelectedIndexChanged comes from
        /// SetSelection, the SelectedIndex setter, UnselectAll, SelectAll, Escape and line removal.
        /// </summary>
        public event EventHandler Refreshed;
        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// ColumnClick is raised on mouse up only when ClickableHeader is set and the press and
        /// release fall on the same header column without a drag; ItemClick carries 1 for a single
        /// click and 2 for a double click on a cell.
        /// </summary>
        public event ColumnClickEventHandler ColumnClick;
        public event ListClickEventHandler ItemClick;
        /// <summary>
        /// These three are raised from OnKeyDown with null event data; EnterPressed fires after the
        /// cell click or double-click hook has run.
        /// </summary>
        public event EventHandler DeletePressed;
        public event EventHandler EscapePressed;
        public event EventHandler EnterPressed;

        #region Customization

        /// <summary>
        /// Tooltip text per column, filled by SetHeaderToolTip and looked up by
        /// ListViewEx_MouseMove when the pointer is over a header cell.
        /// </summary>
        private readonly Dictionary<ListViewColumnEx, string> _headerTooltips = new Dictionary<ListViewColumnEx, string>();

        public event EventHandler LineCountChanged;
        /// <summary>
        /// Raises LineCountChanged with null event data. Line additions and removals call it
        /// directly, unless a refresh is in progress, in which case they only set
        /// lineCountChangedEventPostponed.
        /// </summary>
        private void OnLineCountChanged()
        {
            if (LineCountChanged != null)
                LineCountChanged(this, null);
        }

        /// <summary>
        /// Set instead of raising LineCountChanged while _noredraw is on; EndRefresh raises the
        /// event once and clears the flag, so adding 100 lines in one refresh gives a single event.
        /// </summary>
        private bool lineCountChangedEventPostponed;
        /// <summary>
        /// True from a mouse or key press until its release. SetSelectionMode honours Ctrl and
        /// Shift only while it is set, so SetSelection called from code always acts as a single
        /// selection.
        /// </summary>
        private bool _selectedByUserInput;
        /// <summary>
        /// Set by BeginRefresh and cleared at the very end of EndRefresh; OnPaint returns at once
        /// while it is true.
        /// </summary>
        private bool _noredraw;

        /// <summary>
        /// Menu shown on a right click over a line below the header, after that line has been
        /// selected.
        /// </summary>
        [Category("_DalsaVio"), DefaultValue(null)]
        public ContextMenu ContextMenuLine { get; set; }

        /// <summary>
        /// Fill for unselected, unhovered lines when LineColoration is None or any value the switch
        /// in DrawLineBackground does not name.
        /// </summary>
        private SolidBrush _ColorationBrush = Drawing.Brushes._ControlLightLight;
        /// <summary>
        /// Lightened variant of the enabled colour, used for the line under the mouse by
        /// DrawLineBackground and DrawCellBackground.
        /// </summary>
        private readonly SolidBrush lineHoverBrush = new SolidBrush(ControlPaint.LightLight(Drawing.Colors._EnabledColor));
        protected bool _DrawHorizontalGridLines = true;
        protected bool _DrawVerticalGridLines = false;
        protected bool _DrawImgBackgroung = false;
        /// <summary>
        /// Chooses how DrawLineBackground fills plain lines. MultilineSeparation can switch it
        /// between None and CustomAndTwoLine by itself, and SetupColors only assigns stripe brushes
        /// for the two-line values.
        /// </summary>
        [Category("_DalsaVio"), DefaultValue(ListViewColoration.None)]
        public ListViewColoration LineColoration { get; set; }

        private Pen _HorizontalLinePen = Drawing.Pens._Control;
        private Pen _VerticalLinePen = Drawing.Pens._Control_2;
        /// <summary>
        /// When true, a right click in the header band shows the column menu that ColumnsMenu_Popup
        /// builds.
        /// </summary>
        protected bool _ShowHearderMenu = true;
        private Pen _BorderPen = Drawing.Pens._ControlDark;
        private readonly Font _TextBoldFont = Drawing.Fonts._MediumBold;

        /// <summary>
        /// Height of the header band. Line layout starts one pixel below it, and every hit test
        /// compares Y against it to tell header clicks from line clicks.
        /// </summary>
        protected int _ColumnHeaderHeight = 19;

        private bool _MultipleSelection = true;

        protected ImageListEx _ImageList;
        [Category("_DalsaVio"), DefaultValue(null)]
        public ImageListEx ImageList
        {
            get { return _ImageList; }
            set
            {
                // Line heights do not depend on the image list in RecalculateLineBounds, but the
                // layout is refreshed here so a new list is drawn against current bounds.
                _ImageList = value;
                RecalculateLineBounds();
            }
        }

        [Category("_DalsaVio"), DefaultValue(true)]
        public virtual bool DrawHorizontalGridLines
        {
            get { return _DrawHorizontalGridLines; }
            set { _DrawHorizontalGridLines = value; }
        }

        [Category("_DalsaVio"), DefaultValue(true)]
        public virtual bool ShowHearderMenu
        {
            get { return _ShowHearderMenu; }
            set { _ShowHearderMenu = value; }
        }

        [Category("_DalsaVio"), DefaultValue(false)]
        public virtual bool DrawVerticalGridLines
        {
            get { return _DrawVerticalGridLines; }
            set { _DrawVerticalGridLines = value; }
        }

        [Category("_DalsaVio"), DefaultValue(false)]
        public virtual bool DrawImgBackgroung
        {
            get { return _DrawImgBackgroung; }
            set { _DrawImgBackgroung = value; }
        }

        /// <summary>
        /// Setting this only stores the value; padding, header rectangle and line bounds pick it up
        /// at the next SetScrollbarsVisibilities, OnResize or RecalculateLineBounds call.
        /// </summary>
        [Category("_DalsaVio"), DefaultValue(19)]
        public int ColumnHeaderHeight
        {
            get { return _ColumnHeaderHeight; }
            set { _ColumnHeaderHeight = value; }
        }

        /// <summary>
        /// Enables ColumnClick and the one-pixel pressed look that DrawColumns gives a header being
        /// pressed or resized.
        /// </summary>
        [Category("_DalsaVio"), DefaultValue(false)]
        public bool ClickableHeader
        {
            get { return _ClickableHeader; }
            set { _ClickableHeader = value; }
        }

        /// <summary>
        /// Enables reordering columns by dragging their headers, and the reset-order entry at the
        /// end of the column menu.
        /// </summary>
        [Category("_DalsaVio"), DefaultValue(false)]
        public bool DraggableColumns { get; set; }

        /// <summary>
        /// When false, SetSelectionMode forces single selection and Ctrl+A does nothing.
        /// </summary>
        [Category("ListViewEx"), DefaultValue(true)]
        public virtual bool MultipleSelection
        {
            get { return _MultipleSelection; }
            set { _MultipleSelection = value; }
        }

        [Category("ListViewEx"), DefaultValue(true)]
        public bool AutoResizeLastColumn
        {
            get { return _AutoResizeLastColumn; }
            set { _AutoResizeLastColumn = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Backing value for AutoResizeLastColumn; RecalculateLastColumn returns without changes
        /// when it is false.
        /// </summary>
        public bool _AutoResizeLastColumn = true;
        /// <summary>
        /// Created in the constructor with this control as owner; each change of the collection
        /// recomputes the column positions.
        /// </summary>
        protected ListViewColumnExCollection _Columns;
        [Category("_DalsaVio"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ListViewColumnExCollection Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }

        private readonly Font _TextFont = Drawing.Fonts._Medium;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font TextFont
        {
            get { return _TextFont; }
        }

        protected Font _TextItalicFont = Drawing.Fonts._MediumItalic;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font TextItalicFont
        {
            get { return _TextItalicFont; }
        }

        protected Font _TextBoldItalicFont = Drawing.Fonts._BigBoldItalic;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font TextBoldItalicFont
        {
            get { return _TextBoldItalicFont; }
        }

        protected SolidBrush _TextItalicColorBrush = Drawing.Brushes._Custom_82_134_206;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush TextItalicColorBrush
        {
            get { return _TextItalicColorBrush; }
            set { _TextItalicColorBrush = value; }
        }

        /// <summary>
        /// Stripe brushes that SetupColors hands to even and odd lines for the two-line
        /// colorations; index 0 counts as even.
        /// </summary>
        protected SolidBrush _EvenNumberedLineBrush = Drawing.Brushes._ControlLightLight;
        [Browsable(false)]
        public SolidBrush EvenNumberedLineBrush
        {
            get { return _EvenNumberedLineBrush; }
            set { _EvenNumberedLineBrush = value; }
        }

        protected SolidBrush _OddNumberedLineBrush = Drawing.Brushes._GrayLightLight;
        [Browsable(false)]
        public SolidBrush OddNumberedLineBrush
        {
            get { return _OddNumberedLineBrush; }
            set { _OddNumberedLineBrush = value; }
        }

        /// <summary>
        /// Text colour for every cell while the control is disabled, whatever the item or line
        /// colour says.
        /// </summary>
        protected SolidBrush _DisabledTextColorBrush = Drawing.Brushes._ControlDark;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush DisabledTextColorBrush
        {
            get { return _DisabledTextColorBrush; }
            set { _DisabledTextColorBrush = value; }
        }

        protected SolidBrush _TextColorBrush = Drawing.Brushes._ControlText;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush TextColorBrush
        {
            get { return _TextColorBrush; }
            set { _TextColorBrush = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TextColor
        {
            get { return _TextColorBrush.Color; }
            // A new brush replaces the field, so the shared brush it held before is not changed
            // and other lists using it keep their colour.
            set { _TextColorBrush = new SolidBrush(value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TextItalicColor
        {
            get { return _TextItalicColorBrush.Color; }
            set { _TextItalicColorBrush = new SolidBrush(value); }
        }

        protected SolidBrush _SelectedTextColorBrush = Drawing.Brushes._ControlText;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush SelectedTextColorBrush
        {
            get { return _SelectedTextColorBrush; }
            set { _SelectedTextColorBrush = value; }
        }

        /// <summary>
        /// -1 means no current line. _LastIndex receives the previous value each time SetSelection
        /// runs.
        /// </summary>
        protected int _SelectedIndex = -1;
        protected int _LastIndex = -1;


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedCell
        {
            get { return _SelectedCell; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            // An out-of-range value sets -1 and returns without touching the current selection or
            // raising an event. A valid value clears everything through UnselectAll, which itself
            // raises SelectedIndexChanged, then marks the one line and raises the event again;
            // unlike SetSelection it does not scroll and does not rebuild SelectedIndices.
            set 
            {
                _SelectedIndex = value;
                if (!IsValidIndex(value))
                {
                    _SelectedIndex = -1; 
                    return;
                }

                UnselectAll();
                _SelectedLines.Add(Lines[value]);
                Lines[value].Selected = true;

                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LastIndex
        {
            get { return _LastIndex; }
        }

        /// <summary>
        /// The line collection; its Added and Removed events are wired in the constructor to keep
        /// each line's Index, owner and the selection lists in step.
        /// </summary>
        protected ListViewLineCollectionEx _Lines = new ListViewLineCollectionEx();
        /// <summary>
        /// Rebuilt from the lines' Selected flags by RebuildSelectedLists, in line order;
        /// SetSelection also appends to it directly before that rebuild.
        /// </summary>
        protected ListViewLineCollectionEx _SelectedLines;
        /// <summary>
        /// Assigned only when a line that is already selected is added to the collection.
        /// </summary>
        protected ListViewLineEx _SelectedLine;
        protected int[] _SelectedIndices;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListViewLineCollectionEx SelectedLines
        {
            get { return _SelectedLines; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListViewLineEx SelectedLine
        {
            get { return _SelectedLine; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] SelectedIndices
        {
            get { return _SelectedIndices; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListViewLineCollectionEx Lines
        {
            get { return _Lines; }
        }

        /// <summary>
        /// false sorts ascending, true negates the comparer result in Sort.
        /// </summary>
        private bool _DescSortOrder = true;
        private int _SortColumnIndex = -1;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SortColumnIndex
        {
            get { return _SortColumnIndex; }
            // Setting the column already in use again flips the direction; any other value, or an
            // index outside the columns, resets to ascending. Example: set 2 gives ascending, set
            // 2 again gives descending, set 3 gives ascending. Sorting itself happens in the next
            // EndRefresh.
            set
            {
                if (_SortColumnIndex == value && _SortColumnIndex >= 0 && _SortColumnIndex < _Columns.Count)
                    _DescSortOrder = !_DescSortOrder;
                else
                    _DescSortOrder = false;

                _SortColumnIndex = value;
            }
        }

        /// <summary>
        /// Zero or negative: the ValueChanged handler stores minus the scrollbar value, and OnPaint
        /// translates line drawing by it.
        /// </summary>
        protected int _YScrollOffset = 0;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int YScrollOffset
        {
            get { return _YScrollOffset; }
            // Takes the same sign the getter returns: setting -40 moves the scrollbar to 40 and
            // the handler stores -40 back. Positive values become negative scrollbar values and
            // clamp to the scrollbar minimum.
            set { SetBoundedValue(vScrollBar, -value); }
        }

        protected int _XScrollOffset = 0;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int XScrollOffset
        {
            get { return _XScrollOffset; }
        }

        /// <summary>
        /// Last mouse position in content coordinates, that is client position minus the scroll
        /// offsets, so it can be compared directly with column and line bounds.
        /// </summary>
        protected Point _CurrentMousePosition = new Point(0, 0);
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point CurrentMousePosition
        {
            get { return _CurrentMousePosition; }
        }

        protected bool _Locked = false;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Locked
        {
            get
            {
                return _Locked;
            }
            set
            {
                // The colour mode is adjusted before LockUnlock flags every item and repaints.
                _Locked = value;
                MultilineSeparation();
                LockUnlock();
            }
        }

        private Point _LastMousePosition = new Point(0, 0);

        /// <summary>
        /// Control bounds seen at the end of the previous OnResize, used to measure how much the
        /// control grew.
        /// </summary>
        protected Rectangle _LastRect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Cell under the selection cursor: line _SelectedIndex, column _SelectedCell. Ctrl+C
        /// copies its text and the double-click checks compare against it.
        /// </summary>
        protected ListViewItemEx _SelectedItem = null;
        private int _SelectedCell = -1;
        /// <summary>
        /// Set by SetSelection: Down when the new index is above the previous one, Up otherwise,
        /// and None after a single-mode pick of a line that was not selected.
        /// </summary>
        public eUpDown _SelectionDirection = eUpDown.None;

        #endregion

        #region Variables
        private bool _LeftButtonDown = false;
        /// <summary>
        /// Raw e.X values from consecutive mouse moves; their difference is the width change
        /// applied while a column is being resized.
        /// </summary>
        private int _LastScreenMouseX;
        private int _CurrentScreenMouseX;

        /// <summary>
        /// True from a left press on a header separator until the left button is released.
        /// </summary>
        protected bool _ResizingColumn = false;



        /// <summary>
        /// Scratch rectangle shared by the drawing methods. DrawCells sets it to the whole cell for
        /// DrawCellBackground, then DrawCell overwrites it with the text area, so the two calls
        /// must stay in that order.
        /// </summary>
        protected Rectangle _textbounds = new Rectangle(0, 0, 0, 0);
        private RectangleF _fbounds = new Rectangle(0, 0, 0, 0);

        protected ListViewColumnEx _CurrentResizingColumn = null;

        /// <summary>
        /// Inclusive range of lines that drawing and GetLineUnderMouse walk; -1 when there are no
        /// lines or nothing is in view.
        /// </summary>
        private int _FirstVisibleItem = -1;
        private int _LastVisibleItem = -1;

        /// <summary>
        /// Anchor of a shift selection. It moves on plain or Ctrl picks and stays put while Shift
        /// is held.
        /// </summary>
        private int _FirstShiftIndex = 0;

        /// <summary>
        /// The values are distinct bits and SetSelection tests them with a bitwise AND, although
        /// only one mode is stored at a time.
        /// </summary>
        enum eSelectionMode
        {
            Single = 1,
            Control = 2,
            Shift = 4,
            Mouse = 8,
            All = 16
        }

        /// <summary>
        /// Set at the start of Dispose; RecalculateTextWidth returns -1 once it is true so no
        /// measuring is done on a disposed control.
        /// </summary>
        public bool _Disposed = false;
        private ListViewEx.eSelectionMode _SelectionMode = ListViewEx.eSelectionMode.Single;
        private ListViewEx.eSelectionMode _LastSelectionMode = ListViewEx.eSelectionMode.Single;

        /// <summary>
        /// Press position in client coordinates, not shifted by the scroll offsets like
        /// _CurrentMousePosition.
        /// </summary>
        protected Point _MouseDownPosition = new Point(0, 0);

        /// <summary>
        /// Rectangle of the system drag size centred on the press point, set when a single click
        /// lands on a cell and emptied when a click falls elsewhere.
        /// </summary>
        private Rectangle _dragBoxFromMouseDown = Rectangle.Empty;

        /// <summary>
        /// Its items are rebuilt each time it pops up, from the current column states.
        /// </summary>
        private ContextMenu _ColumnsMenu = new ContextMenu();
        private Rectangle _HeaderRectangle = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Index of the line under the mouse, or -1; DrawLineBackground and DrawCellBackground use
        /// it for the hover fill.
        /// </summary>
        private int lastHoverLineIndex = -1;

        /// <summary>
        /// Pixel gaps placed before the image and before the text, used the same way for cells,
        /// headers and width measuring.
        /// </summary>
        private const int _ImageOffset = 3;
        private const int _TextOffset = 3;
        #endregion

        #region Members Initialisation
        public ListViewEx()
        {
            _Columns = new ListViewColumnExCollection(this);

            // Any change to the column collection lays the visible columns out again side by side.
            _Columns.CollectionChanged += delegate(object s, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                RecomputeColumnBounds();
            };

            this.InitializeComponent();
            
            // Reading Handle creates the window handle now, so a measuring Graphics exists before
            // the control is shown; CalculateItemHeight and RecalculateTextWidth measure with it.
            Graphics = Graphics.FromHwnd(this.Handle);

            try
            {
                this.BackColor = Drawing.Colors._ControlLightLight;

                // All painting happens in OnPaint into an off-screen buffer; AllPaintingInWmPaint
                // skips the separate background erase and ResizeRedraw repaints the whole control
                // on each resize.
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                            
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
            
                _SelectedLines = new ListViewLineCollectionEx();

                // The handlers keep each line's Index and owner, the selection lists and the
                // layout in step with the collection.
                _Lines.Added += _Lines_Added;
                _Lines.Removed += _Lines_Removed;

                // The corner panel and the bottom strip take the system scrollbar sizes so the
                // corner square lines up with both bars.
                bottomRightPanel.Width = SystemInformation.VerticalScrollBarWidth;
                bottomContainerPanel.Height = SystemInformation.HorizontalScrollBarHeight;

                vScrollBar.Width = SystemInformation.VerticalScrollBarWidth;
                // The UserControl's own horizontal scrolling stays off; scrolling is done by the
                // hosted hScrollBar and the offsets it drives.
                HorizontalScroll.Maximum = 0;
                HorizontalScroll.Visible = false;

                _ColumnsMenu.Popup += ColumnsMenu_Popup;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Marks the control as disposed before releasing the designer components and the header
        /// gradient brush that OnResize creates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _Disposed = true;

            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                if (_HeaderBrush != null)
                {
                    _HeaderBrush.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        public bool HasSelection()
        {
            return SelectedLines != null && SelectedLines.Count > 0;
        }

        public bool HasSingleSelection()
        {
            return SelectedLines != null && SelectedLines.Count == 1;
        }

        #region Perso
        /// <summary>
        /// Adds or removes the Locked info on every item of every line to match _Locked, then
        /// repaints.
        /// </summary>
        public void LockUnlock()
        {
            try
            {
                foreach (var line in Lines)
                {
                    foreach (var item in line.Items)
                    {
                        if (_Locked)
                            item.AddInfo(eItemInfo.Locked);
                        else
                            item.RemoveInfo(eItemInfo.Locked);
                    }
                }

                Invalidate();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// True as soon as one visible column has Multiline set; null entries are skipped and
        /// hidden columns do not count.
        /// </summary>
        private bool IsMultiLine()
        {
            try
            {
                foreach (ListViewColumnEx c in _Columns)
                {
                    if (c != null)
                    {
                        if (c.Visible && c.Multiline)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        /// <summary>
        /// Switches None to CustomAndTwoLine when a visible multiline column exists and back to
        /// None when none does; any other coloration is left as it is. Called from the Locked
        /// setter and from EndRefresh.
        /// </summary>
        private void MultilineSeparation()
        {
            try
            {
                bool multiline = IsMultiLine();
                if (multiline && LineColoration == ListViewColoration.None)
                {
                    this.LineColoration = ListViewColoration.CustomAndTwoLine;
                }
                else if (!multiline && this.LineColoration == ListViewColoration.CustomAndTwoLine)
                {
                    this.LineColoration = ListViewColoration.None;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }
        #endregion

        #region Events interception

        /// <summary>
        /// Priority is selected fill, then hover fill, then the coloration mode. With Custom or a
        /// two-line mode and no brush on the line nothing is filled, so the control background
        /// shows.
        /// </summary>
        protected virtual void DrawLineBackground(Graphics graph, ListViewLineEx line, Rectangle rect)
        {
            if (line.Selected)
            {
                graph.FillRectangle(Drawing.Brushes._BlueLight, rect);
                return;
            }

            if (line.Index == lastHoverLineIndex)
            {
                graph.FillRectangle(lineHoverBrush, rect);
                return;
            }

            switch (LineColoration)
            {
                case ListViewColoration.None:
                    graph.FillRectangle(_ColorationBrush, rect);
                    break;
                case ListViewColoration.Custom:
                    if (line.BackGroundBrush != null)
                        graph.FillRectangle(line.BackGroundBrush, rect);
                    break;
                case ListViewColoration.TwoLineColoration:
                case ListViewColoration.CustomAndTwoLine:
                    if (line.TwoLineColorationBrush != null)
                        graph.FillRectangle(line.TwoLineColorationBrush, rect);
                    break;
                default:
                    graph.FillRectangle(_ColorationBrush, rect);
                    break;
            }
        }

        /// <summary>
        /// Called with the graphics already translated by both scroll offsets, so line bounds are
        /// used as they are. Backgrounds and cells are drawn first and grid lines in a second pass,
        /// so a cell of the next line cannot cover the bottom border of the previous one.
        /// </summary>
        protected virtual void DrawLines(Graphics graph)
        {
            try
            {
                if (_Lines == null || _FirstVisibleItem < 0 || _LastVisibleItem < 0 || _Lines.Count == 0)
                    return;

                Rectangle rect = new Rectangle(0, 0, 0, 0);
                for (int i = _FirstVisibleItem; i <= _LastVisibleItem; i++)
                {
                    ListViewLineEx line = _Lines[i];
                    if (line == null)
                        break;

                    rect.X = 0;
                    rect.Y = line.Bounds.Y;
                    // The offset is zero or negative, so the band is widened by the scrolled
                    // amount: width 400 with offset -100 gives 0 to 500, which the translation
                    // maps to -100 to 400 and still reaches the right edge.
                    rect.Width = this.Bounds.Width - _XScrollOffset;
                    rect.Height = line.Bounds.Height;

                    DrawLineBackground(graph, line, rect);

                    // For a selected line, top and bottom borders are drawn from the right edge of
                    // the column with the highest VisibleIndex to the control edge, over the area
                    // past the last column.
                    if (line.Selected && DrawHorizontalGridLines && _Columns.Count > 0)
                    {
                        int right = _Columns.OrderByDescending(c => c.VisibleIndex).First().Bounds.Right;
                        graph.DrawLine(_HorizontalLinePen, right, rect.Y, this.Bounds.Right, rect.Y);
                        graph.DrawLine(_HorizontalLinePen, right, rect.Y + rect.Height, this.Bounds.Right, rect.Y + rect.Height);
                    }

                    DrawCells(graph, line);
                }

                for (int i = _FirstVisibleItem; i <= _LastVisibleItem; i++)
                {
                    ListViewLineEx line = _Lines[i];
                    // Starting at minus the X offset cancels the horizontal translation, so the
                    // grid line spans the visible width from screen x 0.
                    if (line != null && _DrawHorizontalGridLines && !(this is PropertyGridView))
                        graph.DrawLine(_HorizontalLinePen, -_XScrollOffset, line.Bounds.Bottom, -_XScrollOffset + this.Bounds.Width, line.Bounds.Bottom);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// The item's ColumnIndex indexes the column collection; items in hidden columns are
        /// skipped entirely.
        /// </summary>
        protected virtual void DrawCells(Graphics graph, ListViewLineEx line)
        {
            try
            {
                foreach (ListViewItemEx item in line.Items)
                {
                    ListViewColumnEx column = _Columns[item.ColumnIndex];
                    if (column != null && column.Visible)
                    {
                        Rectangle r = column.HeaderBounds;
                        _textbounds.X = r.X;
                        _textbounds.Y = line.Bounds.Y;
                        _textbounds.Width = r.Width;
                        _textbounds.Height = line.Bounds.Height;

                        DrawCellBackground(graph, item);
                        DrawCell(graph, item);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Nothing is filled for selected lines, which already carry the selection fill, for
        /// category rows of a PropertyGridView and for items drawn by a display control. Locked,
        /// special-locked and data items get the enabled colour; other cells of the hovered line
        /// get the hover fill.
        /// </summary>
        protected virtual void DrawCellBackground(Graphics graph, ListViewItemEx item)
        {
            try
            {
                if (item == null || item.ParentLine == null || item.ParentLine.Selected)
                    return;

                if (item.ParentLine.Tag is PropertyGridView.CategoryItem)
                    return;

                if (item.IsDisplayControl)
                    return;

                if (item.IsLocked || item.IsSpecialLock || item.IsDataItem)
                    graph.FillRectangle(Drawing.Brushes._EnabledColor, _textbounds);
                else if (item.ParentLine.Index == lastHoverLineIndex && !item.ParentLine.Selected)
                    graph.FillRectangle(lineHoverBrush, _textbounds);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// The x offset starts at the item's TextAndImageOffset, grows by the image gap and width
        /// when an image is drawn, then by the text gap. The item's own bitmap wins over the image
        /// list entry named by ImageId.
        /// </summary>
        protected virtual void DrawCell(Graphics graph, ListViewItemEx item)
        {
            try
            {
                ListViewLineEx line = item.ParentLine;
                ListViewColumnEx column = _Columns[item.ColumnIndex];
                int offset = item.TextAndImageOffset;
                Rectangle r = column.HeaderBounds;

                // Image: the cell's own bitmap (given by name), else the one of the image list
                if (item.Image != null || ((item.ImageId != StaticImageList.eImages.None) && (_ImageList != null)))
                {
                    // Layout size limit for the image: the line's smaller side minus 2, so a 19 px
                    // line allows 17 px; never below 0.
                    int maxSize = Math.Max(Math.Min(line.Bounds.Height, line.Bounds.Width) - 2, 0);
                    BitmapEx image = item.Image != null ? null : _ImageList.Images[(int)item.ImageId];
                    if (item.Image != null || (image != null && image.Bitmap != null))
                    {
                        Bitmap bitmap = item.Image ?? image.Bitmap;
                        var ir = new Rectangle(offset + _ImageOffset + r.X, line.Bounds.Y + (line.Bounds.Height - bitmap.Height) / 2,
                            Math.Min(bitmap.Width, maxSize), Math.Min(bitmap.Height, maxSize));

                        // DrawImageUnscaled keeps the bitmap's own size, so a clip of the capped
                        // height and the cell width minus 2 keeps a large bitmap inside the cell;
                        // the previous clip is restored right after.
                        Region savedClip = graph.Clip;
                        graph.SetClip(new Rectangle(ir.X, ir.Y, r.Width - 2, ir.Height), CombineMode.Replace);
                        graph.DrawImageUnscaled(bitmap, ir);
                        graph.Clip = savedClip;

                        offset += _ImageOffset + ir.Width;
                    }
                }
                offset += _TextOffset;

                // Text
                _textbounds.X = r.X + offset;
                _textbounds.Y = line.Bounds.Y;
                _textbounds.Width = r.Width - offset;
                _textbounds.Height = line.Bounds.Height;

                // Text areas of 5 px or less are not drawn at all.
                if (_textbounds.Width > 5)
                {
                    // Colour precedence while enabled: the item's own colour, then the line's
                    // custom brush colour, then the italic colour for italic lines, then the
                    // default text colour. A new brush is made each time and disposed by the using
                    // block, so the shared brushes are never disposed here.
                    Color textColor = item.ItemTextColor ?? Color.Empty;
                    SolidBrush brush = null;
                    _fbounds = _textbounds;

                    if (this.Enabled)
                    {
                        if (textColor != Color.Empty)
                            brush = new SolidBrush(textColor);

                        if (brush == null)
                        {
                            if (line.CustomTextColorBrush != null)
                                brush = new SolidBrush(line.CustomTextColorBrush.Color);
                            else if (line.Italic)
                                brush = new SolidBrush(_TextItalicColorBrush.Color);
                            else
                                brush = new SolidBrush(_TextColorBrush.Color);
                        }
                    }
                    else
                    {
                        brush = new SolidBrush(_DisabledTextColorBrush.Color);
                    }

                    Font font = _TextFont;
                    using (brush)
                    {
                        // Category rows of a PropertyGridView use bold, or bold italic when the
                        // line is italic; other lines use italic, then bold, then the normal font.
                        if (line.Tag is PropertyGridView.CategoryItem)
                            font = line.Italic ? _TextBoldItalicFont : _TextBoldFont;
                        else if (line.Italic)
                            font = _TextItalicFont;
                        else if (line.Bold)
                            font = _TextBoldFont;

                        StringFormat format = Drawing._StringFormat;
                        // Right-aligned columns reserve 18 px at the right edge when the item has
                        // a property editor and 5 px otherwise; the string is skipped if what
                        // remains is 5 px or less.
                        if (column != null && column.RightToLeft)
                        {
                            format = Drawing._StringFormatRight;
                            if (item != null && item.PropertyHandler != null && item.PropertyHandler.editor != null)
                                _fbounds.Width -= 18f;
                            else
                                _fbounds.Width -= 5f;
                        }

                        if (_fbounds.Width > 5f)
                            graph.DrawString(item.ToString(), font, brush, _fbounds, format);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Line bounds are in content coordinates; adding the Y offset, which is zero or negative,
        /// moves them into view space. Example: header 19, line at Y 20 and 19 high, offset -40:
        /// the test rectangle runs from 21 to 39, 39 minus 40 is -1, below 19, so the line counts
        /// as hidden.
        /// </summary>
        protected bool IsLineVisible(ListViewLineEx line)
        {
            try
            {
                // rectangle of the visible part of the item
                Rectangle r = new Rectangle(0, line.Bounds.Y + 1, this.Bounds.Width - _XScrollOffset, line.Bounds.Height - 1);

                if ((r.Bottom + _YScrollOffset >= _ColumnHeaderHeight)
                    && (r.Y + _YScrollOffset + _ColumnHeaderHeight <= this.Bounds.Bottom))
                    return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        /// <summary>
        /// Stricter than IsLineVisible: the line's top must be at or below the header and its
        /// bottom within the control height once the Y offset is applied.
        /// </summary>
        protected bool IsFullyVisible(ListViewLineEx line)
        {
            try
            {
                // rectangle of the visible part of the item
                Rectangle r = new Rectangle(0, line.Bounds.Y + 1, this.Bounds.Width - _XScrollOffset, line.Bounds.Height - 1);

                if ((r.Top + _YScrollOffset >= _ColumnHeaderHeight)
                    && (r.Bottom + _YScrollOffset <= this.Bounds.Height))
                    return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        protected bool IsValidIndex(int index)
        {
            return (index >= 0) && (index < _Lines.Count);
        }

        protected bool IsValidColumn(int index)
        {
            return (index >= 0) && (index < _Columns.Count);
        }

        /// <summary>
        /// Arrow, paging, Return and Space keys would otherwise be taken by focus navigation;
        /// returning true delivers them to OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys key)
        {
            // register some keys to  OnKeyDown event
            if ((key & Keys.Shift) == Keys.Shift)
                return true;
            if ((key & Keys.Control) == Keys.Control)
                return true;
            if ((key & Keys.Up) == Keys.Up)
                return true;
            if ((key & Keys.Down) == Keys.Down)
                return true;
            if ((key & Keys.Left) == Keys.Left)
                return true;
            if ((key & Keys.Right) == Keys.Right)
                return true;
            if ((key & Keys.Return) == Keys.Return)
                return true;
            if ((key & Keys.Space) == Keys.Space)
                return true;
            if (key == Keys.Prior)
                return true;
            if (key == Keys.Next)
                return true;

            return base.IsInputKey(key);
        }
        #endregion

        #region Publics Functions

        /// <summary>
        /// Height that shows the header and every line without scrolling.
        /// </summary>
        public int PreferedHeight
        {
            get
            {
                // Example: header 19 and three 19 px lines give 19 + 2 + 57 = 78.
                int height = _ColumnHeaderHeight + 2;
                foreach (ListViewLineEx line in _Lines)
                    height += line.Bounds.Height;
                return height;
            }
        }

        /// <summary>
        /// True when the summed line heights plus the header are strictly less than the control
        /// height.
        /// </summary>
        protected bool AllLinesCanFit()
        {
            try
            {
                int cnt = 0;
                foreach (ListViewLineEx line in _Lines)
                    cnt += line.Bounds.Height;

                if (cnt + _ColumnHeaderHeight < (this.Height))
                    return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        /// <summary>
        /// Stretches the last visible column in collection order so it ends just before the
        /// vertical scrollbar, but never below its MinWidth or 10 px. Example: control width 500,
        /// scrollbar 17, column starting at 300 gives 500 - 17 - 2 - 300 = 181.
        /// </summary>
        public void RecalculateLastColumn()
        {
            if (!AutoResizeLastColumn)
                return;

            var lastColumn = _Columns.LastOrDefault(c => c.Visible);
            if (lastColumn == null)
                return;

            lastColumn.Width = Math.Max(lastColumn.MinWidth.HasValue ? lastColumn.MinWidth.Value : 10,
                this.Width - SystemInformation.VerticalScrollBarWidth - 2 - lastColumn.Bounds.X);
        }

        /// <summary>
        /// The index is only range-checked; the result is the widest item over every column, as
        /// returned by RecalculateTextWidth, or -1.
        /// </summary>
        public int MaxWidth(int index)
        {
            if (index < 0 || index >= _Columns.Count)
                return -1;

            return RecalculateTextWidth();
        }

        /// <summary>
        /// Width = the item's TextAndImageOffset + image gap and capped image size (same cap as
        /// DrawCell) + text gap + measured text + 5. Example: offset 0, no image, text measuring 40
        /// gives 0 + 3 + 40 + 5 = 48. Category rows are measured in bold because DrawCell draws
        /// them bold.
        /// </summary>
        protected virtual int CalculateItemWidth(ListViewLineEx line, ListViewItemEx item, Graphics g)
        {
            int width = 0;
            try
            {
                width += item.TextAndImageOffset;

                if (item.Image != null || ((item.ImageId != StaticImageList.eImages.None) && (_ImageList != null)))
                    width += _ImageOffset + Math.Max(Math.Min(line.Bounds.Height, line.Bounds.Width) - 2, 0);

                width += _TextOffset;

                string text = item.ToString();
                if (!string.IsNullOrEmpty(text))
                    width += (int)g.MeasureString(text, line.Tag is PropertyGridView.CategoryItem ? _TextBoldFont : _TextFont, 999999, Drawing._StringFormat).Width + 5;

                return width;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return width;
        }

        /// <summary>
        /// Created once in the constructor from the window handle and used only for measuring text.
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// The height a cell needs for its text: one line or more when the text wraps onto
        /// several lines. RecalculateLineBounds keeps at least 19 px per line.
        /// </summary>
        internal int CalculateItemHeight(ListViewItemEx item, string text)
        {
            // A result of 0 means no extra height, which leaves RecalculateLineBounds at its 19 px
            // floor.
            if (Graphics == null || string.IsNullOrEmpty(text) || text.IndexOf('\n') < 0)
                return 0;

            // The very large layout width means only explicit line breaks start new lines.
            // Example: a two-line text measuring 26.3 px high gives 27 + 4 = 31.
            return (int)Math.Ceiling(Graphics.MeasureString(text, _TextFont, 999999, Drawing._StringFormatWrap).Height) + 4;
        }

        /// <summary>
        /// Stores the measured width in every item's ItemWidth as a side effect, which
        /// AutoResizeColumn relies on, and returns the largest; -1 when disposed, without a
        /// Graphics, or with no items.
        /// </summary>
        protected int RecalculateTextWidth()
        {
            int maxWidth = -1;
            try
            {
                if (_Disposed)
                    return maxWidth;

                if (Graphics != null)
                {
                    foreach (ListViewLineEx line in _Lines)
                    {
                        foreach (ListViewItemEx item in line.Items)
                        {
                            item.ItemWidth = CalculateItemWidth(line, item, Graphics);
                            maxWidth = Math.Max(maxWidth, item.ItemWidth);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return maxWidth;
        }

        /// <summary>
        /// Visible columns are placed left to right in VisibleIndex order starting at x 0; hidden
        /// columns get zero width at the end position. Example: widths 100 and 80 with VisibleIndex
        /// 1 and 0 give the second column 0 to 80, the first 80 to 180, and hidden ones x 180.
        /// </summary>
        public void RecomputeColumnBounds()
        {
            int x = 0;
            foreach (var column in _Columns.Cast<ListViewColumnEx>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                int width = column.Visible ? column.Width : 0;
                column.Bounds = new Rectangle(x, 0, width, 0);
                column.HeaderBounds = new Rectangle(x, 0, width, ColumnHeaderHeight);
                x += width;
            }

            foreach (var column in _Columns.Cast<ListViewColumnEx>().Where(c => !c.Visible))
            {
                column.Bounds = new Rectangle(x, 0, 0, 0);
                column.HeaderBounds = new Rectangle(x, 0, 0, ColumnHeaderHeight);
            }
        }

        protected virtual void RecalculateLineBounds()
        {
            if (_Columns.Count > 0)
            {
                int y = _ColumnHeaderHeight + 1;
                Rectangle bounds = new Rectangle(0, 0, _Columns.OrderByDescending(c => c.VisibleIndex).First().Bounds.Right, 0);

                foreach (ListViewLineEx line in _Lines)
                {
                    bounds.Y = y;
                    bounds.Height = 19;
                    foreach (ListViewItemEx item in line.Items)
                        bounds.Height = Math.Max(bounds.Height, item.Height);

                    line.Bounds = bounds;
                    y += line.Bounds.Height;
                }
            }
        }

        /// <summary>
        /// Drawn with only the horizontal offset applied, so headers follow horizontal scrolling
        /// but stay at the top. Each header is clipped to its own rectangle, the clip is restored
        /// before separators and drag feedback, and the finally block restores it after any
        /// failure.
        /// </summary>
        public virtual void DrawColumns(Graphics g)
        {
            Region savedClip = g.Clip;
            try
            {
                var cols = _Columns.OrderBy(c => c.VisibleIndex).ToList();
                foreach (var c in cols)
                {
                    int ministep = 0;
                    int microstep = 0;
                    var pos = this.PointToClient(Control.MousePosition);
                    // A header being resized or pressed is drawn one pixel right and down while
                    // the pointer is in the header band and ClickableHeader is set.
                    if (pos.Y < _ColumnHeaderHeight && _ClickableHeader)
                    {
                        if ((_Resizing && _CurrentResizingColumn != null && _CurrentResizingColumn == c) || (_MouseDownColumn != null && _MouseDownColumn == c))
                        {
                            ministep = 1;
                            microstep = 1;
                        }
                    }

                    Rectangle r = c.HeaderBounds;
                    using (var clip2 = g.Clip = new Region(r))
                    {
                        if (r.Width != 0 && r.Height != 0)
                        {
                            int offset = 0;

                            // Image: the column's image list image, else the one it names
                            Bitmap image = (c.ImageId != StaticImageList.eImages.None) && (_ImageList != null) ? _ImageList.Images[(int)c.ImageId].Bitmap
                                : string.IsNullOrEmpty(c.ImageName) ? null : DalsaVio._Resources.Resources.GetBitmap(c.ImageName);
                            if (image != null)
                            {

                                var ir = new Rectangle(_ImageOffset + r.X + ministep, r.Y + 2 + microstep, image.Width, image.Height);
                                g.DrawImageUnscaled(image, ir);
                                offset += _ImageOffset + image.Width;
                            }
                            offset += _TextOffset;

                            // Text
                            var tr = new Rectangle(r.X + offset + ministep, r.Y + microstep, r.Width - offset, r.Height);
                            if (tr.Width > 1 && tr.Height > 1)
                            {
                                g.DrawString(c.Text, _TextFont, Drawing.Brushes._Black, tr, Drawing._StringFormat);
                            }
                        }
                    }
                }
                g.Clip = savedClip;

                // Separator
                foreach (var c in cols)
                {
                    if (_DrawVerticalGridLines)
                        g.DrawLine(_VerticalLinePen, c.Bounds.Right, 0, c.Bounds.Right, this.Bounds.Height);
                    else
                        g.DrawLine(_VerticalLinePen, c.Bounds.Right, 0, c.Bounds.Right, _ColumnHeaderHeight);

                    g.DrawLine(_VerticalLinePen, c.Bounds.Right, ColumnHeaderHeight, c.Bounds.Left, ColumnHeaderHeight);
                }

                // Drag feedback: _CurrentMousePosition is in content coordinates and
                // _MouseDownPosition in client ones, so adding the X offset back leaves the raw
                // mouse distance and the ghost moves exactly with the pointer. The insertion bar
                // sits on the left edge of the column under the mouse when the pointer is in its
                // left half, else on its right edge.
                if (_DrawColumnMove && _MouseDownColumn != null)
                {
                    var col = _MouseDownColumn;
                    g.FillRectangle(Drawing.Brushes._ItemsBgFocus, col.Bounds.X + _CurrentMousePosition.X - _MouseDownPosition.X + _XScrollOffset, col.Bounds.Y, col.Bounds.Width, _ColumnHeaderHeight);
                    g.DrawRectangle(Drawing.Pens._ItemsBorder, col.Bounds.X + _CurrentMousePosition.X - _MouseDownPosition.X + _XScrollOffset, col.Bounds.Y, col.Bounds.Width, _ColumnHeaderHeight);

                    var under = GetColumnUnderMouse();
                    if (under != null)
                    {
                        int barX = under.Bounds.Right;
                        if (_CurrentMousePosition.X < under.Bounds.X + under.Bounds.Width / 2)
                            barX = under.Bounds.Left;
                        g.FillRectangle(Drawing.Brushes._HighLight, barX, col.Bounds.Y, 3, _ColumnHeaderHeight);
                    }
                }

                // Continues the header's bottom line from the last column to the right edge.
                if (_Columns.Count != 0)
                {
                    int x = cols.Last().Bounds.Right;
                    Rectangle r = new Rectangle(x + 1, 0, this.Right - x - 1 - _XScrollOffset, _ColumnHeaderHeight);
                    g.DrawLine(_VerticalLinePen, r.Right, _ColumnHeaderHeight, r.Left, _ColumnHeaderHeight);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            finally
            {
                g.Clip = savedClip;
            }
        }

        /// <summary>
        /// Two scans: skip lines until one passes IsLineVisible, then advance while lines pass.
        /// _LastVisibleItem ends on the first line that fails after the visible run, one past the
        /// view, or on the last line when all remaining lines pass. When nothing passes, the first
        /// index stays -1 and DrawLines and GetLineUnderMouse do nothing.
        /// </summary>
        public virtual void RecalculateVisibleIndices()
        {
            try
            {
                if (_Lines.Count == 0)
                {
                    _FirstVisibleItem = -1;
                    _LastVisibleItem = -1;
                    return;
                }

                int i = 0;
                bool isVisible = false;

                _FirstVisibleItem = -1;
                _LastVisibleItem = -1;

                // find first visible item
                while ((i < _Lines.Count) && (!(isVisible = IsLineVisible(_Lines[i]))))
                    i++;
                if (isVisible)
                    _FirstVisibleItem = i;

                // find last visible item
                while ((i < _Lines.Count) && (isVisible = IsLineVisible(_Lines[i])))
                    i++;

                if (!isVisible)
                    _LastVisibleItem = i;
                else
                    _LastVisibleItem = i - 1;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Clamps to the range a user can scroll to, Minimum up to Maximum - LargeChange + 1: with
        /// Maximum 500 and LargeChange 200 the highest value is 301. Setting Value raises
        /// ValueChanged, which updates the offsets and repaints.
        /// </summary>
        protected void SetBoundedValue(ScrollBar scrollbar, int value)
        {
            try
            {
                if (scrollbar == null)
                    return;

                scrollbar.Value = Math.Min(ScrollBarMaxValue(scrollbar), Math.Max(scrollbar.Minimum, value));
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }
        /// <summary>
        /// Also resets Padding so the docked scrollbars start below the header band; the corner
        /// panel shows only when both bars do.
        /// </summary>
        private void SetScrollbarsVisibilities(bool horizontalVisible, bool verticalVisible)
        {
            Padding = new Padding(1, 1 + ColumnHeaderHeight, 1, 1);
            horizontalScrollbarVisible = horizontalVisible;
            verticalScrollbarVisible = verticalVisible;

            bottomContainerPanel.Visible = horizontalScrollbarVisible;
            vScrollBar.Visible = verticalScrollbarVisible;
            bottomRightPanel.Visible = horizontalScrollbarVisible && verticalScrollbarVisible;
        }
        private bool horizontalScrollbarVisible = false;
        private bool verticalScrollbarVisible = false;

        /// <summary>
        /// Zero while the bar is hidden, so the visibility tests take the other bar into account
        /// only when it is already shown.
        /// </summary>
        private int VerticalScrollbarWidth
        {
            get
            {
                if (!verticalScrollbarVisible)
                    return 0;
                return SystemInformation.VerticalScrollBarWidth;
            }
        }

        private int HorizontalScrollbarHeight
        {
            get
            {
                if (!horizontalScrollbarVisible)
                    return 0;
                return SystemInformation.HorizontalScrollBarHeight;
            }
        }

        private void SetScrollbarsVisibilities()
        {
            try
            {
                // Despite their names, width holds the content height (bottom of the last line)
                // and height the content width (right edge of the column with the highest
                // VisibleIndex).
                int width = _Lines.Count > 0 ? _Lines[_Lines.Count - 1].Bounds.Bottom : 0;
                int height = _Columns.Count > 0 ? _Columns.OrderByDescending(c => c.VisibleIndex).First().Bounds.Right : 0;

                // The horizontal bar shows when content width plus offset plus the vertical bar
                // reaches the control width, or when the view is already scrolled; the vertical
                // bar likewise, and only if there are lines. Each test reads the other bar's
                // previous state, so the result can shift between two calls.
                bool hvisible = height + _XScrollOffset + VerticalScrollbarWidth + 1 >= this.Bounds.Width || _XScrollOffset < 0;
                bool vvisible = _Lines.Count > 0 && (width + _YScrollOffset + HorizontalScrollbarHeight + 2 >= this.Bounds.Height || _YScrollOffset < 0);

                SetScrollbarsVisibilities(hvisible, vvisible);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        public void RecalculateScrollBars()
        {
            try
            {
                SetScrollbarsVisibilities();

                int width = _Lines.Count > 0 ? _Lines[_Lines.Count - 1].Bounds.Bottom : 0;
                int height = _Columns.Count > 0 ? _Columns.OrderByDescending(c => c.VisibleIndex).First().Bounds.Right : 0;

                if (_Lines.Count > 0)
                {
                    bool isEnd = IsScrollBarMaxValue(vScrollBar);
                    // The range covers content below the header and one page is the visible body.
                    // Example: content bottom 419 and header 19 give Maximum 401; a 200 px control
                    // without horizontal bar gives LargeChange 181, so the end value is 221.
                    this.vScrollBar.Maximum = width - ColumnHeaderHeight + 1;
                    this.vScrollBar.LargeChange = Math.Max(0, Bounds.Height - HorizontalScrollbarHeight - ColumnHeaderHeight);

                    // A view that sat at the end before the new range is pinned to the new end, so
                    // appended lines stay in view; not while OnResize is running.
                    if (isEnd && !_Resizing)
                        SetBoundedValue(vScrollBar, ScrollBarMaxValue(vScrollBar));
                }

                hScrollBar.Maximum = height + 1;
                hScrollBar.LargeChange = Math.Max(0, Bounds.Width - VerticalScrollbarWidth);

                // When the content no longer fills the width and no column is being resized, a
                // large value is requested and the clamp turns it into the end position, pulling
                // the view back so no blank band shows past the last column.
                if (height + _XScrollOffset < Bounds.Width && _CurrentResizingColumn == null && _ResizingColumn == false)
                    SetBoundedValue(hScrollBar, height - _XScrollOffset - 2);

                // Dernier test si report ascensceur vertical lié aux ascenceurs horizontaux
                if (horizontalScrollbarVisible && verticalScrollbarVisible)
                {
                    // Second pass over the vertical range once both bars are shown and the
                    // vertical one reaches below the top of the horizontal one.
                    if (vScrollBar.Bottom > hScrollBar.Top)
                    {
                        bool isEnd = IsScrollBarMaxValue(vScrollBar);
                        this.vScrollBar.Maximum = width - ColumnHeaderHeight + 1;
                        this.vScrollBar.LargeChange = Math.Max(0, Bounds.Height - HorizontalScrollbarHeight - ColumnHeaderHeight);

                        if (isEnd && !_Resizing)
                            SetBoundedValue(vScrollBar, ScrollBarMaxValue(vScrollBar));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }
        #endregion

        public void RebuildSelectedLists()
        {
            try
            {
                _SelectedLines.Clear();
                foreach (ListViewLineEx line in _Lines)
                    if (line.Selected)
                        _SelectedLines.Add(line);

                _SelectedIndices = new int[_SelectedLines.Count];
                int j = 0;
                for (int i = 0; i < _Lines.Count; i++)
                    if (_Lines[i].Selected)
                    {
                        _SelectedIndices[j] = i;
                        j++;
                    }

            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        #region Private functions

        /// <summary>
        /// A column edge counts when the pointer is within 4 px on either side of its right edge;
        /// the first visible column in collection order that matches wins.
        /// </summary>
        private ListViewColumnEx GetHeaderSeparationUnderMouse()
        {
            return Columns.Where(c => c.Visible)
                .FirstOrDefault(c => _CurrentMousePosition.X > c.Bounds.Right - 4 && _CurrentMousePosition.X < c.Bounds.Right + 4);
        }

        /// <summary>
        /// Strict comparisons, so a pointer exactly on a column boundary finds no column; rightSide
        /// is true past the column's midpoint.
        /// </summary>
        private ListViewColumnEx GetColumnUnderMouse(out bool rightSide)
        {
            var column = Columns.FirstOrDefault(c => c.Visible && _CurrentMousePosition.X > c.Bounds.Left && _CurrentMousePosition.X < c.Bounds.Right);
            rightSide = column != null && _CurrentMousePosition.X > column.Bounds.X + column.Bounds.Width / 2;
            return column;
        }

        private ListViewColumnEx GetColumnUnderMouse()
        {
            return Columns.Where(c => c.Visible)
                .FirstOrDefault(c => _CurrentMousePosition.X > c.Bounds.Left && _CurrentMousePosition.X < c.Bounds.Right);
        }

        /// <summary>
        /// Client to content coordinates: the offsets are zero or negative, so client y 50 with
        /// offset -40 gives content y 90.
        /// </summary>
        private Point TransformPoint(Point pt)
        {
            return new Point(pt.X - _XScrollOffset, pt.Y - _YScrollOffset);
        }

        /// <summary>
        /// The new line gets Index Count - 1, its position when appended at the end. A line added
        /// already selected becomes the current selection. Layout is not recomputed here;
        /// EndRefresh, a resize or a later removal does that.
        /// </summary>
        private void _Lines_Added(object value)
        {
            try
            {
                var line = (ListViewLineEx)value;
                if (line.Selected)
                {
                    this._SelectedLine = line;
                    this._SelectedIndex = (_Lines.Count - 1);
                    _SelectedLines.Add(line);
                }
                line.ListViewEx = this;
                line.Index = (_Lines.Count - 1);

                if (_Lines.Count > 0)
                {
                    vScrollBar.SmallChange = 20;
                }

                if (_noredraw)
                    lineCountChangedEventPostponed = true;
                else
                    OnLineCountChanged();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Removes the selected lines without a confirmation callback.
        /// </summary>
        public int RemoveAllSelectedLines(bool suspendRefresh)
        {
            return RemoveAllSelectedLines(suspendRefresh, null);
        }

        /// <summary>
        /// With a callback, a selected line is removed only when the callback returns true. The
        /// list is rebuilt as Clear plus AddRange of the kept lines. The return value is the Index
        /// of the first entry in SelectedLines, or 0 when that is now past the end: five lines with
        /// 3 and 4 removed return 3, then 0 because only three lines remain. Returns -1 when
        /// nothing is selected.
        /// </summary>
        public int RemoveAllSelectedLines(bool suspendLayout, Func<ListViewLineEx, bool> OnLineRemoved)
        {
            if (SelectedLines.Count == 0)
                return -1;

            if (suspendLayout)
                BeginRefresh();

            List<ListViewLineEx> keptLines = null;

            int removedIndex = -1;
            if (OnLineRemoved != null)
                keptLines = Lines.Where(line => !line.Selected || !OnLineRemoved(line)).ToList();
            else
                keptLines = Lines.Where(line => !line.Selected).ToList();

            removedIndex = SelectedLines[0].Index;
            SelectedLines.Clear();

            Lines.Clear();
            Lines.AddRange(keptLines);

            if (suspendLayout)
                EndRefresh();

            if (removedIndex < 0 || removedIndex >= Lines.Count)
                removedIndex = 0;

            return removedIndex;
        }

        /// <summary>
        /// The removed line is already out of the collection, so entries from its old Index onward
        /// are the lines that moved up one place: removing index 2 of 5 turns Index 3 and 4 into 2
        /// and 3. Selection is rebuilt when the removed line was selected or the value is null,
        /// then layout, visible range and scrollbars are recomputed.
        /// </summary>
        protected virtual void _Lines_Removed(object value)
        {
            try
            {
                ListViewLineEx line = (ListViewLineEx)value;
                if (line != null)
                {
                    for (int i = line.Index; i < _Lines.Count; i++)
                    {
                        ListViewLineEx following = _Lines[i];
                        following.Index = following.Index - 1;
                    }
                }
                if (value == null || line.Selected)
                {
                    if (value != null && _SelectedItem == value)
                    {
                        _SelectedItem = null;
                        _SelectedIndex = -1;
                    }

                    RebuildSelectedLists();
                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, EventArgs.Empty);
                }
                RecalculateLineBounds();
                RecalculateVisibleIndices();
                RecalculateScrollBars();

                if (_noredraw)
                    lineCountChangedEventPostponed = true;
                else
                    OnLineCountChanged();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            // Outside the try so the control repaints even after a logged failure.
            Invalidate();
        }
        #endregion

        #region Override
        /// <summary>
        /// Order matters: lines are drawn first with both offsets, then the header gradient
        /// unshifted covers lines scrolled under the header, then headers with only the X offset,
        /// then the border and the optional picture in the bottom-right corner.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_noredraw)
                return;

            try
            {
                e.Graphics.InterpolationMode = InterpolationMode.Low;
                e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;

                Matrix s = e.Graphics.Transform;
                using (var matrix2 = new Matrix())
                {
                    matrix2.Translate(_XScrollOffset, _YScrollOffset);
                    e.Graphics.Transform = matrix2;

                    DrawLines(e.Graphics);
                }

                e.Graphics.Transform = s;
                if ((_HeaderRectangle.Width > 0) && (_HeaderRectangle.Height > 0) && (_ColumnHeaderHeight > 0) && (_HeaderBrush != null))
                {
                    e.Graphics.FillRectangle(_HeaderBrush, _HeaderRectangle);
                }

                using (var m = new Matrix())
                {
                    m.Translate(_XScrollOffset, 0);
                    e.Graphics.Transform = m;
                    DrawColumns(e.Graphics);
                    e.Graphics.Transform = s;

                    Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
                    e.Graphics.DrawRectangle(_BorderPen, r);
                }

                if (_DrawImgBackgroung && GraphicalItem.Instance.Emptypanelbg != null)
                {
                    int posx = Math.Max(Width - GraphicalItem.Instance.Emptypanelbg.Width, 0);
                    int posy = Math.Max(Height - GraphicalItem.Instance.Emptypanelbg.Height, 0);
                    e.Graphics.DrawImage(GraphicalItem.Instance.Emptypanelbg, posx, posy);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Highest value a user can scroll to, Maximum - LargeChange + 1 but never above Maximum;
        /// -1 for a null bar.
        /// </summary>
        private static int ScrollBarMaxValue(ScrollBar scrollbar)
        {
            try
            {
                if (scrollbar != null)
                {
                    return Math.Min(scrollbar.Maximum - scrollbar.LargeChange + 1, scrollbar.Maximum);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return (-1);
        }

        /// <summary>
        /// True when moving the value by delta would reach the scrollable end.
        /// </summary>
        private static bool WillBeScrollBarMaxValue(ScrollBar scrollbar, int delta)
        {
            try
            {
                if (scrollbar != null)
                    if ((scrollbar.Value + delta) >= ScrollBarMaxValue(scrollbar))
                        return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        private static bool IsScrollBarMaxValue(ScrollBar scrollbar)
        {
            try
            {
                if (scrollbar != null)
                    if (scrollbar.Value >= ScrollBarMaxValue(scrollbar))
                        return true;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
            return false;
        }

        /// <summary>
        /// When the control grows while scrolled and the growth would reach the end, the scroll
        /// value is pulled back by the growth so content stays attached to the right or bottom
        /// edge. Example: growing 50 px wide while scrolled with value + 50 at or past the end sets
        /// value - 50. _Resizing keeps RecalculateScrollBars from re-pinning to the end meanwhile.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            _Resizing = true;
            try
            {
                int dx = this.Bounds.Width - _LastRect.Width;
                if ((_XScrollOffset < 0) && (dx > 0) && (WillBeScrollBarMaxValue(hScrollBar, dx)))
                    SetBoundedValue(hScrollBar, hScrollBar.Value - dx);

                int dy = this.Bounds.Height - _LastRect.Height;
                if ((_YScrollOffset < 0) && (dy > 0) && (WillBeScrollBarMaxValue(vScrollBar, dy)))
                    SetBoundedValue(vScrollBar, vScrollBar.Value - dy);

                {
                    if ((this.Bounds.Width > 0) && (_ColumnHeaderHeight > 0))
                    {
                        _HeaderRectangle = new Rectangle(0, 0, this.Bounds.Width, _ColumnHeaderHeight);
                        // The gradient matches the new header rectangle, so it is recreated on
                        // each resize.
                        _HeaderBrush = new LinearGradientBrush(_HeaderRectangle, Drawing.Colors._ControlLightLight,
                            Drawing.Colors._ControlLight, LinearGradientMode.Vertical);
                    }

                }

                // Order: last column width first, so line widths, the visible range and the
                // scrollbar ranges all use the final column layout.
                RecalculateLastColumn();

                RecalculateLineBounds();

                RecalculateVisibleIndices();

                RecalculateScrollBars();

                base.OnResize(e);
                // Stored last, so the next resize measures growth against these bounds.
                _LastRect = this.Bounds;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
            finally
            {
                _Resizing = false;
            }
        }

        /// <summary>
        /// Flags user input so Ctrl and Shift are honoured, then stores the press in client
        /// coordinates and the current position in content coordinates before resolving the line
        /// and column under it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                this.Focus();
                _selectedByUserInput = true;

                _LastMousePosition = _CurrentMousePosition;
                _MouseDownPosition = this.PointToClient(Control.MousePosition);
                _CurrentMousePosition = TransformPoint(_MouseDownPosition);

                _MouseDown(e, GetLineUnderMouse(), GetColumnUnderMouse());
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// _SelectedIndex takes the hit line, -1 when none, before MouseRight or MouseLeft run.
        /// _SelectedCell keeps the column's Index, while the item comes from line.Items at the
        /// AbsoluteIndex of the column GetColumn returns for that cell.
        /// </summary>
        private void _MouseDown(MouseEventArgs e, int index, ListViewColumnEx column)
        {
            try
            {
                _DrawColumnMove = false;
                _MouseDownColumn = null;
                this._SelectedIndex = index;
                this._SelectedCell = (column == null) ? -1 : column.Index;
                this._SelectedItem = (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                    ? _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex] : null;

                if (e.Button == MouseButtons.Right)
                {
                    MouseRight(e);
                }
                else if (e.Button == MouseButtons.Left)
                {
                    MouseLeft(e);
                }
                base.OnMouseDown(e);
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Right click on a line that is not in the selection selects it, unless Ctrl is held with
        /// an existing selection, and shows ContextMenuLine; a right click inside the selection
        /// keeps it. Everywhere else the selection is cleared and the control's ContextMenu (body)
        /// or the column menu (header) is shown.
        /// </summary>
        private void MouseRight(MouseEventArgs e)
        {
            try
            {
                _LeftButtonDown = false;

                if (IsValidIndex(_SelectedIndex))
                {
                    if (_SelectedLines.Count <= 0 || (Control.ModifierKeys != Keys.Control))
                    {
                        if (_MouseDownPosition.Y > _ColumnHeaderHeight)
                        {
                            try
                            {
                                ListViewLineEx clickedValue = _Lines[_SelectedIndex];
                                bool res = false;
                                if (clickedValue != null)
                                    foreach (ListViewLineEx line in _SelectedLines)
                                        if (clickedValue.Equals(line))
                                            res = true;

                                if (!res)
                                {
                                    // A right double click selects only when the clicked item's
                                    // line is not selected yet.
                                    if (e.Clicks == 2 && _SelectedItem != null && !_SelectedItem.ParentLine.Selected)
                                        SetSelection(_SelectedIndex);
                                    else if (e.Clicks == 1)
                                        SetSelection(_SelectedIndex);
                                }

                                if (_MouseDownPosition.Y > _ColumnHeaderHeight && ContextMenuLine != null)
                                    ContextMenuLine.Show(this, _MouseDownPosition);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
                            }
                            return;
                        }
                    }
                }
                UnselectAll();

                if (this.ContextMenu != null && _MouseDownPosition.Y > _ColumnHeaderHeight)
                    this.ContextMenu.Show(this, _MouseDownPosition);

                if (_ShowHearderMenu && _ColumnsMenu != null && _MouseDownPosition.Y < _ColumnHeaderHeight)
                    _ColumnsMenu.Show(this, _MouseDownPosition);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// A press on a column edge starts a resize and skips selection. A single click on a line
        /// selects it, raises ItemClick and calls OnCellClick; a click in the header or empty area
        /// clears the selection, and a header click also records the pressed column for a later
        /// click or drag.
        /// </summary>
        private void MouseLeft(MouseEventArgs e)
        {
            try
            {
                _CurrentResizingColumn = GetHeaderSeparationUnderMouse();
                _LeftButtonDown = true;

                if (_CurrentResizingColumn != null)
                {
                    _ResizingColumn = true;
                    return;
                }

                // The second press of a double click selects only when the line is not selected
                // yet; the double-click action itself is handled in OnDoubleClick.
                if (e.Clicks == 2 && _SelectedItem != null && !_SelectedItem.ParentLine.Selected && IsValidIndex(_SelectedIndex) && _MouseDownPosition.Y > _ColumnHeaderHeight)
                {
                    SetSelection(_SelectedIndex);
                }
                else
                {
                    if (e.Clicks == 1)
                    {
                        if (IsValidIndex(_SelectedIndex) && _MouseDownPosition.Y > _ColumnHeaderHeight)
                        {
                            SetSelection(_SelectedIndex);

                            if (IsValidColumn(_SelectedCell))
                            {
                                if (ItemClick != null)
                                    ItemClick(this, new ListClickEventArgs(_SelectedIndex, _SelectedCell, 1));

                                OnCellClick(_SelectedIndex, _SelectedCell, 1, false);

                                // Preserve selection when dragging
                                Size dragSize = SystemInformation.DragSize;
                                _dragBoxFromMouseDown =
                                    new Rectangle(
                                        new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)),
                                        dragSize);
                            }
                        }
                        else
                        {
                            _dragBoxFromMouseDown = Rectangle.Empty;
                            UnselectAll();
                        }

                        if (IsValidColumn(_SelectedCell) && _MouseDownPosition.Y < _ColumnHeaderHeight && _LeftButtonDown)
                        {
                            _MouseDownColumn = GetColumnUnderMouse();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Left release ends a resize by re-laying the lines, or raises ColumnClick for a plain
        /// header click, or applies a drag reorder; the resize, press and drag state is then
        /// cleared in every left-release case.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                _selectedByUserInput = false;
                _LastMousePosition = _CurrentMousePosition;
                var clientPoint = this.PointToClient(Control.MousePosition);
                _CurrentMousePosition = TransformPoint(clientPoint);

                if (e.Button == MouseButtons.Left)
                {
                    bool mouseUpRightSide;
                    var mouseUpColumn = GetColumnUnderMouse(out mouseUpRightSide);

                    if (_ResizingColumn)
                    {
                        RecalculateLineBounds();
                    }
                    else if (_MouseDownColumn == mouseUpColumn && _MouseDownColumn != null && !_DrawColumnMove &&
                             clientPoint.Y < _ColumnHeaderHeight && _ClickableHeader && ColumnClick != null)
                        ColumnClick(this, new ColumnClickEventArgs(_MouseDownColumn.Index));
                    else if (DraggableColumns && _MouseDownColumn != null && mouseUpColumn != null && _MouseDownColumn != mouseUpColumn)
                        Columns
                            .Where(c => c.Visible)
                                .OrderBy(c => c.VisibleIndex)
                                .SelectMany(c => c == _MouseDownColumn
                                    ? Enumerable.Empty<ListViewColumnEx>()
                                    : c == mouseUpColumn && !mouseUpRightSide
                                        ? new[] {_MouseDownColumn, mouseUpColumn}
                                        : c == mouseUpColumn && mouseUpRightSide
                                            ? new[] {mouseUpColumn, _MouseDownColumn}
                                            : new[] {c})
                            .Select((c, i) => { c.VisibleIndex = i; return c; })
                            .ToList();

                    _LeftButtonDown = false;
                    _ResizingColumn = false;
                    _CurrentResizingColumn = null;
                    _MouseDownColumn = null;
                    _DrawColumnMove = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
            finally
            {
                base.OnMouseUp(e);
                Invalidate();
            }
        }

        /// <summary>
        /// True only while OnResize runs.
        /// </summary>
        private bool _Resizing = false;

        private LinearGradientBrush _HeaderBrush;

        /// <summary>
        /// Set after the code moves the cursor onto the column edge; the move event that warp
        /// causes only updates the X tracking and returns, so it is not counted as a drag.
        /// </summary>
        private bool _CursorReplaced = false;
        /// <summary>
        /// Turns true once a header drag has moved more than 10 px; DrawColumns then draws the
        /// ghost, and mouse up treats the gesture as a drag rather than a click.
        /// </summary>
        private bool _DrawColumnMove = false;
        private ListViewColumnEx _MouseDownColumn = null;

        /// <summary>
        /// Three cases in order: resizing a column, dragging a header, or tracking which line is
        /// hovered.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                if (_CursorReplaced)
                {
                    _LastScreenMouseX = _CurrentScreenMouseX;
                    _CurrentScreenMouseX = e.X;
                    _CursorReplaced = false;
                    return;
                }

                _LastScreenMouseX = _CurrentScreenMouseX;
                _CurrentScreenMouseX = e.X;

                _LastMousePosition = _CurrentMousePosition;
                _CurrentMousePosition = TransformPoint(this.PointToClient(Control.MousePosition));

                // The split cursor shows over a column edge or during a resize, but not while a
                // header is being dragged.
                if (((GetHeaderSeparationUnderMouse() != null) || (_ResizingColumn)) && _MouseDownColumn == null)
                {
                    this.Cursor = Cursors.VSplit;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }

                if ((this._CurrentResizingColumn != null) || (_ResizingColumn))
                {
                    // Moving right gives a negative dx, and the width grows by it: last 200 and
                    // current 205 give dx -5, so width + 5.
                    int dx = _LastScreenMouseX - _CurrentScreenMouseX;

                    if ((_LeftButtonDown) && (dx != 0) && this._CurrentResizingColumn != null)
                    {
                        var c = this._CurrentResizingColumn;
                        // Growth is ignored while the pointer is still left of the column's right
                        // edge, so the edge only follows once the pointer reaches it.
                        if ((dx < 0) && (_CurrentMousePosition.X < c.Bounds.Right))
                            dx = 0;

                        // Shrinking stops at the minimum: 0 when full minimizing is allowed, else
                        // MinWidth or 22. Example: width 30, minimum 22, dx 12 becomes dx 8.
                        int minwidth = c._AllowFullMinimize ? 0 : (c.MinWidth.HasValue ? c.MinWidth.Value : 22);
                        if ((c.Bounds.Width - dx) < minwidth)
                            dx = c.Bounds.Width - minwidth;
                       
                        // The cursor is moved onto the column's right edge as currently stored in
                        // Bounds, converted back to client space by adding the X offset.
                        if (c.Bounds.Width > minwidth)
                        {
                            Point p = this.PointToClient(Cursor.Position);
                            Cursor.Position = this.PointToScreen(new Point(c.Bounds.Right + _XScrollOffset, p.Y));
                            _CursorReplaced = true;
                        }

                        c.Width = c.Width - dx;
                        // While scrolled right and shrinking, the scroll value drops by the same
                        // amount so the content slides along instead of leaving space at the
                        // right.
                        if ((this._XScrollOffset < 0) && (dx > 0) && ((c.Width - dx) >= minwidth))
                        {
                            int x = Math.Max(this.hScrollBar.Value - dx, 0);
                            SetBoundedValue(hScrollBar, x);
                        }

                        RecalculateLineBounds();
                        RecalculateVisibleIndices();
                        RecalculateScrollBars();

                        this.Invalidate();
                    }
                }
                else if (DraggableColumns && _MouseDownColumn != null && _LastMousePosition.X != _CurrentMousePosition.X)
                {
                    // Both sides reduce to raw client positions once the offset is removed, so the
                    // drag starts after 10 px of real pointer movement.
                    if (Math.Abs(_MouseDownPosition.X - _XScrollOffset - _CurrentMousePosition.X) > 10)
                    {
                        _DrawColumnMove = true;
                    }
                    Invalidate();
                }
                else
                {
                    var hoverLineIndex = GetLineUnderMouse();

                    // Repaints and calls the hook only when the hovered line changes.
                    if (hoverLineIndex != lastHoverLineIndex)
                    {
                        OnHoverLineChanged(hoverLineIndex != -1 ? _Lines[hoverLineIndex] : null, hoverLineIndex,
                            IsValidIndex(lastHoverLineIndex) ? _Lines[lastHoverLineIndex] : null, lastHoverLineIndex);
                        lastHoverLineIndex = hoverLineIndex;
                        Invalidate();
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
            finally
            {
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Hook for derived lists; null and -1 mean no line.
        /// </summary>
        protected virtual void OnHoverLineChanged(ListViewLineEx hoverLine, int hoverLineIndex, ListViewLineEx oldHoverLine, int oldHoverLineIndex)
        {
        }

        /// <summary>
        /// Acts only for a left double click. On a column edge it auto-sizes that column; on the
        /// same cell as the current selection, with its line selected, it raises ItemClick with 2
        /// clicks and calls OnCellDoubleClick.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            try
            {
                if (_LeftButtonDown)
                {
                    ListViewColumnEx col = GetHeaderSeparationUnderMouse();
                    if (col != null)
                    {
                        AutoResizeColumn(col);
                        return;
                    }

                    int indx = GetLineUnderMouse();
                    ListViewColumnEx col2 = GetColumnUnderMouse();

                    if (IsValidIndex(_SelectedIndex) && (_SelectedIndex == indx) && IsValidColumn(_SelectedCell) && (col2 != null) &&
                        (_SelectedCell == col2.Index) && _SelectedItem != null && _SelectedItem.ParentLine.Selected)
                    {
                        if (ItemClick != null)
                            ItemClick(this, new ListClickEventArgs(_SelectedIndex, _SelectedCell, 2));
                        OnCellDoubleClick(_SelectedIndex, _SelectedCell, 2);
                    }
                }
                base.OnDoubleClick(e);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }
        
        /// <summary>
        /// Each wheel event scrolls 60 px whatever the delta size; a positive delta scrolls up.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            try
            {
                if (_Lines.Count <= 0 || e == null || e.Delta == 0)
                    return;

                SetBoundedValue(vScrollBar, vScrollBar.Value + ((e.Delta > 0) ? -60 : 60));
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
            Invalidate();
        }

        /// <summary>
        /// Hooks for derived lists; the shown callers ignore the returned value.
        /// </summary>
        protected virtual bool OnCellClick(int LineIndex, int CellIndex, int NbClicks, bool positioncheck)
        {
            return false;
        }

        protected virtual bool OnCellDoubleClick(int LineIndex, int CellIndex, int NbClicks)
        {
            return false;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            _selectedByUserInput = false;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Keys move the selection cursor and then go through SetSelection, so a held Shift extends
        /// the range from the anchor: anchor 3 and Shift+Down twice select 3 to 5.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                _selectedByUserInput = true;

                // Ctrl+A selects every line only when MultipleSelection is on; Ctrl+C copies the
                // current item's text only when clipboard copying is enabled.
                if ((Control.ModifierKeys == Keys.Control) && e.KeyCode == Keys.A)
                {
                    if (MultipleSelection)
                    {
                        _SelectionMode = eSelectionMode.All;
                        SelectAll();
                        Invalidate();
                    }
                }
                else if ((Control.ModifierKeys == Keys.Control) && e.KeyCode == Keys.C)
                {
                    if (activeClipboardCopy)
                    {
                        if (_SelectedItem != null)
                            Clipboard.SetDataObject(_SelectedItem.ToString());
                    }
                }
                else if (e.KeyCode == Keys.Up)
                {
                    // Up at the top leaves _SelectedIndex at 0 without changing the selection.
                    _SelectedIndex--;

                    if (_SelectedIndex >= 0)
                    {
                        if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                        {
                            _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                        }
                        else
                        {
                            _SelectedItem = null;
                        }
                        if (IsValidIndex(_SelectedIndex))
                            SetSelection(_SelectedIndex);
                    }
                    else
                    {
                        _SelectedIndex = 0;
                    }
                }
                else if (e.KeyCode == Keys.Prior)
                {
                    // Page Up moves by the visible span minus one: first 10 and last 20 move back
                    // 9, never below 0.
                    _SelectedIndex -= _LastVisibleItem - _FirstVisibleItem - 1;

                    if (_SelectedIndex < 0)
                        _SelectedIndex = 0;

                    if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                    {
                        _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                    }
                    else
                    {
                        _SelectedItem = null;
                    }

                    if (IsValidIndex(_SelectedIndex))
                        SetSelection(_SelectedIndex);
                }
                else if (e.KeyCode == Keys.Down)
                {
                    _SelectedIndex++;

                    if (_SelectedIndex < _Lines.Count)
                    {
                        if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                        {
                            _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                        }
                        else
                        {
                            _SelectedItem = null;
                        }

                        if (IsValidIndex(_SelectedIndex))
                            SetSelection(_SelectedIndex);
                    }
                    else
                    {
                        _SelectedIndex = _Lines.Count - 1;
                    }
                }
                else if (e.KeyCode == Keys.Next)
                {
                    // Page Down moves by the full visible span, never past the last line.
                    _SelectedIndex += _LastVisibleItem - _FirstVisibleItem;
                    if (_SelectedIndex >= _Lines.Count)
                        _SelectedIndex = _Lines.Count - 1;

                    if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                    {
                        _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                    }
                    else
                    {
                        _SelectedItem = null;
                    }

                    if (IsValidIndex(_SelectedIndex))
                        SetSelection(_SelectedIndex);
                }
                else if (e.KeyCode == Keys.Right)
                {
                    var c = 0;

                    // Steps to the next column, wrapping to 0, and skips hidden columns for at
                    // most one full round, so the loop ends even when every column is hidden.
                    // Example: 4 columns, cell 1, column 2 hidden: stops on 3.
                    do
                    {
                        _SelectedCell++;

                        if (_SelectedCell >= _Columns.Count)
                            _SelectedCell = 0;

                        c++;

                    }while (IsValidColumn(_SelectedCell) && _Columns.GetColumn(_SelectedCell).Visible == false && c < _Columns.Count);


                    if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                    {
                        _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                    }
                    else
                    {
                        _SelectedItem = null;
                    }

                    if (_SelectedItem != null)
                    {
                        // r is how far the column's right edge reaches past the control, plus the
                        // scrollbar width. These assignments only clamp against Maximum or
                        // Minimum, not the scrollable end used by SetBoundedValue.
                        int r = _SelectedItem.Column.Bounds.Right - this.Right + SystemInformation.VerticalScrollBarWidth;

                        if (r >= hScrollBar.Value)
                        {
                            hScrollBar.Value = (r > hScrollBar.Maximum) ? hScrollBar.Maximum : r;
                        }
                        else if (_SelectedItem.Column.Bounds.Left < hScrollBar.Value)
                        {
                            hScrollBar.Value = (r < hScrollBar.Minimum) ? hScrollBar.Minimum : r;
                        }
                    }
                    Invalidate();
                }
                else if (e.KeyCode == Keys.Left)
                {
                    // Mirror of the Right key: steps back, wrapping to the last column, and skips
                    // hidden columns.
                    var c = 0;

                    do
                    {
                        _SelectedCell--;

                        if (_SelectedCell < 0)
                            _SelectedCell = _Columns.Count - 1;

                        c++;
                    }while (IsValidColumn(_SelectedCell) && (_Columns.GetColumn(_SelectedCell).Visible == false && c < _Columns.Count));

                    if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                    {
                        _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];
                    }
                    else
                    {
                        _SelectedItem = null;
                    }

                    if (_SelectedItem != null)
                    {
                        int r = _SelectedItem.Column.Bounds.Right - this.Right + SystemInformation.VerticalScrollBarWidth;

                        if (_SelectedItem.Column.Bounds.Left < hScrollBar.Value)
                        {
                            hScrollBar.Value = (_SelectedItem.Column.Bounds.Left > hScrollBar.Maximum) ? hScrollBar.Maximum : _SelectedItem.Column.Bounds.Left;
                        }
                        else if (r > hScrollBar.Value)
                        {
                            hScrollBar.Value = (r < hScrollBar.Minimum) ? hScrollBar.Minimum : r;
                        }
                    }
                    Invalidate();
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Clears the Selected flags and the selected list; _SelectedIndex and the
                    // SelectedIndices array keep their old values.
                    foreach (var line in _SelectedLines)
                    {
                        line.Selected = false;
                    }
                    _SelectedLines.Clear();

                    Invalidate();

                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, EventArgs.Empty);

                    if (EscapePressed != null)
                        EscapePressed(this, null);
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    if (DeletePressed != null)
                        DeletePressed(this, null);
                }
                else if (e.KeyCode == Keys.Return)
                {
                    try
                    {
                        // Ctrl+Enter calls the single-click hook with position checking; plain
                        // Enter calls the double-click hook. EnterPressed is raised in both cases,
                        // even with no valid cell.
                        if (IsValidIndex(_SelectedIndex) && IsValidColumn(_SelectedCell))
                        {
                            _SelectedItem = _Lines[_SelectedIndex].Items[_Columns.GetColumn(_SelectedCell).AbsoluteIndex];

                            if (Control.ModifierKeys == Keys.Control)
                            {
                                OnCellClick(_SelectedIndex, _SelectedCell, 1, true);
                            }
                            else
                            {
                                OnCellDoubleClick(_SelectedIndex, _SelectedCell, 2);
                            }
                            Invalidate();
                        }
                        else
                            _SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
                    }
                    if (EnterPressed != null)
                        EnterPressed(this, null);
                }
                else if (e.KeyCode == Keys.Home)
                {
                    // Home and End select the first or last line through SetSelection, which also
                    // scrolls it into view.
                    if (_Lines != null && _Lines.Count > 0)
                        SetSelection(0);
                }
                else if (e.KeyCode == Keys.End)
                {
                    if (_Lines != null && _Lines.Count > 0)
                        SetSelection(_Lines.Count - 1);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
            finally
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Leaving the control clears the hover state and notifies the hook with null and -1 for
        /// the new line.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (lastHoverLineIndex != -1)
            {
                OnHoverLineChanged(null, -1, IsValidIndex(lastHoverLineIndex) ? _Lines[lastHoverLineIndex] : null, lastHoverLineIndex);
                lastHoverLineIndex = -1;
            }
            Invalidate();
        }

        #endregion

        #region Events

        /// <summary>
        /// The only place a vertical scroll becomes _YScrollOffset; every programmatic scroll
        /// through SetBoundedValue ends here, then visibility, visible range and painting follow.
        /// </summary>
        protected void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                _YScrollOffset = -vScrollBar.Value;
                SetScrollbarsVisibilities();
                RecalculateVisibleIndices();
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical handler.
        /// </summary>
        protected void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                _XScrollOffset = -hScrollBar.Value;
                SetScrollbarsVisibilities();
                RecalculateVisibleIndices();
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }
        #endregion

        #region Graphical

        /// <summary>
        /// Stripes follow list position, index 0 getting the even brush. EndRefresh calls it after
        /// Sort, so stripes match the sorted order; Custom brushes are not touched.
        /// </summary>
        public void SetupColors()
        {
            try
            {
                if (this.LineColoration == ListViewColoration.None)
                    return;

                if (this.LineColoration == ListViewColoration.TwoLineColoration || this.LineColoration == ListViewColoration.CustomAndTwoLine)
                {
                    for (int i = 0; i < _Lines.Count; i++)
                        _Lines[i].TwoLineColorationBrush = ((i % 2) == 0) ? _EvenNumberedLineBrush : _OddNumberedLineBrush;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Retrieves the index of the line below the mouse
        /// 
        /// will return -1 if their is no line under the mouse
        /// </summary>
        /// <returns></returns>
        private int GetLineUnderMouse()
        {
            // Only the visible range is scanned, in content coordinates, and each line covers Y up
            // to but not including its bottom.
            if (IsValidIndex(_FirstVisibleItem) && IsValidIndex(_LastVisibleItem))
            {
                var pos = TransformPoint(this.PointToClient(Control.MousePosition));
                for (int i = _FirstVisibleItem; i <= _LastVisibleItem; i++)
                {
                    ListViewLineEx line = _Lines[i];
                    if (pos.Y >= line.Bounds.Y && pos.Y < line.Bounds.Bottom)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Selecting walks every line; unselecting walks only the lines in _SelectedLines. The
        /// event is raised on every call, even when nothing changed.
        /// </summary>
        private void SetSelectionOnAll(bool selected)
        {
            try
            {
                foreach (ListViewLineEx line in (selected ? _Lines : _SelectedLines))
                {
                    line.Selected = selected;
                }
                RebuildSelectedLists();

                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        public void UnselectAll()
        {
            SetSelectionOnAll(false);
        }

        public void SelectAll()
        {
            SetSelectionOnAll(true);
        }

        /// <summary>
        /// Selects the lines whose tag matches, and only those.
        /// </summary>
        public void SetSelection(Func<object, bool> match)
        {
            try
            {
                foreach (ListViewLineEx line in _Lines)
                {
                    line.Selected = match(line.Tag);
                }
                RebuildSelectedLists();

                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Selects the first line whose Tag equals obj. A line with a null Tag before the match
        /// throws NullReferenceException, which the catch logs, ending the search.
        /// </summary>
        public void SelectLineFromItem(object obj)
        {
            try
            {
                for (int i = 0; i < Lines.Count; i++)
                {
                    if (Lines[i].Tag.Equals(obj))
                    {
                        SetSelection(i);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Shift, with or without Ctrl, gives shift mode and keeps the anchor; plain and Ctrl picks
        /// move the anchor to the index (at least 0). Going from Control, Shift or All back to
        /// Single clears the whole selection: Ctrl-picks 2 and 5 then a plain pick of 7 start from
        /// nothing.
        /// </summary>
        protected virtual void SetSelectionMode(int index)
        {
            try
            {
                _LastSelectionMode = _SelectionMode;

                if (!_MultipleSelection || !_selectedByUserInput)
                {
                    _SelectionMode = eSelectionMode.Single;
                }
                else
                {
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        _SelectionMode = eSelectionMode.Shift;
                    }
                    else if (Control.ModifierKeys == Keys.Shift)
                    {
                        _SelectionMode = eSelectionMode.Shift;
                    }
                    else
                    {
                        _SelectionMode = Control.ModifierKeys == Keys.Control
                                             ? eSelectionMode.Control
                                             : eSelectionMode.Single;
                        _FirstShiftIndex = Math.Max(index, 0);
                    }
                }

                if (_LastSelectionMode == eSelectionMode.Control
                    || _LastSelectionMode == eSelectionMode.Shift
                    || _LastSelectionMode == eSelectionMode.All)
                {

                    if (_SelectionMode == eSelectionMode.Single)
                    {
                        UnselectAll();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        public virtual void SetSelection(int index)
        {
            SetSelection(index, false);
        }

        /// <summary>
        /// Scrolls only when the line is not fully visible. The target is index times that line's
        /// height, which equals the line's top offset only when lines share one height: index 10
        /// with 19 px lines gives 190.
        /// </summary>
        public void ShowLineAt(int index)
        {
            if (index < 0 || _Lines.Count <= index)
                return;

            if (!IsFullyVisible(_Lines[index]))
            {
                SetBoundedValue(vScrollBar, index * _Lines[index].Bounds.Height);
            }
        }

        /// <summary>
        /// The mode is chosen first and the direction compares the index with the previous
        /// _SelectedIndex before both are updated. The index is clamped into range. down set to
        /// true turns off the Ctrl toggle.
        /// </summary>
        public void SetSelection(int index, bool down)
        {
            if (_Lines.Count == 0)
                return;

            SetSelectionMode(index);
            _SelectionDirection = (index > _SelectedIndex) ? eUpDown.Down : eUpDown.Up;

            int offset = 0;
            if (index < 0)
                index = 0;
            if (index >= _Lines.Count)
                index = _Lines.Count - 1;

            var line = _Lines[index];
            // Single mode clears everything, then marks this line and adds it to the list.
            if (((int)_SelectionMode & (int)eSelectionMode.Single) == (int)eSelectionMode.Single)
            {
                UnselectAll();
                if (line.Selected == false)
                {
                    if (IsValidIndex(_SelectedIndex))
                        _Lines[_SelectedIndex].Selected = false;

                    _Lines[index].Selected = true;

                    line.Selected = true;
                    _SelectedLines.Add(line);
                    _SelectionDirection = eUpDown.None;
                }
            }

            // Ctrl mode toggles the line; removing it also resets the current cell to -1.
            if (((int)_SelectionMode & (int)eSelectionMode.Control) == (int)eSelectionMode.Control && !down)
            {
                if (line.Selected)
                {
                    _SelectedLines.Remove(line);
                    line.Selected = false;

                    _SelectedCell = -1;
                }
                else
                {
                    _SelectedLines.Add(line);
                    line.Selected = true;
                }
            }

            // Shift mode replaces the selection with the inclusive range between anchor and index:
            // anchor 2 and index 6 give 2 to 6, index 0 gives 0 to 2.
            if (((int)_SelectionMode & (int)eSelectionMode.Shift) == (int)eSelectionMode.Shift)
            {
                int i1 = 0;
                int i2 = 0;

                if ((_FirstShiftIndex - index) > 0)
                {
                    i1 = index;
                    i2 = _FirstShiftIndex;
                }

                if ((_FirstShiftIndex - index) <= 0)
                {
                    i1 = _FirstShiftIndex;
                    i2 = index;
                }

                UnselectAll();
                if (i2 >= _Lines.Count)
                    i2 = _Lines.Count - 1;

                for (int i = i1; i <= i2; i++)
                {
                    _SelectedLines.Add(_Lines[i]);
                    _Lines[i].Selected = true;
                }
            }


            // vertical scrollbar handling
            if (index <= _FirstVisibleItem)
            {

                if (_SelectedIndex == 0)
                {
                    SetBoundedValue(vScrollBar, vScrollBar.Minimum);
                }
                else
                {
                    int res = _Lines[index].Bounds.Top - ColumnHeaderHeight + _YScrollOffset;
                    offset = _FirstVisibleItem - index;
                    _LastVisibleItem = _LastVisibleItem - offset;
                    _FirstVisibleItem = _FirstVisibleItem - offset;
                    SetBoundedValue(vScrollBar, vScrollBar.Value - offset * _Lines[index].Bounds.Height + res);
                }
            }
            else if (index >= _LastVisibleItem)
            {
                if (_SelectedIndex == _Lines.Count - 1)
                {
                    SetBoundedValue(vScrollBar, ScrollBarMaxValue(vScrollBar));
                }
                else
                {
                    int res = _Lines[index].Bounds.Bottom - this.Bounds.Height + _YScrollOffset;
                    offset = index - _LastVisibleItem;
                    _LastVisibleItem = _LastVisibleItem + offset;
                    _FirstVisibleItem = _FirstVisibleItem + offset;
                    SetBoundedValue(vScrollBar, vScrollBar.Value + offset * _Lines[index].Bounds.Height + res);
                }
            }

            // Final check: if the line's bottom in view still lies below the body area above the
            // horizontal bar, scroll down by the overshoot; 310 against 300 scrolls 10 px.
            int cnt = _Lines[index].Bounds.Bottom + 1 + _YScrollOffset;
            int viewbot = this.Bounds.Height - HorizontalScrollbarHeight;
            if (cnt > viewbot)
                SetBoundedValue(vScrollBar, vScrollBar.Value + (cnt - viewbot));


            // The previous index moves to _LastIndex before the new one is stored.
            _LastIndex = _SelectedIndex;
            _SelectedIndex = index;

            RebuildSelectedLists();
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);

            Invalidate();
        }

        /// <summary>
        /// Width comes from the widest measured item in that column, with 18 px added for enum or
        /// image cells and 13 px for editor cells in right-aligned columns, never below MinWidth or
        /// 22. An EnumDisplayControl that draws no string resets the running maximum to 0 when met.
        /// </summary>
        public void AutoResizeColumn(ListViewColumnEx column)
        {
            try
            {
                if (_Columns.Count <= 0) return;
                
                // first recalculate text width
                RecalculateTextWidth();
                int maxwidth = 0;
                var colminwidth = column.MinWidth.HasValue ? column.MinWidth.Value : 22;
                bool isenum = false, iseditor = false;
                foreach (ListViewLineEx l in _Lines)
                {
                    var item = l.Items[column.AbsoluteIndex];

                    if (item == null) continue;

                    maxwidth = Math.Max(item.ItemWidth, maxwidth);
                    if (item.PropertyHandler != null)
                    {
                        if (item.PropertyHandler.control is EnumDisplayControl)
                        {
                            var display = item.PropertyHandler.control as EnumDisplayControl;
                            if (display != null && display.DrawString == false)
                                maxwidth = 0;
                            if (item.PropertyHandler.info != null && item.PropertyHandler.info.PropertyType.IsEnum)
                                isenum = true;
                        }
                        else
                        {
                            if (item.ImageId != StaticImageList.eImages.None)
                                isenum = true;
                        }
                        if (item.PropertyHandler.editor != null)
                            iseditor = true;
                    }
                }

                int width = maxwidth;

                if (isenum)
                    width += 18;

                if (iseditor && column.RightToLeft)
                    width += 13;

                width = Math.Max(colminwidth, width);
                column.Width = width;

                int totalwidth = _Columns.Sum(c => c.Bounds.Width);

                // If the columns now end before the right edge while scrolled, scroll left by the
                // gap: value 100, total 600, offset -100 and width 550 give 100 + 500 - 550 = 50.
                if (totalwidth + _XScrollOffset < this.Bounds.Width)
                {
                    int x = hScrollBar.Value;
                    x += totalwidth + _XScrollOffset - this.Bounds.Width;
                    SetBoundedValue(hScrollBar, x);
                }

                RecalculateScrollBars();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Sorts by the column's own CompareColumn on the line tags when it is comparable,
        /// otherwise by a culture-sensitive string.Compare of the displayed texts; descending
        /// negates the result. EndRefresh runs it before layout.
        /// </summary>
        protected void Sort()
        {
            try
            {
                if (_SortColumnIndex == -1)
                    return;

                ListViewColumnEx sortedColumn = _Columns.GetColumn(_SortColumnIndex);
                int absoluteIndex = _Columns.GetColumn(_SortColumnIndex).AbsoluteIndex;
                System.Collections.IComparer myComparer = new CompareFunctionHandler<ListViewLineEx>(
                    delegate(ListViewLineEx a, ListViewLineEx b)
                    {
                        int ret = 0;

                        if (sortedColumn.ComparableColumn)
                        {
                            ret = sortedColumn.CompareColumn(a.Tag, b.Tag);
                        }
                        else
                        {
                            string sa = a.Items[absoluteIndex].ToString();
                            string sb = b.Items[absoluteIndex].ToString();
                            ret = string.Compare(sa, sb);
                        }

                        if (!_DescSortOrder)
                            return ret;
                        return -ret;
                    }
                                                                                             );
                _Lines.Sort(myComparer);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }
        #endregion

        #region ISupportInitialize
       
        /// <summary>
        /// Resets horizontal scroll, mouse and resize state, then enters a refresh, so painting
        /// stays off until EndInit.
        /// </summary>
        public void BeginInit()
        {
            try
            {
                _XScrollOffset = 0;
                SetScrollbarsVisibilities(false, false);
                _LeftButtonDown = false;
                _CurrentMousePosition = new Point(0, 0);
                _LastMousePosition = new Point(0, 0);
                _LastRect = new Rectangle(0, 0, 0, 0);
                _MouseDownPosition = new Point(0, 0);
                SetBoundedValue(hScrollBar, 0);
                BeginRefresh();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Turns painting off and resets scrolling to the top, the cursor indices, the visible
        /// range and the selection modes; the lines' Selected flags and the selected list are left
        /// as they are. Every call needs a matching EndRefresh or the control stays blank.
        /// </summary>
        public virtual void BeginRefresh()
        {
            try
            {
                _noredraw = true;
                _YScrollOffset = 0;
                SetScrollbarsVisibilities(false, false);
                hScrollBar.SmallChange = 5;
                vScrollBar.SmallChange = 5;
                _CurrentResizingColumn = null;
                _FirstShiftIndex = 0;
                _SelectedCell = -1;
                _SelectedIndex = -1;
                _LastIndex = -1;
                _SelectionDirection = eUpDown.None;
                _FirstVisibleItem = -1;
                _LastVisibleItem = -1;
                _SelectionMode = eSelectionMode.Single;
                _LastSelectionMode = eSelectionMode.Single;
                SetBoundedValue(vScrollBar, 0);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Order: sort, line bounds, visible range, scrollbars, coloration mode, then stripes after
        /// sorting. _noredraw is cleared outside the try so a failure cannot leave painting off.
        /// </summary>
        public virtual void EndRefresh()
        {
            try
            {
                Sort();
                RecalculateLineBounds();

                RecalculateVisibleIndices();
                RecalculateScrollBars();

                MultilineSeparation();
                SetupColors();

                if (Refreshed != null)
                    Refreshed(this, EventArgs.Empty);

                if (lineCountChangedEventPostponed)
                    OnLineCountChanged();

                lineCountChangedEventPostponed = false;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }

            _noredraw = false;
            Invalidate();
        }

        /// <summary>
        /// Re-lays out and repaints without BeginRefresh, so scroll position and cursor state are
        /// kept.
        /// </summary>
        public void RefreshList()
        {
            try
            {
                EndRefresh();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Fits the last column before EndRefresh so the first layout already uses its final width.
        /// </summary>
        public void EndInit()
        {
            try
            {
                RecalculateLastColumn();

                EndRefresh();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }
        #endregion

        /// <summary>
        /// Moving over a scrollbar drops a pending edge hit and restores the cursor, unless a
        /// resize is under way.
        /// </summary>
        private void vScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_ResizingColumn)
            {
                _CurrentResizingColumn = null;
                this.Cursor = Cursors.Default;
            }
        }

        private void hScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_ResizingColumn)
            {
                _CurrentResizingColumn = null;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilt on each popup from columns not marked Invisible, in display order. Columns with
        /// a splitter or multiline support get a submenu with visible, multiline and right-to-left
        /// toggles; others are a single checkable visibility item. A visible column's current width
        /// is saved as DefaultWidth.
        /// </summary>
        private void ColumnsMenu_Popup(object sender, EventArgs e)
        {
            try
            {
                _ColumnsMenu.MenuItems.Clear();

                foreach (var c in _Columns.Where(c => !c.Invisible).OrderBy(c => c.VisibleIndex))
                {
                    MenuItemEx cmi = new MenuItemEx(c.Text, c);
                    _ColumnsMenu.MenuItems.Add(cmi);
                    cmi.Click += Visible_Click;

                    if (c.Splitter != null && c.Splitter.Length > 0 || c.CanMultiline)
                    {
                        MenuItemEx m = new MenuItemEx(Messages.GetString("__g_m_visible__", true), c);
                        m.Checked = c.Visible;
                        m.Click += Visible_Click;

                        if (c.Visible)
                            c.DefaultWidth = c.Bounds.Width;

                        cmi.MenuItems.Add(m);

                        MenuItemEx m2 = new MenuItemEx(Messages.GetString("__g_m_multiline__", true), c);
                        m2.Checked = c.Multiline;
                        m2.Click += Multi_Click;
                        cmi.MenuItems.Add(m2);

                        MenuItemEx m3 = new MenuItemEx(Messages.GetString("__g_m_right_to_left__", true), c);
                        m3.Checked = c.RightToLeft;
                        m3.Click += Right_Click;
                        cmi.MenuItems.Add(m3);
                    }
                    else
                    {
                        cmi.Checked = c.Visible;
                    }
                }

                if (DraggableColumns)
                {
                    _ColumnsMenu.MenuItems.Add("-");
                    _ColumnsMenu.MenuItems.Add(new MenuItem(Messages.GetString("__g_menu_listview_reset_column_order__", true), ResetColumnOrder_Click));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Toggles the check and the column's Multiline flag, regenerates that column's cell texts
        /// in every line, then EndRefresh lays out again with the new line heights.
        /// </summary>
        private void Multi_Click(object sender, EventArgs e)
        {
            try
            {
                var mnu = sender as MenuItemEx;
                if (mnu == null)
                    return;

                var c = mnu.Tag as ListViewColumnEx;
                if (c == null)
                    return;

                mnu.Checked = !mnu.Checked;
                c.Multiline = mnu.Checked;
                foreach (ListViewLineEx l in _Lines)
                {
                    l.Items[c.AbsoluteIndex].GenerateString();
                }
                EndRefresh();

                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// The check starts from the column's current visibility, so each click flips it;
        /// EndRefresh then relays the lines and scrollbars.
        /// </summary>
        private void Visible_Click(object sender, EventArgs e)
        {
            try
            {
                var mnu = sender as MenuItemEx;
                if (mnu == null)
                    return;

                var c = mnu.Tag as ListViewColumnEx;
                if (c == null)
                    return;

                mnu.Checked = !mnu.Checked;
                c.Visible = mnu.Checked;

                EndRefresh();
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Display order goes back to collection order by setting each VisibleIndex to the column's
        /// Index.
        /// </summary>
        private void ResetColumnOrder_Click(object sender, EventArgs e)
        {
            Columns.ToList().ForEach(c => c.VisibleIndex = c.Index);
            Invalidate();
        }

        private void Right_Click(object sender, EventArgs e)
        {
            try
            {
                var mnu = sender as MenuItemEx;
                if (mnu == null)
                    return;

                var c = mnu.Tag as ListViewColumnEx;
                if (c == null)
                    return;

                mnu.Checked = !mnu.Checked;
                c.RightToLeft = mnu.Checked;

                EndRefresh();
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Keeps the proposed width; height is header + horizontal bar height + 9 + all line
        /// heights.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int h = _ColumnHeaderHeight + hScrollBar.Height + 9;
            foreach (var line in _Lines)
                h += line.Bounds.Height;

            return new Size(proposedSize.Width, h);
        }

        private bool _ClickableHeader;
        public bool activeClipboardCopy = false;

        public void FillUp(DalsaVioCollectionBase collection)
        {
            try
            {
                int remaining = 0;
                foreach (ListViewLineEx line in SelectedLines)
                {
                    for (int j = 0; j < Lines.Count; j++)
                    {
                        if (line.Tag.Equals(Lines[j].Tag))
                        {
                            for (int i = j; i > remaining; i--)
                            {
                                SwitchLines(collection, i, i - 1, true);
                            }
                            remaining++;
                            break;
                        }
                    }
                }
                RefreshList();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Mirror of FillUp: starts from the last selected entry and bubbles each down to the
        /// bottom block.
        /// </summary>
        public void FillDown(DalsaVioCollectionBase collection)
        {
            try
            {
                int remaining = Lines.Count - 1;
                for (int k = SelectedLines.Count - 1; k >= 0; k--)
                {
                    ListViewLineEx line = SelectedLines[k];
                    for (int j = 0; j < Lines.Count; j++)
                    {
                        if (line.Tag.Equals(Lines[j].Tag))
                        {
                            for (int i = j; i < remaining; i++)
                            {
                                SwitchLines(collection, i + 1, i, false);
                            }
                            remaining--;
                            break;
                        }
                    }
                }
                RefreshList();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Each selected line moves one place up only when the line above is not selected, so a
        /// selected block that touches the top stays where it is.
        /// </summary>
        public void MoveUp(DalsaVioCollectionBase collection)
        {
            try
            {
                foreach (ListViewLineEx line in SelectedLines)
                {
                    for (int i = 0; i < Lines.Count; i++)
                    {
                        if (line.Tag.Equals(Lines[i].Tag))
                        {
                            if (i > 0 && Lines[i - 1].Selected == false)
                            {
                                SwitchLines(collection, i, i - 1, true);
                                break;
                            }
                        }
                    }
                }
                RefreshList();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Walks the selected lines from last to first, so a line moving down does not block the
        /// one after it.
        /// </summary>
        public void MoveDown(DalsaVioCollectionBase collection)
        {
            try
            {
                for (int k = SelectedLines.Count - 1; k >= 0; k--)
                {
                    ListViewLineEx line = SelectedLines[k];
                    for (int i = 0; i < Lines.Count; i++)
                    {
                        if (line.Tag.Equals(Lines[i].Tag))
                        {
                            if (i + 1 < Lines.Count && Lines[i + 1].Selected == false)
                            {
                                SwitchLines(collection, i + 1, i, false);
                                break;
                            }
                        }
                    }
                }
                RefreshList();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        /// <summary>
        /// Swaps only when both indices are valid for the lines and for the collection. The lines
        /// and collection entries are swapped, and when both tags implement IRankLine their ranks
        /// are exchanged and the text of each line's first item is regenerated.
        /// </summary>
        private void SwitchLines(DalsaVioCollectionBase collection, int i1, int i2, bool up)
        {
            try
            {
                if (collection == null)
                    return;

                if (i1 >= 0 && i2 >= 0 && i1 < Lines.Count && i2 < Lines.Count && i1 < collection.Count && i2 < collection.Count)
                {
                    //Switch lines 
                    ListViewLineEx tmp = Lines[i1];
                    Lines[i1] = Lines[i2];
                    Lines[i2] = tmp;

                    //Switch items 
                    object tmp2 = collection[i1];
                    collection[i1] = collection[i2];
                    collection[i2] = tmp2;

                    //Switch rank
                    IRankLine r1 = Lines[i1].Tag as IRankLine;
                    if (r1 != null)
                    {
                        IRankLine r2 = Lines[i2].Tag as IRankLine;
                        if (r2 != null)
                        {
                            int tmp3 = r1.Rank;
                            r1.Rank = r2.Rank;
                            r2.Rank = tmp3;
                            Lines[i1].Items[0].GenerateString();
                            Lines[i2].Items[0].GenerateString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
            }
        }

        #region IBrowsableListView implementation

        /// <summary>
        /// IBrowsableListView members; Show forwards to Control.Show.
        /// </summary>
        public virtual long Module { set; get; }

        public virtual object Object { get; set; }

        public virtual BrowsableAttributeHandler CanBrowseItem { get; set; }

        void IBrowsableListView.Show()
        {
            Show();
        }

        #endregion

        /// <summary>
        /// Adds or replaces the tooltip for a column; ListViewEx_MouseMove shows it while the
        /// pointer is over that header.
        /// </summary>
        public void SetHeaderToolTip(ListViewColumnEx column, string text)
        {
            if (_headerTooltips.ContainsKey(column))
            {
                _headerTooltips[column] = text;
            }
            else
            {
                _headerTooltips.Add(column, text);
            }

        }

        private ListViewColumnEx displayedColumnTooltip = null;

        /// <summary>
        /// HeaderBounds is in content coordinates, so it is shifted by the X offset to compare with
        /// e.Location in client space. The tooltip is shown only when the hovered column changes,
        /// so it is not reopened on every move.
        /// </summary>
        private void ListViewEx_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewColumnEx displayedColumn = null;
            foreach (var column in Columns)
            {
                Rectangle rect = column.HeaderBounds;
                rect.Offset(_XScrollOffset, 0);
                if (rect.Contains(e.Location))
                {
                    displayedColumn = column;
                    break;
                }
            }

            if (displayedColumn == null || !_headerTooltips.ContainsKey(displayedColumn))
            {
                toolTipHeader.Hide(this);
                displayedColumnTooltip = null;
                return;
            }

            if (displayedColumn == displayedColumnTooltip)
                return;

            displayedColumnTooltip = displayedColumn;
            toolTipHeader.Show(_headerTooltips[displayedColumn], this, e.X, e.Y + Cursor.Size.Height / 2);
        }

        /// <summary>
        /// SortColumnIndex may flip the direction, but the explicit direction then overwrites it;
        /// sorting happens at the next EndRefresh.
        /// </summary>
        public void SetSortColumn(int columnIndex, System.ComponentModel.ListSortDirection sortDir)
        {
            SortColumnIndex = columnIndex;
            _DescSortOrder = sortDir == ListSortDirection.Descending;
        }

        private void ListViewEx_MouseLeave(object sender, EventArgs e)
        {
            toolTipHeader.Hide(this);
            displayedColumnTooltip = null;
        }

        public VScrollBar VSC
        {
            get { return vScrollBar; }
        }

        [Browsable(false)]
        public VScrollBar VerticalScollBar
        {
            get { return vScrollBar; }
        }

        [Browsable(false)]
        public HScrollBar HorizontalScollBar
        {
            get { return hScrollBar; }
        }

        [Category("_DalsaVio"), DefaultValue(true)]
        public bool ShowHeaderMenu
        {
            get { return ShowHearderMenu; }
            set { ShowHearderMenu = value; }
        }

        [Category("_DalsaVio"), DefaultValue(false)]
        public bool ActiveClipboardCopy
        {
            get { return activeClipboardCopy; }
            set { activeClipboardCopy = value; }
        }

        /// <summary>
        /// Scrolls so that the first selected line shows.
        /// </summary>
        public void ScrollSelectionIntoView()
        {
            // Uses the first entry of SelectedLines, which is the topmost selected line after
            // RebuildSelectedLists.
            if (HasSelection())
                ShowLineAt(SelectedLines[0].Index);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the vertical bar docks right, and the bottom panel holds the horizontal
        /// bar beside a corner panel for the bottom-right square.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.bottomRightPanel = new System.Windows.Forms.Panel();
            this.toolTipHeader = new System.Windows.Forms.ToolTip(this.components);
            this.bottomContainerPanel = new System.Windows.Forms.Panel();
            this.bottomContainerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.CausesValidation = false;
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(451, 1);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(23, 307);
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.Visible = false;
            this.vScrollBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vScrollBar_MouseMove);
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.CausesValidation = false;
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hScrollBar.Location = new System.Drawing.Point(0, 0);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(460, 25);
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.hScrollBar_MouseMove);
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // bottomRightPanel
            // 
            this.bottomRightPanel.BackColor = System.Drawing.SystemColors.Control;
            this.bottomRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.bottomRightPanel.Location = new System.Drawing.Point(460, 0);
            this.bottomRightPanel.Name = "bottomRightPanel";
            this.bottomRightPanel.Size = new System.Drawing.Size(13, 25);
            this.bottomRightPanel.TabIndex = 0;
            // 
            // bottomContainerPanel
            // 
            this.bottomContainerPanel.Controls.Add(this.hScrollBar);
            this.bottomContainerPanel.Controls.Add(this.bottomRightPanel);
            this.bottomContainerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomContainerPanel.Location = new System.Drawing.Point(1, 308);
            this.bottomContainerPanel.Name = "bottomContainerPanel";
            this.bottomContainerPanel.Size = new System.Drawing.Size(473, 25);
            this.bottomContainerPanel.TabIndex = 2;
            // 
            // ListViewEx
            // 
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.bottomContainerPanel);
            this.Name = "ListViewEx";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(475, 334);
            this.MouseLeave += new System.EventHandler(this.ListViewEx_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListViewEx_MouseMove);
            this.bottomContainerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Protected so derived lists can read and drive vertical scrolling.
        /// </summary>
        protected System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.Panel bottomRightPanel;
        private System.Windows.Forms.ToolTip toolTipHeader;
        private System.Windows.Forms.Panel bottomContainerPanel;
        private System.ComponentModel.IContainer components;
    }
}
