using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A splitter drawn in the product's colours with a grip in its middle.
	/// </summary>
	public class SplitterEx : Splitter
	{
		public SplitterEx()
		{
			BackColor = Drawing.Colors._Control;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			int cx = Width / 2, cy = Height / 2;
			for (int i = -2; i <= 2; i++)
			{
				int x = vertical ? cx - 1 : cx + i * 4;
				int y = vertical ? cy + i * 4 : cy - 1;
				e.Graphics.FillRectangle(Drawing.Brushes._ControlDark, x, y, 2, 2);
			}
		}
	}

	/// <summary>
	/// A panel holding a command control docked on one side (DockDirection), a splitter and the
	/// main control filling the rest. A double click on the splitter folds the command control
	/// away or brings it back to its last position.
	/// </summary>
	public class SplitterPanel : Panel
	{
		private readonly SplitterEx _Splitter = new SplitterEx();
		private Control _CommandControl;
		private Control _MainControl;
		private DockStyle _DockDirection = DockStyle.Left;

		public SplitterPanel()
		{
			_Splitter.Width = _Splitter.Height = 6;
			_Splitter.DoubleClick += delegate
			{
				if (SplitterPosition > 0)
				{
					LastPosition = SplitterPosition;
					SplitterPosition = 0;
				}
				else
				{
					SplitterPosition = LastPosition;
				}
			};
			Controls.Add(_Splitter);
		}

		public Control CommandControl
		{
			get { return _CommandControl; }
			set { _CommandControl = value; Arrange(); }
		}

		public Control MainControl
		{
			get { return _MainControl; }
			set { _MainControl = value; Arrange(); }
		}

		public DockStyle DockDirection
		{
			get { return _DockDirection; }
			set { _DockDirection = value; Arrange(); }
		}

		public int SplitterSize
		{
			get { return Horizontal ? _Splitter.Width : _Splitter.Height; }
			set { _Splitter.Width = _Splitter.Height = value; }
		}

		/// <summary>
		/// The width (or height) of the command control.
		/// </summary>
		public int SplitterPosition
		{
			get { return _CommandControl == null ? 0 : (Horizontal ? _CommandControl.Width : _CommandControl.Height); }
			set
			{
				if (_CommandControl == null)
					return;
				if (Horizontal)
					_CommandControl.Width = value;
				else
					_CommandControl.Height = value;
			}
		}

		public int LastPosition { get; set; } = 200;

		public object Data { get; set; }

		private bool Horizontal
		{
			get { return _DockDirection == DockStyle.Left || _DockDirection == DockStyle.Right; }
		}

		private void Arrange()
		{
			_Splitter.Dock = _DockDirection;
			if (_CommandControl != null)
			{
				if (!Controls.Contains(_CommandControl))
					Controls.Add(_CommandControl);
				_CommandControl.Dock = _DockDirection;
			}
			if (_MainControl != null)
			{
				if (!Controls.Contains(_MainControl))
					Controls.Add(_MainControl);
				_MainControl.Dock = DockStyle.Fill;
			}
			// Docking runs from the last child to the first: the command control docks first,
			// then the splitter beside it, and the main control fills what is left.
			if (_CommandControl != null)
				Controls.SetChildIndex(_CommandControl, Controls.Count - 1);
			Controls.SetChildIndex(_Splitter, _CommandControl != null ? Controls.Count - 2 : Controls.Count - 1);
			if (_MainControl != null)
				Controls.SetChildIndex(_MainControl, 0);
		}
	}
}
