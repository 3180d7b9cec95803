/*
 * Declares a void callback type that receives the current skStatement.
 */
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins
{
	public delegate void AddViewEventHandler(skStatement currentStatement);
}
