/*
 * Lets the property grid edit a file-entry collection in a modal dialog through the Windows Forms
 * editor service.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationFileConfCollectionUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// The dialog gets the collection passed in; Cancel returns null, and any other result
		/// returns what the base editor gives for the value. The dialog is disposed when it closes.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			using(ApplicationFileConfCollectionEditor editor = new ApplicationFileConfCollectionEditor((ApplicationConfBaseCollection) value))
			{
				System.Windows.Forms.DialogResult d = edSvc.ShowDialog(editor);
				
				if (System.Windows.Forms.DialogResult.Cancel == d)
					return null;
			}
			return base.EditValue(context, provider, value);
		}
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported(context);
		}
		public override void PaintValue(PaintValueEventArgs e) 
		{
			base.PaintValue(e);
		}
	}
}
