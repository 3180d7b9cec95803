/*
 * Extends the file test with an unsigned Size, shown as "Size (bytes)", so negative sizes cannot
 * be represented; Size starts at 0. The label is path and size joined by a colon, formatted
 * invariantly, so File "a.bin" with Size 1024 gives "a.bin:1024".
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File
{
    public sealed class TestFileSize : TestFile
    {
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Size (bytes)")]
        [Rank(2)]
        public uint Size { get; set; }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, Size); }
        }

        public TestFileSize()
        {
            Name = string.Empty;
        }

        public TestFileSize(TestFileSize test)
            : base(test)
        {
            if (test == null)
                throw new System.ArgumentNullException("test");
            Size = test.Size;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            // Size goes to WriteAttribute as a uint rather than as a preformatted string, unlike
            // Time in TestFileDate.
            XmlUtils.WriteAttribute(this, "Size", Size, w);
        }
    }
}
