/*
 * Edits a HostCollection in a modal HostCollectionEditor built with Host | MAC and MAC. Once the
 * user confirms with OK, it hands off to the base EditValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types
{
	public sealed class HostCollectionTypeEditorMAC : HostCollectionTypeEditor
	{
		/// <summary>
		/// Edit the value
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The dialog is shown through the IWindowsFormsEditorService that provider returns.
			// The result is null unless the dialog ends with OK.
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (HostCollectionEditor dialog = new HostCollectionEditor(value as HostCollection, eAddressType.Host | eAddressType.MAC, eAddressType.MAC))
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
