using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
	/// <summary>
	/// Edits a SmtpMail in its dialog; the mail is changed in place, Cancel gives null.
	/// </summary>
	public sealed class SmtpMailUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (SmtpMailEditor editor = new SmtpMailEditor(value as SmtpMail))
			{
				if (service.ShowDialog(editor) == DialogResult.Cancel)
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
	/// Edits a SmtpServer in its dialog; the server is changed in place, Cancel gives null.
	/// </summary>
	public sealed class SmtpServerUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (SmtpServerEditor editor = new SmtpServerEditor(value as SmtpServer))
			{
				if (service.ShowDialog(editor) == DialogResult.Cancel)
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
