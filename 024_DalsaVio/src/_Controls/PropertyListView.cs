/*
 * Turns a list view into an in-place property editor: each cell shows a property of the object in
 * its line's Tag. A click or double click resolves the cell, marks it OnEdit and picks an editor:
 * a type-editor window, a text box, or a drop-down list of standard values. The next paint
 * positions and shows that editor. When the text box or list commits (validate, lost focus or
 * mouse up), SetNewValue converts the text and writes it by reflection to every selected line,
 * raising ValueChanging and ValueChanged. The handlers share _EditionMode, _LastSelectedItem and
 * the editors' Cancelled and TextHasChanged flags, which keep one edit from being committed twice.
 */
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Owns the text box and the drop-down list box used for editing, and disposes them itself.
	/// </summary>
	public class PropertyListView : ListViewEx
	{
		/// <summary>
		/// Tells which in-place editor is active; Custom stands for the type-editor window, during
		/// which cells keep normal painting.
		/// </summary>
		private enum EditionMode
		{
			EditBox,
			ComboBox,
			ListBox,
			Custom,
			None
		}

		#region events
		[Description("Event triggered when a value in the property list has changed")]
		public event PropertyListViewChangedDelegate ValueChanged;

		/// <summary>
		/// A handler that sets Cancel on the event args stops the conversion and the write for that
		/// item; FireOnValueChanged still runs for it afterwards.
		/// </summary>
		[Description("Event triggered when a value in the property list is about to change")]
		public event PropertyListViewChangingDelegate ValueChanging;

		[Description("Event triggered when the edition of a value has started")]
		public event PropertyListViewBeginEditDelegate OnBeginEdit;

		/// <summary>
		/// Subscriptions go straight to the inner text box, so handlers also fire when edit start
		/// loads the cell text into it.
		/// </summary>
		public event EventHandler OnEditTextChanged
		{
			add
			{
				_TextBox.TextChanged += value;
			}
			remove
			{
				_TextBox.TextChanged -= value;
			}
		}

		public event KeyPressEventHandler OnEditKeypress
		{
			add
			{
				_TextBox.KeyPress += value;
			}
			remove
			{
				_TextBox.KeyPress -= value;
			}
		}

		public event EventHandler OnEditTextFocus
		{
			add
			{
				_TextBox.GotFocus += value;
			}
			remove
			{
				_TextBox.GotFocus -= value;
			}
		}

		/// <summary>
		/// Forwards to this control's own KeyPress, not to the drop-down list.
		/// </summary>
		public event KeyPressEventHandler OnListKeypress
		{
			add
			{
				KeyPress += value;
			}
			remove
			{
				KeyPress -= value;
			}
		}
		#endregion

		#region constructors
		public PropertyListView()
		{
			 InitializeComponent();
			 
			 // Starts at 1024 characters; TextBoxLimit can change this later.
			 _TextBox.Multiline = true;
			 _TextBox.MaxLength = 1024;
			
			 _TextBox.LostFocus += TextBox_LostFocus;
			 _TextBox.ValidateField += TextBox_ValidateField;
			 _TextBox.CancelInput += TextBox_CancelInput;
			
			 _ListBox.List.LostFocus    += ListBox_LostFocus;
			 _ListBox.ValidateField     += ListBox_ValidateField;
			 _ListBox.CancelInput       += ListBox_CancelInput;
			 _ListBox.List.MouseUp      += List_MouseUp;
			 // Pressing Enter in the list commits through the same handler as ValidateField.
			 _ListBox.List.EnterPressed += ListBox_ValidateField;
			
			 //Initialize the font
			 _ListBox.Font = Drawing.Fonts.Medium;
			 _ListBox.Visible = false;
			 // Reading Handle forces the hidden list box's window to be created now, before paint
			 // code first sets its bounds and shows it.
			 IntPtr dummy = _ListBox.Handle;
			 
			 _TextBox.Font = Drawing.Fonts.Medium;
			 _TextBox.Visible = false;
			
			 // Only the text box becomes a child control; the list box stays outside Controls and
			 // is placed in screen coordinates when painted.
			 Controls.Add(_TextBox);
			
			 SelectAllTextOnEdit = true;
			
			 // Every committed change runs through this handler, which re-sorts the lines.
			 ValueChanged += PropertyListView_ValueChanged;
		}
		#endregion

		#region data
		/// <summary>
		/// Item being edited: set by BeginEdit and EndEdit, and by painting the selected cell.
		/// SetNewValue uses its column on each selected line.
		/// </summary>
		protected ListViewItemEx _LastSelectedItem = null;

		/// <summary>
		/// The edit button is drawn only on this line.
		/// </summary>
		protected ListViewLineEx currentHoverLine = null;

		private EditionTextBox _TextBox = new EditionTextBox();
		private EditionListBox _ListBox = new EditionListBox();
		private EditionMode _EditionMode = EditionMode.None;
		private SolidBrush _BgEditModeBrush = Drawing.Brushes.Window;

		private ListViewItemEx listboxLastItem = null;
		/// <summary>
		/// Time the drop-down last lost focus; edit-button clicks within the next 50 ms are
		/// swallowed.
		/// </summary>
		private DateTime listboxLostFocusTime = DateTime.MinValue;
		private readonly TimeSpan editButtonIgnoreClickPeriod = TimeSpan.FromMilliseconds(50);

		[DefaultValue(true), Category("Custom"), Description("Flag specifying if the text of the edit box should be selected when the entry is edited (default: true)")]
		public bool SelectAllTextOnEdit { get; set; }
		#endregion
		
		#region properties
		/// <summary>
		/// Returning the current display location keeps the view from scrolling whenever the text
		/// box gets focus.
		/// </summary>
		protected override Point ScrollToControl(Control activeControl)
		{
			 return DisplayRectangle.Location;
		}

		/// <summary>
		/// The list box is not in Controls, so the base disposal of child controls does not reach
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			 if (disposing)
			 {
				  if (_ListBox != null)
				  {
						_ListBox.Dispose();
				  }
				
				  if (_TextBox != null)
				  {
						_TextBox.Dispose();
				  }
			 }
			
			 base.Dispose(disposing);
		}
		
		/// <summary>
		/// Besides naming the control, hooks column clicks up to sorting.
		/// </summary>
		private void InitializeComponent()
		{
			 ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			 SuspendLayout();
			 // 
			 // PropertyListView
			 // 
			 Name = "PropertyListView";
			 ColumnClick += PropertyListView_ColumnClick;
			 ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			 ResumeLayout(false);

		}
		#endregion

		#region methods
		protected override void OnLoad(System.EventArgs e)
		{
			// The text box is drawn borderless on the window color, so it blends into the cell
			// background painted by DrawCellBackground.
			_TextBox.Visible = false;
			_TextBox.BorderStyle = BorderStyle.None;
			
			_TextBox.BackColor = Drawing.Colors.Window;
			
			_ListBox.Visible = false;
			
			base.OnLoad(e);
		}
		
		/// <summary>
		/// Cells on edit in text or list mode are painted by DrawCellInEditionMode, which also
		/// places the editor; Custom and None fall through to normal painting.
		/// </summary>
		protected override void DrawCell(Graphics graph, ListViewItemEx item)
		{
			if (item.IsOnEdit)
			{
				if (
					 _EditionMode == EditionMode.EditBox ||
					 _EditionMode == EditionMode.ComboBox ||
					 _EditionMode == EditionMode.ListBox
				)
				{
					DrawCellInEditionMode(graph, item);
					return;
				}
			}
			
			DrawCellInNormalMode(graph, item);
		}

		/// <summary>
		/// Cells on edit get a plain window-colored background under the editor instead of the base
		/// styling.
		/// </summary>
		protected override void DrawCellBackground(Graphics graph, ListViewItemEx item)
		{
			if (item.IsOnEdit)
			{
				if (
					 _EditionMode == EditionMode.EditBox ||
					 _EditionMode == EditionMode.ComboBox ||
					 _EditionMode == EditionMode.ListBox
				)
				{
					graph.FillRectangle(_BgEditModeBrush, _textbounds);
					return;
				}
			}
			
			base.DrawCellBackground(graph, item);
		}
		
		/// <summary>
		/// Painting is what places the editor: each repaint during an edit recomputes its bounds
		/// from _textbounds plus the scroll offsets, so the editor follows scrolling.
		/// </summary>
		protected void DrawCellInEditionMode(Graphics graph, ListViewItemEx item)
		{
			if (_EditionMode == EditionMode.EditBox)
			{
				ListViewColumnEx column = item.Column;
				
				// Multiline editing needs the column both to allow it and to turn it on; a missing
				// column means single line.
				bool multiline = (column != null) && column.CanMultiline && column.Multiline;
				bool password = IsPasswordBox(item.PropertyHandler.info);
				
				_TextBox.Visible = false;
				_TextBox.UseSystemPasswordChar = password;
				_TextBox.Multiline = multiline;
				// Example: _textbounds (100,40,120,20) with zero scroll gives a box at (104,40)
				// sized 115x19, leaving a 4 px left indent and a 1 px edge.
				_TextBox.Bounds = new Rectangle (
					new Point(
						_textbounds.X + 4 + _XScrollOffset,
						(_textbounds.Y + _YScrollOffset)
						),
					new Size(
						_textbounds.Width - 1 - 4,
						_textbounds.Height - 1
						)
					);
				
				// If the box keeps another height than requested, it is centered instead: a 15 px
				// box in a 20 px cell at Y 40 gets Top floor(40+10-7.5)=42.
				if (_TextBox.Height != _textbounds.Height - 1)
				{
					_TextBox.Top = (int)Math.Floor(_YScrollOffset + _textbounds.Y + _textbounds.Height / 2.0 - _TextBox.Height / 2.0);
				}
				
				_TextBox.Visible = true;
				_TextBox.Focus();
			}
			else
			{
				if (_EditionMode == EditionMode.ListBox) 
				{
					// The button is drawn pressed while the drop-down is open.
					DrawEditButton(graph, item, true);
					// The drop-down opens just under the cell; its width is the larger of the cell
					// width and its current width. With a 120 px cell and a 90 px list, the width
					// is 119.
					Point screen = PointToScreen(new Point (_textbounds.X + _XScrollOffset, _textbounds.Bottom - 1 + _YScrollOffset));
					_ListBox.Bounds = new Rectangle(screen.X, screen.Y, Math.Max(_textbounds.Width - 1, _ListBox.Bounds.Width), _ListBox.Bounds.Height);
					// Scrolls the list so the preselected value is visible before it takes focus.
					_ListBox.List.ShowLineAt(_ListBox.SelectedIndex);
					_ListBox.Show();
					_ListBox.List.Focus();
					_ListBox.BringToFront();
				}
				else
				{
					base.DrawCell(graph, item);
				}
			}
		}

		private void DrawCellInNormalMode(Graphics graph, ListViewItemEx item) 
		{
			// Painting the selected item also makes it the edit target, so keyboard-started edits
			// know their cell without a prior click.
			if (_SelectedItem != null && _SelectedItem == item)
			{
				_LastSelectedItem = item;
			}
			
			// Non-data items with a display control let that control paint the value.
			if (!item.IsDataItem && item.PropertyHandler.control != null)
			{
				item.PropertyHandler.control.PaintValue(item, graph, _textbounds);
			}
			else
			{
				base.DrawCell(graph, item);
			}

			if (IsEditButtonVisible(item))
			{
				DrawEditButton(graph, item, false);
			}
		}

		/// <summary>
		/// Decides whether the "..." or arrow button is shown, and so whether a button click is
		/// accepted at all.
		/// </summary>
		private bool IsEditButtonVisible(ListViewItemEx item)
		{
			ListViewColumnEx column = _Columns[item.ColumnIndex];
			ListViewLineEx line = item.ParentLine;
			PropertyHandlerInfo handler = item.PropertyHandler;

			// Shown only on the hovered line, never for locked items and never without a property
			// handler.
			if (item.IsLocked || item.IsSpecialLock || line == null || currentHoverLine == null || line.Index != currentHoverLine.Index || handler == null)
			{
				return false;
			}

			// A type editor is enough. Without one, the button needs an editable item with
			// property info and an EnumDisplayControl whose NoEditor is off.
			if (
				(handler.editor == null) &&
				((handler.info == null) || (handler.control == null) || !(handler.control is EnumDisplayControl) || ((EnumDisplayControl)handler.control).NoEditor || !item.IsEditable)
			)
			{
				return false;
			}
 
			// Hidden only for a zero-width column that may be fully minimized and cannot be
			// resized.
			return (column.Bounds.Width > 0 || !column._AllowFullMinimize || column._CanResize);
		}

		/// <summary>
		/// Determine the position & size of the edit button
		/// </summary>
		private static Rectangle ComputeEditButtonBounds(ListViewItemEx item)
		{
			// Gets the column's bounds
			Rectangle bounds = item.ParentLine.Bounds;
			// Set vertical size & position of the button
			int height = Math.Min(bounds.Height, editButtonMaxHeight);
			// Example: line bounds Y 40 height 30, column right edge 300: height min(30,20)=20, so
			// the button sits at (280,45) with size 20x20, vertically centered.
			return new Rectangle
			{
				X = item.Column.Bounds.Right - editButtonWidth,
				Y = bounds.Y + (bounds.Height / 2) - (height / 2),
				Width = editButtonWidth,
				Height = height
			};
		}

		#region edit button
		/// <summary>
		/// Dimension of the edit button (in pixels).
		/// </summary>
		const int editButtonWidth = 20;
		/// <summary>
		/// Height of the edit button (in pixels).
		/// </summary>
		const int editButtonMaxHeight = 20;
		/// <summary>
		/// Distance between parentcolumn border and edit button (in pixels).
		/// </summary>
		const int editButtonLeftMargin = 10;

		/// <summary>
		/// Draws an edit button (the 3 little dots -> ...) when the mouse hovers an item
		/// </summary>
		/// <param name="pressed">Flag if the button will be drawn in pressed state or normally.</param>
		private void DrawEditButton(Graphics graph, ListViewItemEx item, bool pressed)
		{
			// The glyph depends on the item's edit mode, not on the mode currently active.
			Rectangle bounds = ComputeEditButtonBounds(item);
			EditionMode editionMode = GetItemEditionMode(item);
			DrawEditButton(graph, bounds, TextFont, TextColor, editionMode, pressed);
		}

		private void DrawEditButton(Graphics graph, Rectangle bounds, Font textFont, Color textColor, EditionMode editionMode, bool pressed)
		{
			// The original transform is restored in finally so the translations below never leak
			// into later cell painting.
			Matrix orgTrafo = graph.Transform;
			try
			{
				graph.TranslateTransform(bounds.X, bounds.Y);
				using (Brush fillBrush = new SolidBrush(pressed ? Drawing.Colors.ControlLight : Drawing.Colors.ControlLightLight))
				{
					// The fill and border are inset: they span width minus 2 and height minus 3,
					// starting one pixel down.
					graph.FillRectangle(fillBrush, 0, 1, bounds.Width - 1 - 1, bounds.Height - 1 - 2);
				}
				graph.DrawRectangle(Drawing.Pens.ActiveBorder, new Rectangle(0, 1, bounds.Width - 1 - 1, bounds.Height - 1 - 2));

				// For a 20x20 button the center is (10,11), or (10,12) when pressed, so the glyph
				// looks pushed in.
				Point center = new Point(bounds.Width / 2, bounds.Height / 2 + 1 + (pressed ? 1 : 0));

				switch (editionMode)
				{
				case EditionMode.ListBox: // Why the hell is a list drawn as ComboBox but is a ListBox at the end??? :/
				case EditionMode.ComboBox:
					// A small down-pointing triangle, 6 px wide and 3 px tall, around the center.
					graph.TranslateTransform(center.X, center.Y);
					graph.FillPolygon(Drawing.Brushes.Black, new[] { new Point(-3, -2), new Point(3, -2), new Point(0, 1) });
					break;
				case EditionMode.None:
				case EditionMode.EditBox:
				default:
					// This branch gives the text renderer absolute bounds with the scroll offsets
					// added, and does not rely on the translation above.
					bounds.X += _XScrollOffset;
					bounds.Y += _YScrollOffset;
					const GDITextFormat flags = GDITextFormat.HorizontalCenter | GDITextFormat.VerticalCenter | GDITextFormat.SingleLine | GDITextFormat.NoPrefix;
					GDITextRenderer.DrawText(graph, "...", textFont, textColor, bounds, flags);
					break;
				}
			}
			finally
			{
				graph.Transform = orgTrafo;
			}
		}
		#endregion
		
		protected override int CalculateItemWidth(ListViewLineEx line, ListViewItemEx item, Graphics g)
		{
			// Each item width gets 30 extra pixels, the 10 px margin plus the 20 px button, so the
			// button never covers the value.
			return base.CalculateItemWidth(line, item, g) + editButtonLeftMargin + editButtonWidth;
		}

		protected override void OnHoverLineChanged(ListViewLineEx hoverLine, int hoverLineIndex, ListViewLineEx oldHoverLine, int oldHoverLineIndex)
		{
			// The whole control is invalidated so the button disappears from the old line and
			// appears on the new one.
			currentHoverLine = hoverLine;
			Invalidate();
		}

		protected override void _Lines_Removed(object value)
		{
			// Removing the selected line clears the edit target so later commits cannot write
			// through a removed item.
			if (value != null && ((ListViewLineEx)value).Selected)
			{
				_LastSelectedItem = null;
			}
			
			base._Lines_Removed(value);
		}
		
		protected static bool IsPasswordBox(PropertyInfo info)
		{
			if (info == null)
			{
				return false;
			}

			// Inherited attributes count as well; if several are present the first one decides.
			PasswordBoxAttribut passwordBoxAttribut = info.GetCustomAttributes(true).OfType<PasswordBoxAttribut>().FirstOrDefault();

			return (passwordBoxAttribut != null) && passwordBoxAttribut.Ispassword;
		}
		
		protected static bool IsItemEditable(PropertyInfo info)
		{
			if (info == null)
			{
				return false;
			}
			
			var editableItemsAttribut = info.GetCustomAttributes(true).OfType<EditableItemAttribute>().FirstOrDefault();

			// A property without the attribute is editable; null info is never editable.
			return (editableItemsAttribut == null) ? true : editableItemsAttribut.Editable;
		}

		/// <summary>
		/// Opens the handler's own editing window for the item's line object and commits any
		/// non-null result. All edit state is then reset, whatever the outcome.
		/// </summary>
		protected void ShowEditValueWindow(ListViewItemEx item)
		{
			_EditionMode = EditionMode.Custom;
			
			if (item.ColumnIndex < 0 || _Columns.Count <= 0 || item.ColumnIndex >= _Columns.Count)
			{
				 return;
			}
			
			// The window area is aligned with the column, starts one pixel below the line and is
			// 80 px tall: a column at X 100 width 120 under a line ending at 200 gives
			// (101,201,120,80).
			Rectangle bounds = new Rectangle(_Columns[item.ColumnIndex].Bounds.X + 1, item.ParentLine.Bounds.Bottom + 1, _Columns[item.ColumnIndex].Bounds.Width, 80);
			
			object newObject = item.PropertyHandler.EditValue(item.ParentLine.Tag, this, bounds);

			SetNewValue(newObject);
			
			_EditionMode = EditionMode.None;
			item.RemoveInfo(eItemInfo.OnEdit);
			_TextBox.Visible = false;
			_ListBox.Visible = false;
			_ResizingColumn = false;
			_CurrentResizingColumn = null;
		}

		/// <summary>
		/// Returns true when it has taken over the edit. On a double click, a converter that
		/// accepts strings opens the inline text box. Otherwise a type editor opens its window; a
		/// single click from the button goes straight there.
		/// </summary>
		protected bool EditWithTypeEditor(PropertyHandlerInfo handlerinfo, ListViewItemEx item, int nbClick)
		{
			TypeDescriptorContext ctx = new TypeDescriptorContext(item.ParentLine.Tag);
			
			if (nbClick == 2 && handlerinfo.converter != null && handlerinfo.converter.CanConvertFrom(ctx, typeof(string)))
			{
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
		/// Gets/sets the edit box max length value during in-place edition
		/// </summary>
		[Category("Custom"), Description("Sets the edit box max length value during in-place edition")]
		public int TextBoxLimit
		{
			get
			{
				return _TextBox.MaxLength;
			}
			set
			{
				// Zero or negative values are ignored, keeping the previous limit.
				if (value > 0)
				{
					_TextBox.MaxLength = value;
				}
			}
		}
	
		protected virtual void SetTextBoxSelection()
		{
			int nb = _TextBox.Text.Length;

			// Text that already fills MaxLength is always fully selected, so typing replaces it
			// instead of being blocked.
			if (SelectAllTextOnEdit || nb == _TextBox.MaxLength)
			{
				// Select all text
				_TextBox.SelectionStart = 0;
				_TextBox.SelectionLength = 0;
				_TextBox.ScrollToCaret();
				_TextBox.SelectAll();
				return;
			}

			// With the flag off and empty text, the selection is left untouched.
			if (nb > 0)
			{
				// Caret is positioned at the text end
				_TextBox.SelectionStart = nb;
				_TextBox.SelectionLength = 0;
			}
		}

		protected void EditWithListBox(PropertyHandlerInfo handlerinfo, object parent, System.Collections.ICollection collection, int nbclicks)
		{
			
			// Validation stays off while the list is refilled, so Init and index changes cannot
			// commit a value.
			_ListBox.DisableValidation = true;
			_EditionMode = EditionMode.ListBox;
			_ListBox.List.Lines.Clear();
			_ListBox.Cancelled = false;
			
			ImageListEx imagelist = null;
			if (handlerinfo != null && handlerinfo.control != null && handlerinfo.control is EnumDisplayControl)
			{
				var cnt = handlerinfo.control as EnumDisplayControl;
				if (cnt != null) imagelist = cnt.ImageList;
			}

			string txt = string.Empty;
			//if we have an info, then convert the current value into string to list the good selected item
			if (handlerinfo != null && handlerinfo.info != null)
			{
				 // The current property value as text lets Init preselect the matching entry.
				 object val = handlerinfo.info.GetValue(parent, null);
				 if (val!=null)
					 txt = val.ToString();
			}
			_ListBox.Init(new Context(handlerinfo,parent), imagelist, collection, txt);
			_ListBox.RecalculateBounds();

			// A double click does not open the list: it steps to the next standard value and
			// commits it. With 3 values and index 2 the next is 0; index -1 becomes 0.
			if (nbclicks == 2)
			{
				if (_ListBox.List.Lines.Count > 0)
				{
					_ListBox.SelectedIndex = (_ListBox.SelectedIndex + 1) % _ListBox.List.Lines.Count;
				}

				SetNewValue(_ListBox.Text);
				
				if (_LastSelectedItem != null)
				{
					_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
				}
				
				_ListBox.Visible = false;
				_ListBox.DisableValidation = false;
			}
			else
			{
				// On a single click the list stays hidden here; the next paint in ListBox mode
				// positions and shows it.
				_ListBox.DisableValidation = false;
			}
		}

		protected void EditWithEditBox()
		{
			_TextBox.Cancelled = false;
			_TextBox.TextHasChanged = false;
			_TextBox.Visible = true;
			_EditionMode = EditionMode.EditBox;
			
			if (_LastSelectedItem != null)
			{
				// Reloads the text from the edit target, which may differ from the item OnEdit
				// just used.
				_TextBox.Text = _LastSelectedItem.ToString();
			}
		}
		
		protected void ResetValues()
		{
			// Acts only while the target is on edit. Both editors are marked cancelled so any
			// pending lost-focus handler does not commit.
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
		
		protected ListViewItemEx GetItem(int lineIndex, int cellIndex, int nbClicks)
		{
			try
			{
				if (!IsValidIndex(lineIndex) || !IsValidColumn(cellIndex))
				{
					ResetValues();
					
					return null;
				}

				// cellIndex is a display index; GetColumn maps it to the column's absolute index
				// inside the line's items.
				ListViewItemEx item = _Lines[lineIndex].Items[_Columns.GetColumn(cellIndex).AbsoluteIndex];

				if (item == null)
				{
					ResetValues();
					
					return null;
				}

				return item;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return null;
		}
		
		/// <summary>
		/// Get the membership EditionMode edition mode
		/// </summary>
		private static EditionMode GetItemEditionMode(ListViewItemEx item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			PropertyHandlerInfo handlerinfo = item.PropertyHandler;

			if (handlerinfo == null)
			{
				return EditionMode.None;
			}
			
			if (handlerinfo.editor != null)
			{
				return EditionMode.Custom;
			}
			
			if (handlerinfo.GetStandardValues(item.ParentLine.Tag) != null)
			{
				return EditionMode.ListBox;
			}
			
			return EditionMode.EditBox;
		}
		
		protected virtual bool OnEdit(ListViewItemEx item, PropertyHandlerInfo handler, int nbClick)
		{
			// False only for missing input; read-only items still return true, so the click counts
			// as handled without editing.
			if (item == null || handler == null)
			{
				return false;
			}

			if (item.IsDataItem || !item.IsEditable || !IsItemEditable(handler.info) || item.IsLocked || item.IsSpecialLock)
			{
				return true;
			}

			// Listeners hear about the edit before the item is flagged OnEdit and before any
			// editor is chosen.
			FireOnBeginEdit(item, SelectedCell);
			item.AddInfo(eItemInfo.OnEdit);

			if (EditWithTypeEditor(handler, item, nbClick))
			{
				return true;
			}

			// The text and its selection are prepared before branching, since both the list and
			// the text box paths start from them.
			_TextBox.Text = item.ToString();

			SetTextBoxSelection();

			System.Collections.ICollection collection = handler.GetStandardValues(item.ParentLine.Tag);
			
			if (collection != null)
			{
				EditWithListBox(handler, item.ParentLine.Tag, collection, nbClick);
			}
			else
			{
				EditWithEditBox();
			}
			
			return true;
		}
	
		/// <summary>
		/// The hit zone spans the full line height, taller than the drawn button, which is capped
		/// at 20 px.
		/// </summary>
		private bool EditButtonHit(ListViewItemEx item, Point hitPosition)
		{
			if (item == null)
			{
				return false;
			}

			Point pos = hitPosition;
			// The mouse position is moved back by the scroll offsets so it can be compared with
			// the unscrolled item bounds.
			pos.Offset(-_XScrollOffset, -_YScrollOffset);

			Rectangle bounds = new Rectangle
			{
				X = _Columns[item.ColumnIndex].Bounds.Right - editButtonWidth,
				Y = item.ParentLine.Bounds.Y,
				Width = editButtonWidth,
				Height = item.ParentLine.Bounds.Height
			};

			return bounds.Contains(pos);
		}

		/// <summary>
		/// Returns true when the click was consumed by the button; noPositionCheck lets callers
		/// accept it without testing the mouse position.
		/// </summary>
		protected virtual bool OnEditButtonClick(ListViewItemEx item, bool noPositionCheck)
		{
			try
			{
				if (item == null)
				{
					return false;
				}

				if (!IsEditButtonVisible(item))
				{
					return false;
				}

				if (EditButtonHit(item, PointToClient(MousePosition)) || noPositionCheck)
				{
					//Prevent the Edit field when the column drop is open
					if (DateTime.UtcNow - listboxLostFocusTime < editButtonIgnoreClickPeriod)
					{
						return true;
					}
					
					// One click means the type editor opens directly and lists open as a
					// drop-down.
					return OnEdit(item, item.PropertyHandler, 1);
				}

				return false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return false;
		}

		protected virtual bool OnEditAreaClick(ListViewItemEx item)
		{
			if (item == null)
			{
				return false;
			}

			// Two clicks make converters prefer the inline text box and make lists cycle to their
			// next value.
			return OnEdit(item, item.PropertyHandler, 2);
		}

		/// <summary>
		/// Clears both editors' flags and makes the item both the selected item and the edit
		/// target.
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
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}
		}
		
		protected void EndEdit(ListViewItemEx item)
		{
			try
			{
				_LastSelectedItem = item;
				ResetValues();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}
		}

		/// <summary>
		/// Tests whether the mouse-down point lies on the 16x16 image. With column left 100, width
		/// 80, centered, zero scroll and a line at Y 40 with height 24, the image is at (132,44).
		/// </summary>
		private bool ClickOnImage(ListViewItemEx item, EnumDisplayControl control)
		{
			Rectangle rectOfImage = new Rectangle();
			Rectangle rectColumn =  _Columns[item.ColumnIndex].Bounds;
			
			rectOfImage.X = rectColumn.Left - 8;

			if (control.Center)
			{
				rectOfImage.X += (rectColumn.Width / 2) + _XScrollOffset;
			}

			rectOfImage.Y = item.ParentLine.Bounds.Y + 
				((item.ParentLine.Bounds.Height - 16) / 2) + _YScrollOffset;

			rectOfImage.Width = 16;
			rectOfImage.Height = 16;

			return rectOfImage.Contains(_MouseDownPosition);
		}
		
		protected virtual bool CellClick(ListViewItemEx item, bool nopositioncheck)
		{
			try
			{
				// The target is set up before any branch, so EndEdit below can cancel it cleanly
				// when nothing handles the click.
				BeginEdit(item);

				if (item != null)
				{
					// Edit button is doing its job in the if condition.
					if (!OnEditButtonClick(item, nopositioncheck))
					{
						EnumDisplayControl control = null;

						if (item.PropertyHandler != null && item.PropertyHandler.control is EnumDisplayControl)
						{
							control = item.PropertyHandler.control as EnumDisplayControl;
						}
						
						// A single click on the image edits the value only without Ctrl or Shift,
						// which stay free for multi-selection.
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

				// Nothing handled the click, so any edit still open on the target is reset.
				EndEdit(item);
				
				return false;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return false;
		}
		
		protected override bool OnCellClick(int lineIndex, int cellIndex, int nbClicks, bool positionCheck)
		{
			try
			{
				ListViewItemEx item = GetItem(lineIndex, cellIndex, nbClicks);
				
				return CellClick(item, positionCheck);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return false;
		}

		/// <summary>
		/// Starts an edit and replaces the text with initialValue. The text is marked changed, so
		/// committing writes it even if the user types nothing.
		/// </summary>
		public bool EditItem(int cellIndex, string initialValue)
		{
			if (HasSelection())
			{
				if (EditItem(cellIndex))
				{
					_TextBox.TextHasChanged = true;
					_TextBox.Text = initialValue;
					SetTextBoxSelection();
					return true;
				}
			}

			return false;
		}

		public bool EditItem(int cellIndex)
		{
			if (HasSingleSelection())
			{
				// Needs exactly one selected line and goes through the double-click path, so
				// editors behave as on a double click.
				ListViewItemEx item = GetItem(SelectedLines[0].Index, cellIndex, 2);

				return CellDoubleClick(item);
			}

			return false;
		}

		protected virtual bool CellDoubleClick(ListViewItemEx item)
		{
			try
			{
				BeginEdit(item);

				if (item != null)
				{
					 // A double click on a visible edit button starts no edit here; the button is
					 // handled by the single-click path.
					 if ((IsEditButtonVisible(item) && EditButtonHit(item, PointToClient(MousePosition))))
					 {
						//Cell with the three dots are master of themself
					 }
					 else
					 {
						return OnEditAreaClick(item);
					 }
				}
				EndEdit(item);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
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
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return false;
		}
		
		/// <summary>
		/// Writes one value to the same column on every selected line, defaulting to column 1 when
		/// there is no edit target. A null value means no change.
		/// </summary>
		private void SetNewValue(object newObject)
		{
			try
			{
				if (newObject == null)
				{
					return;
				}

				for(int i = 0; i < _SelectedLines.Count; i++)
				{
					try
					{

						ListViewLineEx line = _SelectedLines[i];
						
						ListViewItemEx item = _LastSelectedItem != null ? line.Items[_LastSelectedItem.ColumnIndex] : line.Items[1];
						
						PropertyHandlerInfo handlerinfo = item.PropertyHandler;
						
						// Locked, read-only or data items are skipped per line; the other selected
						// lines are still updated.
						if (handlerinfo == null || item == null || item.IsLocked || item.IsSpecialLock)
						{
							continue;
						}

						if (item.IsDataItem || !item.IsEditable || !IsItemEditable(handlerinfo.info))
						{
							continue;
						}

						object newvalue = null;
						try
						{
							if (!FireOnValueChanging(item, handlerinfo, newObject as string))
							{
								if (newObject is string)
								{
									string value = newObject as string;
									if (value != null)
									{
										var col = item.Column;
										// For multiline columns the text's CRLFs are turned into
										// the splitter: splitter ";" turns "a\r\nb" into "a;b". An
										// empty splitter instead turns the item's escape sequence
										// back into CRLF.
										if (col != null && col.Splitter != null && col.Splitter.Length > 0 && col.CanMultiline)
										{
											value = value.Replace("\r\n", col.Splitter);
										}
										else if (col != null && col.Splitter != null && col.Splitter.Length <= 0 && col.CanMultiline)
										{
											value = value.Replace(ListViewItemEx._escapes, "\r\n");
										}
									}
									// The converter gets the line's object as context for the
									// conversion.
									newvalue = handlerinfo.ConvertFromString(item.ParentLine.Tag, value);
								}
								else
								{
									// A value of another type is written as a copy made by a
									// constructor taking that same type; if no such constructor
									// exists, nothing is written.
									Type objtype = newObject.GetType();
									ConstructorInfo objconst = objtype.GetConstructor(new[] { objtype });
									
									if (objconst != null)
									{
										newvalue = objconst.Invoke(new[] { newObject });
									}
								}
							}
						}
						catch (Exception ex)
						{
							Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
						}
						
						if (newvalue != null)
						{
							try
							{
								handlerinfo.info.SetValue(item.ParentLine.Tag, newvalue, null);
							}
							catch (Exception ex)
							{
								// If SetValue throws, the inner message is shown to the user and
								// the method returns, so later selected lines and the layout
								// refresh below are skipped.
								if (ex.InnerException != null)
								{
									Logger.Instance.LogUserMessage(ex.InnerException.Message, eMessageSeverity.Error);
								}
								Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);

								return;
							}
						}

						FireOnValueChanged(item, handlerinfo, newObject as string);
					}
					catch (Exception ex)
					{
						Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
					}
				}

				// The changed text can change widths and heights, so line bounds, visible indices
				// and scroll bars are recomputed before repainting.
				RecalculateLineBounds();
				RecalculateLineBounds();

				RecalculateVisibleIndices();
				RecalculateScrollBars();

				Invalidate();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}
		}

		private void FireOnBeginEdit(ListViewItemEx item, int cell)
		{
			if (OnBeginEdit != null)
			{
				OnBeginEdit(this, new PropertyListViewBeginEditEventArgs(item, cell));
			}
		}
		
		private void FireOnValueChanged(ListViewItemEx item, PropertyHandlerInfo handler, string newText)
		{
			try
			{
				// The item's display string is rebuilt before listeners run, so they see the new
				// text.
				item.GenerateString();

				if (ValueChanged != null)
				{
					ValueChanged(this, new PropertyListViewChangedEventArgs(item, handler, newText));
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}
		}
		
		private bool FireOnValueChanging(ListViewItemEx item, PropertyHandlerInfo handler, string newText)
		{
			try
			{
				if (ValueChanging != null)
				{
					PropertyListViewChangingEventArgs args = new PropertyListViewChangingEventArgs(item, handler, newText);

					ValueChanging(this, args);

					// Returns whether a handler cancelled; with no handlers, or if one throws, the
					// change goes ahead.
					return args.Cancel;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
			}

			return false;
		}
		
		private void TextBox_LostFocus(object sender, System.EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}
			
			_TextBox.Visible = false;
			
			// Commits only if the edit was neither cancelled nor left unchanged.
			if (!_TextBox.Cancelled)
			{
				if (_TextBox.TextHasChanged && _LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
				{
					// Cancelled is set before writing, so a ValidateField or LostFocus raised
					// during the write cannot commit the same text again.
					_TextBox.Cancelled = true;
					SetNewValue(_TextBox.Text);
				}
			}
			
			// Focus returns to the list view so keyboard navigation continues there.
			Focus();
			Invalidate();
		}
		
		
		private void TextBox_ValidateField(object sender, System.EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}
			
			// Hiding the focused box raises LostFocus, which may have written the text already.
			_TextBox.Visible = false;

			// Commits under the same guard as TextBox_LostFocus; whichever handler runs first
			// writes, and the other sees Cancelled.
			if (!_TextBox.Cancelled && _TextBox.TextHasChanged && _LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
			{
				_TextBox.Cancelled = true;
				SetNewValue(_TextBox.Text);
			}

			Focus();
			Invalidate();
		}
		
		private void TextBox_CancelInput(object sender, System.EventArgs e)
		{
			// Discards the typed text and hides the box without calling SetNewValue.
			_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);

			_TextBox.Cancelled = true;
			_TextBox.Visible = false;

			Focus();
			Invalidate();
		}

		private void PropertyListView_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
		{
			try
			{
				// Each committed value re-sorts the lines, so the edited line may move; errors
				// only go to the trace output.
				Sort();
				Invalidate();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message, "[:::CONSOLE:::]");
			}
		}
		
		private void ListBox_LostFocus(object sender, System.EventArgs e)
		{
			// While the text box holds focus the item stays on edit. Otherwise the time is
			// recorded so OnEditButtonClick can ignore the click that caused the loss.
			if (!_TextBox.Focused && _LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
				listboxLastItem = _LastSelectedItem;
				listboxLostFocusTime = DateTime.UtcNow;
			}

			_TextBox.Visible = false;
			_ListBox.Visible = false;
			
			// Closing the list commits its current text unless it was cancelled; the flag is set
			// afterwards so a second close does not write again.
			if (!_ListBox.Cancelled)
			{
				if (_LastSelectedItem != null && _LastSelectedItem.ParentLine.Tag != null)
				{
					SetNewValue(_ListBox.Text);
					_ListBox.Cancelled = true;
				}
			}

			Focus();
			Invalidate();
		}
		
		private void ListBox_ValidateField(object sender, System.EventArgs e)
		{
			if (_LastSelectedItem != null)
			{
				_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			}
			
			// Validation commits the list text without checking Cancelled, then marks it cancelled
			// so the following lost focus does not write it again.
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
		
		private void ListBox_CancelInput(object sender, System.EventArgs e)
		{
			// Closes the list without writing any value.
			_LastSelectedItem.RemoveInfo(eItemInfo.OnEdit);
			_ListBox.Cancelled = true;
			_ListBox.Visible = false;
			
			Focus();
			Invalidate();
		}
		
		private void List_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing the mouse on the list commits the clicked entry exactly as losing focus
			// does.
			ListBox_LostFocus(null, null);
		}

		private void PropertyListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			// Changing the sort column between BeginRefresh and EndRefresh applies the new order
			// in a single refresh.
			BeginRefresh();
			SortColumnIndex = e.Column;
			EndRefresh();
		}

		#endregion
	}
}
