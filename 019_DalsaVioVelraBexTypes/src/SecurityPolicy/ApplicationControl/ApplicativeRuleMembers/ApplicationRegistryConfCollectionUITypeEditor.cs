/*
 * Opens the registry collection editor as a modal dialog from a property grid. EditValue passes
 * the current collection to the dialog and returns null when the user cancels. Otherwise it
 * returns the base result, which is the value it received.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    [SecurityCritical]
    public class ApplicationRegistryConfCollectionUITypeEditor : UITypeEditor
    {

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            if (provider == null) {
                throw new ArgumentNullException("provider");
            }
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // The editor service shows the dialog modally on behalf of the property grid.
            var svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (var dialog = new ApplicationRegistryConfCollectionEditor((RuleUtilities.ApplicationRule.ApplicationConfBaseCollection)value))
            {
               // Cancel gives null. Otherwise the base UITypeEditor returns the same collection
               // object that was passed in.
               if (svc.ShowDialog(dialog) == DialogResult.Cancel) {
                    return null;
                }
                return base.EditValue(context, provider, value);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A modal edit style makes the property grid show an ellipsis button that opens the
            // dialog.
            return UITypeEditorEditStyle.Modal;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return base.GetPaintValueSupported(context);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }

    }
}
