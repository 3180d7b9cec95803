using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A menu item that carries the object it acts on in Tag.
	/// </summary>
	public class MenuItemEx : MenuItem
	{
		public MenuItemEx(string text, object tag) : base(text)
		{
			Tag = tag;
		}
	}
}
