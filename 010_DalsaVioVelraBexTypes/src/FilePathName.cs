using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

namespace DalsaVio._Types
{
	/// <summary>
	/// A file path edited in the property grid through FileBrowserCustomEditor.
	/// </summary>
	public class FilePathName
	{
		private string _FileName = string.Empty;

		public FilePathName()
		{
		}

		public FilePathName(string fileName)
		{
			FileName = fileName;
		}

		public FilePathName(FilePathName from) : this(from == null ? null : from.FileName)
		{
		}

		public string FileName
		{
			get { return _FileName; }
			set { _FileName = (value == null) ? string.Empty : value; }
		}

		public override string ToString()
		{
			return _FileName;
		}
	}

	/// <summary>
	/// Object whose file properties are edited with FileBrowserCustomEditor.
	/// </summary>
	public interface IFileBrowserEditor
	{
		/// <summary>
		/// Filter of the open file dialog for the named property.
		/// </summary>
		string GetFileBrowserFilter(string infoName);
	}

	/// <summary>
	/// Shows the path; the grid can't type one in (FileBrowserCustomEditor picks it), XML reads it back.
	/// </summary>
	public class FilePathNameConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return new FilePathName((string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is FilePathName)
				return value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Picks a file with an open file dialog; the filter comes from the edited IFileBrowserEditor.
	/// </summary>
	public class FileBrowserCustomEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				IFileBrowserEditor browser = (context == null) ? null : context.Instance as IFileBrowserEditor;
				if (browser != null && context.PropertyDescriptor != null)
					dialog.Filter = browser.GetFileBrowserFilter(context.PropertyDescriptor.Name);
				if (value is FilePathName)
					dialog.FileName = value.ToString();
				if (dialog.ShowDialog() == DialogResult.OK)
					return new FilePathName(dialog.FileName);
			}
			return value;
		}
	}
}
