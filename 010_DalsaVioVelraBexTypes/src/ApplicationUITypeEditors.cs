using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Edits the network confs of an application rule in place; Cancel returns null.
	/// </summary>
	public sealed class ApplicationNetworkConfCollectionUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// This is a direct cast, so a non-null value of another type throws
			// InvalidCastException. A null value reaches the editor as null.
			using (ApplicationNetworkConfCollectionEditor editor = new ApplicationNetworkConfCollectionEditor((ApplicationConfBaseCollection)value))
			{
				// The dialog is disposed before base.EditValue runs. That call returns value
				// itself, so the edited collection goes back to the grid.
				if (edSvc.ShowDialog(editor) == DialogResult.Cancel)
					return null;
			}
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Edits the registry confs of an application rule in place; Cancel returns null.
	/// </summary>
	public sealed class ApplicationRegistryConfCollectionUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Same pattern as the network editor: a direct cast, editing in place, and Cancel
			// giving null.
			using (ApplicationRegistryConfCollectionEditor editor = new ApplicationRegistryConfCollectionEditor((ApplicationConfBaseCollection)value))
			{
				if (edSvc.ShowDialog(editor) == DialogResult.Cancel)
					return null;
			}
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	/// <summary>
	/// Picks the ports of an application network conf in PortEditor (TCP services); Cancel returns null.
	/// </summary>
	public sealed class ApplicationPortUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Because of the as-cast, a value of another type reaches PortEditor as null instead
			// of throwing.
			using (PortEditor editor = new PortEditor(value as PortsCollection))
			{
				if (editorService.ShowDialog(editor) == DialogResult.Cancel)
					return null;
			}
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
