using DalsaVio._Types;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    /// <summary>This sealed class provides support for viewing and editing a given object instance.</summary>
    [SecurityCritical()]
    public sealed class ProxyConfigurationUITypeEditor : UITypeEditor
    {
        /// <summary>Edits the specified object's value using the editor style indicated by the GetEditStyle method.</summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object hasn't changed, this method returns the same object that it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null) throw new ArgumentNullException("provider");

            // The dialog is shown through the grid's editor service so it is parented to the
            // property grid.
            IWindowsFormsEditorService edSrv = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            ProxyConfiguration info = value as ProxyConfiguration;

            // Values of any other type are not edited and give null.
            if (info == null)
                return null;

            using (ProxyConfigurationEditor editor = new ProxyConfigurationEditor(info))
            {
                // A cancelled dialog gives null rather than the unchanged value.
                if (edSrv.ShowDialog(editor) == DialogResult.Cancel)
                    return null;

                // The dialog writes into info, which is the same object as value. The base
                // implementation returns value, so the edited instance is handed back.
                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>Returns the editor style used by the EditValue method.</summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>A UITypeEditorEditStyle that can be used by the EditValue method.</returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal makes the grid offer a button that opens the dialog, rather than a drop-down.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
