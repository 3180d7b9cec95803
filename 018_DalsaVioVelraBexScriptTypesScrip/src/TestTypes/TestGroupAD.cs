/*
 * A domain group check holding a domain name and a group name, both empty by default. It shows
 * them as "domain:group" in the label and writes them as two XML attributes after the base ones.
 * The group name is edited through a custom editor referenced by an assembly-qualified string and
 * converted with TestGroupADTypeConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestGroupAD:Test
    {
        public TestGroupAD()
        {
            DomainName = string.Empty;
            GroupName = string.Empty;
        }

        /// <summary>
        /// Copies both names after the base constructor has copied the check kind.
        /// </summary>
        public TestGroupAD(TestGroupAD test)
            : base(test)
        {
            if (test == null)
                throw new ArgumentNullException("test");

            DomainName = test.DomainName;
            GroupName = test.GroupName;
        }

        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Domain")]
        [Rank(1)]
        public string DomainName { get; set; }

        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(2)]
        [TypeConverter(typeof(TestGroupADTypeConverter))]
        [Editor("DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors.Editor.TestGroupADUITypeEditor, DalsaVio.VelraBex.PluginArea, PublicKeyToken=52d66d70ab8a351a", typeof(UITypeEditor))]
        public string GroupName { get; set; }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Joins the two names with a colon: "corp" and "admins" give "corp:admins", and two
            // empty names give ":".
            get { return  string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}",
                DomainName, GroupName); }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "DomainName", DomainName, w);
            XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
        }
    }
}
