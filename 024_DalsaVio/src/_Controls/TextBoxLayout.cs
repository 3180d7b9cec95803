using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A text box in the product's font.
	/// </summary>
	public class TextBoxLayout : TextBox
	{
		public TextBoxLayout()
		{
			Font = Drawing.Fonts._Medium;
		}
	}
}
