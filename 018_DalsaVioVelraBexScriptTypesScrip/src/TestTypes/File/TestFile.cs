/*
 * Describes a test on a file path: File carries the path, is edited through an open-file editor
 * and serves as the label. Loading collapses each "::" in the path to ":", and writing passes the
 * path through GetConfParameters. Subclasses each add one value and write it after these
 * attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File
{
    public class TestFile : Test
    {
        private string _File = string.Empty;

        public TestFile()
        {
        }

        /// <summary>
        /// File is virtual, so this assignment runs any subclass override before the subclass's own
        /// constructor body; the attribute silences the analyzer rule about that.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public TestFile(TestFile test)
            : base(test)
        {
            if (test == null)
                throw new ArgumentNullException("test");

            File = test.File;
        }

        [TypeConverter(typeof(FilePathStringConverter))]
        [Editor(typeof(OpenFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(1)]
        public virtual string File
        {
            get { return _File; }
            set { _File = value; }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return File; }
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            // String.Replace makes one left-to-right pass without overlap: "a::b" becomes "a:b",
            // but "a:::b" becomes "a::b".
            File = File.Replace("::", ":");
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "File", GetConfParameters(File), w);
        }
    }
}
