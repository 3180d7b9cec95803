/*
 * Service provider handed to UITypeEditor.EditValue. It ignores the requested type and returns a
 * new Editor over the stored control and bounds on every call.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DalsaVio._Utils {
	public sealed class Provider : IServiceProvider
	{
		System.Windows.Forms.Control mainControl;
		private System.Drawing.Rectangle _Bounds;

		public Provider(Control control, Rectangle Rect)
		{
			mainControl = control;
			_Bounds = Rect;
		}

		#region IServiceProvider Membres

		public object GetService(Type serviceType)
		{
			return new Editor( mainControl, _Bounds);
		}

		#endregion
	}
}
