/*
 * Defines a file test with a byte size. The parameters are the path, the _escapes separator and
 * the size as decimal text, and the XML adds a Size attribute after TestFile's attributes.
 */
using System;
using System.ComponentModel;

using System.Xml;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestFileSize : TestFile
    {
        #region Members

        /// <summary>
        /// Unsigned, so the size ranges from 0 to 4294967295 bytes and cannot be negative.
        /// </summary>
        protected UInt32 _Size;

        #endregion // Members

        #region Constructors

        public TestFileSize() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// The file is copied by TestFile's constructor; only Size is added here.
        /// </summary>
        public TestFileSize(TestFileSize test) : base(test)
        {
            // Copy.
            Size = test.Size;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Size (bytes)")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x02)]
        public UInt32 Size
        {
            get
            {
                return _Size;
            }

            set
            {
                _Size = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // A size of 1024 yields the path, the separator and '1024' before GetConfParameters;
            // label and configuration use the same text.
            get { return GetConfParameters(File.ToString() + _escapes + Size); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(File.ToString() + _escapes + Size); }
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
            XmlUtils.WriteAttribute(this, "Size", Size, w);
        }

        #endregion // XmlCallBack
    }
}
