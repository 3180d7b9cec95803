/*
 * Hosts a vertical stack of GroupBox children, lays them out top to bottom, and lets the user
 * resize them by dragging headers, collapse them with a plus/minus button, pin them, or grow one
 * to fill the container. In RecalculateBounds, each box's height is its header plus its
 * _ContainerPercentage of the space left after all headers, and RecalculatePercentages rebuilds
 * those percentages from current heights after drags or toggles. Child boxes forward their mouse
 * input into the childMouse* methods, which share drag state in _LeftButtonDown,
 * _MouseDownPosition, _CurrentResizeIndex and _resizing. When _AutoResize is off, a vertical
 * scroll bar offsets every box by its Value instead of stretching boxes to fit. Layout changes
 * call RecalculateBounds, then ApplyBounds, then Invalidate, in that order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Diagnostics;
using DalsaVio._Utils;
using DalsaVio._Resources;

namespace DalsaVio._Controls
{
	/// <summary>
	/// ParentControlDesigner makes the design surface treat this control as a container, so child
	/// controls can be dropped onto it.
	/// </summary>
	[DesignerAttribute(typeof(ParentControlDesigner))]
	public sealed class GroupBoxContainer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Header glyphs are loaded once per instance. The draw methods skip a glyph whose bitmap
		/// is null, and the constructor sizes _PlusMinusButtonSize from _plus's width.
		/// </summary>
		private Image _stick_on				= Resources.GetBitmap("monitoring_agent_monitor");
		private Image _stick_off			= Resources.GetBitmap("monitoring_agent_monitor");
		private Image _plus					= Resources.GetBitmap("generic_navigation_tree_plus_o");
		private Image _minus				= Resources.GetBitmap("generic_navigation_tree_minus_o");
		/// <summary>
		/// These switches are read on each layout, paint and click, not applied when set, so call
		/// RedrawBounds after changing one to relayout.
		/// </summary>
		public bool _MaximizeButton			= false;
		public bool _StickButton			= false;
		public bool _Collapsible			= false;
		public bool _ForceMargin			= false;
		/// <summary>
		/// DrawGroupBox forces this to true whenever the container holds at most one box.
		/// </summary>
		public bool _DisableSelectionColorChange = true;
		/// <summary>
		/// When on, boxes share the container height by percentage and header drags resize them.
		/// When off, boxes keep their own heights, the scroll bar may appear, and drags and the
		/// wheel scroll instead.
		/// </summary>
		public bool _AutoResize				= true;
		public SolidBrush _FontBrush		= null;
		private GroupBoxCollection _GroupBoxes;
		private LinearGradientMode _GradientMode; 
		private bool use_gradient;
		/// <summary>
		/// After changing these colours, call RecalculateGradients to rebuild the header brush.
		/// </summary>
		public Color _GradientColor1		= Drawing.Colors.ControlLightLight;
		public Color _GradientColor2		= Drawing.Colors.ControlLight;
		/// <summary>
		/// One brush is shared by every header. It is sized from the first box's gradient bounds,
		/// rebuilt by RecalculateGradients, and disposed there and in Dispose.
		/// </summary>
		private Brush _HeaderGradientBrush;
		/// <summary>
		/// Docked right. RecalculateBounds starts the first box at minus this bar's Value, so all
		/// virtual bounds are in scrolled coordinates.
		/// </summary>
		internal VScrollBar _VScrollBar = new VScrollBar();
		/// <summary>
		/// _hoffset is added twice, top and bottom, to every header height in the layout, collapse
		/// and percentage math.
		/// </summary>
		internal int _woffset = 0;
		internal int _hoffset = 0;
		internal int _StickButtonSize = 7;
		internal int _MaximizeButtonSize = 12;
		internal int _PlusMinusButtonSize = 9;
		/// <summary>
		/// Set by childMouseDown and cleared by childMouseUp. While it is set, moves over the
		/// pressed header are treated as a drag.
		/// </summary>
		private bool _LeftButtonDown = false;
		private Point _MouseDownPosition;
		/// <summary>
		/// After each move handled on the dragged header, _MouseDownPosition is reset to this
		/// point, so each DeltaY is the motion since the previous move, not since the press.
		/// </summary>
		private Point _CurrentMousePosition;
		/// <summary>
		/// Holds the index of the header under the press, or -1 if there is none. While _resizing
		/// is true, IsOnEdge keeps returning it, so a drag continues even after the pointer leaves
		/// that header.
		/// </summary>
		private int _CurrentResizeIndex = -1;
		private int _OldHeight = -1;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Content serialization makes the designer write out the boxes inside the collection
		/// rather than assigning a new collection.
		/// </summary>
		[Category("_DalsaVio"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
		public GroupBoxCollection GroupBoxes 
		{
			get 
			{
				return _GroupBoxes;
			}
			set
			{
				_GroupBoxes = value;
			}
		}

		[Category("_DalsaVio"), DefaultValue(LinearGradientMode.Horizontal)]
		public LinearGradientMode GradientMode 
		{
			get 
			{
				return _GradientMode;
			}
			set
			{
				// An unchanged value returns early, so the brush is not rebuilt and nothing
				// repaints.
				if (_GradientMode == value) {
					return;
				}

				_GradientMode = value;
				RecalculateGradients();
				Invalidate();
			}
		}

		#region Scrollbar

		/// <summary>
		/// A scroll bar is needed when the content height, measured without scrolling, exceeds the
		/// control height. For example, 400 against a height of 350 returns true.
		/// </summary>
		internal bool VScrollBarVisible {
			get {
				if (LastGroupBoxBottom > this.Bounds.Height) {
					return true;
				}
				return false;
			}
		}

		internal int LastGroupBoxBottom {
			get {
				if (this._GroupBoxes.Count > 0) {
					// Virtual bounds are already shifted up by the scroll Value, so adding it back
					// gives the full content height. For example, a bottom at 250 with Value 150
					// gives 400. With no boxes this returns 0.
					return _GroupBoxes[_GroupBoxes.Count - 1].VirtualBounds.Bottom + _VScrollBar.Value;
				}
				return 0;
			}
		}
		#endregion Scrollbar

		#region Drawing Utilities

		public void RecalculateGradients()
		{
			// The old brush is released before a new one is made, so repeated layouts do not pile
			// up GDI brushes.
			if (_HeaderGradientBrush != null)
				_HeaderGradientBrush.Dispose();
			_HeaderGradientBrush = null;

			// is_empty stays set until a group box is added, so until then this returns after
			// disposing the old brush.
			if (is_empty) return;
			if (_GroupBoxes.Count <= 0) return;
			// LinearGradientBrush throws on a rectangle with zero width or height. While the first
			// box has no size, no brush is created and headers are painted without a fill.
			if (_GroupBoxes[0].GradientBounds.Width <= 0 || _GroupBoxes[0].GradientBounds.Height <= 0) return;

			if (use_gradient)
				_HeaderGradientBrush = new LinearGradientBrush(_GroupBoxes[0]._GradientBounds, _GradientColor1, _GradientColor2, _GradientMode);
			else
				_HeaderGradientBrush = new SolidBrush(_GradientColor1);
		}
		#endregion Draw Utilities

		#region Events

		/// <summary>
		/// FireSelectionChanged raises this after deselecting every other box.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;

		#endregion Events

		#region Lifetime
		public GroupBoxContainer() :
			base()
		{
			// The collection is created before its Added and Removed handlers are attached below.
			// Those handlers turn collection changes into child controls and a relayout.
			_GroupBoxes	= new GroupBoxCollection();
			InitializeComponent();
			// Double buffering, user paint and AllPaintingInWmPaint together stop flicker, and
			// ResizeRedraw repaints the whole control on every resize.
			SetStyle(ControlStyles.DoubleBuffer, true); 
			SetStyle(ControlStyles.UserPaint, true); 
			SetStyle(ControlStyles.ResizeRedraw, true); 
			SetStyle(ControlStyles.AllPaintingInWmPaint, true); 

			_GroupBoxes.Added	+= new CollectionUpdateDelegate(_GroupBoxes_Added);
			_GroupBoxes.Removed	+= new CollectionUpdateDelegate(_GroupBoxes_Removed);

			// The scroll bar is a child control that stays hidden until RecalculateScrollBar shows
			// it, which happens only when _AutoResize is off.
			Controls.Add(_VScrollBar);
			_VScrollBar.Dock			= DockStyle.Right;
			_VScrollBar.Bounds			= new Rectangle(Bounds.X - _VScrollBar.Bounds.Width, Bounds.Y, _VScrollBar.Bounds.Width, _VScrollBar.Bounds.Height);
			_VScrollBar.Visible			= false;
			_VScrollBar.ValueChanged	+= new System.EventHandler(_VScrollBar_ValueChanged);

			_LastVScrollBarValue		= _VScrollBar.Minimum;

			// The plus/minus button size follows the width of the plus bitmap.
			_PlusMinusButtonSize		= _plus.Width;
		}

		private Point _position = new Point();
		private Rectangle _LastBounds = new Rectangle();
		private bool is_empty = true;
		private bool _acting		= false;
		private bool _resizing		= false;
		private bool _full_screening = false;
		private int _LastVScrollBarValue;


		// Component designer support
		private void InitializeComponent() 
		{
			this.Name = "GroupBoxContainer";
			this.Size = new System.Drawing.Size(482, 486);
		}

		protected override void OnResize(EventArgs e)
		{
			// The full relayout runs before base.OnResize raises Resize, so Resize handlers
			// already see the new child bounds.
			RedrawBounds();

			base.OnResize (e);
		}
		#endregion Lifetime

		// ========================================================================================
		// --> General
		// ========================================================================================

		#region Bounds
		public void RedrawBounds() 
		{
			// The first call seeds _OldHeight with the current height. Afterwards it holds the
			// height recorded at the end of the previous redraw.
			if (_OldHeight == -1) {
				_OldHeight = Bounds.Height;
			}
			
			// The order matters. The scroll range reads the last box's new bottom, the brush needs
			// the first box's new gradient bounds, and ApplyBounds runs before the repaint.
			RecalculateBounds();
			RecalculateScrollBar();
			RecalculateGradients();
			ApplyBounds();
			Invalidate();
			_OldHeight		= Bounds.Height;
		}
		#endregion Bounds

		#region Subwindows Utilities

		private void GroupBoxHeaderClicked(GroupBox groupbox)
		{
			// The button rectangles are relative to the box, so the pointer is converted into that
			// box's client coordinates.
			System.Drawing.Point relative = groupbox.PointToClient(MousePosition);

			// Buttons are tested in this order: stick, maximize, plus/minus. The first one hit is
			// handled, and the rest are skipped.
			if (_StickButton) {
				if (groupbox.StickButtonBounds.Contains(relative)) {
					groupbox._Sticked = !groupbox._Sticked;
					groupbox.Invalidate();
					return;
				}
			}

			// Maximize?
			if (_MaximizeButton) {
				if (groupbox.MaximizeButtonBounds.Contains(relative)) {
					// _CurrentResizeIndex was just set by childMouseDown to the header under the
					// pointer, so that box is the one grown to full size.
					SetFullScreen(_CurrentResizeIndex);
					return;
				}
			}

			// Plus minus ?
			if (_Collapsible) {
				if (groupbox.PlusMinusBounds.Contains(relative)) {
					OnPlus(groupbox);
				}
			}
		}

		private void OnPlus (GroupBox groupbox)
		{
			// _Plus true means the box is currently collapsed. Expanding restores _OriginalHeight;
			// collapsing keeps only the header plus 2*_hoffset. The flag is flipped only after the
			// height is chosen.
			if (groupbox._Plus) {
				groupbox._VirtualBounds = new Rectangle(
					groupbox.Bounds.X, groupbox.Bounds.Y, groupbox.Bounds.Width, groupbox._OriginalHeight
				);
			} else if (!groupbox._Plus) {
				groupbox._VirtualBounds = new Rectangle(
					groupbox.Bounds.X, groupbox.Bounds.Y, groupbox.Bounds.Width, groupbox.HeaderBounds.Height + 2*_hoffset
				);
			}

			groupbox._Plus = !groupbox._Plus;

			// Percentages are rebuilt from the new virtual heights so RecalculateBounds keeps
			// them. A collapsed box has no content height, so its share becomes 0.
			RecalculatePercentages();
			RecalculateBounds();
			ApplyBounds();

			RecalculateScrollBar();

			// Scroll up
			if (GroupBoxes[GroupBoxes.Count - 1].Bounds.Bottom < Bounds.Bottom) {
				// When the last box ends above the control's bottom, the bar jumps to its largest
				// legal value, Maximum+1-LargeChange. The ValueChanged handler then relays out the
				// boxes.
				SetBoundedValue(_VScrollBar, _VScrollBar.Maximum + 1 - _VScrollBar.LargeChange);
			}

			// Recalculate gradients
			RecalculateGradients();
			Invalidate();
		}
		#endregion Subwindows Utilities

		#region Mouse Related Events

		public void UnSelectAll(GroupBox groupbox) 
		{
			foreach (GroupBox g in _GroupBoxes) 
			{
				// The box being selected is left alone. Of the others, only those that were
				// selected are repainted.
				if (!g.Equals(groupbox))
				{
					if (g.Selected) {
						g.Invalidate();
					}
					g.Selected = false;
				}
			}
		}

		public void FireSelectionChanged(GroupBox groupbox, bool clientclick)
		{
			// A null box returns at once: nothing is deselected and no event is raised.
			if (groupbox == null) return;

			UnSelectAll(groupbox);

			if (SelectionChanged != null) { 
				SelectionChanged(this, new SelectionChangedEventArgs(groupbox, clientclick)); 
			}
		}

		// =======================================================
		// -> Scroll
		// =======================================================
		
		public void childMouseWheel(GroupBox sender, int delta)
		{
			// VScrollBar enabled only when not autoresizing
			if (!_AutoResize)
				if (delta < 0)
					SetBoundedValue(_VScrollBar, _VScrollBar.Value + _VScrollBar.SmallChange*30);
				else if (delta > 0)
					SetBoundedValue(_VScrollBar, _VScrollBar.Value - _VScrollBar.SmallChange*30);
		}

		/// <summary>
		/// A press on a header starts a possible drag and handles header buttons, while a press
		/// elsewhere only marks the box's client as selected. Both stored positions get the same
		/// point, so the first move's delta is measured from the press.
		/// </summary>
		public void childMouseDown (GroupBox sender, int nbclicks)
		{
			_LeftButtonDown = true;

			// Absolute
			_MouseDownPosition		= PointToClient(MousePosition);

			// Reference, to make differentials
			_CurrentMousePosition	= PointToClient(MousePosition);

			// Are we on the edge ?
			if ((_CurrentResizeIndex = IsOnEdge()) >= 0) {
				// Buttons are handled for the header actually under the pointer, which is found by
				// index and may differ from sender.
				GroupBoxHeaderClicked(_GroupBoxes[_CurrentResizeIndex]);

				if (sender != null)
				{
					// Header Clicked
					sender.Selected = true;

					Point relative = sender.PointToClient(MousePosition);

					// In collapsible mode, a double click toggles the group box
					if (nbclicks == 2 && !this._AutoResize && _Collapsible)
					{
						// A double click on the plus/minus button was already toggled by
						// GroupBoxHeaderClicked. Skipping it here stops the box from toggling
						// twice.
						if (!sender.PlusMinusBounds.Contains(relative))
						{
							OnPlus(sender);
						}
					}
				}
			}
			// ...on the client ?
			else if (sender != null)
			{
				// Client Clicked
				sender.SelectedClient = true;
			}

			ApplyBounds();
			Invalidate();
		}


		/// <summary>
		/// Searches linearly with Equals and returns the first position, or -1 if the box is not in
		/// the collection.
		/// </summary>
		private int GetIndex(GroupBox groupbox)
		{
			int i=0;
			foreach (GroupBox g in this._GroupBoxes)
			{
				if (g.Equals(groupbox))
					return i;
				i++;
			}
			return -1;
		}


		public void childMouseMove(GroupBox sender)
		{
			// A move that arrives while the previous move is still running is dropped, rather than
			// starting a nested layout.
			if (_acting)
				return;

			_acting		= true;

			_CurrentMousePosition	= PointToClient(MousePosition);
			int CurrentResizeIndex	= IsOnEdge();

			if (CurrentResizeIndex >= 0)
			{
				if (_LeftButtonDown == true)
				{
					// Only the header where the press started keeps dragging. Moving onto another
					// header does nothing.
					if (CurrentResizeIndex == _CurrentResizeIndex) 
					{
						_resizing = true;

						int DeltaY			= _CurrentMousePosition.Y - _MouseDownPosition.Y;

						// Upward steps are taken only while the pointer is at or above the middle
						// of the dragged header, and downward steps only at or below it, so the
						// header follows the pointer instead of running ahead. For example, with
						// the midline at Y=110, an upward move at Y=115 is ignored.
						_CurrentResizeIndex	= CurrentResizeIndex;

						// Upwards only while above the middle of the header...
						if (DeltaY >= 0 || _CurrentMousePosition.Y <= _GroupBoxes[CurrentResizeIndex].VirtualBounds.Y + _GroupBoxes[CurrentResizeIndex].HeaderBounds.Y + _GroupBoxes[CurrentResizeIndex].HeaderBounds.Height/2)
						{
							// ...downwards only while below it
							if (DeltaY <= 0 || _CurrentMousePosition.Y >= _GroupBoxes[CurrentResizeIndex].VirtualBounds.Y + _GroupBoxes[CurrentResizeIndex].HeaderBounds.Y + _GroupBoxes[CurrentResizeIndex].HeaderBounds.Height/2)
							{
								// With auto-resize the drag moves the header boundary by DeltaY.
								// Otherwise it scrolls the opposite way: dragging down 10 pixels
								// lowers Value by 10.
								if (_AutoResize)
								{
									MoveGroups(_CurrentResizeIndex, DeltaY);
									ApplyBounds();
									Invalidate();
								} else {
									SetBoundedValue(_VScrollBar, _VScrollBar.Value - DeltaY);
								}
							}
						}
						// The reference point moves even when the midline test rejected the step,
						// so rejected motion is discarded and not applied later.
						_MouseDownPosition	= _CurrentMousePosition;
					}
				}
			}

			_acting		= false;
		}

		public void childMouseUp(GroupBox sender)
		{
			_CurrentMousePosition	= PointToClient(MousePosition);

			// No more active splitter
			IsOnEdge();

			// Heights changed by the drag are turned back into percentages, so later resizes keep
			// the new proportions.
			RecalculatePercentages();

			_resizing				= false;
			_LeftButtonDown			= false;

			ApplyBounds();
			Invalidate();
		}

		public void childMouseLeave(GroupBox sender)
		{
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Each share is content height (virtual height minus header and 2*_hoffset) as a percent
		/// of control height minus HeaderSum. For example, 120 of 400 gives 30. A share that is not
		/// positive or below 0.3 becomes 0, which AllCollapsed reads as collapsed.
		/// </summary>
		public void RecalculatePercentages()
		{
			float Sum = 0;
			int ContainerHeight = Bounds.Height - HeaderSum;

			if (ContainerHeight < 0)
				ContainerHeight = 0;

			foreach (GroupBox groupbox in _GroupBoxes)
			{
				// Try with the virtual bounds
				int RealHeight = groupbox.VirtualBounds.Height - groupbox.HeaderHeight - 2*_hoffset;

				groupbox._ContainerPercentage = 100F*RealHeight/ContainerHeight;

				if (RealHeight <= 0 || groupbox._ContainerPercentage < 0.3)
				{
					groupbox._ContainerPercentage = 0;
				}

				Sum += groupbox._ContainerPercentage;
			}
		}

		/// <summary>
		/// Layout passes call this after RecalculateBounds, so each box can act on its newly
		/// computed bounds.
		/// </summary>
		public void ApplyBounds()
		{
			foreach (GroupBox groupbox in _GroupBoxes)
				groupbox.ApplyBounds();
		}

		/// <summary>
		/// Paints one box's header onto the given Graphics: the shared brush, the image, the main
		/// label, an optional second label, then whichever buttons are enabled.
		/// </summary>
		public void DrawGroupBox (GroupBox groupbox, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			if (_GroupBoxes.Count <= 1)
			{
				_DisableSelectionColorChange = true;
			}

			if (_HeaderGradientBrush != null) {
				g.FillRectangle(_HeaderGradientBrush, groupbox._GradientBounds);
			}

			// Draw the main Image
			Bitmap image = groupbox.Image;
			if (image != null) {
				// Only the top-left 16x16 pixels of the image are drawn, scaled into _ImageBounds.
				g.DrawImage(image, groupbox._ImageBounds, 0, 0, 16, 16, GraphicsUnit.Pixel);
			}

			// Text
			GDITextRenderer.DrawText(g, groupbox.RenderedLabel, groupbox.HeaderFont, groupbox.FontColor, groupbox._LabelBounds, GDITextFormat.VerticalCenter | GDITextFormat.PathEllipsis | GDITextFormat.NoPrefix);

			// The second label starts after the measured first label plus Label2Offset and fills
			// the rest. For example, X=20 and W=200 with a first label of 80 and offset 6 give
			// X=106 and W=114. It is skipped when W <= 0.
			if (!string.IsNullOrEmpty(groupbox.Label2)) {
				int label1_width = 0;
				if (!string.IsNullOrEmpty(groupbox.RenderedLabel))
					label1_width = GDITextRenderer.MeasureText(g, groupbox.RenderedLabel, groupbox.HeaderFont, GDITextFormat.VerticalCenter | GDITextFormat.PathEllipsis | GDITextFormat.NoPrefix).Width;

				int X = groupbox.LabelBounds.X + label1_width + groupbox.Label2Offset;
				int W = groupbox.LabelBounds.Width - label1_width - groupbox.Label2Offset;
				if (W > 0) {
					Rectangle label2_bounds =  new Rectangle(X, groupbox.LabelBounds.Y, W, groupbox.LabelBounds.Height);
					GDITextRenderer.DrawText(g, groupbox.Label2, groupbox.HeaderFont, groupbox.FontColor2, label2_bounds, GDITextFormat.VerticalCenter | GDITextFormat.PathEllipsis | GDITextFormat.NoPrefix);
				}
			}

			// Maximize Button
			if (_MaximizeButton && _GroupBoxes.Count > 1) {
				// Maximize and stick buttons are drawn only with more than one box, and
				// DrawStickButton further needs three.
				DrawMaximizeButton(groupbox, e);
			}

			// Stick Button
			if (_StickButton && _GroupBoxes.Count > 1) {
				DrawStickButton(groupbox, e);
			}
			
			// Collapse Button
			if (_Collapsible) {
				DrawPlusMinusButton(groupbox, e);
			}
		}

		/// <summary>
		/// Draws a 2x2 dark dot over a light dot shifted one pixel down and right, so each dot
		/// looks embossed.
		/// </summary>
		private static void DrawPoint(Point position, PaintEventArgs e)
		{
			e.Graphics.FillRectangle(Drawing.Brushes.ControlLightLight, position.X+1, position.Y+1, 2, 2);
			e.Graphics.FillRectangle(Drawing.Brushes.ControlDark, position.X, position.Y, 2, 2);
		}

		/// <summary>
		/// Draws a 3x3 grid of dots 4 pixels apart from the button's top-left, so the glyph covers
		/// 10x10 pixels.
		/// </summary>
		private void DrawMaximizeButton (GroupBox groupbox, PaintEventArgs e)
		{
			_position.X = groupbox.MaximizeButtonBounds.X;
			_position.Y = groupbox.MaximizeButtonBounds.Y;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);

			_position.Y += 4;
			_position.X = groupbox.MaximizeButtonBounds.X;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);

			_position.Y += 4;
			_position.X = groupbox.MaximizeButtonBounds.X;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);
			_position.X += 4;
			DrawPoint(_position, e);
		}

		private void DrawStickButton (GroupBox groupbox, PaintEventArgs e)
		{
			// The stick glyph is drawn only when there are at least three boxes.
			if (_GroupBoxes.Count < 3) return;

			Image img = _stick_off;
			if (groupbox._Sticked) {
				img = _stick_on;
			}

			if (img == null) return;
			e.Graphics.DrawImage(img, groupbox._StickButtonBounds);
		}

		private void DrawPlusMinusButton (GroupBox groupbox, PaintEventArgs e)
		{
			// Minus is shown for an expanded box, and plus for a collapsed one.
			Image img = _minus;
			if (groupbox._Plus) {
				img = _plus;
			}

			if (img == null) return;
			e.Graphics.DrawImage(img, groupbox._PlusMinusBounds);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only when disposing is true. The header brush goes
			// with the component container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (_HeaderGradientBrush != null)
					_HeaderGradientBrush.Dispose();
				_HeaderGradientBrush = null;
			}
			base.Dispose( disposing );
		}
		#endregion

		// ----------------------------
		// Utilities
		// ----------------------------

		private int HeaderSum
		{
			get
			{
				// Totals each header plus 2*_hoffset. For example, three 20-pixel headers with
				// _hoffset 2 give 72.
				int ret = 0;
				foreach (GroupBox g in _GroupBoxes)
				{
					ret += g.HeaderHeight + 2*_hoffset;
				}
				return ret;
			}
		}

		private static void SetBoundedValue(ScrollBar sbar, int value) 
		{
			// Clamps to Minimum..Maximum+1-LargeChange, the range a user can reach by scrolling.
			// For example, with 0, 799 and 300, 650 becomes 500 and -10 becomes 0. If that top is
			// below Minimum, Minimum wins.
			sbar.Value = Math.Min(Math.Max(sbar.Minimum,  sbar.Maximum + 1 - sbar.LargeChange),  Math.Max(sbar.Minimum,  value));
		}

		public void RecalculateScrollBar()
		{
			// Visibility changes only when _AutoResize is off. Maximum is set to the content
			// height and LargeChange to the viewport height.
			bool scroll_enabled = VScrollBarVisible;

			if (!_AutoResize & scroll_enabled && !_VScrollBar.Visible) {
				_VScrollBar.Visible	= true;
			} else if (!_AutoResize && !scroll_enabled) {
				_VScrollBar.Visible	= false;
			}

			_VScrollBar.Minimum		= 0;
			_VScrollBar.Maximum		= LastGroupBoxBottom;
			_VScrollBar.LargeChange	= Math.Max(0, Bounds.Height);

			// A hidden bar is reset to 0. A taller window pulls Value back by the height gained. A
			// value at or past Maximum is clamped.
			if (_VScrollBar.Value > 0 && !_VScrollBar.Visible) {
				SetBoundedValue(_VScrollBar, 0);
			} else if (_VScrollBar.Value > 0 && Bounds.Height > _LastBounds.Height) {
				// window is getting bigger, so try not to show much of the bottom empty area, but enough to cover the diff in height
				SetBoundedValue(_VScrollBar, _VScrollBar.Value - (Bounds.Height - _LastBounds.Height));
			} else if (_VScrollBar.Value >= _VScrollBar.Maximum) {
				SetBoundedValue(_VScrollBar, _VScrollBar.Maximum);
			}

			// The bounds are recorded last, so the next call can measure how much the window grew.
			_LastBounds				= new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
		}


		public void RecalculateBounds()
		{
			// Walks the boxes top to bottom, with the running Y (SelfSum) starting at minus the
			// scroll Value. Each box gets its header plus 2*_hoffset and, when expanded, a content
			// height; Sum collects the margins taken from boxes.
			if (_GroupBoxes == null || _GroupBoxes != null && _GroupBoxes.Count == 0)
				return; 

			int OwnerBoundsHeight		= Bounds.Height - HeaderSum;
			if (OwnerBoundsHeight < 0)	OwnerBoundsHeight = 0;

			int Sum						= 0;
			int SelfSum					= - _VScrollBar.Value;
			int RealSum;
			int deltaY;

			foreach(GroupBox groupbox in _GroupBoxes) 
			{
				// Header
				int NewHeight			= groupbox.HeaderHeight + 2*_hoffset;

				// Width and X
				int NewWidth			= Width;
				int NewX				= 0;

				// Margins
				if (_Collapsible && !_MaximizeButton || _ForceMargin) {
					// && binds tighter than ||, so top margins apply when collapsible without a
					// maximize button, or whenever _ForceMargin is set. When the box is not
					// collapsible, it also shrinks by the same margin.
					SelfSum			+= groupbox.Margin.Top;
					if (!_Collapsible) { 
						// Shrink...
						Sum				+= groupbox.Margin.Top;
						NewHeight		-= groupbox.Margin.Top;
					}
				}

				// Height and Y
				if (!groupbox._Plus) {
					// Without auto-resize, a resizable content control is asked for its preferred
					// size at the full width, and that height is added.
					if (!_AutoResize && groupbox.Control is DalsaVio.Controls.GroupBox.IResizableGroupBoxControl) { 
						Size s = groupbox.Control.GetPreferredSize(new Size(Width, NewHeight));
						NewHeight += s.Height;
					} else {
						// Percentage shares are rounded to the nearest pixel. For example, 30
						// percent of 401 is 120.3, which floors to 120 after adding 0.5.
						NewHeight			+= (int)Math.Floor(0.01F*OwnerBoundsHeight*groupbox._ContainerPercentage + 0.5F);
					}
					
				}

				// The horizontal inset uses the container's own Margin, while the vertical gaps
				// use each box's Margin.
				if (_Collapsible || _ForceMargin) {
					SelfSum			+= groupbox.Margin.Bottom;
					NewX			+= Margin.Left;
					NewWidth		-= Margin.Left + Margin.Right;

					if (!_Collapsible) {
						// Shrink...
						NewHeight		-= groupbox.Margin.Bottom;
						Sum				+= groupbox.Margin.Bottom;
					}
				}

				// Update
				groupbox.RecalculateBounds(new Rectangle(NewX, SelfSum, NewWidth, NewHeight));

				// Next
				SelfSum				+= groupbox.VirtualBounds.Height;

			}

			// No scroll bars
			RealSum				= GetAllGroupBoxHeight();
			// Leftover space is the height minus all virtual heights minus the margins taken from
			// boxes. For example, 500 - 497 - 0 = 3: the lowest Expanded box grows by 3, and boxes
			// below it shift down 3.
			deltaY			= Height - RealSum - Sum;
			if (deltaY > 0 && _AutoResize)
			{		
				// Upwards sticking effect
				int index	= _GroupBoxes.Count - 1;
				int expanded = -1;
				for (; index >= 0; index--) 
				{
					if (_GroupBoxes[index]._GroupBoxState == eGroupBoxState.Expanded)
					{
						expanded = index;
						break;
					}
				}

				// Update
				if (expanded != -1)
				{
					_GroupBoxes[expanded].RecalculateBounds(new Rectangle(
						_GroupBoxes[expanded].VirtualBounds.X, 
						_GroupBoxes[expanded].VirtualBounds.Y, 
						_GroupBoxes[expanded].VirtualBounds.Width, 
						_GroupBoxes[expanded].VirtualBounds.Height + deltaY
					));
					index	= expanded + 1;
					for (; index < _GroupBoxes.Count; index++) 
					{
						_GroupBoxes[index].RecalculateBounds(new Rectangle(
							_GroupBoxes[index].VirtualBounds.X, 
							_GroupBoxes[index].VirtualBounds.Y + deltaY, 
							_GroupBoxes[index].VirtualBounds.Width, 
							_GroupBoxes[index].VirtualBounds.Height
						));
					}
				}

			}
		}

		/// <summary>
		/// Sums virtual heights only. Gaps between boxes are not included.
		/// </summary>
		private int GetAllGroupBoxHeight()
		{
			int ret = 0;
			for (int i = 0; i < _GroupBoxes.Count; i++)
			{
				ret += (_GroupBoxes[i].VirtualBounds.Height);
			}
			return ret;
		}


		/// <summary>
		/// During a drag, returns the drag index. Otherwise returns the first box whose header
		/// contains the pointer, converted per box, or clears _CurrentResizeIndex and returns -1.
		/// </summary>
		private int IsOnEdge()
		{
			if (_resizing && _CurrentResizeIndex != -1)
				return _CurrentResizeIndex;

			int i=0;
			foreach(GroupBox groupbox in _GroupBoxes)
			{
				Point relative = groupbox.PointToClient(MousePosition);
				if (groupbox.HeaderBounds.Contains(relative))
				{
					return i;
				}
				i++;
			}

			_CurrentResizeIndex = -1;
			return -1;
		}

		private int GetSelectedBox()
		{
			for (int i = 0; i < _GroupBoxes.Count; i ++)
			{
				if ( _GroupBoxes[i].HeaderBounds.Contains(MousePosition))
				{
					return i - 1;
				}
			}

			return -1;
		}

		private int GetGroupboxBelowMouse()
		{
			// The pointer is converted to this control's coordinates and tested against virtual
			// bounds. The first hit is returned, or -1.
			Point relative = this.PointToClient(MousePosition);
			int i=0;
			foreach (GroupBox groupbox in _GroupBoxes)
			{
				if (groupbox.VirtualBounds.Contains(relative))
					return i;

				i++;
			}
			return -1;
		}

		private int GetNextGroupUpperLimit(int Index)
		{
			// The last box is bounded by the control height. Any other box is bounded by the next
			// box's top.
			if (Index == _GroupBoxes.Count - 1)
			{
				return Bounds.Height;
			} else {
				return _GroupBoxes[Index + 1].VirtualBounds.Top;
			}
		}

		/// <summary>
		/// Moves the boundary at header index by one step. Moving down grows the nearest unpinned
		/// box above it, shifts pinned or too-small boxes, and shrinks the next box below that can
		/// give room. Moving up does the reverse. Returns false when nothing can move.
		/// </summary>
		bool MoveGroupsPrivate (int index, int DeltaY)
		{
			if (AllCollapsed) return false;			

			// Move down
			if (DeltaY > 0 && CanMoveDown(index, DeltaY))
			{
				index--;
				if (index < 0)
					return false;

				// Just upwards
				int sticked = index;
				// Skips upward past pinned boxes. If every box above is pinned, there is nothing
				// to grow and the move fails.
				for (; sticked >= 0 && GroupBoxes[sticked]._Sticked; sticked--);

				if (sticked == -1)
					return false;
				else {
					UpdateNonStickedUp(sticked, DeltaY);
				}

				// And now downwards
				while (IsSticked(++sticked, DeltaY)) 
				{
					UpdateSticked(sticked, DeltaY);
				}
				UpdateNonStickedDown(sticked, DeltaY);

				return true;
			}

			// Move up
			if (DeltaY < 0 && CanMoveUp(index, DeltaY))
			{				
				// Just downwards
				int sticked = index;
				// Skips downward past pinned boxes to the first one that can take the change.
				for (; sticked < GroupBoxes.Count && GroupBoxes[sticked]._Sticked; sticked++);
				if (sticked == GroupBoxes.Count)
					return false;
				else {
					UpdateNonStickedDown(sticked, DeltaY);
				}

				// And now upwards
				while (IsSticked(--sticked, DeltaY)) 
				{
					UpdateSticked(sticked, DeltaY);
				}
				UpdateNonStickedUp(sticked, DeltaY);

				return true;
			}

			return false;
		}

		public bool MoveGroups(int index, int DeltaY)
		{
			// Splits a drag into |DeltaY| unit steps in one direction and stops at the first step
			// that fails. For example, -3 tries three steps of -1. A zero delta breaks before any
			// step and returns false.
			int sign		= DeltaY < 0 ? -1 : 1;
			DeltaY			= Math.Abs(DeltaY);
			bool ret		= false;

			bool b;
			do
			{
				// break if quota is met
				if (DeltaY -- <= 0)
					break;
				b = MoveGroupsPrivate(index, sign);
				ret = b;
			} while (b);

			// Box states are refreshed once after all steps, using a single unit step as the test
			// size.
			UpdateStates(sign);

			return ret;
		}

		/// <summary>
		/// The top edge moves by DeltaY and the height changes by the opposite amount, so the
		/// bottom edge stays put. Y is passed with the scroll Value subtracted.
		/// </summary>
		private void UpdateNonStickedDown (int index, int DeltaY)
		{
			if (index < 0 || index >= GroupBoxes.Count)
				return;
			if (!CanMove(index,DeltaY))
				return;

			GroupBox groupbox = GroupBoxes[index];
			Rectangle NewBounds = new Rectangle
				(
					groupbox.VirtualBounds.X,
					groupbox.VirtualBounds.Y + DeltaY - _VScrollBar.Value,
					groupbox.VirtualBounds.Width,
					groupbox.VirtualBounds.Height - DeltaY
				);
			groupbox.RecalculateBounds(NewBounds);
		}

		/// <summary>
		/// Shifts a pinned or too-small box by DeltaY without resizing it.
		/// </summary>
		private void UpdateSticked (int index, int DeltaY)
		{
			if (index < 0 || index >= GroupBoxes.Count)
				return;
			if (!CanMove(index,DeltaY))
				return;

			GroupBox groupbox = GroupBoxes[index];
			Rectangle NewBounds = new Rectangle
				(
					groupbox.VirtualBounds.X,
					groupbox.VirtualBounds.Y + DeltaY - _VScrollBar.Value,
					groupbox.VirtualBounds.Width,
					groupbox.VirtualBounds.Height
				);
			groupbox.RecalculateBounds(NewBounds);
		}

		/// <summary>
		/// Keeps the top edge and changes the height by DeltaY, so only the bottom edge moves.
		/// Unlike the other two helpers, it does not call CanMove.
		/// </summary>
		private void UpdateNonStickedUp (int index, int DeltaY)
		{
			if (index < 0 || index >= GroupBoxes.Count)
				return;
			GroupBox groupbox = GroupBoxes[index];
			Rectangle NewBounds = new Rectangle
				(
					groupbox.VirtualBounds.X,
					groupbox.VirtualBounds.Y - _VScrollBar.Value,
					groupbox.VirtualBounds.Width,
					groupbox.VirtualBounds.Height + DeltaY
				);
			groupbox.RecalculateBounds(NewBounds);
		}

		private bool CanMove (int index, int DeltaY)
		{
			// A zero delta cannot move anything.
			if (DeltaY < 0)
				return CanMoveUp(index, DeltaY);
			if (DeltaY > 0)
				return CanMoveDown(index, DeltaY);
			return false;
		}
		/// <summary>
		/// Scans upward past boxes that IsSticked rejects, and returns true if some box above can
		/// still change.
		/// </summary>
		private bool CanMoveUp (int index, int DeltaY)
		{
			while (IsSticked(--index, DeltaY));
			if (index == -1) 
			{
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Scans downward from index itself, and returns false only if every box from there to the
		/// end is rejected.
		/// </summary>
		private bool CanMoveDown (int index, int DeltaY)
		{
			while (IsSticked(index, DeltaY))
				index++;
			if (index == GroupBoxes.Count) 
			{
				return false;
			} else {
				return true;
			}
		}

		private bool IsSticked (int index, int DeltaY)
		{
			// Out-of-range indexes count as not stuck, which ends the scans in CanMoveUp and
			// CanMoveDown.
			if (index < 0 || index >= GroupBoxes.Count)
				return false;

			GroupBox current = GroupBoxes[index];
			if (current._Sticked)
			{
				return true;
			}
			// An unpinned box also counts as stuck when one more step would leave it shorter than
			// its header plus 2*_hoffset.
			if (current.VirtualBounds.Height - Math.Abs(DeltaY) < current.HeaderBounds.Height + 2*_hoffset)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Marks a box Collapsed when it is unpinned and one more step would push it below its
		/// header height; otherwise it is Expanded. RecalculateBounds then gives leftover space to
		/// the lowest Expanded box.
		/// </summary>
		private void UpdateStates (int DeltaY)
		{
			foreach (GroupBox groupbox in GroupBoxes)
			{
				// By default
				groupbox._GroupBoxState = eGroupBoxState.Expanded;

				// Only if it's not sticked
				if (!groupbox._Sticked)
				{
					// Collapsed ?
					if (groupbox.VirtualBounds.Height - Math.Abs(DeltaY) < groupbox.HeaderBounds.Height + 2*_hoffset)
					{
						groupbox._GroupBoxState = eGroupBoxState.Collapsed;
					}
				}
			}
		}

		public bool AllCollapsed
		{
			get 
			{
				// True when every share is 0, and also when there are no boxes.
				foreach (GroupBox groupbox in GroupBoxes)
				{
					if (groupbox._ContainerPercentage != 0)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Animates one box to fill the container by pulling its own header up and the next header
		/// down. It repeats until no other unpinned box stays Expanded. It does nothing when the
		/// content already overflows, the index is invalid, or the box is pinned.
		/// </summary>
		public void SetFullScreen (int Index)
		{
			if (_full_screening) return;
			_full_screening = true;

			try
			{
				Rectangle LastGroupboxBounds;
				if (_GroupBoxes.Count > 0) 
				{
					LastGroupboxBounds = _GroupBoxes[_GroupBoxes.Count - 1].VirtualBounds;
					if (LastGroupboxBounds.Bottom > this.Bounds.Height)
						 return;
				}

				if (Index < 0 || Index >= GroupBoxes.Count || GroupBoxes[Index]._Sticked) return;

				// Animate...
				int last;
				int current			= Environment.TickCount;
				int factor;
				bool resume;
				do 
				{
					last			= Environment.TickCount - current;
					current			= Environment.TickCount;
					// The step size is the milliseconds since the last frame, clamped to 3..20.
					// For example, 1 ms gives 3 and 50 ms gives 20.
					factor			= Math.Max(3, Math.Min(20, last));

					// Downwards
					MoveGroups(Index, -factor);

					// Upwards
					MoveGroups(Index + 1, factor);

					// Double check
					resume		= false;
					for (int i = 0; i < _GroupBoxes.Count; i++)
					{
						if (i != Index && _GroupBoxes[i]._GroupBoxState == eGroupBoxState.Expanded && !_GroupBoxes[i]._Sticked) resume = true;
					}
					RecalculatePercentages();
					ApplyBounds();
					Invalidate();


				} while (resume);
			} catch (Exception e) {
				// Any exception during the animation is logged in Debug mode and does not
				// propagate.
				Logger.Instance.ShowException(e, Logger.eLogMode.Debug, false);
			} finally {
				// Cleared on every exit, including the early returns inside try.
				_full_screening = false;
			}
		}


		#region Collection Events

		private void _GroupBoxes_Added(object value)
		{
			// The box becomes a child control and gets a back reference, so it can forward its
			// mouse input and paint through this container.
			GroupBox groupbox = (GroupBox) value;
			Controls.Add(groupbox);
			is_empty = false;
			groupbox._ParentContainer	= this;

			if (_AutoResize) {
				// Header height plus one, as a percent of the container. For example, 24 pixels in
				// 500 gives 5.
				groupbox._PercentBar		= (int) (100.0F*(groupbox.HeaderBounds.Height + 1)/this.Bounds.Height);

				foreach (GroupBox g in _GroupBoxes)
				{
					// Every box gets an equal share truncated to an integer. For example, three
					// boxes get 33 each, and RecalculateBounds hands the leftover pixels to the
					// lowest expanded box.
					g._ContainerPercentage		= (int) (100.0F/_GroupBoxes.Count);
				}

				RecalculateBounds();
				RecalculateGradients();
				ApplyBounds();

				Invalidate();
			}
		}

		private void _GroupBoxes_Removed(object value)
		{
			GroupBox groupbox = (GroupBox) value;
			Controls.Remove(groupbox);
			// The empty flag is set again only when the last box is removed.
			is_empty = _GroupBoxes.Count == 0;
			if (_AutoResize) {
				groupbox._PercentBar		= (int) (100.0F*(groupbox.HeaderBounds.Height + 1)/this.Bounds.Height);

				foreach (GroupBox g in _GroupBoxes)
				{
					// The remaining boxes are redistributed evenly, discarding any shares set by
					// earlier drags.
					g._ContainerPercentage		= (int) (100.0F/_GroupBoxes.Count);
				}

				RecalculateBounds();
				RecalculateGradients();
				ApplyBounds();

				Invalidate();
			}
		}


		private void _VScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Because layout starts at minus Value, every scroll change needs a full relayout and
			// repaint.
			RecalculateBounds();
			ApplyBounds();
			Invalidate();
			_LastVScrollBarValue = _VScrollBar.Value;
		}
		#endregion Collection Events
	}

	/// <summary>
	/// Carries the selected box and where it was clicked. HeaderClick is always the inverse of
	/// ClientClick.
	/// </summary>
	public sealed class SelectionChangedEventArgs : EventArgs {

		private GroupBox _Selected;
		private bool _ClientClick;
		private bool _HeaderClick;

		public GroupBox Selected {
			get {
				return _Selected;
			}
		}

		public bool ClientClick {
			get {
				return _ClientClick;
			}
		}

		public bool HeaderClick {
			get {
				return _HeaderClick;
			}
		}

		public SelectionChangedEventArgs(GroupBox selected, bool clientclick) {
			_Selected = selected;
			_ClientClick = clientclick;
			_HeaderClick = !_ClientClick;
		}
	}
}
