/*
 * Defines the base for name-based tests. It reuses TestStringValue's storage and output and only
 * relabels the editable property as 'Name' instead of 'Value'.
 */
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestStringName : TestStringValue
    {
        #region Constructors

        public TestStringName()
            : base()
        {
            // Initialization.
        }

        public TestStringName(TestStringName test)
            : base(test)
        {
            // Copy.
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Same _Name storage as TestStringValue.Name; only the grid label differs.
        /// </summary>
        [LocalizableName("Name")]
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

        #endregion // Properties
    }
}
