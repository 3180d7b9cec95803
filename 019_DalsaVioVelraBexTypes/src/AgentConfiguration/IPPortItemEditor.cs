/*
 * Supplies the property-grid support for lists of IPPortItem. The type converter shows a list as a
 * localized item count and accepts no typed text. The UI type editor opens IPPortListEditor as a
 * modal dialog and, after OK, removes from the list any entry that is empty, repeats an earlier
 * address or still holds the default address.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Controls;
using DalsaVio._Controls.Interfaces;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
    public class IPPortItemTypeConverter : CustomTypeConverter
    {
        /// <summary>
        /// Returning false for every source type keeps the grid cell read-only, so changes go only
        /// through the modal editor.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A list of three items is shown as the localized form of "3 Items"; every other value
            // or target type goes to the base converter.
            if (value is EditorItemList<IPPortItem> list && destinationType == typeof(string))
            {
                return Messages.FormatString("{0} Items", list.Count);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public sealed class IPPortItemUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Addresses already kept during one cleanup pass. It is created just before RemoveAll and
        /// cleared right after.
        /// </summary>
        EditorItemList<IPPortItem> _tmp;

        bool EmptyIpPortItem(IPPortItem s)
        {
            if (string.IsNullOrEmpty(s.Name))
            {
                return true;
            }
            // don't add if already present
            if (_tmp.Exists(item => item.Name.Equals(s.Name, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            // The default address is recorded before it is flagged for removal, so later copies of
            // it also count as duplicates.
            _tmp.Add(s);
            // remove default values
            return s.Name.Equals(IPPortItem.DefaultName, StringComparison.OrdinalIgnoreCase);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            System.Windows.Forms.Design.IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));

            // Any value that is not an IPPortItem list returns null without showing a dialog.
            if (!(value is EditorItemList<IPPortItem> ml))
            {
                return null;
            }

            using (var editor = new IPPortListEditor(ml))
            {
                // On Cancel the method returns null and the list is not cleaned.
                if (svc.ShowDialog(editor) == DialogResult.Cancel)
                {
                    return null;
                }

                // remove doubles and empty strings
                _tmp = new EditorItemList<IPPortItem>(ml.Count);
                // _tmp must exist before this call because the predicate reads and fills it.
                ml.RemoveAll(EmptyIpPortItem);

                // clear _tmp after removal because it is an object field
                _tmp.Clear();

                // The base implementation returns the value it is given, so the same list object
                // goes back to the grid.
                return base.EditValue(context, provider, value);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show a button that opens the dialog, not a drop-down.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
