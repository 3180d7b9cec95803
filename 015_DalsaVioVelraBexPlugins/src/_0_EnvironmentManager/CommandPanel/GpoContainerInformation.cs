/*
 * Describes one policy container node: the policy type it groups, whether it is the global root,
 * and its environment.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using System;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	public class GpoContainerInformation : SKEntity
	{
		public GpoType GpoType { get; set; }

		public bool Global { get; set; }

		public SKEnvironment Environment { get; set; }
	}
}
