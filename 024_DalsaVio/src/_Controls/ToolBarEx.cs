using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A flat tool bar: its buttons are laid out left to right from their image and text, show
	/// hover, press and checked states, and raise Click or open their menu or panel.
	/// </summary>
	[ToolboxBitmap(typeof(ToolBar))]
	public class ToolBarEx : Control
	{
		/// <summary>
		/// The width of the drop-down arrow strip at the right end of a button that has a menu or
		/// panel.
		/// </summary>
		private const int ArrowWidth = 12;
		private readonly ToolBarExButtonCollection _Buttons = new ToolBarExButtonCollection();
		private readonly ToolTip _ToolTip = new ToolTip();
		private ToolBarExButton _Hover;
		private ToolBarExButton _Pressed;

		public ToolBarEx()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			Font = Drawing.Fonts._Medium;
			// Giving each added button its Parent lets its property changes relayout or repaint
			// this toolbar.
			_Buttons.Added += delegate(object value) { ((ToolBarExButton)value).Parent = this; Relayout(); };
			_Buttons.Removed += delegate(object value) { Relayout(); };
		}

		[Category("_DalsaVio"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBarExButtonCollection Buttons
		{
			get { return _Buttons; }
			set
			{
				// The buttons given are copied into the toolbar's own collection, which keeps its events.
				if (value == _Buttons)
					return;
				_Buttons.Clear();
				foreach (ToolBarExButton button in value)
					_Buttons.Add(button);
			}
		}

		[Category("_DalsaVio"), DefaultValue(null)]
		public ImageListEx ImageList { get; set; }

		[Category("_DalsaVio"), DefaultValue(false)]
		public bool DrawBorders { get; set; }

		[Category("_DalsaVio"), DefaultValue(false)]
		public bool OmitBottomBorder { get; set; }

		public void UpdateButtonsBounds()
		{
			Relayout();
		}

		internal void Relayout()
		{
			int x = 0;
			foreach (ToolBarExButton button in _Buttons)
			{
				// Parent is set on each layout, so every button in the list reports to this
				// toolbar however it entered the list.
				button.Parent = this;
				if (!button.Visible)
				{
					// Hidden buttons get empty bounds, so hit tests and painting never find them.
					button.SetBounds(Rectangle.Empty, Rectangle.Empty);
					continue;
				}
				// The width is 3 px margin on each side, plus 16 + 4 for an image, text width + 2,
				// and 12 for an arrow. For example, image, 40 px of text and a menu give 6 + 20 +
				// 42 + 12 = 80, and the next button starts 2 px further on.
				int width = 6;
				if (GetImage(button) != null)
					width += 16 + 4;
				if (!string.IsNullOrEmpty(button.Text))
					width += TextRenderer.MeasureText(button.Text, Font).Width + 2;
				bool arrow = button.ContextMenu != null || button.ContextMenuStrip != null || button.ContextMenuPanel != null;
				if (arrow)
					width += ArrowWidth;
				// One row is left for the bottom border, and the height never goes below zero.
				var bounds = new Rectangle(x, 0, width, Math.Max(0, Height - 1));
				button.SetBounds(bounds, arrow ? new Rectangle(bounds.Right - ArrowWidth, 0, ArrowWidth, bounds.Height) : Rectangle.Empty);
				x += width + 2;
			}
			Invalidate();
		}

		internal Bitmap GetImage(ToolBarExButton button)
		{
			// The check image is used only for a checked check-box button that names one;
			// otherwise the normal image is used.
			string name = button.CheckBox && button.Checked && !string.IsNullOrEmpty(button.CheckImageName) ? button.CheckImageName : button.ImageName;
			// A named resource takes precedence over ImageId.
			if (!string.IsNullOrEmpty(name))
				return Resources.GetBitmap(name);
			if (button.ImageId == StaticImageList.eImages.None)
				return null;
			// Without an ImageList of its own, the toolbar uses the shared image collection.
			BitmapExCollection images = ImageList != null ? ImageList.Images : Drawing._Images;
			var image = images[(int)button.ImageId];
			return image == null ? null : image.Bitmap;
		}

		private ToolBarExButton ButtonAt(Point p)
		{
			foreach (ToolBarExButton button in _Buttons)
				if (button.Visible && button.Bounds.Contains(p))
					return button;
			return null;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Relayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = ClientRectangle;
			if (r.Width <= 0 || r.Height <= 0)
				return;

			using (var back = new LinearGradientBrush(r, Drawing.Colors._ControlLightLight, Drawing.Colors._ControlLight, LinearGradientMode.Vertical))
				g.FillRectangle(back, r);
			if (DrawBorders)
			{
				g.DrawLine(Drawing.Pens._ControlDark, 0, 0, r.Right - 1, 0);
				g.DrawLine(Drawing.Pens._ControlDark, 0, 0, 0, r.Bottom - 1);
				g.DrawLine(Drawing.Pens._ControlDark, r.Right - 1, 0, r.Right - 1, r.Bottom - 1);
			}
			if (!OmitBottomBorder)
				g.DrawLine(Drawing.Pens._ControlDark, 0, r.Bottom - 1, r.Right - 1, r.Bottom - 1);

			foreach (ToolBarExButton button in _Buttons)
			{
				// Zero width means the button has not been laid out yet.
				if (!button.Visible || button.Bounds.Width == 0)
					continue;
				Rectangle b = button.Bounds;
				bool enabled = Enabled && button.Enabled;
				// Pressed or checked takes precedence over hover, and a disabled button shows
				// neither.
				if (enabled && (button == _Pressed || (button.CheckBox && button.Checked)))
				{
					g.FillRectangle(Drawing.Brushes._ItemsBgClick, b);
					g.DrawRectangle(Drawing.Pens._ItemsBorder, b.X, b.Y, b.Width - 1, b.Height - 1);
				}
				else if (enabled && button == _Hover)
				{
					g.FillRectangle(Drawing.Brushes._ItemsBgFocus, b);
					g.DrawRectangle(Drawing.Pens._ItemsBorder, b.X, b.Y, b.Width - 1, b.Height - 1);
				}

				int x = b.X + 3;
				Bitmap image = GetImage(button);
				if (image != null)
				{
					// The image is centred vertically; its 16 px size matches the width Relayout
					// reserved.
					var ir = new Rectangle(x, b.Y + (b.Height - 16) / 2, 16, 16);
					if (enabled)
						g.DrawImage(image, ir);
					else
						using (Bitmap gray = Drawing.ConvertToGrayscale(image))
							g.DrawImage(gray, ir);
					x += 16 + 4;
				}
				if (!string.IsNullOrEmpty(button.Text))
				{
					// The text rectangle stops where the arrow strip begins, so the text never
					// runs under the arrow.
					var tr = new RectangleF(x, b.Y, Math.Max(0, b.Right - x - (button.ContextMenuBounds.Width)), b.Height);
					g.DrawString(button.Text, Font, enabled ? Drawing.Brushes._ControlText : Drawing.Brushes._Gray, tr, Drawing._StringFormat);
				}
				if (button.ContextMenuBounds.Width > 0)
				{
					Rectangle a = button.ContextMenuBounds;
					int cx = a.X + a.Width / 2, cy = a.Y + a.Height / 2;
					g.FillPolygon(enabled ? Drawing.Brushes._ControlText : Drawing.Brushes._Gray,
						new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ToolBarExButton hover = ButtonAt(e.Location);
			if (hover != _Hover)
			{
				_Hover = hover;
				// One tooltip covers the whole toolbar. Its text is swapped only when the hovered
				// button changes.
				_ToolTip.SetToolTip(this, hover != null ? hover.ToolTipText : null);
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_Hover = null;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				// Pressing outside every button leaves _Pressed null, so the release does nothing.
				_Pressed = ButtonAt(e.Location);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ToolBarExButton button = _Pressed;
			_Pressed = null;
			Invalidate();
			// A click counts only for a left release over the same button that was pressed, with
			// both the toolbar and the button enabled.
			if (e.Button != MouseButtons.Left || button == null || button != ButtonAt(e.Location) || !Enabled || !button.Enabled)
				return;

			// ShowMenu is reached through Parent, so it must point here before PerformClick.
			button.Parent = this;
			// Releasing inside the arrow strip opens the menu even when the button has a Click
			// handler.
			button.PerformClick(button.ContextMenuBounds.Contains(e.Location));
		}

		/// <summary>
		/// Opens the button's menu or panel under the button.
		/// </summary>
		internal void ShowMenu(ToolBarExButton button)
		{
			var below = new Point(button.Bounds.Left, button.Bounds.Bottom);
			if (button.ContextMenu != null)
				button.ContextMenu.Show(this, below);
			else if (button.ContextMenuStrip != null)
				button.ContextMenuStrip.Show(this, below);
			else if (button.ContextMenuPanel != null)
			{
				Control panel = button.ContextMenuPanel;
				if (panel.Parent != null)
					panel.Location = panel.Parent.PointToClient(PointToScreen(below));
				// Each click toggles the panel: a second click hides it.
				panel.Visible = !panel.Visible;
				if (panel.Visible)
					panel.BringToFront();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A button of a ToolBarEx. A check box button flips Checked on each click; a button with a
	/// menu or panel opens it from its arrow, or from anywhere when it has no Click handler.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ToolBarExButton : Component
	{
		public event EventHandler Click;

		private string _Text = string.Empty;
		private bool _Visible = true;
		private bool _Enabled = true;
		private bool _Checked;
		private string _ImageName;
		private StaticImageList.eImages _ImageId = StaticImageList.eImages.None;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBarEx Parent { get; set; }

		public Rectangle Bounds { get; set; }
		public Rectangle ContextMenuBounds { get; set; }

		[DefaultValue("")]
		public string Text
		{
			get { return _Text; }
			set { _Text = value ?? string.Empty; Changed(true); }
		}

		[DefaultValue("")]
		public string ToolTipText { get; set; } = string.Empty;

		[DefaultValue(true)]
		public bool Visible
		{
			get { return _Visible; }
			set { _Visible = value; Changed(true); }
		}

		[DefaultValue(true)]
		public bool Enabled
		{
			get { return _Enabled; }
			// Enabled and Checked do not change the size, so they only repaint.
			set { _Enabled = value; Changed(false); }
		}

		[DefaultValue(false)]
		public bool CheckBox { get; set; }

		[DefaultValue(false)]
		public bool Checked
		{
			get { return _Checked; }
			set { _Checked = value; Changed(false); }
		}

		[DefaultValue(null)]
		public string ImageName
		{
			get { return _ImageName; }
			set { _ImageName = value; Changed(true); }
		}

		[DefaultValue(null)]
		public string CheckImageName { get; set; }

		[DefaultValue(StaticImageList.eImages.None)]
		public StaticImageList.eImages ImageId
		{
			get { return _ImageId; }
			set { _ImageId = value; Changed(true); }
		}

		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return (int)_ImageId; }
			set { ImageId = (StaticImageList.eImages)value; }
		}

		[DefaultValue(null)]
		public ContextMenu ContextMenu { get; set; }

		[DefaultValue(null)]
		public ContextMenuStrip ContextMenuStrip { get; set; }

		[DefaultValue(null)]
		public Control ContextMenuPanel { get; set; }

		internal void SetBounds(Rectangle bounds, Rectangle menuBounds)
		{
			Bounds = bounds;
			ContextMenuBounds = menuBounds;
		}

		/// <summary>
		/// Acts as a click by the user: flips a check box, then opens the menu (on the arrow, or
		/// when nothing handles Click) or raises Click.
		/// </summary>
		public void PerformClick(bool onArrow = false)
		{
			// The check state flips first, so the menu or the Click handlers see the new state.
			if (CheckBox)
				Checked = !Checked;

			bool hasMenu = ContextMenu != null || ContextMenuStrip != null || ContextMenuPanel != null;
			// Without a Parent the menu cannot open, so a button with a Click handler raises Click
			// instead.
			if (hasMenu && Parent != null && (onArrow || Click == null))
				Parent.ShowMenu(this);
			else if (Click != null)
				Click(this, EventArgs.Empty);
		}

		private void Changed(bool layout)
		{
			// An unparented button only stores the value.
			if (Parent == null)
				return;
			if (layout)
				Parent.Relayout();
			else
				Parent.Invalidate();
		}
	}

	/// <summary>
	/// The buttons of a ToolBarEx in display order.
	/// </summary>
	public sealed class ToolBarExButtonCollection : CollectionWithEvents
	{
		new public ToolBarExButton this[int index]
		{
			get { return (ToolBarExButton)List[index]; }
			set { List[index] = value; }
		}

		public void Add(ToolBarExButton button)
		{
			base.Add(button);
		}

		public void AddRange(ToolBarExButton[] buttons)
		{
			foreach (ToolBarExButton button in buttons)
				base.Add(button);
		}

		public void Remove(ToolBarExButton button)
		{
			base.Remove(button);
		}
	}
}
