/*
 * Opens SmtpMailEditor as a modal dialog from a property grid so an SmtpMail is edited in place.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class SmtpMailUITypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (SmtpMailEditor ued = new SmtpMailEditor(value as SmtpMail))
            {
                // Cancel yields null; otherwise the base editor returns the same object passed in,
                // which the dialog has already updated.
                if (service.ShowDialog(ued) == DialogResult.Cancel)
                {
                    return null;
                }

                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>
        /// Modal makes the grid show a button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
