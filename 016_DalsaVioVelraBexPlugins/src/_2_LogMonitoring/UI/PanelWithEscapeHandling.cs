using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
	public class PanelWithEscapeHandling : Panel
	{
		/// <summary>
		/// Escape hides the panel, but the key is still passed to the base handler, which returns
		/// whether it was handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// check for the escape key
			if (keyData == Keys.Escape)
			{
				// hide the panel itself
				Visible = false;
			}

			// now call the base implementation
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
