/*
 * Edits a PortsCollection property in a modal OverXXProtocolEditor form, opened for
 * EFirewallProtocol.OverEthernet through the Windows Forms editor service taken from the provider.
 * Cancel returns null. Any other dialog result returns UITypeEditor's base EditValue, which hands
 * back the value passed in, so the property receives the same object. The paint members only defer
 * to the base.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region OverEthernetTypeEditor

	[SecurityCritical]
    public sealed class OverEthernetTypeEditor : UITypeEditor
	{
		#region Methods

		//----------------------------------------------------------------------------
		// GetEditStyle
		//----------------------------------------------------------------------------
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		} // GetEditStyle

		//----------------------------------------------------------------------------
		// GetPaintValueSupported
		//----------------------------------------------------------------------------
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported(context);
		} // GetPaintValueSupported

		//----------------------------------------------------------------------------
		// PaintValue
		//----------------------------------------------------------------------------
		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue(e);
		} // PaintValue

		//----------------------------------------------------------------------------
		// EditValue
		//----------------------------------------------------------------------------
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if (provider == null)
			{
                // A provider is required to reach the editor service.
                throw new ArgumentNullException("provider");
			}

			IWindowsFormsEditorService svc = (IWindowsFormsEditorService) provider.GetService (typeof (IWindowsFormsEditorService));

			// Values that are not a PortsCollection reach the form as null.
			PortsCollection ports = value as PortsCollection;

			// The using block disposes the form once the dialog closes, whatever the result.
			using (OverXXProtocolEditor form = new OverXXProtocolEditor(ports, EFirewallProtocol.OverEthernet))
			{
				DialogResult dr = svc.ShowDialog(form);

				//-- Cancel button pushed
				if (dr == DialogResult.Cancel)
					return null;
				else
				{
					return base.EditValue(context, provider, value);
				}
			}
		} // EditValue

        #endregion
	}
	#endregion
}
