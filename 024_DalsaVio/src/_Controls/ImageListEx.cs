using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
	/// <summary>
	/// An image list holding BitmapEx images by index, placed on forms by the designer.
	/// </summary>
	[ToolboxBitmap(typeof(ImageList))]
	public class ImageListEx : Component
	{
		private BitmapExCollection _Images = new BitmapExCollection();

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BitmapExCollection Images
		{
			get { return _Images; }
			set { _Images = value; }
		}
	}
}
