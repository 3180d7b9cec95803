/*
 * Declares a void callback type that receives one skStatement.
 */
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins
{
	public delegate void UpdateEnvironmentManagerCommandPanel(skStatement statement);
}
