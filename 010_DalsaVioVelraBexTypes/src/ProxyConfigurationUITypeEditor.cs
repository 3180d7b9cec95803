using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DalsaVio;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
/// <summary>
/// Opens ProxyEditor modally from the property grid. The dialog writes into the passed
/// ProxyConfiguration itself, not into a copy.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812")]
	public sealed class ProxyConfigurationUITypeEditor : UITypeEditor
	{
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
          IWindowsFormsEditorService edSvc=(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          ProxyConfiguration conf=value as ProxyConfiguration;
          if (conf ==null)
            return null;
          using (ProxyEditor editor =new ProxyEditor(conf))
          {
            // Cancel returns null; otherwise base.EditValue returns value unchanged, so the grid
            // gets back the same, now edited, instance.
            if (edSvc.ShowDialog(editor)==System.Windows.Forms.DialogResult.Cancel)
            return null;
            return base.EditValue(context, provider, value);
          }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

	}
}
