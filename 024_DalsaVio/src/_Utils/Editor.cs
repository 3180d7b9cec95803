/*
 * Implements IWindowsFormsEditorService for UITypeEditor. DropDownControl widens the editor
 * control to the cell width and shows it modally in a DropDownHolder at the cell's screen
 * position, until CloseDropDown closes it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DalsaVio._Utils {
	public sealed class Editor: System.Windows.Forms.Design.IWindowsFormsEditorService {
		private Control _mainControl;
		private Control _control;
		private DropDownHolder _Holder = null;
		private System.Drawing.Rectangle _Bounds;

		public Editor( Control mainControl, Rectangle bounds)
		{
			_mainControl = mainControl;
			_Bounds = bounds;
		}

		public void DropDownControl(Control control)
		{
			_control = control;

			_control.Bounds = new Rectangle(_control.Bounds.X, _control.Bounds.Y
				, _Bounds.Width, _control.Bounds.Height);

			// The bounds are relative to the main control, so its screen origin is added: origin
			// (200,100) with bounds (10,40) places the holder at (210,140). The holder is disposed
			// once ShowDialog returns.
			using (_Holder = new DropDownHolder(_Bounds.X + _mainControl.PointToScreen(new Point(0, 0)).X
				, _Bounds.Y + _mainControl.PointToScreen(new Point(0, 0)).Y, control))
			{
				_Holder.ShowDialog();
			}
		}

		public void CloseDropDown()
		{
			_Holder.Close();
		}

		public DialogResult ShowDialog(Form control)
		{
			return control.ShowDialog();
		}
	}
}
