/*
 * Converts a System.Drawing.Bitmap to a WPF BitmapImage for one-way bindings by encoding it as PNG
 * into memory. Converting back throws. Any value that is not a Bitmap fails at the cast.
 */
using System;
using System.Windows.Data;
using System.Resources;
using System.Security.Permissions;
using DalsaVio._Controls;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.Windows;

namespace DalsaVio.VelraBex._Controls.Converters
{
	public class ImageConverter : System.Windows.Data.IValueConverter
	{

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)value;

			BitmapImage bitmapimage = new BitmapImage();

			using (var memory = new System.IO.MemoryStream())
			{
				bitmap.Save(memory, ImageFormat.Png);
				// Save leaves the stream at its end, so it is rewound for decoding.
				memory.Position = 0;

				bitmapimage.BeginInit();
				bitmapimage.StreamSource = memory;
				// OnLoad makes EndInit decode the data at once, so the image stays usable after
				// the stream is disposed.
				bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapimage.EndInit();
			}

			return bitmapimage;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
