/*
 * Defines a test that runs a file, extending TestFile with a wait setting. In the grid the setting
 * is shown through a localized enum converter with 'False' and 'True' labels. It goes into the
 * parameters as its integer value after the path and _escapes, and into the XML as a Wait
 * attribute after the File attribute.
 */
using System.ComponentModel;

using System.Xml;
using System.Drawing.Design;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestRunProcess : TestFile
    {
        #region Members

        /// <summary>
        /// Holds the enum's zero value until it is set.
        /// </summary>
        protected eWaitForExecution _Wait;

        #endregion // Members

        #region Constructors

        public TestRunProcess() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// The file is copied by TestFile's constructor; only Wait is added here.
        /// </summary>
        public TestRunProcess(TestRunProcess test) : base(test)
        {
            // Copy.
            Wait = test.Wait;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Supplies the labels 'False' and 'True', with eWaitForExecution and
        /// GenericEnumTypeConverter, to the grid's enum display.
        /// </summary>
        [LocalizableName("Wait For Execution")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x03)]
        [LocalizableEnumTypeConverter(new string[]
               {
                    "False",
                    "True"
               }, typeof(eWaitForExecution), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(null, typeof(eWaitForExecution))]
        public eWaitForExecution Wait
        {
            get
            {
                return _Wait;
            }

            set
            {
                _Wait = value;
            }
        }


        [Browsable(false)]
        public override string ToLabelParameters
        {
            // The cast makes the parameters carry the numeric value of Wait rather than its member
            // name; the XML call instead passes the enum itself to WriteAttribute.
            get { return GetConfParameters(File.ToString() + _escapes + (int)_Wait); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(File.ToString() + _escapes + (int)_Wait); }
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
            XmlUtils.WriteAttribute(this, "Wait", Wait, w);
        }

        #endregion // XmlCallBack
    }
}
