/*
 * Base for server-list containers, owning the servers that are written as repeated Server
 * elements.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    public abstract class ServerContainer
    {
        #region Fields
        private Collection<VelraBexServer> _servers;
        #endregion

        #region Properties
        [XmlElement("Server")]
        public Collection<VelraBexServer> Servers { get { return _servers; } }
        #endregion

        #region  Constructor
        protected ServerContainer()
        {
            _servers = new Collection<VelraBexServer>();
        }

        protected ServerContainer(IList<VelraBexServer> servers)
        {

            // Collection<T> wraps the given list instead of copying it, so later changes to either
            // are seen by both; a null list throws.
            _servers = new Collection<VelraBexServer>(servers);
        }
        #endregion
    }
}
