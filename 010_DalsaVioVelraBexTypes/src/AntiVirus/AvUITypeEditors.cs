using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	/// <summary>
	/// Edits a list of exclusions in place in AvExtensionEditor; Cancel returns null.
	/// </summary>
	public sealed class AvExtensionScanUITypeEditor<T> : UITypeEditor where T : ObjListItem, new()
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// A value that is not a List<T> gives null, not the original value.
			List<T> list = value as List<T>;
			if (list == null)
				return null;
			// The dialog works on the list itself, not on a copy.
			using (AvExtensionEditor<T> editor = new AvExtensionEditor<T>(list))
			{
				// Only Cancel returns null. Any other dialog result counts as accepted.
				if (service.ShowDialog(editor) == DialogResult.Cancel)
					return null;
				// UITypeEditor.EditValue returns value unchanged, so the grid gets back the same
				// list instance, now edited.
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid show a "..." button that opens this dialog.
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Edits the password settings in place in PasswordParametersEditor; Cancel returns null.
	/// </summary>
	public sealed class AvPasswordSettingsUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			AvPasswordParam param = value as AvPasswordParam;
			if (param == null)
				return null;
			using (PasswordParametersEditor editor = new PasswordParametersEditor(param))
			{
				if (service.ShowDialog(editor) == DialogResult.Cancel)
					return null;
				// Same pattern as the exclusion editor: param is edited in place and handed back
				// as the same object.
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Edits the scan parameters in place in ScannerParametersEditor; Cancel returns null.
	/// </summary>
	public sealed class AvScannerParameterUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			AvScanParam param = value as AvScanParam;
			if (param == null)
				return null;
			using (ScannerParametersEditor editor = new ScannerParametersEditor(param))
			{
				if (service.ShowDialog(editor) == DialogResult.Cancel)
					return null;
				// Same pattern: the scan parameters object is edited in place and returned as the
				// same instance.
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
