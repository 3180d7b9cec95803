/*
 * Paints a panel's whole surface as a linear gradient between two colours, with an optional
 * one-pixel border. BuildBackgroundGradient keeps a rectangle and a brush that match the control
 * size. It rebuilds them on construction, on every resize and whenever a colour or the gradient
 * mode changes. OnPaint then fills from that cache through Draw. Background erasing is suppressed
 * and double buffering is on, so the gradient fill alone covers the control.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Summary description for GradientPanel.
    /// </summary>
    public sealed class GradientPanel : Panel
    {
        #region Member Attributes

        private bool _Border;
        /// <summary>
        /// Always starts at 0,0 with the control's size; a zero width or height means there is
        /// nothing to draw.
        /// </summary>
        private Rectangle _BackgroundGradientRectangle;
        /// <summary>
        /// Owned by the panel: replaced and disposed on each rebuild and stays null until the
        /// control first has a non-zero size.
        /// </summary>
        private LinearGradientBrush _BackgroundGradientBrush;
        private Color _BackgroundGradientColor1 = Color.FromArgb(255, 247, 251, 255);
        private Color _BackgroundGradientColor2 = Color.FromArgb(255, 228, 241, 253);
        /// <summary>
        /// Left at the enum default until set, which is LinearGradientMode.Horizontal.
        /// </summary>
        private LinearGradientMode _BackgroundGradientMode;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor

        public GradientPanel()
        {
            InitializeComponent();

            // With UserPaint and AllPaintingInWmPaint all drawing happens in OnPaint, DoubleBuffer
            // draws off-screen to avoid flicker, and ResizeRedraw repaints the whole surface on
            // resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Builds the first brush so the initial paint has one, unless the size is still zero.
            BuildBackgroundGradient();
        }

        #endregion

        #region Members

        /// <summary>
        /// Unlike the gradient setters, this does not rebuild or invalidate, so a change shows at
        /// the next repaint.
        /// </summary>
        public bool Border
        {
            get
            {
                return _Border;
            }

            set
            {
                _Border = value;
            }
        }

        public Color BackgroundGradientColor1
        {
            get
            {
                return _BackgroundGradientColor1;
            }

            set
            {
                _BackgroundGradientColor1 = value;
                BuildBackgroundGradient();
                Invalidate();
            }
        }

        public Color BackgroundGradientColor2
        {
            get
            {
                return _BackgroundGradientColor2;
            }

            set
            {
                _BackgroundGradientColor2 = value;
                BuildBackgroundGradient();
                Invalidate();
            }
        }

        public LinearGradientMode BackgroundGradientMode
        {
            get
            {
                return _BackgroundGradientMode;
            }

            set
            {
                _BackgroundGradientMode = value;
                BuildBackgroundGradient();
                Invalidate();
            }
        }

        #endregion

        #region Overriden Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The brush is released only on explicit disposal, together with the container.
                if (_BackgroundGradientBrush != null)
                {
                    _BackgroundGradientBrush.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = InterpolationMode.Low;
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;

            Draw(e.Graphics);

            // Runs after Draw so Paint event handlers draw on top of the gradient.
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Rebuilt before base.OnResize so the repaint requested by ResizeRedraw uses a brush
            // sized to the new bounds.
            BuildBackgroundGradient();

            base.OnResize(e);
        }

        /// <summary>
        /// Left empty so BackColor is never painted first; the gradient fill covers the full area
        /// instead.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        #endregion

        #region Helper Methods

        private void BuildBackgroundGradient()
        {
            _BackgroundGradientRectangle = new Rectangle(0, 0, Width, Height);

            if (_BackgroundGradientRectangle.Width == 0 || _BackgroundGradientRectangle.Height == 0)
            {
                // At zero width or height the old brush is kept, and Draw skips painting because
                // it checks the same rectangle.
                return;
            }

            if (_BackgroundGradientBrush != null)
            {
                _BackgroundGradientBrush.Dispose();
            }

            // The brush spans the whole control, so with Horizontal mode on a 200-pixel-wide panel
            // x=0 gets Color1 and x=200 gets Color2.
            _BackgroundGradientBrush = new LinearGradientBrush(_BackgroundGradientRectangle, _BackgroundGradientColor1, _BackgroundGradientColor2, _BackgroundGradientMode);
        }

        private void Draw(Graphics g)
        {
            if (g == null)
            {
                return;
            }

            // Check for an existing rectangle
            if (_BackgroundGradientRectangle.Width == 0 || _BackgroundGradientRectangle.Height == 0)
            {
                return;
            }

            g.FillRectangle(_BackgroundGradientBrush, _BackgroundGradientRectangle);

            // Draw a border
            if (_Border)
            {
                // Width-1 and Height-1 keep the one-pixel outline inside the control: on a 200x100
                // panel it runs from 0 to 199 and 0 to 99.
                g.DrawRectangle(SystemPens.ControlDark,
                                _BackgroundGradientRectangle.X,
                                _BackgroundGradientRectangle.Y,
                                _BackgroundGradientRectangle.Width - 1,
                                _BackgroundGradientRectangle.Height - 1);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
