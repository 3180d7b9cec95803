/*
 * Edits a rule's port list in a modal dialog. When the grid item belongs to a NetworkRule,
 * EditValue opens PortEditor on the PortsCollection together with the rule's OverIp value. Cancel
 * returns null; otherwise the base EditValue returns the value passed in, which the dialog may
 * have changed. For any other owner no dialog is shown.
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
	/// Summary description for PortsTypeEditor.
	/// </summary>
	public sealed class PortsTypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
			if(context != null && context.Instance is NetworkRule)
			{
				NetworkRule rule = context.Instance as NetworkRule;
				if(rule != null)
				{
					using(PortEditor editor = new PortEditor((value as PortsCollection), rule.OverIp))
					{
						if(editorService.ShowDialog(editor) == DialogResult.Cancel)
							return null;
					}
				}
			}
			
			return base.EditValue (context, provider, value);
		}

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
}	
}
