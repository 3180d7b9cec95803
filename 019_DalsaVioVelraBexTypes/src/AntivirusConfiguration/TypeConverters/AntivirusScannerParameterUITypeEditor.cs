/*
 * A modal property-grid editor for an AntivirusScanParameter. It opens ScannerParametersEditor on
 * the given object through the grid's editor service. Cancel returns null; otherwise the base
 * result is returned. A null provider or value throws, while a value of another type returns null
 * without a dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    [SecurityCritical]
    public sealed class AntivirusScannerParameterUITypeEditor : UITypeEditor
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
            // The editor service is cast directly and then used without a check, so the host must
            // supply IWindowsFormsEditorService.
            var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            var avnsp = value as AntivirusScanParameter;
            if (avnsp == null)
            {
                return null;
            }

            // The dialog is built on the existing parameter object and is disposed by the using
            // block when it closes.
            using (var editor = new ScannerParametersEditor(avnsp))
            {
                if (service.ShowDialog(editor) == DialogResult.Cancel)
                {
                    return null;
                }
                // UITypeEditor.EditValue returns its value argument, so on any result other than
                // Cancel the grid receives the same object.
                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>
        /// Modal style asks the property grid to show an ellipsis button that opens this dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
