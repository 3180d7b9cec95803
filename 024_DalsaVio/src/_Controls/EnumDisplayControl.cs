using System;
using System.Linq;
using System.Drawing;
using DalsaVio._Resources;
using DalsaVio._Types;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Draws an enum cell of a property list: the image of the value (value i takes image i of
	/// Images, in the order of the enum's values) and, when DrawString is set, its text.
	/// Built by PropertyHandlerInfo from an EnumDisplayControlAttribute.
	/// </summary>
	public class EnumDisplayControl : IDisplayControl
	{
		private readonly Type _EnumType;
		private readonly ImageListEx _ImageList;

		public bool DrawString { get; private set; }
		public bool Center { get; private set; }
		public bool NoEditor { get; private set; }
		public bool SingleClick { get; private set; }

		public ImageListEx ImageList
		{
			get { return _ImageList; }
		}

		public EnumDisplayControl(object[] images, bool displaystring, bool center, bool noeditor, bool singleclick)
			: this(null, images, displaystring, center, noeditor, singleclick)
		{
		}

		public EnumDisplayControl(Type enumtype, object[] images, bool displaystring, bool center, bool noeditor, bool singleclick)
		{
			_EnumType = enumtype;
			DrawString = displaystring;
			Center = center;
			NoEditor = noeditor;
			SingleClick = singleclick;
			if (images != null)
			{
				_ImageList = new ImageListEx();
				foreach (object image in images)
				{
					// a resource name, or a StaticImageList.eImages value
					string name = image as string;
					if (image != null && name == null)
					{
						_ImageList.Images.Add(Drawing._Images[Convert.ToInt32(image)]);
						continue;
					}
					Bitmap bitmap = string.IsNullOrEmpty(name) ? null : Resources.GetBitmap(name);
					_ImageList.Images.Add(bitmap == null ? null : new BitmapEx(bitmap));
				}
			}
		}

		public void PaintValue(object item, Graphics graphics, Rectangle rect)
		{
			var cell = item as ListViewItemEx;
			object value = item;
			if (cell != null && cell.PropertyHandler != null && cell.PropertyHandler.info != null && cell.ParentLine != null)
				value = cell.PropertyHandler.info.GetValue(cell.ParentLine.Tag, null);

			int x = rect.X + 2;
			Bitmap image = GetImage(value);
			if (image != null)
			{
				if (Center && !DrawString)
					x = rect.X + (rect.Width - 16) / 2;
				graphics.DrawImage(image, new Rectangle(x, rect.Y + (rect.Height - 16) / 2, 16, 16));
				x += 16 + 3;
			}

			if (DrawString)
			{
				string text = cell != null ? cell.ToString() : Convert.ToString(value);
				var bounds = new RectangleF(x, rect.Y, Math.Max(0, rect.Right - x), rect.Height);
				graphics.DrawString(text, Drawing.Fonts._Medium, Drawing.Brushes._ControlText, bounds,
					Center && image == null ? Drawing._StringFormatCenter : Drawing._StringFormat);
			}
		}

		private Bitmap GetImage(object value)
		{
			if (_ImageList == null || value == null)
				return null;

			Type type = _EnumType ?? value.GetType();
			if (!type.IsEnum)
				return null;

			// aliases share their value and take no image of their own
			int index = Array.IndexOf(Enum.GetValues(type).Cast<object>().Distinct().ToArray(), value);
			BitmapEx image = index >= 0 && index < _ImageList.Images.Count ? _ImageList.Images[index] : null;
			return image == null ? null : image.Bitmap;
		}
	}
}
