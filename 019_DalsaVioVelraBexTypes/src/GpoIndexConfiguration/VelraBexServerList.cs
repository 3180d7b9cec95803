/*
 * Holds the server containers of an index as repeated ServerContainer elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public sealed class VelraBexServerList<T> where T : ServerContainer
    {
        /// <summary>
        /// OUContainers
        /// </summary>
        [XmlElement("ServerContainer")]
        public List<T> ServerContainers { get; }

        public VelraBexServerList()
        {
            ServerContainers = new List<T>();
        }

        public VelraBexServerList(IList<T> ouList)
        {
            // Unlike the group list, this copies the given list, so later changes to the caller's
            // list are not seen; a null list throws.
            ServerContainers = new List<T>(ouList);
        }
    }
}
