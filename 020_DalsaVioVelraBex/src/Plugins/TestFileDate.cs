/*
 * Defines a file test with a time threshold in seconds. Time can be set directly, or through the
 * write-only Date property, which scales its input by 3600. The parameters are the path, the
 * _escapes separator and the seconds as decimal text, and the XML adds a Time attribute after
 * TestFile's.
 */
using System.ComponentModel;

using System.Xml;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestFileDate : TestFile
    {
        #region Members

        /// <summary>
        /// Always held in seconds; both Time and Date write to it.
        /// </summary>
        protected int _Time;

        #endregion // Members

        #region Constructors

        public TestFileDate() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// Copies the field directly; Time's setter has no logic of its own, so this is the same as
        /// assigning Time.
        /// </summary>
        public TestFileDate(TestFileDate test) : base(test)
        {
            // Copy.
            _Time = test._Time;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Time (Sec.)")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x02)]
        public int Time
        {
            get
            {
                return _Time;
            }

            set
            {
                _Time = value;
            }
        }

        [Browsable(false)]
        public int Date
        {
            // Write-only: stores its value multiplied by 3600, so Date = 2 sets Time to 7200. In
            // the default unchecked context, values above 596523 overflow int.
            set
            {
                _Time = 3600 * value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Time is written as its decimal text: a stored 7200 gives the path, the separator,
            // then '7200'.
            get { return GetConfParameters(File.ToString() + TestFileDate._escapes + Time.ToString()); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(File.ToString() + TestFileDate._escapes + Time.ToString()); }
        }

        #endregion // Properties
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
            XmlUtils.WriteAttribute(this, "Time", Time, w);
        }

        #endregion // XmlCallBack
    }
}
