/*
 * Edits an over-Ethernet protocol selection in a modal dialog: EditValue opens
 * OverXXProtocolEditor in OverEthernet mode on the PortsCollection being edited, and that dialog
 * changes the collection in place. Cancelling returns null; otherwise the base EditValue hands
 * back the value passed in.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;

using DalsaVio._Controls;
using DalsaVio._Localization;


namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for OverEthernetTypeEditor.
	/// </summary>
	public sealed class OverEthernetTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported (context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue (e);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The dialog is shown through the property grid's editor service, which displays it
			// modally.
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
			using(OverXXProtocolEditor editor = new OverXXProtocolEditor((value as PortsCollection), eFirewallProtocol.OverEthernet))
			{
				if(editorService.ShowDialog(editor) == DialogResult.Cancel)
					return null;
			}
			
			return base.EditValue (context, provider, value);
		}
	}
}
