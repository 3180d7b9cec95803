using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DalsaVio;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
/// <summary>
/// Same flow as ProxyConfigurationUITypeEditor, but the dialog opened is ProxyEditorEx.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812")]
	public sealed class ProxyConfigurationExUITypeEditor : UITypeEditor
	{
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
          IWindowsFormsEditorService edSvc=(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          ProxyConfiguration conf=value as ProxyConfiguration;
          if (conf ==null)
            return null;
          using (ProxyEditorEx editor =new ProxyEditorEx(conf))
          {
            // Cancel returns null; otherwise base.EditValue hands back the instance given to
            // ProxyEditorEx.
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
