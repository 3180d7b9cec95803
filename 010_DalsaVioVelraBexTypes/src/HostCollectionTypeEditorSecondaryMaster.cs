/*
 * Edits a HostCollection in a modal HostCollectionEditor, passing 897 cast to eAddressType and IP.
 * It returns the base EditValue result only after OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types
{
	public sealed class HostCollectionTypeEditorSecondaryMaster : HostCollectionTypeEditor
	{
		/// <summary>
		/// Edit the value
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Unlike the Master editor, no trailing true argument is passed to the dialog here.
			using (HostCollectionEditor dialog = new HostCollectionEditor(value as HostCollection, (eAddressType)897, eAddressType.IP))
			{
				object val = null;

				if (service.ShowDialog(dialog) == DialogResult.OK)
				{
					val = base.EditValue(context, provider, value);
				}
				return val;
			}
		}

	}
}
