/*
 * Interface for getting an IController for a given Type and setting an INodeAccessor.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	interface IControllerFactory
	{
		IController GetController(Type typeObj);
		void SetNodeAccessor(INodeAccessor nodeAccessor);
	}
}
