using System.Collections.Generic;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager
{
    /// <summary>
    /// The servers of the current environment, as the servers panel shows them.
    /// </summary>
    public class ServerObjectsInformation
    {
        public List<SKServerObject> Servers { get; private set; }

        public ServerObjectsInformation(IEnumerable<SKServerObject> servers)
        {
            Servers = servers == null ? null : new List<SKServerObject>(servers);
        }
    }
}
