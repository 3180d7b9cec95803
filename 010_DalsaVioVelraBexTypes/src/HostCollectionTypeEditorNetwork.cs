/*
 * Opens a modal HostCollectionEditor whose first address-type argument combines IP, Host and
 * Subnet and whose second is IP. An OK result passes control to the base EditValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types
{
	public sealed class HostCollectionTypeEditorNetwork : HostCollectionTypeEditor
	{
		/// <summary>
		/// Edit the value
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (HostCollectionEditor dialog = new HostCollectionEditor(value as HostCollection, eAddressType.IP | eAddressType.Host | eAddressType.Subnet, eAddressType.IP))
			{
				object val = null;
				// Only DialogResult.OK leads to the base call. Every other result leaves val null,
				// and null is what is returned.
				if (service.ShowDialog(dialog) == DialogResult.OK)
				{
					val = base.EditValue(context, provider, value);
				}
				return val;
			}
		}

	}
}
