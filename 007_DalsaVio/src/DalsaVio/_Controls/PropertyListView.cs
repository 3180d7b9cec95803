/*
 * Provides in-place editing of object properties shown as cells in a multi-column list, where each
 * line's Tag is the edited object and each cell's PropertyHandler supplies reflection info,
 * converter, editor and standard values. A click or double click is resolved by GetItem, routed
 * through CellClick or CellDoubleClick into BeginEdit and OnEdit, which picks a hosted text box, a
 * popup list box, a custom type-editor window, or a direct value cycle. While a cell carries the
 * OnEdit flag, painting positions and shows the active editor over the cell instead of drawing its
 * value. Validation, focus loss or mouse-up on the editor then calls SetNewValue, which converts
 * the text and writes it by reflection into every selected line, raising ValueChanging and
 * ValueChanged around the write. The editors share _EditionMode, _LastSelectedItem and the
 * Cancelled and TextHasChanged flags, which together make sure a finished edit is written once.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;

using DalsaVio._Utils;
using System.Linq;
using DalsaVio._Localization;

namespace DalsaVio._Controls
{
	/// <summary>
	/// class that implement a multi column list control with editable items.
	/// </summary>
	public class PropertyListView : ListViewEx
    {
	    /// <summary>
	    /// Cell being edited or last selected; set by BeginEdit, EndEdit and by painting the
	    /// selected item, cleared when a selected line is removed. SetNewValue takes its
	    /// ColumnIndex to pick the target cell in each selected line.
	    /// </summary>
	    protected ListViewItemEx _LastSelectedItem;
        /// <summary>
        /// Line under the mouse, kept by OnHoverLineChanged; the edit button is only drawn and
        /// clickable on this line.
        /// </summary>
        protected ListViewLineEx currentHoverLine;

	    /// <summary>
	    /// Active editor kind. DrawCell and DrawCellBackground switch to edit painting only for
	    /// EditBox, ComboBox and ListBox; Custom is set while a type editor runs and None means
	    /// idle.
	    /// </summary>
	    private enum EditionMode
	    {
		    EditBox,
		    ComboBox,
		    ListBox,
		    Custom,
		    None
	    }

	    [Description("Event triggered when a value in the property list has changed")]
	    public event PropertyListViewChangedDelegate ValueChanged;

	    [Description("Event triggered when a value in the property list is about to change")]
	    public event PropertyListViewChangingDelegate ValueChanging;

	    [Description("Event triggered when the edition of a value has started")]
	    public event PropertyListViewBeginEditDelegate OnBeginEdit;

        /// <summary>
        /// The text box is added to Controls, so its Bounds are client coordinates; the list box is
        /// not added and is placed in screen coordinates when painted.
        /// </summary>
        private EditionTextBox _TextBox = new EditionTextBox();
	    private EditionListBox _ListBox = new EditionListBox();
	    private EditionMode _EditionMode = EditionMode.None;
	    /// <summary>
	    /// Fill used behind a cell while its editor is shown, so the cell's normal value does not
	    /// show around the editor.
	    /// </summary>
	    private SolidBrush _BgEditModeBrush = Drawing.Brushes._Window;

	    /// <summary>
	    /// Subscriptions go to the inner text box, so handlers receive keys typed during in-place
	    /// editing rather than keys sent to the list itself.
	    /// </summary>
	    public event KeyPressEventHandler OnEditKeypress
	    {
		    add { _TextBox.KeyPress += value; }
		    remove { _TextBox.KeyPress -= value; }
	    }

	    public event EventHandler OnEditTextFocus
	    {
			add { _TextBox.GotFocus += value; }
			remove { _TextBox.GotFocus -= value; }
	    }

	    /// <summary>
	    /// Maps to the control's own KeyPress, which fires when no editor has focus.
	    /// </summary>
	    public event KeyPressEventHandler OnListKeypress
	    {
			add { KeyPress += value; }
			remove { KeyPress -= value; }
	    }

	    [Category("Custom")]
	    [Description("Flag specifying if the text of the edit box should be selected when the entry is edited (default: true)")]
	    [DefaultValue(true)]
	    public bool SelectAllTextOnEdit { get; set; }

	    /// <summary>
	    /// Wires the commit and cancel paths of both editors: LostFocus and ValidateField commit,
	    /// CancelInput discards. The component also listens to its own ValueChanged so every
	    /// committed value re-sorts the list.
	    /// </summary>
	    public PropertyListView()
		{			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// also initialize the text box here !
			_TextBox.Multiline = true;
			// Default limit; TextBoxLimit can raise or lower it later.
			_TextBox.MaxLength = 1024;
			_TextBox.LostFocus += TextBox_LostFocus;
			_TextBox.ValidateField += TextBox_ValidateField;
			_TextBox.CancelInput += TextBox_CancelInput;

			_ListBox.list.LostFocus += ListBox_LostFocus;
			_ListBox.ValidateField += ListBox_ValidateField;
			_ListBox.CancelInput += ListBox_CancelInput;
			// Releasing the mouse on a list entry runs the lost-focus path, so choosing an entry
			// with the mouse commits it at once; Enter runs the validate path.
			_ListBox.list.MouseUp += List_MouseUp;
			_ListBox.list.EnterPressed += ListBox_ValidateField;

			_ListBox.Font = Drawing.Fonts._Medium;
			_ListBox.Visible = false;

			_TextBox.Font = Drawing.Fonts._Medium;
			_TextBox.Visible = false;

			Controls.Add(_TextBox);

		    // DefaultValue only informs the designer, so the true default is assigned here
		    // explicitly.
		    SelectAllTextOnEdit = true;

		    ValueChanged += PropertyListView_ValueChanged;
		}

	    /// <summary>
	    /// Returning the current display location keeps the scroll position unchanged when the
	    /// hosted text box takes focus, instead of letting the container scroll to bring it into
	    /// view.
	    /// </summary>
	    protected override Point ScrollToControl(Control activeControl)
	    {
		    return DisplayRectangle.Location;
	    }

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose( bool disposing )
		{
			// Both editors are owned by this control and disposed with it; the list box needs this
			// explicitly because it is not in Controls.
			if( disposing )
			{
				//finalize Resource
				if(_ListBox != null) 
				{
					_ListBox.Dispose();
				}

				//finalize TextBox
				if(_TextBox != null) 
				{
					_TextBox.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
		this.SuspendLayout();
		// 
		// PropertyListView
		// 
		this.Name = "PropertyListView";
		this.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.PropertyListView_ColumnClick);
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Starts with both editors hidden, and makes the text box borderless with the window
		/// colour so it blends into the cell.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			_TextBox.Visible = false;
			_TextBox.BorderStyle = BorderStyle.None;
			_TextBox.BackColor = Drawing.Colors._Window;

			_ListBox.Visible = false;

			base.OnLoad(e);
		}

		/// <summary>
		/// An item flagged OnEdit is painted by the editor only in the three visual modes; Custom
		/// and None fall back to normal painting, so a running type editor leaves the cell looking
		/// unchanged.
		/// </summary>
		protected override void DrawCell(Graphics graph, ListViewItemEx item)
		{
			if (item.IsOnEdit)
			{
				if (_EditionMode == EditionMode.EditBox
					|| _EditionMode == EditionMode.ComboBox
					|| _EditionMode == EditionMode.ListBox)
				{
					DrawCellInEditionMode(graph,item);
					return;
				}
			}

			DrawCellInNormalMode(graph,item);
		}

	    /// <summary>
	    /// Same mode test as DrawCell; the edit-mode branch fills the whole _textbounds with the
	    /// edit brush instead of the usual background.
	    /// </summary>
	    protected override void DrawCellBackground(Graphics graph, ListViewItemEx item)
	    {
			if (item.IsOnEdit)
			{
				if (_EditionMode == EditionMode.EditBox
					|| _EditionMode == EditionMode.ComboBox
					|| _EditionMode == EditionMode.ListBox)
				{
					graph.FillRectangle(_BgEditModeBrush, _textbounds);
					return;
				}
			}

		    base.DrawCellBackground(graph, item);
	    }

	    /// <summary>
	    /// Paint Specific cell when beeing edited
	    /// </summary>
	    /// <param name="graph"></param>
	    /// <param name="item"></param>
	    protected void DrawCellInEditionMode(Graphics graph, ListViewItemEx item)
	    {
		    // Edit-box mode places the text box over the cell on every paint. Bounds are shifted
		    // by the scroll offsets with a 4 px left inset, so cell text bounds (100,40,80,20)
		    // with no scroll give (104,40,75,19).
		    if (_EditionMode == EditionMode.EditBox)
			{
				var column = item.Column;

				_TextBox.Visible = false;
				// A property whose PasswordBoxAttribut has Ispassword masks input with '*'; '\0'
				// restores plain display.
				_TextBox.PasswordChar = IsPasswordBox(item.PropertyHandler.info) ? '*': '\0';

				// Multiline only when the column both allows it and has it turned on; a missing
				// column forces single-line.
				_TextBox.Multiline = column != null && column.CanMultiline && column.Multiline;			

				_TextBox.Bounds = new Rectangle(
					_textbounds.X + 4 + _XScrollOffset,
					_textbounds.Y + _YScrollOffset,
					_textbounds.Width - 1 - 4,
					_textbounds.Height-1);

				// A single-line text box may not take the requested height; it is then centred
				// vertically. With Y=40, height 20 and box height 15 the top becomes
				// floor(40+10-7.5)=42.
				if (_TextBox.Height != (_textbounds.Height - 1))
				{
					_TextBox.Top = (int)Math.Floor(_YScrollOffset + _textbounds.Y + _textbounds.Height / 2d - _TextBox.Height / 2d);
				}

				_TextBox.Visible = true;
				// Focus is requested on each paint while editing, so the text box holds the
				// keyboard for as long as the edit lasts.
				_TextBox.Focus();
				return;
			}

			// List mode draws the edit button pressed and opens the popup just below the cell,
			// converted to screen coordinates, at least as wide as the cell and keeping its own
			// computed height.
			if (_EditionMode == EditionMode.ListBox)
			{
				DrawEditButton(graph, item, pressed:true);

				_ListBox.Visible = true;

			    Point bottomLeft = PointToScreen(new Point(_textbounds.X + 1 + _XScrollOffset, _textbounds.Bottom - 1 + _YScrollOffset));
			    _ListBox.Bounds = new Rectangle(bottomLeft.X, bottomLeft.Y, Math.Max(_textbounds.Width - 1, _ListBox.Bounds.Width), _ListBox.Bounds.Height);
				_ListBox.Show();

                // The inner list takes focus, so its LostFocus later commits or discards the
                // choice.
                _ListBox.list.Focus();
			    _ListBox.BringToFront();

				return;
			}

            // default for other edition mode
            base.DrawCell(graph, item);
	    }

	    /// <summary>
	    /// Painting the selected item also records it as _LastSelectedItem, so edits started from
	    /// the keyboard or code target the visible selection.
	    /// </summary>
	    private void DrawCellInNormalMode(Graphics graph, ListViewItemEx item)
	    {
			if (_SelectedItem != null && _SelectedItem == item)
            {
                _LastSelectedItem = item;
            }

			// Non-data items with a display control let that control paint the value, for instance
			// enum images; otherwise the base text drawing is used.
			if (!item.IsDataItem)
            {
				if (item.PropertyHandler.control != null)
					item.PropertyHandler.control.PaintValue(item, graph, _textbounds);
				else
					base.DrawCell(graph, item);
            }
			else
			{
				base.DrawCell(graph, item);
			}

            if (IsEditButtonVisible(item))
            {
                DrawEditButton(graph, item, pressed: false);
            }
	    }

	    /// <summary>
	    /// Button shows only for an unlocked cell on the hovered line with a handler. Because
	    /// &amp;&amp; binds tighter than ||, a type editor alone is enough, while an
	    /// EnumDisplayControl without NoEditor also needs reflection info and an editable item.
	    /// </summary>
	    private bool IsEditButtonVisible(ListViewItemEx item)
	    {
		    ListViewColumnEx column = _Columns[item.ColumnIndex];
            ListViewLineEx parentLine = item.ParentLine;
            PropertyHandlerInfo handler = item.PropertyHandler;

            if (!item.IsLocked && !item.IsSpecialLock &&
		       parentLine != null && parentLine == currentHoverLine &&
		       (handler != null))
            {
                if (handler.editor != null || handler.info != null && handler.control != null && 
                        handler.control is EnumDisplayControl && !((EnumDisplayControl)handler.control).NoEditor &&
                        item.IsEditable)
                {
                    // A zero-width column still shows the button unless it may fully minimize and
                    // cannot be resized.
                    return (column.Bounds.Width > 0 || !column._AllowFullMinimize || column._CanResize);
                }
            }
	        return false;
	    }

	    /// <summary>
	    /// Button geometry in pixels; CalculateItemWidth reserves margin plus width, 10+15=25 px,
	    /// beside each cell's content.
	    /// </summary>
	    private const int editButtonWidth = 15;
        private const int editButtonMaxHeight = 20;
        private const int editButtonLeftMargin = 10;
        /// <summary>
        /// After the list popup loses focus, a click on the same item's button within 50 ms is
        /// swallowed, so the click that closed the popup does not reopen it straight away.
        /// </summary>
        private readonly TimeSpan editButtonIgnoreClickPeriod = TimeSpan.FromMilliseconds(50);

		/// <summary>
		/// Button is right-aligned in the column and vertically centred, capped at 20 px tall. Line
		/// Y=40, height 30 and column Right=200 give height 20, Y=40+15-10=45, X=185.
		/// </summary>
		private static Rectangle ComputeEditButtonBounds(ListViewItemEx item)
		{
            Rectangle ParentRectangle = item.ParentLine.Bounds;
			int height = Math.Min(ParentRectangle.Height, editButtonMaxHeight);

           	return new Rectangle
			{
				X = item.Column.Bounds.Right - editButtonWidth,
				Y = ParentRectangle.Y + ParentRectangle.Height / 2 - height / 2,
				Width = editButtonWidth,
				Height = height
			};
		}

		private void DrawEditButton(Graphics graph, ListViewItemEx item, bool pressed)
		{
		    Rectangle bounds = ComputeEditButtonBounds(item);
		    // The mode only chooses the glyph: an arrow for list and combo modes, "..." for the
		    // others.
		    EditionMode editionModel = GetItemEditionMode(item);

			// Draws an "..." button in the cell
			DrawEditButton(graph, bounds, TextFont, TextColorBrush, editionModel, pressed);
		}

       private const string editButtonCustomEditorText = "...";

        /// <summary>
        /// Draws the button at the given position and size.
        /// If pressed is true then the button is drawn "down" different colors and
        /// the down/arrow or elippsis images are offset by a fixed value to give the
        /// appearance of being pressed in
        /// </summary>
        private static void DrawEditButton(Graphics graph, Rectangle bounds, Font textFont, Brush textBrush, EditionMode editionMode, bool pressed)
        {
            // The transform is saved because the drawing below translates into button-local
            // coordinates; finally restores it even if drawing throws, so the caller's Graphics is
            // left as it was.
            Matrix previousTransform = graph.Transform;
            
            try
            {
                graph.TranslateTransform(bounds.X, bounds.Y);

                // Pressed swaps the gradient ends, so the button appears sunken.
                Color topColor = pressed ? Drawing.Colors._ControlLight : Drawing.Colors._White;
                Color bottomColor = pressed ? Drawing.Colors._White : Drawing.Colors._ControlLight;

                // Fill the button
                using (
                    Brush bgBrush = new LinearGradientBrush(new Rectangle(0, 0, bounds.Width, bounds.Height), topColor,
                        bottomColor, LinearGradientMode.Vertical))
                {
                    // The fill stops 2 px short, leaving room for the border lines drawn next.
                    graph.FillRectangle(bgBrush, 0, 0, bounds.Width - 2, bounds.Height - 2);
                }

                Pen penActiveBorder = Drawing.Pens._ActiveBorder;
                Pen penControlDark = Drawing.Pens._ControlDark;
                Pen penControlLightLight = Drawing.Pens._ControlLightLight;
                Pen penControlLight = Drawing.Pens._ControlLight;

                Point topLeft = new Point(0, 0);
                Point topRight = new Point(bounds.Width - 1, 0);
                Point bottomRight = new Point(bounds.Width - 1, bounds.Height - 1);
                Point bottomLeft = new Point(0, bounds.Height - 1);

                Point iTopLeft = new Point(1, 1);
                Point iTopRight = new Point(bounds.Width - 2, 1);
                Point iBottomRight = new Point(bounds.Width - 2, bounds.Height - 2);
                Point iBottomLeft = new Point(1, bounds.Height - 2);

                // draw the outer shadow
                graph.DrawLine(penActiveBorder, topLeft, topRight);
                graph.DrawLine(penActiveBorder, topLeft, bottomLeft);
                // Dark right and bottom edges against the lighter top and left give the raised
                // outer edge.
                graph.DrawLine(penControlDark, bottomRight, topRight);
                graph.DrawLine(penControlDark, bottomRight, bottomLeft);

                // draw the inner shadow
                graph.DrawLine((pressed) ? penControlLight : penControlLightLight, iTopLeft, iTopRight);
                graph.DrawLine((pressed) ? penControlLight : penControlLightLight, iTopLeft, iBottomLeft);
                graph.DrawLine((pressed) ? penControlLightLight : penControlLight, iBottomRight, iTopRight);
                graph.DrawLine((pressed) ? penControlLightLight : penControlLight, iBottomRight, iBottomLeft);

                // Glyph centre, one pixel lower than the middle, moves one more pixel right and
                // down when pressed; a 15x20 button gives (7,11) normally and (8,12) pressed.
                Point arrowCenterPoint = new Point(bounds.Width / 2 + (pressed ? 1 : 0),
                    bounds.Height / 2 + 1 + (pressed ? 1 : 0));

                switch (editionMode)
                {
                    case EditionMode.ComboBox:
                    case EditionMode.ListBox:
                        // A second translation lets the triangle be given around the centre: a
                        // downward arrow 6 px wide and 3 px tall.
                        graph.TranslateTransform(arrowCenterPoint.X, arrowCenterPoint.Y);
                        graph.FillPolygon(Drawing.Brushes._Black, new []
                                            { new PointF(-3,-2),
                                                       new PointF(3,-2),
                                                       new PointF(0,1)});
                        break;

                    default:
                        // The ellipsis is centred on the same point using its measured size in the
                        // cell font.
                        SizeF textSize = graph.MeasureString(editButtonCustomEditorText, textFont);
                        graph.DrawString(editButtonCustomEditorText, textFont, textBrush,
                            (arrowCenterPoint.X - (textSize.Width / 2.0f)),
                            (arrowCenterPoint.Y - (textSize.Height / 2.0f)));
                        break;
                }                
            }
            finally
            {
               graph.Transform = previousTransform;
            }
        }

		/// <summary>
		/// Every measured cell width includes room for the edit button, so the button never
		/// overlaps the value text in an autosized column.
		/// </summary>
		protected override int CalculateItemWidth(ListViewLineEx line,
				ListViewItemEx item, Graphics g)
		{
			return base.CalculateItemWidth(line, item, g) + editButtonLeftMargin + editButtonWidth;
		}

		/// <summary>
		/// The whole control is repainted because the button moves from the old hover line to the
		/// new one.
		/// </summary>
		protected override void OnHoverLineChanged(ListViewLineEx hoverLine, int hoverLineIndex,
                                                   ListViewLineEx oldHoverLine, int oldHoverLineIndex)
		{
            currentHoverLine = hoverLine;
			Invalidate();			
		}

		/// <summary>
		/// Removing a selected line drops _LastSelectedItem, so SetNewValue and the editor handlers
		/// never act on a cell whose line is gone.
		/// </summary>
		protected override void _Lines_Removed(object value)
		{
			if (value != null)
			{
				if(((ListViewLineEx)value).Selected)
				{
					_LastSelectedItem = null;
				}
			}

			base._Lines_Removed(value);
		}

		/// <summary>
		/// Reads the first PasswordBoxAttribut, inherited ones included; no reflection info or no
		/// attribute means plain text.
		/// </summary>
		protected static bool IsPasswordBox(PropertyInfo info)
		{
			if(info == null)
				return false;

			var attribute = info.GetCustomAttributes(true).OfType<PasswordBoxAttribut>().FirstOrDefault();
			return (attribute != null && attribute.Ispassword);
		}

		/// <summary>
		/// Editable unless an EditableItemAttribute says otherwise; missing reflection info counts
		/// as not editable, which makes OnEdit and SetNewValue skip the cell.
		/// </summary>
		protected static bool IsItemEditable(PropertyInfo info)
		{
			if (info == null)
				return false;

			var attribute = info.GetCustomAttributes(true)
				.OfType<EditableItemAttribute>().FirstOrDefault();

			return (attribute == null || attribute.Editable);
		}

		/// <summary>
		/// Custom mode is set first, so paints during the editor call do not draw the text or list
		/// editor. An out-of-range column index returns before the editor runs.
		/// </summary>
		protected void ShowEditValueWindow(ListViewItemEx item)
		{
			_EditionMode = EditionMode.Custom;

			if (item.ColumnIndex < 0 || _Columns.Count <= 0 || item.ColumnIndex >= _Columns.Count)
				 return;

			// Area handed to the editor: the column's width, 80 px tall, starting one pixel below
			// the item's line.
			Rectangle sizeparent = new Rectangle(
				_Columns[item.ColumnIndex].Bounds.X + 1,
				item.ParentLine.Bounds.Bottom + 1,
				_Columns[item.ColumnIndex].Bounds.Width,
				80);

			// The editor works on the line's Tag; its result goes through SetNewValue like typed
			// text, and a null result writes nothing.
			object newValue = item.PropertyHandler.EditValue(item.ParentLine.Tag, this, sizeparent);

			SetNewValue(newValue);

			_EditionMode = EditionMode.None;
			// Afterwards all edit state is cleared, including any column resize that was in
			// progress.
			item.RemoveInfo(eItemInfo.OnEdit);

			_TextBox.Visible = false;
			_ListBox.Visible = false;

			_ResizingColumn = false;
			_CurrentResizingColumn = null;
		}

		/// <summary>
		/// Only a double click on a property whose converter parses strings opens the text box;
		/// otherwise a type editor opens its window. False tells OnEdit to try standard values or
		/// plain text next.
		/// </summary>
		protected bool EditWithTypeEditor(PropertyHandlerInfo handlerinfo, ListViewItemEx item, int nbClick)
		{
			var context = new TypeDescriptorContext(item.ParentLine.Tag);

			// if can convert from a string back to type, then use a text editor
			if (nbClick == 2
				&& handlerinfo.converter != null
				&& handlerinfo.converter.CanConvertFrom(context, typeof(string)))
			{
				// Prefills with the displayed text and resets both flags, so the commit guard
				// starts fresh for this edit.
				_TextBox.Text = item.ToString();
				_TextBox.Cancelled = false;
				_TextBox.TextHasChanged = false;
				_TextBox.Visible = true;
				_EditionMode = EditionMode.EditBox;

				SetTextBoxSelection();
				return true;
			}

			if (handlerinfo.editor != null)
			{
				ShowEditValueWindow(item);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Values of zero or below are ignored, keeping the previous limit.
		/// </summary>
		[Category("Custom")]
		[Description("Sets the edit box max length value during in-place edition")]
		public int TextBoxLimit
		{
			get { return _TextBox.MaxLength; }
			set
			{
				if(value <= 0)
					return;

				_TextBox.MaxLength = value;
			}
		}

	    /// <summary>
	    /// Selects all text when SelectAllTextOnEdit is set or the text already fills MaxLength;
	    /// with MaxLength 10 and 10 characters everything is selected regardless. Otherwise the
	    /// caret goes to the end, and empty text leaves the selection as it is.
	    /// </summary>
	    protected virtual void SetTextBoxSelection()
	    {
		    int textlength = _TextBox.Text.Length;

			// As soon as the text box hit the limit, select all text content even if property tells us not to select all text.
			// this avoid the annoymong 1 char non selected on the end when limit is reached.
			if(SelectAllTextOnEdit || textlength == _TextBox.MaxLength)
		    {
			    // Collapsing the selection and scrolling to the caret first brings the start of
			    // long text into view before SelectAll.
			    _TextBox.SelectionStart = 0;
			    _TextBox.SelectionLength = 0;
			    _TextBox.ScrollToCaret();
			    _TextBox.SelectAll();
		    }
		    else
		    {
				// Stock the caret as the last char to be able to write at the end of the entry (bug during in-place edition)
				if (textlength > 0)
				{
					_TextBox.SelectionStart = textlength;
					_TextBox.SelectionLength = 0;
				}
		    }
		}

		/// <summary>
		/// Validation is held off while the popup is filled and its selection set, so setup alone
		/// does not commit a value.
		/// </summary>
		protected void EditWithListBox(PropertyHandlerInfo handlerinfo, object parent, ICollection collection, int nbclicks)
		{
			_ListBox.DisableValidation = true;
			_EditionMode = EditionMode.ListBox;
			_ListBox.list.Lines.Clear();

			_ListBox.Cancelled = false;

			ImageListEx imageList = null;

			// An EnumDisplayControl contributes its image list, so entries can show the same icons
			// as the cell.
			if (handlerinfo != null && handlerinfo.control != null && handlerinfo.control is EnumDisplayControl)
			{
				var control = handlerinfo.control as EnumDisplayControl;
				if (control != null)
				{
					imageList = control.ImageList;
				}
			}

		    // Current value read by reflection and turned into a string; it stays empty when there
		    // is no reflection info or the value is null.
		    string currentValue = string.Empty;
			if (handlerinfo != null && handlerinfo.info != null)
			{
				var value = handlerinfo.info.GetValue(parent, null);
				if (value != null)
				{
					currentValue = value.ToString();
				}
			}

            _ListBox.Init(new Context(handlerinfo, parent), imageList, collection, currentValue);

			_ListBox.RecalculateBounds();
			// A double click cycles to the next standard value without showing the popup: with 3
			// entries and index 2 selected, (2+1)%3=0 wraps to the first. An empty list keeps the
			// index, and the text is still committed.
			if (nbclicks == 2)
			{
				if (_ListBox.list.Lines.Count != 0)
				{
					_ListBox.SelectedIndex = (_ListBox.SelectedIndex + 1) % _ListBox.list.Lines.Count;
				}

				SetNewValue(_ListBox.Text);

				if (_LastSelectedItem != null)
				{
					_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
				}

				_ListBox.Visible = false;
				_ListBox.DisableValidation = false;
				return;
			}

			_ListBox.DisableValidation = false;
		}

		/// <summary>
		/// Plain text editing; the text is read again from _LastSelectedItem, which BeginEdit set
		/// to the clicked item.
		/// </summary>
		protected void EditWithEditBox()
		{
			_TextBox.Cancelled = false;
			_TextBox.TextHasChanged = false;
			_TextBox.Visible = true;
			_EditionMode = EditionMode.EditBox;

			if (_LastSelectedItem != null)
			{
				_TextBox.Text = _LastSelectedItem.ToString();
			}
		}

		/// <summary>
		/// Reset all edit mode values and controls
		/// </summary>
		protected void ResetValues()
		{
			if (_LastSelectedItem != null && _LastSelectedItem.IsOnEdit)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
				_EditionMode = EditionMode.None;

				_TextBox.TextHasChanged = false;
				_CurrentResizingColumn = null;

				_TextBox.Cancelled = true;
				_ListBox.Cancelled = true;

				_TextBox.Visible = false;
				_ListBox.Visible = false;
				_ResizingColumn = false;
			}
		}

		/// <summary>
		/// Performs the lookup to a table item given a mouse coordinate.
		/// </summary>        
		protected ListViewItemEx GetItem(int lineIndex, int cellIndex, int nbClicks)
	    {
		    try
		    {
			    if (!IsValidIndex(lineIndex) || !IsValidColumn(cellIndex))
			    {
				    ResetValues();
				    return null;
			    }

			    ListViewItemEx item = _Lines[lineIndex].Items[_Columns.GetColumn(cellIndex).AbsoluteIndex];
			    if (item == null)
			    {
				    ResetValues();
				    return null;
			    }

			    return item;
		    }
		    catch (Exception exp)
		    {
			    // normally never occurs
			    Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }

		    return null;
	    }

	    /// <summary>
	    /// Priority is type editor, then standard values, then plain text; no handler means None.
	    /// Its only use here is choosing the edit button's glyph.
	    /// </summary>
	    private static EditionMode GetItemEditionMode(ListViewItemEx item)
	    {
		    if (item == null)
		    {
			    throw new ArgumentNullException("item");
		    }

		    PropertyHandlerInfo handler = item.PropertyHandler;
		    if (handler == null)
		    {
				return EditionMode.None;
		    }

		    if (handler.editor != null)
		    {
				return EditionMode.Custom;
		    }

		    var collection = handler.GetStandardValues(item.ParentLine.Tag);
		    if (collection != null)
		    {
                return EditionMode.ListBox;
		    }

		    return EditionMode.EditBox;
	    }

	    /// <summary>
		/// When a edit is started on a valid item in priority order lookup for a TypeConverter or an Editor or a collection or do a standard string edit
		/// Note : the eitem may be null
		/// </summary>        
		protected virtual bool OnEdit(ListViewItemEx item, PropertyHandlerInfo handler, int nbClick)
		{
			if (item == null || handler == null)
				return false;

			if(item.IsDataItem || !item.IsEditable || !IsItemEditable(handler.info) || item.IsLocked || item.IsSpecialLock)
			{
				return true;
			}

			// Listeners are told before the OnEdit flag is set and before any editor is chosen.
			FireOnBeginEdit(item, SelectedCell);

			item.AddInfo(eItemInfo.OnEdit);

			if (EditWithTypeEditor(handler, item, nbClick))
				return true;

			// no type converter let a standard text edit
			_TextBox.Text = item.ToString();
			// The text box is prefilled even when a list box is chosen next.
			SetTextBoxSelection();

			// Check if there is a service that provide a collection to display
			var collection = handler.GetStandardValues(item.ParentLine.Tag);
			// Standard values from the handler for the line's object decide between list and text
			// editing. A single-click enum property without a type editor ends here and opens the
			// popup.
			if(collection != null)
			{
				// If collection found a list box is stacked
				EditWithListBox(handler, item.ParentLine.Tag, collection, nbClick);
				return true;
			}

			// if no collection found for edition use a standard edit box style
			EditWithEditBox();

			return true;
		}

		/// <summary>
		/// Indicate if the point of click is on the edit button (the "..." button visible at the end of selected lign for specific entry 
		/// like text editor, collection combo, attribute) on the right of the cell item.
		/// Edition mode will be automatically setted according to the tupe of entry.
		/// <para></para>
		/// Note : when click on other place of the entry (I mean not on edit button), the cell only enter in edition mode without displaying
		/// a seconde control.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="hitPosition"></param>
		/// <returns></returns>
		private bool EditButtonHit(ListViewItemEx item, Point hitPosition)
		{
			// The hit area spans the full line height, unlike the drawn button capped at 20 px, so
			// clicks just above or below the glyph still count.
			if (item == null)
				return false;

			var editbtnBounds = new Rectangle
			{
			    X = _Columns[item.ColumnIndex].Bounds.Right - editButtonWidth,
				Y = item.ParentLine.Bounds.Y,
				Width = editButtonWidth,
				Height = item.ParentLine.Bounds.Height
			};

			// The client point is moved by the negative scroll offsets before testing against the
			// line bounds. Column Right 200 and line (Y 40, H 30) accept X 185 to 199 and Y 40 to
			// 69 when not scrolled.
			hitPosition.Offset(-_XScrollOffset, -_YScrollOffset);

			return editbtnBounds.Contains(hitPosition);
		}

		/// <summary>
		/// noPositionCheck skips the hit test but still requires a visible button. Editing starts
		/// with one click, so converter-backed text editing is skipped and the type editor or list
		/// is used.
		/// </summary>
		protected virtual bool OnEditButtonClick(ListViewItemEx item, bool noPositionCheck)
		{
		    try
		    {
                if (item == null)
                    return false;

                if (!IsEditButtonVisible(item))
                    return false;

                if (EditButtonHit(item, PointToClient(MousePosition)) || noPositionCheck)
                {
                    // A click arriving just after the popup closed for the same item is reported
                    // as handled without reopening anything.
                    if (item == listboxLastItem && DateTime.UtcNow - listboxLostFocusTime < editButtonIgnoreClickPeriod)
                    {
                        return true;
                    }

                    return OnEdit(item, item.PropertyHandler, 1);
                }
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }
            
            return false;
		}

		/// <summary>
		/// Passes two clicks, so converter-backed values open the text box and list values cycle
		/// instead of opening the popup.
		/// </summary>
		protected virtual bool OnEditAreaClick(ListViewItemEx item)
		{
		    if (item == null)
		        return false;

            return OnEdit(item, item.PropertyHandler, 2);
		}

		/// <summary>
		/// Clears the commit flags and makes the item both selected and last selected; OnEdit and
		/// the editor handlers rely on _LastSelectedItem, so this must run first.
		/// </summary>
		protected void BeginEdit(ListViewItemEx item)
		{
		    try
		    {
                _TextBox.TextHasChanged = false;
                _TextBox.Cancelled = false;
                _ListBox.Cancelled = false;

                _LastSelectedItem = item;
                _SelectedItem = item;
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }
		}

		/// <summary>
		/// Points _LastSelectedItem at the item and cancels only if that item is still flagged
		/// OnEdit.
		/// </summary>
		protected void EndEdit(ListViewItemEx item)
		{
		    try
		    {
                _LastSelectedItem = item;
                ResetValues();
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }
		}

		/// <summary>
		/// Tests the click against a 16x16 image area, left-aligned 8 px before the column or moved
		/// by half its width when centred. Column Left 100, Width 80, centred, no scroll: X=132;
		/// line Y 40, height 30: Y=47.
		/// </summary>
		private bool ClickOnImage(ListViewItemEx item, EnumDisplayControl control)
		{
			var handlerimg = new Rectangle();

			// set x pos
		    Rectangle itemBounds = _Columns[item.ColumnIndex].Bounds;
		    handlerimg.X = itemBounds.Left - 8;
			if (control.Center)
			{
				handlerimg.X += (itemBounds.Width / 2) + _XScrollOffset;
			}

			// set y pos
			handlerimg.Y = item.ParentLine.Bounds.Y + (item.ParentLine.Bounds.Height - 16) / 2 + _YScrollOffset;

			handlerimg.Width = 16;
			handlerimg.Height = 16;

			// if mouseclick is on image
			return handlerimg.Contains(_MouseDownPosition);
		}

		/// <summary>
		/// Edit-button clicks return true at once. A single-click enum control clicked on its
		/// image, without Ctrl or Shift, cycles the value. Any other click, or a null item, ends
		/// editing and returns false.
		/// </summary>
		protected virtual bool CellClick(ListViewItemEx item, bool nopositioncheck)
		{
		    try
		    {
                BeginEdit(item);

                if (item != null)
                {
                    if (!OnEditButtonClick(item, nopositioncheck))
                    {
                        //special case for handling single click event.
                        EnumDisplayControl control = null;
                        if (item.PropertyHandler != null && item.PropertyHandler.control is EnumDisplayControl)
                        {
                            control = item.PropertyHandler.control as EnumDisplayControl;
                        }

                        // Ctrl and Shift clicks are left out so that they do not cycle the value.
                        if (control != null && control.SingleClick &&
                            (ModifierKeys & Keys.Control) != Keys.Control &&
                            (ModifierKeys & Keys.Shift) != Keys.Shift &&
                            ClickOnImage(item, control))
                        {
                            return OnEditAreaClick(item);
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

                EndEdit(item);
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }

            return false;
        }

		/// <summary>
		/// The last flag is passed on as CellClick's nopositioncheck, so true skips the edit-button
		/// hit test.
		/// </summary>
		protected override bool OnCellClick(int lineIndex, int cellIndex, int nbClicks, bool positionCheck)
		{
            try
            {
                ListViewItemEx item = GetItem(lineIndex, cellIndex, nbClicks);
                return CellClick(item, positionCheck);
            }
            catch (Exception exp)
            {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
            }

            return false;
		}

		/// <summary>
		/// Starts an edit through the double-click path, then replaces the text and sets
		/// TextHasChanged, so the given value is committed when the box loses focus even if nothing
		/// is typed.
		/// </summary>
		public bool EditItem(int cellIndex, string initialValue)
		{
			if (HasSelection() && EditItem(cellIndex))
			{
				_TextBox.TextHasChanged = true;
				_TextBox.Text = initialValue;
				SetTextBoxSelection();
				return true;
			}

			return false;
		}

        /// <summary>
        /// Works only with exactly one selected line and edits its cell as a double click would;
        /// the current mouse position is still tested against the edit button.
        /// </summary>
        public bool EditItem(int cellIndex)
        {
            if (HasSingleSelection())
            {
				ListViewItemEx item = GetItem(SelectedLines[0].Index, cellIndex, 2);
                return CellDoubleClick(item);
            }

            return false;
        }

        /// <summary>
        /// A double click on the visible edit button does nothing beyond ending the edit; anywhere
        /// else in the cell it starts an edit-area edit.
        /// </summary>
        protected virtual bool CellDoubleClick(ListViewItemEx item)
		{
		    try
		    {
                BeginEdit(item);
                if (item != null)
                {
                    if (!(IsEditButtonVisible(item) && EditButtonHit(item, PointToClient(MousePosition))))
                    {
                        return OnEditAreaClick(item);
                    }
                }
                EndEdit(item);
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }

            return false;
		}

		protected override bool OnCellDoubleClick(int lineIndex, int cellIndex, int nbClicks)
		{
            try
            {
                ListViewItemEx item = GetItem(lineIndex, cellIndex, nbClicks);
                return CellDoubleClick(item);
            }
            catch (Exception exp)
            {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
            }

            return false;
		}

		/// <summary>
		/// Set the new value of the specified cell. The only format accepted is string because all control editor return a string
		/// or string derivate type. Internal method to PropertyListView, don't use elsewhere.
		/// At the end this method does a full repaint of the control.
		/// </summary>        
		private void SetNewValue(object newObject)
		{
		    try
		    {
                if (newObject == null)
                {
                    return;
                }

                for (int i = 0; i < _SelectedLines.Count; i++)
                {
                    try
                    {
                        var line = _SelectedLines[i];
                        // Same column in each selected line, so a multi-line selection receives
                        // one value per line.
                        var item = _LastSelectedItem != null ? line.Items[_LastSelectedItem.ColumnIndex] : line.Items[1];
                        var handler = item.PropertyHandler;

                        if (handler == null || item == null || item.IsLocked || item.IsSpecialLock)
                        {
                            continue;
                        }

                        // cancel if it is a data item property or if it is editable cell
                        if (item.IsDataItem || !item.IsEditable || !IsItemEditable(handler.info))
                        {
                            continue;
                        }

                        // convert value
                        object value = null;
                        // A true Cancel from ValueChanging skips conversion and writing, but
                        // ValueChanged still fires below.
                        try
                        {
                            // fire even if we not change the current object value. this way we can add some comportement in client side.
                            if (!FireOnValueChanging(item, handler, newObject as string))
                            {
                                if (newObject is string)
                                {
                                    // try to convert the string to object
                                    string textvalue = newObject as string;

                                    if (textvalue != null)
                                    {
                                        // used for multiline edit box. the splitter allow to keep the value below into the cell.
                                        var column = item.Column;
                                        // Multiline columns translate line breaks. With a
                                        // non-empty Splitter such as ";", "a\r\nb" becomes "a;b";
                                        // with an empty Splitter the item's escape sequence is
                                        // turned back into CRLF.
                                        if (column != null && (column.Splitter != null && column.Splitter.Length > 0) && column.CanMultiline)
                                        {
                                            textvalue = textvalue.Replace("\r\n", column.Splitter);
                                        }
                                        else if (column != null && (column.Splitter != null && column.Splitter.Length <= 0) && column.CanMultiline)
                                        {
                                            textvalue = textvalue.Replace(ListViewItemEx._escapes, "\r\n");
                                        }
                                    }

                                    // The handler converts the text in the context of the line's
                                    // object; a null result leaves the property untouched.
                                    value = handler.ConvertFromString(item.ParentLine.Tag, textvalue);
                                }
                                else
                                {
                                    // try to instantiate the object
                                    var objecttype = newObject.GetType();
                                    // Non-string results are copied through a constructor taking
                                    // one argument of their own type; if there is none, value
                                    // stays null and nothing is written.
                                    var cons = objecttype.GetConstructor(new []{objecttype});
                                    if (cons != null)
                                    {
                                        value = cons.Invoke(new []{ newObject });
                                    }
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            // normally never occurs
                            Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
                        }

                        if (value != null)
                        {
                            try
                            {
                                // set value to object property
                                handler.info.SetValue(item.ParentLine.Tag, value, null);
                            }
                            catch (Exception exp)
                            {
                                // A setter failure shows the inner exception's message to the user
                                // and returns, leaving the remaining selected lines unchanged and
                                // skipping the layout refresh.
                                if (exp.InnerException != null)
                                {
                                    Logger.Instance.LogUserMessage(exp.InnerException.Message, eMessageSeverity.Error);
                                }

                                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
                                return;
                            }
                        }
                        
                        // fire even if null value. this allow to send a message if the user click outside of the controls without changing value. this
                        // avoid the fact that value doesn't change as the enum textbox is not visible anymore.
                        FireOnValueChanged(item, handler, newObject as string);
                    }
                    catch (Exception exp)
                    {
                        // normally never occurs
                        Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
                    }
                }

                RecalculateLineBounds();
                RecalculateLineBounds();
                RecalculateVisibleIndices();
                RecalculateScrollBars();

                Invalidate();
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }
		}

		/// <summary>
		/// Passes the edited item and the current SelectedCell to subscribers.
		/// </summary>
		private void FireOnBeginEdit(ListViewItemEx item, int cell)
		{
			if (OnBeginEdit != null)
			{
				OnBeginEdit(this, new PropertyListViewBeginEditEventArgs(item, cell));
			}
		}

		/// <summary>
		/// The display string is rebuilt before ValueChanged, so handlers, including the re-sort
		/// registered in the constructor, see the new text.
		/// </summary>
		private void FireOnValueChanged(ListViewItemEx item, PropertyHandlerInfo handler, string newText)
		{
		    try
		    {
                item.GenerateString();
                if (ValueChanged != null)
                {
                    ValueChanged(this, new PropertyListViewChangedEventArgs(item, handler, newText));
                }
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }
		}

		/// <summary>
		/// Returns the subscribers' Cancel; no subscriber or a thrown exception means the change
		/// proceeds.
		/// </summary>
		private bool FireOnValueChanging(ListViewItemEx item, PropertyHandlerInfo handler, string newText)
		{
		    try
		    {
                if (ValueChanging != null)
                {
                    var eventarg = new PropertyListViewChangingEventArgs(item, handler, newText);
                    ValueChanging(this, eventarg);
                    return eventarg.Cancel;
                }
		    }
		    catch (Exception exp)
		    {
                // normally never occurs
                Logger.Instance.ShowException(exp, Logger.eLogMode.Debug, false);
		    }

		    return false;
		}

		#region Event

        /// <summary>
        /// Commits only if the edit was not cancelled or already written, the text changed, and the
        /// item's line has an object. Cancelled is set before writing, so a repeat of this path
        /// writes nothing.
        /// </summary>
        private void TextBox_LostFocus(object sender, EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}

			_TextBox.Visible = false;
			// Special case during in place edition (like binding Pose yaw value)
			if (!_TextBox.Cancelled && _TextBox.TextHasChanged && _LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
			{
				_TextBox.Cancelled = true;
				SetNewValue(_TextBox.Text);
			}

			// Focus returns to the list, so keyboard navigation resumes after the editor closes.
			Focus();
			Invalidate();
		}

		private void TextBox_ValidateField(object sender, EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}

			// Hiding the focused box raises LostFocus, which may have written the text already.
			_TextBox.Visible = false;

			if (!_TextBox.Cancelled && _TextBox.TextHasChanged && _LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
			{
				// Marks the edit as finished before committing, so a later LostFocus skips its
				// own commit.
				_TextBox.Cancelled = true;
				SetNewValue(_TextBox.Text);
			}

			Focus();
			Invalidate();
		}

		/// <summary>
		/// Escape-style cancel: hides the editor and marks it cancelled, so the LostFocus that
		/// follows writes nothing.
		/// </summary>
		private void TextBox_CancelInput(object sender, EventArgs e)
		{
			_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			_TextBox.Cancelled = true;
			_TextBox.Visible = false;
			Focus();
			Invalidate();
		}

		/// <summary>
		/// Every committed change re-sorts, since the edited value may be the sort key; failures
		/// are only traced.
		/// </summary>
		private void PropertyListView_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
		{
			try
			{
				Sort();
				Invalidate();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message, "[:::CONSOLE:::]");
			}
		}

		/// <summary>
		/// When focus did not pass to the text box, the item and time are recorded for the edit
		/// button's 50 ms ignore window. The value is written first and Cancelled set afterwards,
		/// so a second call from mouse-up or the real focus loss skips the commit.
		/// </summary>
		private void ListBox_LostFocus(object sender, EventArgs e)
		{
			if (!_TextBox.Focused && _LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
				listboxLastItem = _LastSelectedItem;
				listboxLostFocusTime = DateTime.UtcNow;
			}

			_TextBox.Visible = false;
			_ListBox.Visible = false;

			if (!_ListBox.Cancelled && _LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
			{
				SetNewValue(_ListBox.Text);
				_ListBox.Cancelled = true;
			}

			Focus();
			Invalidate();
		}

		/// <summary>
		/// Validation commits regardless of the Cancelled flag, then sets it so the LostFocus
		/// caused by hiding the popup does not commit again.
		/// </summary>
		private void ListBox_ValidateField(object sender, EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}

			if (_LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
			{
				SetNewValue(_ListBox.Text);
			}

			_ListBox.Cancelled = true;
			_TextBox.Visible = false;
			_ListBox.Visible = false;
			Focus();
			Invalidate();
		}

		/// <summary>
		/// Discards the choice; the Cancelled flag stops the following LostFocus from committing.
		/// </summary>
		private void ListBox_CancelInput(object sender, EventArgs e)
		{
			_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			_ListBox.Cancelled = true;
			_ListBox.Visible = false;
			Focus();
			Invalidate();
		}

		/// <summary>
		/// Runs the full lost-focus path on mouse-up, committing the entry under the mouse at once.
		/// </summary>
		private void List_MouseUp(object sender, MouseEventArgs e)
		{
			ListBox_LostFocus(null, null);
		}

        /// <summary>
        /// MinValue means the popup has not closed yet, so the first edit-button click is never
        /// swallowed.
        /// </summary>
        private DateTime listboxLostFocusTime = DateTime.MinValue;
	    private ListViewItemEx listboxLastItem;

	    /// <summary>
	    /// A header click makes that column the sort column, with the change made between
	    /// BeginRefresh and EndRefresh.
	    /// </summary>
	    private void PropertyListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
		    if (e == null)
		        return;

			BeginRefresh();
			SortColumnIndex = e.Column;
			EndRefresh();
		}

		#endregion
	}
}
