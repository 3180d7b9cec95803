/*
 * Defines a separate subnet test type that takes all its validation, parameters and XML output
 * from TestIP unchanged.
 */
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestIPDns : TestIP
    {
        #region Constructors

        public TestIPDns()
            : base()
        {
            // Initialization.
        }

        public TestIPDns(TestIPDns test)
            : base(test)
        {
            // Copy.
        }

        #endregion // Constructors
    }
}
