/*
 * Draws a button from two off-screen bitmaps, one for the pressed look and one for the released
 * look, each filled with a vertical gradient that runs the opposite way. Mouse and key handlers
 * set a three-value state and invalidate. OnPaint then redraws the border, image and text into the
 * buffer for that state and copies the result to the screen. Resizing rebuilds both buffers and
 * recomputes the image rectangles. A click on an enabled button raises ButtonClickedEx with the
 * `_ID` string before the base Click event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Text;
using DalsaVio._Localization;

namespace DalsaVio._Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	public sealed class ButtonEx : Button
	{
		public event EventHandler ButtonClickedEx;

		/// <summary>
		/// OnPaint tells only Clicked apart, for the buffer choice and the one-pixel shift, and
		/// Normal, for the raised inner border; MouseOver gets the same inner border as Clicked but
		/// uses the released buffer.
		/// </summary>
		public enum eState
		{
			Normal,
			MouseOver,
			Clicked
		}

		void OnClickedEx(string ID)
		{
			if (ButtonClickedEx != null)
				ButtonClickedEx(this, new ButtonClickedEventArgs(_ID));
		}

		/// <summary>
		/// A disabled button raises neither ButtonClickedEx nor Click, and ButtonClickedEx is
		/// raised first.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (Enabled)
			{
				OnClickedEx(_ID);
				base.OnClick(e);
			}
		}

		/// <summary>
		/// Repaints so the disabled look (grayscale image, inactive text brush) takes effect right
		/// away.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			base.OnEnabledChanged(e);
		}

		#region Member declaration

		/// <summary>
		/// Gradient end colors: released goes from color 1 at the top to color 2 at the bottom, and
		/// pressed is the reverse, giving the raised and sunken look.
		/// </summary>
		Color _ButtonFillColor1 = Drawing.Colors._White;
		Color _ButtonFillColor2 = Drawing.Colors._ControlLight;

		/// <summary>
		/// White draws the offset text shadow, and the other two draw the text when enabled and
		/// when disabled.
		/// </summary>
		SolidBrush WhiteBrush = Drawing.Brushes._White;
		SolidBrush DarkDarkBrush = Drawing.Brushes._ControlText;
		SolidBrush InactiveCaptionBrush = Drawing.Brushes._InactiveCaptionText;

		/// <summary>
		/// This string is handed to ButtonClickedEx handlers in ButtonClickedEventArgs.
		/// </summary>
		public string _ID;


		private eState _ButtonState = eState.Normal;

		private System.ComponentModel.Container components;
		/// <summary>
		/// Each bitmap covers the whole client area, and its paired Graphics draws into it; both
		/// pairs are replaced together in BuildBuffers.
		/// </summary>
		private Bitmap memoryBitmapPressed;
		private Graphics memoryGraphicsPressed;
		private Bitmap memoryBitmapReleased;
		private Graphics memoryGraphicsReleased;

		#endregion

		#region Image management

		Rectangle _ImageRectStd;
		Rectangle _ImageRectPrd;
		Bitmap _ButtonImage = null;

		/// <summary>
		/// The button disposes this bitmap in Dispose, so the caller should not dispose it or share
		/// it with another control.
		/// </summary>
		[Category("_DalsaVio"), DefaultValue(null)]
		public Bitmap ButtonImage
		{
			get
			{
				return _ButtonImage;
			}
			set
			{
				_ButtonImage = value;
				UpdateImageRects();
				Invalidate();
			}
		}

		StaticImageList.eImages _buttonImageId = StaticImageList.eImages.None;

		/// <summary>
		/// When this is not None, the shared StaticImageList image takes precedence over
		/// ButtonImage, both for layout and for drawing.
		/// </summary>
		[Category("_DalsaVio"), DefaultValue(StaticImageList.eImages.None)]
		public StaticImageList.eImages ButtonImageId
		{
			get
			{
				return _buttonImageId;
			}
			set
			{
				_buttonImageId = value;
				UpdateImageRects();
				Invalidate();
			}
		}

		#endregion

		public ButtonEx()
		{
			InitializeComponent();

			Font = Drawing.Fonts._Medium;

			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			// Buffers must exist before the first paint, since OnPaint draws through the memory
			// Graphics objects.
			BuildBuffers();
		}

		/// <summary>
		/// Fills from (1,1) with size Width-2 by Height-2, leaving the one-pixel outer ring to the
		/// border lines in OnPaint; OnPaint calls this on every paint so the previous text and
		/// image are wiped.
		/// </summary>
		void DrawBackGround()
		{
			using (Brush pressedBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _ButtonFillColor2, _ButtonFillColor1, LinearGradientMode.Vertical))
			{
				memoryGraphicsPressed.FillRectangle(pressedBrush, 1, 1, Width - 2, Height - 2);
			}
			using (Brush releasedBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _ButtonFillColor1, _ButtonFillColor2, LinearGradientMode.Vertical))
			{
				memoryGraphicsReleased.FillRectangle(releasedBrush, 1, 1, Width - 2, Height - 2);
			}
		}

		/// <summary>
		/// Called from the constructor and from OnResize, so the buffers always match the current
		/// size once it is nonzero.
		/// </summary>
		void BuildBuffers()
		{
			if (Width <= 0 || Height <= 0)
				return;

			if (memoryBitmapPressed != null) memoryBitmapPressed.Dispose();
			if (memoryGraphicsPressed != null) memoryGraphicsPressed.Dispose();

			if (memoryBitmapReleased != null) memoryBitmapReleased.Dispose();
			if (memoryGraphicsReleased != null) memoryGraphicsReleased.Dispose();

			// Bitmap throws when Width or Height is zero, so a zero size keeps the old buffers
			// (checked above).
			memoryBitmapPressed = new Bitmap(Width, Height);
			memoryGraphicsPressed = Graphics.FromImage(memoryBitmapPressed);

			memoryBitmapReleased = new Bitmap(Width, Height);
			memoryGraphicsReleased = Graphics.FromImage(memoryBitmapReleased);

			DrawBackGround();
		}

		/// <summary>
		/// Darkens each channel of every pixel by a random 0 to 9, clamping to 0; it reads and
		/// writes pixel by pixel over Width by Height of the given bitmap.
		/// </summary>
		void ApplyNoise(Bitmap bitmap)
		{
			Random rnd = new Random(DateTime.Now.Millisecond);
			for (int xx = 0; xx < Width; xx++)
			{
				for (int yy = 0; yy < Height; yy++)
				{
					Color col = bitmap.GetPixel(xx, yy);
					int R = col.R - rnd.Next(10);
					int G = col.G - rnd.Next(10);
					int B = col.B - rnd.Next(10);
					if (R > 0xff)
					{
						R = 0xff;
					}
					if (B > 0xff)
					{
						B = 0xff;
					}
					if (G > 0xff)
					{
						G = 0xff;
					}
					if (R < 0)
					{
						R = 0x00;
					}
					if (B < 0)
					{
						B = 0x00;
					}
					if (G < 0)
					{
						G = 0x00;
					}
					Color color = Color.FromArgb(R, G, B);
					bitmap.SetPixel(xx, yy, color);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_ButtonState = eState.Clicked;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_ButtonState = eState.Normal;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_ButtonState = eState.MouseOver;
			Invalidate();
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Runs when focus leaves the control, so a button left pressed through the keyboard
		/// returns to Normal.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			_ButtonState = eState.Normal;
			Invalidate();
			base.OnLeave(e);
		}

		/// <summary>
		/// Mouse leave is handled through the raw message rather than OnMouseLeave, and the four
		/// listed messages are swallowed without reaching the base Button.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// WM_MOUSELEAVE
			if (m.Msg == 0x2A3)
			{
				_ButtonState = eState.Normal;
				Invalidate();
			}
			if (m.Msg != 0x135 && m.Msg != 0x129 && m.Msg != 0x14 && m.Msg != 0x989680)
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			UpdateImageRects();

			BuildBuffers();

			base.OnResize(e);
		}

		private void UpdateImageRects()
		{
			// Image rectangles are recomputed on resize and when the image changes. After setting
			// ImageAlign, they keep their old layout until the next resize.
			Size sz = new Size();
			if (_buttonImageId != StaticImageList.eImages.None)
				sz = StaticImageList._Images[(int)_buttonImageId].Bitmap.Size;
			else if (_ButtonImage != null)
				sz = _ButtonImage.Size;

			// Example for the default case: with a 100x40 control and a 32x32 image, the standard
			// rectangle is at (34,4) and the pressed one at (35,5). An image larger than the
			// control is clamped to offset 0.
			switch (ImageAlign)
			{
				case ContentAlignment.MiddleLeft:
				// MiddleLeft puts the image at the left margin and centers it only vertically.
				_ImageRectStd = new Rectangle(Margin.Left, Math.Max(0, Height - sz.Height) / 2, sz.Width, sz.Height);
				_ImageRectPrd = new Rectangle(_ImageRectStd.X + 1, _ImageRectStd.Y + 1, _ImageRectStd.Width, _ImageRectStd.Height);
				break;
				
				default:
				_ImageRectStd = new Rectangle(Math.Max(0, Width - sz.Width) / 2, Math.Max(0, Height - sz.Height) / 2, sz.Width, sz.Height);
				_ImageRectPrd = new Rectangle(_ImageRectStd.X + 1, _ImageRectStd.Y + 1, _ImageRectStd.Width, _ImageRectStd.Height);
				break;
			}
		}

		/// <summary>
		/// Return and Space fake a mouse press and release so the keyboard shows the same pressed
		/// look as the mouse.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return || e.KeyData == Keys.Space)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return || e.KeyData == Keys.Space)
			{
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
			}
			base.OnKeyUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				e.Graphics.InterpolationMode = InterpolationMode.Low;
				e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
				e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;

				Bitmap drawImage = _ButtonImage != null ? _ButtonImage : null;
				// Same precedence as UpdateImageRects: a set ButtonImageId overrides ButtonImage.
				if (_buttonImageId != StaticImageList.eImages.None)
					drawImage = StaticImageList._Images[(int)_buttonImageId].Bitmap;

				Graphics gr = e.Graphics;
				DrawBackGround();

				Graphics tempGraphics = _ButtonState == eState.Clicked ? memoryGraphicsPressed : memoryGraphicsReleased;

				tempGraphics.DrawLine(Drawing.Pens._ActiveBorder, 0, 0, Width - 1, 0);
				tempGraphics.DrawLine(Drawing.Pens._ControlDark, Width - 1, 1, Width - 1, Height - 1);
				tempGraphics.DrawLine(Drawing.Pens._ControlDark, Width - 1, Height - 1, 1, Height - 1);
				tempGraphics.DrawLine(Drawing.Pens._ActiveBorder, 0, Height - 1, 0, 0);

				if (_ButtonState == eState.Normal)
				{
					tempGraphics.DrawLine(Drawing.Pens._ControlLightLight, 1, 1, Width - 2, 1);
					tempGraphics.DrawLine(Drawing.Pens._ControlLight, Width - 2, 1, Width - 2, Height - 2);
					tempGraphics.DrawLine(Drawing.Pens._ControlLight, Width - 2, Height - 2, 1, Height - 2);
					tempGraphics.DrawLine(Drawing.Pens._ControlLightLight, 1, Height - 2, 1, 1);
				}
				else
				{
					tempGraphics.DrawLine(Drawing.Pens._ControlLight, 1, 1, Width - 2, 1);
					tempGraphics.DrawLine(Drawing.Pens._ControlLightLight, Width - 2, 1, Width - 2, Height - 2);
					tempGraphics.DrawLine(Drawing.Pens._ControlLightLight, Width - 2, Height - 2, 1, Height - 2);
					tempGraphics.DrawLine(Drawing.Pens._ControlLight, 1, Height - 2, 1, 1);
				}

				// The ampersand is removed before measuring because `_sf` draws it as an underline
				// on the next character, not as a glyph.
				Size sizeText = e.Graphics.MeasureString(Text.Replace("&", ""), Font).ToSize();
				int cw = sizeText.Width;

				// Example: Width 100, text width 40, Height 40, Font.Height 16 gives (30,12). When
				// pressed, the dark text moves to (31,13) and its white shadow to (32,14).
				Point pt = new Point((Width - cw) / 2, (Height - Font.Height) / 2);
				Rectangle r = _ImageRectStd;

				if (_ButtonState == eState.Clicked)
				{
					pt.X += 1;
					pt.Y += 1;
					r = _ImageRectPrd;
				}

				pt.X += 1;
				pt.Y += 1;
				// Write white text
				tempGraphics.DrawString(Text, Font, WhiteBrush, pt, _sf);
				pt.X -= 1;
				pt.Y -= 1;

				if (Enabled)
				{
					if (drawImage != null)
					{
						// The target rectangle has the image's own size, so the image is drawn
						// unscaled and is clipped by the buffer edges.
						tempGraphics.DrawImage(drawImage, r, new Rectangle(0, 0, drawImage.Width, drawImage.Height), GraphicsUnit.Pixel);
					}
					// Write dark text on top of it
					tempGraphics.DrawString(Text, Font, DarkDarkBrush, pt, _sf);
				}
				else
				{
					if (drawImage != null)
					{
						using (Image grayImage = Drawing.ConvertToGrayscale(drawImage))
						{
							tempGraphics.DrawImage(grayImage, r, new Rectangle(0, 0, grayImage.Width, grayImage.Height), GraphicsUnit.Pixel);
						}
					}
					tempGraphics.DrawString(Text, Font, InactiveCaptionBrush, pt, _sf);
				}
				if (Enabled)
				{
					if (_ButtonState == eState.Clicked)
						e.Graphics.DrawImage(memoryBitmapPressed, new Rectangle(0, 0, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel);
					else
						e.Graphics.DrawImage(memoryBitmapReleased, new Rectangle(0, 0, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel);
				}
				else
					e.Graphics.DrawImage(memoryBitmapReleased, new Rectangle(0, 0, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel);

				// The focus rectangle is drawn on the screen Graphics after the copy, inset 3
				// pixels, so it is not kept in the buffers.
				if (Focused)
					ControlPaint.DrawFocusRectangle(gr, new Rectangle(3, 3, Width - 6, Height - 6), Color.Black, Color.Wheat);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The copied buffer covers the whole client area, so no separate background is painted.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Don't allow the background to paint
		}

		protected override void Dispose(bool disposing)
		{

			if (disposing)
			{

				if (_ButtonImage != null) _ButtonImage.Dispose();
				
				if (components != null)
				{
					components.Dispose();
				}

				if (memoryBitmapReleased != null) memoryBitmapReleased.Dispose();
				if (memoryBitmapPressed != null) memoryBitmapPressed.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Shared by every instance; HotkeyPrefix.Show makes "&amp;x" draw x underlined.
		/// </summary>
		static StringFormat _sf = new StringFormat();
		static ButtonEx()
		{
			_sf.HotkeyPrefix = HotkeyPrefix.Show;
		}
	}

	/// <summary>
	/// Carries the `_ID` string of the button that raised ButtonClickedEx.
	/// </summary>
	public sealed class ButtonClickedEventArgs : EventArgs
	{
		private string _ButtonID;

		public ButtonClickedEventArgs(string Id)
		{
			_ButtonID = Id;
		}

		public string ButtonID
		{
			get
			{
				return _ButtonID;
			}
		}
	}
}
