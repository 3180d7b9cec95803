using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A framed panel whose inner panel (HatchedChart) is drawn hatched; callers place their
	/// controls in HatchedChart.
	/// </summary>
	public class HatchedPanel : UserControl
	{
		private readonly Panel _HatchedChart = new Panel();

		public HatchedPanel()
		{
			// The one-pixel padding keeps the docked inner panel off the edge. That leaves a strip
			// for the frame OnPaint draws; without it, the hatched panel would cover the frame.
			Padding = new Padding(1);
			_HatchedChart.Dock = DockStyle.Fill;
			_HatchedChart.Paint += HatchedChart_Paint;
			Controls.Add(_HatchedChart);
		}

		public Panel HatchedChart
		{
			get { return _HatchedChart; }
		}

		private void HatchedChart_Paint(object sender, PaintEventArgs e)
		{
			using (var brush = new HatchBrush(HatchStyle.WideUpwardDiagonal, Drawing.Colors._ControlLight, Drawing.Colors._Window))
				e.Graphics.FillRectangle(brush, _HatchedChart.ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// A one-pixel DrawRectangle spans width + 1 pixels, so subtracting one keeps the right
			// and bottom edges inside the control.
			e.Graphics.DrawRectangle(Drawing.Pens._ControlDark, 0, 0, Width - 1, Height - 1);
		}
	}
}
