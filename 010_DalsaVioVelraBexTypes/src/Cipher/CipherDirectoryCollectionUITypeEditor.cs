/*
 * Opens a modal CipherDirectoryEditor on the grid being edited from a property grid; GetEditStyle
 * makes the property grid offer a button that opens it.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;


namespace DalsaVio.VelraBex._Types.Cipher
{
    public sealed class CipherDirectoryCollectionUITypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)
            provider.GetService(typeof(IWindowsFormsEditorService));
            using (CipherDirectoryEditor fdEditor = new CipherDirectoryEditor(value as CipherDirectoryCollectionGrid))
            {
                // The editor receives the grid instance itself; on OK, base.EditValue hands back
                // that same value, while Cancel returns null.
                if (svc.ShowDialog(fdEditor) == DialogResult.Cancel)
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
