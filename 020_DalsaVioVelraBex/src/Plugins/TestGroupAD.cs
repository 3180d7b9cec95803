/*
 * Defines a test on a directory group given by domain and group name, with a converter and a modal
 * editor for the group field. The editor opens an ADEditor dialog filtered to groups. On
 * confirmation it writes the chosen domain straight into the edited TestGroupAD and returns the
 * node name as the new GroupName, so one dialog sets both fields. The converter passes values
 * through unchanged. The parameters join domain and group with the _escapes separator, and XML
 * output adds DomainName then GroupName after the base attributes.
 */
using System;
using System.Collections; // for IEnumerable
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;


using System.Xml;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestGroupAD : Test
    {
        #region Members

        /// <summary>
        /// Both fields default to empty strings, so with neither set the parameters consist of the
        /// separator alone.
        /// </summary>
        private string _domainname = string.Empty;
        private string _groupname = string.Empty;

        #endregion // Members

        #region Constructors

        public TestGroupAD() : base()
        {

        }

        public TestGroupAD(TestGroupAD test) : base(test)
        {
            // Copies both names through their properties.
            DomainName = test.DomainName;
            GroupName = test.GroupName;
        }

        #endregion // Constructors

        #region Accessors

        [LocalizableName("Domain")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x01)]
        public string DomainName
        {
            get { return _domainname; }
            set { _domainname = value; }
        }

        [LocalizableName("Name")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x01)]
        [TypeConverter(typeof(TestGroupADTypeConverter))]
        [Editor(typeof(TestGroupADUITypeEditor), typeof(UITypeEditor))]
        public string GroupName
        {
            get { return _groupname; }
            set { _groupname = value; }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Example: domain 'D1' and group 'G1' give 'D1', the separator and 'G1' to
            // GetConfParameters; the configuration text is built the same way.
            get { return GetConfParameters(_domainname + _escapes + _groupname); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(_domainname + _escapes + _groupname); }
        }

        #endregion // Accessors
        #region XmlCallBack

        /// <summary>
        /// ToXmlCallBack, used while serializing this instance of code action.
        /// </summary>
        /// <param name="sender">Sender of the Callback event, must be a skEntity.</param>
        /// <param name="w">Current xml stream writer</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class first.
            base.ToXmlCallBack(sender, w);

            // write specific attributes
            XmlUtils.WriteAttribute(this, "DomainName", DomainName, w);
            XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
        }

        #endregion // XmlCallBack
    }

    public class TestGroupADTypeConverter : CustomTypeConverter
    {
        public TestGroupADTypeConverter()
        {

        }

        #region OverLoad Convert Methods

        /// <summary>
        /// Other methods
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                // Returns the value as it is, whatever destinationType asks for, so the grid shows
                // the stored string directly.
                return value;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return string.Empty;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Non-string input becomes null through the 'as' cast. Since CanConvertFrom
                // accepts every type, null is the result for anything that is not a string.
                return (value as string);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }

            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        #endregion
    }

    public sealed class TestGroupADUITypeEditor : UITypeEditor
    {
        #region UITypeEditor Members

        public override Object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, Object value)
        {

            // The editor service comes from the grid's provider and is used to show the dialog
            // modally.
            System.Windows.Forms.Design.IWindowsFormsEditorService svc =
                (System.Windows.Forms.Design.IWindowsFormsEditorService)
                provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

            using (ADEditor frm = new ADEditor())
            {
                // Filters the dialog to eAdType.group and turns EnabledOU off before the dialog is
                // shown.
                frm.Filter = eAdType.group;
                frm.EnabledOU = false;
                // Cancel returns null as the edited value and leaves DomainName untouched.
                if (svc.ShowDialog(frm) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return null;
                }

                // Load DomainName from result.
                TestGroupAD test = context.Instance as TestGroupAD;
                // Only a TestGroupAD instance gets its DomainName updated; for any other context
                // instance the domain from the dialog is dropped.
                if (test != null)
                {
                    test.DomainName = frm.DomainName;
                }

                // Take care of "sort" nodename.
                string nodename = frm.NodeName;
                // The base UITypeEditor.EditValue returns the value it is given, so the dialog's
                // node name becomes the new GroupName.
                return base.EditValue(context, provider, nodename);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show a button that opens this editor's dialog.
            return UITypeEditorEditStyle.Modal;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Painting support and painting itself are both left to the base editor.
            return base.GetPaintValueSupported(context);
        }

        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }

        #endregion
    }
}
