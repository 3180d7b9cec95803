/*
 * Extends the file test with an integer Time, shown under the name "Time (Sec.)" and written after
 * the base attributes in invariant culture. The label is path and time joined by a colon, so File
 * "a.log" with Time 30 gives "a.log:30". Time starts at 0.
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File
{
    public sealed class TestFileDate : TestFile
    {
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Time (Sec.)")]
        [Rank(2)]
        public int Time { get; set; }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, Time); }
        }

        public TestFileDate()
        {
            Name = string.Empty;
        }

        public TestFileDate(TestFileDate test)
            : base(test)
        {
            if (test == null)
                throw new System.ArgumentNullException("test");

            Time = test.Time;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "Time", Time.ToString(CultureInfo.InvariantCulture), w);
        }
    }
}
