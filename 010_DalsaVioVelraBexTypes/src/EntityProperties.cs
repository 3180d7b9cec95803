using System;
using System.ComponentModel;
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types 
{
    /// <summary>
    /// Metadata of a stored entity, shown read-only in a property grid. ReadOnly only blocks grid
    /// editing; code can still set every property. Strings default to empty and Updated to
    /// DateTime.MinValue, never null.
    /// </summary>
    public sealed class EntityProperties
    {
        string _name=string.Empty;
        public EntityProperties()
        {
        }
        string _Created=string.Empty;
        DateTime _updated=DateTime.MinValue;
        string _version=string.Empty;
        string _owner=string.Empty;
        string _sent = string.Empty;
        string _nbsent = string.Empty;
        
        [ReadOnly(true)]
        public string Name
        {
            get { return _name; }
            set { _name=value; }
        }
        [ReadOnly(true)]
        public string Created
        {
            get { return _Created; }
            set { _Created=value; }
        }
        [ReadOnly(true)]
        public DateTime Updated
        {
            get { return _updated; }
            set { _updated=value; }
        }
        [ReadOnly(true)]
        public string Version
        {
            get { return _version; }
            set { _version=value; }
        }
        [ReadOnly(true)]
        public string Owner
        {
            get { return _owner; }
            set { _owner=value; }
        }
        [ReadOnly(true)]
        public string Sent
        {
            get { return _sent; }
            set { _sent=value; }
        }
        [ReadOnly(true)]
        public string NbSent
        {
            get { return _nbsent; }
            set { _nbsent=value; }
        }
    }
    
}
