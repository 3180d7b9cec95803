/*
 * Interface declaring a single parameterless Add method.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	interface INodesContainer
	{
		void Add();
	}
}
