/*
 * Holds the groups of an index, serialized as repeated Group elements.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]   
    public class VelraBexGroupList<T> where T : GroupIndexInfo
    {
        #region Fields
        private Collection<T> _VelrabexGroups;
        #endregion

        #region Properties
        [XmlElement("Group")]
        public Collection<T> VelraBexGroups { get { return _VelrabexGroups; } }
        #endregion

        #region  Constructor
        public VelraBexGroupList()
        {
            _VelrabexGroups = new Collection<T>();
        }

        public VelraBexGroupList(IList<T> groupList)
        {
            // Wraps the given list without copying it, so the caller's list and this collection
            // stay shared; a null list throws ArgumentNullException.
            _VelrabexGroups = new Collection<T>(groupList);
        }
        #endregion
    }
}
