/*
 * Extends the file test with a Content string, written as its own attribute after the base file
 * attributes. The label joins path and content with a colon, so File "a.txt" and Content "abc"
 * give "a.txt:abc". The default constructor starts both Content and Name empty.
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File
{
    public sealed class TestFileContent : TestFile
    {
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Content")]
        [Rank(2)]
        public string Content { get; set; }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, Content); }
        }

        public TestFileContent()
        {
            Content = string.Empty;
            Name = string.Empty;
        }

        public TestFileContent(TestFileContent test)
            : base(test)
        {
            if (test == null)
                throw new System.ArgumentNullException("test");

            // The base constructor has already copied File; only Content is added here.
            Content = test.Content;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "Content", Content, w);
        }
    }
}
