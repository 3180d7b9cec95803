/*
 * Defines a name-based test whose configuration parameters are the raw stored name, not passed
 * through GetConfParameters. The label still uses TestStringValue's formatted version.
 */
using System.ComponentModel;


using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestNameDns : TestStringName
    {
        #region Constructors

        public TestNameDns()
            : base()
        {
            // Initialization.
        }

        public TestNameDns(TestNameDns test)
            : base(test)
        {
            // Copy.
        }

        #endregion // Constructors
        #region Accessors

        [Browsable(false)]
        public override string ToConfParameters
        {
            // Returns the stored name unformatted, unlike the label.
            get { return _Name; }
        }

        #endregion // Accessors
    }
}
