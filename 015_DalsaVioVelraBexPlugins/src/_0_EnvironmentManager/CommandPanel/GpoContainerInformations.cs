/*
 * Data holder built on SKEntity that pairs an environment with a GpoType and a flag marking it
 * global.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class GpoContainerInformations : SKEntity
    {
        public GpoType GpoType { get; set; }

        public bool Global { get; set; }

        public SKEnvironment Environment { get; set; }
    }
}
