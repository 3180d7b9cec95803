using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Picks the local folder of the server updates.
	/// </summary>
	public sealed class LocationTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				// The current path is preselected. A value that is not a string gives null here.
				dialog.SelectedPath = value as string;
				if (dialog.ShowDialog() == DialogResult.OK)
					return dialog.SelectedPath;
			}
			// On Cancel the old value is kept, whereas the collection editors return null.
			return value;
		}
	}

	/// <summary>
	/// The folder path, typed as text.
	/// </summary>
	public sealed class LocationTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Surrounding blanks are removed from a typed path. A value that is not a string
			// throws NullReferenceException.
			return (value as string).Trim();
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value as string;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
