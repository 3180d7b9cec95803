/*
 * Defines a sealed test with no settings: both parameter strings are empty, and the constructors
 * only forward to Test.
 */
using System.ComponentModel;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class TestFalse : Test
    {
        #region Constructors

        public TestFalse() : base()
        {
            
        }

        public TestFalse(TestFalse test)
            : base(test)
        {

        }

        #endregion // Constructors

        #region Accessors

        [Browsable(false)]
        public override string ToLabelParameters
        {
            // Empty because there is nothing to format; ToConfParameters below returns the same.
            get { return string.Empty; }
        }
        #endregion // Accessors

        #region IConf Memebers

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return string.Empty; }
        }

        #endregion // IConf Memebers
    }
}
