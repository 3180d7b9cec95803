using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// The base of the product's user controls and panels.
	/// </summary>
	public class SkyUserControl : UserControl
	{
	}
}
