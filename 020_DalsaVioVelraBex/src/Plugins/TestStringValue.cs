/*
 * Defines the base for tests driven by one string, stored in the inherited _Name and shown in the
 * grid as 'Value'. Label and configuration parameters both pass that string through
 * GetConfParameters, and XML output adds a Name attribute after the base attributes.
 * TestStringName and its subclasses, and TestInterface, build on this class.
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
    public class TestStringValue : Test
    {
        #region Members

        protected string _StringValue = string.Empty;

        #endregion // Members

        #region Constructors

        public TestStringValue() : base()
        {
            // Initialization.
        }

        /// <summary>
        /// Copies the string through the Name property, so in a subclass that overrides Name, that
        /// override's setter runs.
        /// </summary>
        public TestStringValue(TestStringValue test) : base(test)
        {
            // Copy.
            Name = test.Name;
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("Value")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x01)]
        public override string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Example: a stored value 'srv01' reaches GetConfParameters as it is, so any
            // formatting comes from that inherited method.
            get { return GetConfParameters(_Name); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(_Name); }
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
            XmlUtils.WriteAttribute(this, "Name", Name, w);
        }

        #endregion // XmlCallBack
    }
}
