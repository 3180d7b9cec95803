/*
 * Defines a test on a single network interface name. It reuses the stored name from
 * TestStringValue but gives it an interface picker and converter in the grid. It outputs the raw
 * name as both label and configuration parameters, bypassing GetConfParameters.
 */
using System.ComponentModel;

using System.Drawing.Design;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestInterface : TestStringValue
    {
        #region Constructors

        public TestInterface() : base()
        {
            // Initialization.
        }

        public TestInterface(TestInterface test) : base(test)
        {
            // Copy.
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Same _Name storage as the base property; only the editor, converter and grid label
        /// differ.
        /// </summary>
        [LocalizableName("Value")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x01)]
        [Editor(typeof(SingleNetInterfaceUIEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(SingleInterfaceConverter))]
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
            // Same unformatted text for label and configuration.
            get { return _Name; }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return _Name; }
        }

        #endregion // Properties
    }
}
