/*
 * Extends the file test with a content string. The parameters become the file path and Content
 * joined by the inherited _escapes separator, and the XML gets a Content attribute after the
 * attributes written by TestFile.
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
    public class TestFileContent : TestFile
    {
        #region Members

        /// <summary>
        /// Starts as an empty string, so a new test adds nothing after the separator.
        /// </summary>
        protected string _Content = string.Empty;

        #endregion // Members

        #region Constructors

        public TestFileContent() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// File is copied by TestFile's constructor; only Content is added here.
        /// </summary>
        public TestFileContent(TestFileContent test) : base(test)
        {
            // Copy.
            Content = test.Content;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Content")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x02)]
        public string Content
        {
            get
            {
                return _Content;
            }

            set
            {
                _Content = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Example: with File text 'a.txt' and Content 'ok', GetConfParameters receives
            // 'a.txt', the _escapes separator, then 'ok'. Label and configuration use the same
            // text.
            get { return GetConfParameters(File.ToString() + _escapes + Content); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(File.ToString() + _escapes + Content); }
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
            XmlUtils.WriteAttribute(this, "Content", Content, w);
        }

        #endregion // XmlCallBack
    }
}
