using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Utils
{
	/// <summary>
	/// A borderless modal window that shows a drop-down control at a screen position. It closes
	/// when it loses focus; the hosted control is handed back, not disposed, with the holder.
	/// </summary>
	public sealed class DropDownHolder : Form
	{
		private readonly Control _Control;

		public DropDownHolder(int x, int y, Control control)
		{
			_Control = control;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
			Location = new Point(x, y);
			ClientSize = control.Size;
			control.Location = Point.Empty;
			Controls.Add(control);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Close();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
			base.OnKeyDown(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Controls.Remove(_Control);
			base.OnFormClosed(e);
		}
	}
}
