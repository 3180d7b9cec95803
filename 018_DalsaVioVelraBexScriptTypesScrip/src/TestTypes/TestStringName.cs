/*
 * Forms the string test base for name-based checks such as services, DNS and users, with no extra
 * state.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestStringName : TestStringValue
    {
	    #region Constructors
		// Default
		public TestStringName() : base()
		{
		}

		// Copy
		public TestStringName(TestStringName test) : base(test)
		{
		}
		#endregion
	}
}
