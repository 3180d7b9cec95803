using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A box with a header (image, label, buttons) hosting one control below it. Inside a
	/// GroupBoxContainer the container lays the boxes out, draws the headers and handles the
	/// mouse; alone the box lays itself out.
	/// </summary>
	[ToolboxItem(true)]
	public class GroupBox : Panel
	{
		internal GroupBoxContainer _ParentContainer;
		internal Rectangle _VirtualBounds;
		internal Rectangle _GradientBounds;
		internal Rectangle _ImageBounds;
		internal Rectangle _LabelBounds;
		internal Rectangle _StickButtonBounds;
		internal Rectangle _MaximizeButtonBounds;
		internal Rectangle _PlusMinusBounds;
		internal Rectangle _HeaderBounds;
		internal int _OriginalHeight;
		internal float _ContainerPercentage;
		internal int _PercentBar;
		public bool _Sticked;
		internal bool _Plus;
		internal eGroupBoxState _GroupBoxState = eGroupBoxState.Expanded;

		private Control _Control;
		private int _HeaderHeight = 22;
		private string _Label = string.Empty;
		private Bitmap _Image;
		private StaticImageList.eImages _ImageId = StaticImageList.eImages.None;
		private bool _Selected;

		public GroupBox()
		{
			// All painting happens in OnPaint, double-buffered. ResizeRedraw repaints the header,
			// which spans the full width, on every resize.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			HeaderFont = Drawing.Fonts._TitleMediumBold;
			FontColor2 = Drawing.Colors._GrayDark;
			Label2Offset = 5;
		}

		[Category("_DalsaVio"), DefaultValue(null)]
		public Control Control
		{
			get { return _Control; }
			set
			{
				_Control = value;
				// The control is added only if it is not already a child, so setting the same
				// control again adds no duplicate.
				if (_Control != null && !Controls.Contains(_Control))
					Controls.Add(_Control);
				ApplyBounds();
			}
		}

		[Category("_DalsaVio"), DefaultValue(22)]
		public int HeaderHeight
		{
			get { return _HeaderHeight; }
			// A new header height moves the hosted control, so the bounds are recomputed and
			// applied at once.
			set { _HeaderHeight = value; RecalculateBounds(_VirtualBounds); ApplyBounds(); }
		}

		[Category("_DalsaVio"), DefaultValue("")]
		public string Label
		{
			get { return _Label; }
			// Null is stored as empty, so RenderedLabel never gets a null.
			set { _Label = value ?? string.Empty; Invalidate(); }
		}

		[Category("_DalsaVio"), DefaultValue(null)]
		public string Label2 { get; set; }

		[Category("_DalsaVio"), DefaultValue(5)]
		public int Label2Offset { get; set; }

		[Browsable(false)]
		public string RenderedLabel
		{
			// Each & is doubled, e.g. "A & B" becomes "A && B".
			get { return _Label.Replace("&", "&&"); }
		}

		public Font HeaderFont { get; set; }
		/// <summary>
		/// The label colour: the box's own, else the container's _FontBrush, else the text colour.
		/// </summary>
		public Color FontColor
		{
			get
			{
				if (!_FontColor.IsEmpty)
					return _FontColor;
				if (_ParentContainer != null && _ParentContainer._FontBrush != null)
					return _ParentContainer._FontBrush.Color;
				return Drawing.Colors._ControlText;
			}
			set { _FontColor = value; }
		}
		private Color _FontColor;
		public Color FontColor2 { get; set; }

		/// <summary>
		/// The header image: set directly, or taken from the static image list by ImageId.
		/// </summary>
		[Category("_DalsaVio"), DefaultValue(null)]
		public Bitmap Image
		{
			get
			{
				// A set _Image wins. ImageId is used only while _Image is null, and an empty slot
				// gives null.
				if (_Image == null && _ImageId != StaticImageList.eImages.None && Drawing._Images[(int)_ImageId] != null)
					return Drawing._Images[(int)_ImageId].Bitmap;
				return _Image;
			}
			// Whether there is an image shifts the label, so the header is laid out again.
			set { _Image = value; RecalculateBounds(_VirtualBounds); Invalidate(); }
		}

		[Category("_DalsaVio"), DefaultValue(StaticImageList.eImages.None)]
		public StaticImageList.eImages ImageId
		{
			get { return _ImageId; }
			set { _ImageId = value; RecalculateBounds(_VirtualBounds); Invalidate(); }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ImageIndex
		{
			get { return (int)_ImageId; }
			// The int form of ImageId. It is hidden from the designer, so only ImageId is
			// serialized.
			set { ImageId = (StaticImageList.eImages)value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Selected
		{
			get { return _Selected; }
			set
			{
				_Selected = value;
				// Selected and SelectedClient share _Selected. Only setting true notifies the
				// container, and false marks a header selection.
				if (value && _ParentContainer != null)
					_ParentContainer.FireSelectionChanged(this, false);
			}
		}

		/// <summary>
		/// Set when the hosted control (not the header) was clicked; selects the box as well.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SelectedClient
		{
			get { return _Selected; }
			set
			{
				_Selected = value;
				if (value && _ParentContainer != null)
					_ParentContainer.FireSelectionChanged(this, true);
			}
		}

		public Rectangle VirtualBounds { get { return _VirtualBounds; } }
		public Rectangle HeaderBounds { get { return _HeaderBounds; } }
		public Rectangle GradientBounds { get { return _GradientBounds; } }
		public Rectangle LabelBounds { get { return _LabelBounds; } }
		public Rectangle StickButtonBounds { get { return _StickButtonBounds; } }
		public Rectangle MaximizeButtonBounds { get { return _MaximizeButtonBounds; } }
		public Rectangle PlusMinusBounds { get { return _PlusMinusBounds; } }

		/// <summary>
		/// Takes new bounds (in the container's client space) and lays out the header parts in
		/// the box's own space: image at the left, then the label, buttons at the right.
		/// </summary>
		public void RecalculateBounds(Rectangle bounds)
		{
			_VirtualBounds = bounds;
			// _OriginalHeight changes only while _Plus is unset, so it keeps the last height taken
			// before _Plus was set.
			if (!_Plus)
				_OriginalHeight = bounds.Height;

			int hoffset = _ParentContainer != null ? _ParentContainer._hoffset : 0;
			int woffset = _ParentContainer != null ? _ParentContainer._woffset : 0;
			int width = bounds.Width;

			_HeaderBounds = new Rectangle(0, hoffset, width, _HeaderHeight);
			_GradientBounds = _HeaderBounds;

			// Three-pixel gaps. For example, width 200 with no container and an image: image at x
			// 3, label from x 22 with width 175.
			int x = woffset + 3;
			int right = width - 3;
			if (_ParentContainer != null && _ParentContainer._Collapsible)
			{
				int size = _ParentContainer._PlusMinusButtonSize;
				_PlusMinusBounds = new Rectangle(x, hoffset + (_HeaderHeight - size) / 2, size, size);
				x += size + 3;
			}
			if (_ParentContainer != null && _ParentContainer._MaximizeButton)
			{
				int size = _ParentContainer._MaximizeButtonSize;
				// Buttons are taken from the right edge. Maximize comes first, so it is the
				// outermost, and stick sits to its left.
				right -= size;
				_MaximizeButtonBounds = new Rectangle(right, hoffset + (_HeaderHeight - size) / 2, size, size);
				right -= 3;
			}
			if (_ParentContainer != null && _ParentContainer._StickButton)
			{
				int size = _ParentContainer._StickButtonSize;
				right -= size;
				_StickButtonBounds = new Rectangle(right, hoffset + (_HeaderHeight - size) / 2, size, size);
				right -= 3;
			}
			// The Image property is read, so an ImageId with no direct image also reserves the
			// 16-pixel slot.
			if (Image != null)
			{
				_ImageBounds = new Rectangle(x, hoffset + (_HeaderHeight - 16) / 2, 16, 16);
				x += 16 + 3;
			}
			else
			{
				_ImageBounds = Rectangle.Empty;
			}
			// Max(0) keeps the width non-negative when the buttons overrun a narrow header.
			_LabelBounds = new Rectangle(x, hoffset, Math.Max(0, right - x), _HeaderHeight);
		}

		/// <summary>
		/// Moves the box to its computed bounds and fits the hosted control under the header.
		/// </summary>
		public void ApplyBounds()
		{
			// Only the container moves a box. A box on its own got _VirtualBounds from its own
			// Bounds.
			if (_ParentContainer != null && _VirtualBounds != Bounds)
				Bounds = _VirtualBounds;

			if (_Control != null)
			{
				// Max(0) keeps the size non-negative when the box is shorter than header and
				// padding.
				int top = _HeaderBounds.Bottom + Padding.Top;
				_Control.Bounds = new Rectangle(Padding.Left, top,
					Math.Max(0, Width - Padding.Horizontal), Math.Max(0, Height - top - Padding.Bottom));
				// The hosted control is hidden while _Plus is set.
				_Control.Visible = !_Plus;
			}
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// On its own, the box lays itself out from its Bounds. In a container, the container
			// drives the layout.
			if (_ParentContainer == null)
			{
				RecalculateBounds(Bounds);
				ApplyBounds();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_ParentContainer != null)
			{
				// The container draws the whole box, header included, so nothing more is drawn
				// here.
				_ParentContainer.DrawGroupBox(this, e);
				return;
			}

			e.Graphics.FillRectangle(Drawing.Brushes._ControlLight, _HeaderBounds);
			Bitmap image = Image;
			if (image != null)
				e.Graphics.DrawImage(image, _ImageBounds);
			GDITextRenderer.DrawText(e.Graphics, RenderedLabel, HeaderFont, FontColor, _LabelBounds, GDITextFormat.VerticalCenter | GDITextFormat.SingleLine | GDITextFormat.PathEllipsis | GDITextFormat.NoPrefix);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Mouse events are passed on, after the base handling, so the container can handle
			// clicks, moves and the wheel on its boxes.
			if (_ParentContainer != null)
				_ParentContainer.childMouseDown(this, e.Clicks);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_ParentContainer != null)
				_ParentContainer.childMouseMove(this);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_ParentContainer != null)
				_ParentContainer.childMouseUp(this);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_ParentContainer != null)
				_ParentContainer.childMouseLeave(this);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (_ParentContainer != null)
				_ParentContainer.childMouseWheel(this, e.Delta);
		}
	}

	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	/// <summary>
	/// The boxes of a GroupBoxContainer, raising Added and Removed.
	/// </summary>
	public sealed class GroupBoxCollection : CollectionWithEvents
	{
		new public GroupBox this[int index]
		{
			get { return (GroupBox)List[index]; }
			set { List[index] = value; }
		}

		public void Add(GroupBox groupbox)
		{
			base.Add(groupbox);
		}

		public void AddRange(GroupBox[] groupboxes)
		{
			foreach (GroupBox groupbox in groupboxes)
				base.Add(groupbox);
		}

		public void Remove(GroupBox groupbox)
		{
			base.Remove(groupbox);
		}
	}
}
