/*
 * Defines a service test by name. Unlike TestHostname and TestNameDns, it keeps the inherited
 * configuration output, so its name goes through GetConfParameters.
 */
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestService : TestStringName
    {
        #region Constructors

        public TestService()
            : base()
        {
            // Initialization.
        }

        public TestService(TestService test)
            : base(test)
        {
            // Copy.
        }

        #endregion // Constructors
    }
}
