using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A panel framed by a one-pixel border, optionally over the product's background gradient.
	/// </summary>
	public class SKControlBorder : Panel
	{
		public SKControlBorder()
		{
			// ResizeRedraw repaints the whole area on resize. Otherwise stale border lines would
			// be left inside the control.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			// Child controls are kept one pixel in, so they do not cover the border.
			Padding = new Padding(1);
		}

		[Category("_DalsaVio"), DefaultValue(false)]
		public bool DrawBackground { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = ClientRectangle;
			// LinearGradientBrush throws on an empty rectangle, so a zero-sized control paints
			// nothing.
			if (r.Width <= 0 || r.Height <= 0)
				return;
			if (DrawBackground)
				using (var brush = new LinearGradientBrush(r, Drawing.Colors._BgGradientColor1, Drawing.Colors._BgGradientColor2, LinearGradientMode.Vertical))
					e.Graphics.FillRectangle(brush, r);
			e.Graphics.DrawRectangle(Drawing.Pens._ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
		}
	}
}
