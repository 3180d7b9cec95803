/*
 * Draws a flat, button-like picture into a private bitmap, then copies that bitmap onto a caller's
 * Graphics at (_X, _Y). The picture is a top-to-bottom white-to-light gradient, a two-pixel border
 * and three short dashes. Setting Width and Height rebuilds the bitmap and its Graphics once both
 * are nonzero. OnPaint builds them lazily if they are still absent, repaints the whole bitmap on
 * every call and draws nothing while Enabled is false. Dispose releases only the bitmap and its
 * Graphics; the pens come from Drawing.Pens and are left untouched.
 */
using System;
using System.Drawing;

namespace DalsaVio._Controls
{
    public sealed class FakeButton : IDisposable
    {
        private Color _ButtonFillColor1 = Drawing.Colors._White;
        private Color _ButtonFillColor2 = Drawing.Colors._White;
        private Pen _border1 = Drawing.Pens._ActiveBorder;
        private Pen _border2 = Drawing.Pens._ControlDark;
        private Pen _border3 = Drawing.Pens._ControlLightLight;
        private Pen _border4 = Drawing.Pens._ControlLight;
        private Pen _linePen = Drawing.Pens._Black;
        /// <summary>
        /// Off-screen buffer sized Width by Height; memoryGraphicsReleased draws into it, and
        /// BuildBuffers replaces both together.
        /// </summary>
        private Bitmap memoryBitmapReleased;
        private Graphics memoryGraphicsReleased;
        private bool _Enabled = true;
        private int _Width;
        private int _Height;
        /// <summary>
        /// Top-left corner where OnPaint places the buffer on the target Graphics; changing it
        /// needs no rebuild.
        /// </summary>
        public int _X;
        public int _Y;

        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
            }
        }
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                // Rebuilds only on a real change with both sides nonzero. On a new instance,
                // setting Width 100 then Height 30 builds the buffer once, on the second
                // assignment.
                int orgWidth = _Width;
                _Width = value;
                if (orgWidth != _Width && _Width != 0 && _Height != 0)
                {
                    BuildBuffers();
                }
            }
        }
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                int orgHeight = _Height;
                _Height = value;
                if (orgHeight != _Height && _Width != 0 && _Height != 0)
                {
                    BuildBuffers();
                }
            }
        }
        /// <summary>
        /// The gradient runs from white at the top to the control-light colour at the bottom.
        /// </summary>
        public FakeButton()
        {
            _ButtonFillColor1 = Drawing.Colors._White;
            _ButtonFillColor2 = Drawing.Colors._ControlLight;
        }

        private void DrawBackGround()
        {
            using (
            System.Drawing.Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(
                new Rectangle(0, 0, Width, Height),
                _ButtonFillColor1, _ButtonFillColor2,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                // The fill stops two pixels short of the right and bottom edges; the border lines
                // that OnPaint draws afterwards cover the outer rows and columns.
                memoryGraphicsReleased.FillRectangle(b,
                0, 0, Width - 1 - 1, Height - 1 - 1);
            }
        }
        private void BuildBuffers()
        {
            // Exceptions are swallowed here, so callers get no signal when the buffer could not be
            // created.
            try
            {
                // The old bitmap and Graphics are disposed before being replaced, so each resize
                // releases the previous GDI objects.
                if (memoryBitmapReleased != null)
                {
                    memoryBitmapReleased.Dispose();
                }
                if (memoryGraphicsReleased != null)
                {
                    memoryGraphicsReleased.Dispose();
                }
                memoryBitmapReleased = new Bitmap(Width, Height);
                memoryGraphicsReleased = Graphics.FromImage(memoryBitmapReleased);
                DrawBackGround();
            }
            catch (Exception)
            { }
        }
        public void OnPaint(Graphics Graph)
        {
            if (!Enabled)
            {
                return;
            }
            if (memoryBitmapReleased == null)
            {
                BuildBuffers();
            }
            // The background is redrawn on each call so the dashes and borders of the previous
            // paint are overwritten before drawing again.
            DrawBackGround();
            Graphics graph = memoryGraphicsReleased;
            // Outer ring: top and left in _border1, right and bottom in _border2. The inner ring,
            // one pixel in, uses _border3 and _border4 the same way.
            graph.DrawLine(_border1, 0, 0, Width - 1, 0);
            graph.DrawLine(_border2, Width - 1, 1, Width - 1, Height - 1);
            graph.DrawLine(_border2, Width - 1, Height - 1, 1, Height - 1);
            graph.DrawLine(_border1, 0, Height - 1, 0, 0);
            graph.DrawLine(_border3, 1, 1, Width - 2, 1);
            graph.DrawLine(_border4, Width - 2, 1, Width - 2, Height - 2);
            graph.DrawLine(_border4, Width - 2, Height - 2, 1, Height - 2);
            graph.DrawLine(_border3, 1, Height - 2, 1, 1);
            // Width / 16 is integer division. Width 160 gives 10, so the dashes span 30-50, 70-90
            // and 110-130. Any Width under 16 gives 0, which becomes 0.5 so each dash still has a
            // length of one pixel.
            float dashHalfLength = Width / 16;
            if (dashHalfLength < 1.0f)
            {
                dashHalfLength = 0.5f;
            }
            // All three dashes sit on one row two-thirds of the way down; Height 90 gives y = 90 -
            // 30 = 60.
            graph.DrawLine(_linePen, Width / 4 - dashHalfLength, Height - Height / 3, Width / 4 + dashHalfLength, Height - Height / 3);
            graph.DrawLine(_linePen, 2 * (Width / 4) - dashHalfLength, Height - Height / 3, 2 * (Width / 4) + dashHalfLength, Height - Height / 3);
            graph.DrawLine(_linePen, 3 * (Width / 4) - dashHalfLength, Height - Height / 3, 3 * (Width / 4) + dashHalfLength, Height - Height / 3);
            // Copies the full buffer unscaled, since the source and destination rectangles have
            // the same size.
            Graph.DrawImage(memoryBitmapReleased, new Rectangle(_X, _Y, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only Dispose() calls this, and the class has no finalizer, so disposing is always true
        /// here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (memoryBitmapReleased != null)
                {
                    memoryBitmapReleased.Dispose();
                }
                if (memoryGraphicsReleased != null)
                {
                    memoryGraphicsReleased.Dispose();
                }
            }
        }
    }
}
