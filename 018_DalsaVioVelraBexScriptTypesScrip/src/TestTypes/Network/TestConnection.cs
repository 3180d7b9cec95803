/*
 * Marks a network connection test; it adds nothing to the base Test state.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network
{
    public class TestConnection : Test
	{
		#region Constructors
		// Default
		public TestConnection()
			: base()
		{
		}

		// Copy
		public TestConnection(TestConnection test)
			: base(test)
		{
		}
		#endregion
	}
}
