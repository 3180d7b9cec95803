using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DalsaVio._Types;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Edits an image index (int) by picking an image of the static image list in a drop-down.
	/// </summary>
	public class ImageListExTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no editor service there is no drop-down host, so the value comes back
			// unchanged.
			var service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (service == null)
				return value;

			// A value that is not an int starts the picker at None.
			var index = new ImageIndex(value is int ? (StaticImageList.eImages)(int)value : StaticImageList.eImages.None);
			using (var editor = new ImageListExTypeEditorControl(Drawing._ImageList, index))
			{
				// Closing on ValueChanged makes a single pick end the drop-down. DropDownControl
				// returns only once the drop-down is closed, so the index is read after the pick.
				editor.ValueChanged += delegate { service.CloseDropDown(); };
				service.DropDownControl(editor);
			}
			return (int)index.Index;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (!(e.Value is int))
				return;
			// An index with no entry or no bitmap paints nothing in the swatch.
			BitmapEx image = Drawing._Images[(int)e.Value];
			if (image != null && image.Bitmap != null)
				e.Graphics.DrawImage(image.Bitmap, e.Bounds);
		}
	}
}
