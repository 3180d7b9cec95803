using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Interfaces
{
    /// <summary>Plugins in loading order.</summary>
    public class PluginCollection : List<IPlugin>
    {
        public PluginCollection()
        {
        }

        public PluginCollection(IEnumerable<IPlugin> plugins)
            : base(plugins)
        {
        }

        /// <summary>The first plugin of exactly this type, or null.</summary>
        public IPlugin GetByType(Type pluginType)
        {
            return this.Find(plugin => plugin != null && plugin.GetType() == pluginType);
        }
    }
}
