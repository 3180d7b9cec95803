/*
 * A modal property-grid editor for an AntivirusPasswordParameter. It opens
 * PasswordParametersEditor on that same object through the grid's editor service. Cancel returns
 * null; any other result returns the base editor's result. A value of another type also returns
 * null without showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    public sealed class AntivirusPasswordSettingsUITypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The service is cast without a null check, so this editor expects to run inside a
            // host that supplies IWindowsFormsEditorService.
            var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            var avnp = value as AntivirusPasswordParameter;
            if (avnp == null)
            {
                return null;
            }

            // The dialog receives the existing instance rather than a copy, and the using block
            // disposes the dialog once it closes.
            using (var editor = new PasswordParametersEditor(avnp))
            {
                if (service.ShowDialog(editor) == DialogResult.Cancel)
                {
                    return null;
                }
                // The base UITypeEditor.EditValue returns the value it was given, so the grid gets
                // back the same instance it passed in.
                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>
        /// Modal style makes the property grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
