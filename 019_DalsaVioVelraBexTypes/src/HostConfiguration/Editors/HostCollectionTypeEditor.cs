using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Security;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;
using System.Windows.Forms.Design;

namespace DalsaVio.VelraBex.Types.HostConfiguration.Editors
{
    /// <summary>
    /// Type editor for editing HostCollection.
    /// </summary>
    [SecurityCritical]
    public class HostCollectionTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Accessor to retrieve edit style
        /// </summary>
        /// <param name="context"></param>
        /// <returns>UITypeEditorEditStyle</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Every derived editor opens its own dialog through IWindowsFormsEditorService, so the
            // style must stay Modal for the property grid to offer the ellipsis button.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Accessor to check if painting is supported
        /// </summary>
        /// <param name="context"></param>
        /// <returns>True if painting is supported</returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return base.GetPaintValueSupported(context);
        }

        /// <summary>
        /// Paint a representation of the value of a specified object to the provided canvas.
        /// </summary>
        /// <param name="e">A System.Drawing.Design.PaintValueEventArgs that indicates what to paint and where to paint it.</param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The base UITypeEditor returns the value unchanged, so this class on its own edits
            // nothing; the derived editors supply the dialog.
            return base.EditValue(context, provider, value);
        }
    }

    /// <summary>
    /// Type editor for editing master servers.
    /// </summary>
    [SecurityCritical]
    public sealed class HostCollectionTypeEditorMaster : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            // GetService may return null when the host has no Windows Forms editor service, and
            // ShowDialog below is called without a check.
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // IP only, with the NoRange and NoList flags; the trailing true is passed only by this
            // editor, so its dialog behaves differently from the others.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.IP | EHostAddressTypes.NoRange | EHostAddressTypes.NoList, EHostAddressTypes.IP, true))
            {
                // The result stays null unless the dialog returns OK, so a cancelled dialog hands
                // null back to the property grid rather than the original value.
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    // The base returns the same instance it was given, so the dialog must have
                    // changed that HostCollection in place for the edit to take effect.
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }

    /// <summary>
    /// Type editor for editing subnets.
    /// </summary>
    [SecurityCritical]
    public sealed class HostCollectionTypeEditorSubnet : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // Only subnets may be entered here, and the new-entry type is Subnet as well.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.Subnet, EHostAddressTypes.Subnet))
            {
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }

    /// <summary>
    /// Type editor for editing MAC addresses.
    /// </summary>
    [SecurityCritical]
    public sealed class HostCollectionTypeEditorMAC : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // MAC entries plus the FakeAll flag, with MAC as the type for new entries.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.MAC | EHostAddressTypes.FakeAll, EHostAddressTypes.MAC))
            {
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }

    /// <summary>
    /// Type editor for editing IP addresses and subnets.
    /// </summary>
    [SecurityCritical]
    public sealed class HostCollectionTypeEditorIP : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // IP addresses and subnets plus FakeAll are allowed, with new entries defaulting to
            // IP.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.IP | EHostAddressTypes.Subnet | EHostAddressTypes.FakeAll, EHostAddressTypes.IP))
            {
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }

    /// <summary>
    /// Type editor for editing AVServers.
    /// </summary>
    [SecurityCritical]
    public sealed class AVServersCollectionEditor : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // IP without ranges plus the Null flag; only this editor passes Null.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.IP | EHostAddressTypes.NoRange | EHostAddressTypes.Null, EHostAddressTypes.IP))
            {
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }

    /// <summary>
    /// Type editor for editing IP addresses.
    /// </summary>
    [SecurityCritical]
    public sealed class IPCollectionEditor : HostCollectionTypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the  System.Drawing.Design.UITypeEditor.GetEditStyle
        /// method. The method is passed 
        /// the component being rooted from, its PropertyDescriptor, an IServiceProvider that
        /// can provide services over the object's instance, and a value representing the 
        /// current value of the object to edit.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to
        /// gain additional context information.</param>
        /// <param name="provider">An System.IServiceProvider through which editing services can be obtained.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should
        /// return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // The narrowest variant: plain IP for both the allowed types and the new-entry type.
            using (HostCollectionEditor hostCollectionEditor = new HostCollectionEditor(value as HostCollection, EHostAddressTypes.IP, EHostAddressTypes.IP))
            {
                object newValue = null;
                if (svc.ShowDialog(hostCollectionEditor) == System.Windows.Forms.DialogResult.OK)
                {
                    newValue = base.EditValue(context, provider, value);
                }
                return newValue;
            }
        }
    }
}
