/*
 * Defines a test with no settings of its own: label and configuration parameters are both empty
 * strings, and the constructors only forward to Test.
 */
using System.ComponentModel;


using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestConnection : Test
    {
        #region Accessors

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Returns an empty string directly instead of calling GetConfParameters, since there
            // is no value to format.
            get { return string.Empty; }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return string.Empty; }
        }

        #endregion // Accessors
        #region Constructors

        public TestConnection() : base()
        {
            // Initialization.
        }

        public TestConnection(TestConnection test) : base(test)
        {
            // Copy.
        }

        #endregion // Constructors
    }
}
