using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Type used to store server information from database.
    /// </summary>
    public class ServerDBInfo
    {
        private System.Int64 _Identifier = 0;
        private System.Int64 _ip = 0;
        /// <summary>
        /// Get/Set the server ID.
        /// </summary>
        /// <include file='doc/Plugins.xml' path='ServerDBInfo/Identifier/item'/>
        public Int64 Identifier
        {
            get { return (_Identifier); }
            set { _Identifier = value; }
        }

        /// <summary>
        /// 	Get/Set the server IP address.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='ServerDBInfo/IP/item'/>
        public Int64 IP
        {
            get { return (_ip); }
            set { _ip = value; }
        }

        /// <summary>
        /// Get the server IP address as a displayable string.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='ServerDBInfo/IPString/item'/>
        public string IPString
        {
            // Only the low 32 bits of the stored IP are formatted.
            get { return (NetworkUtils.IPIntToString((int)_ip)); }
        }

        private string _Hostname = string.Empty;
        /// <summary>
        /// Get/Set the server hostname.
        /// </summary>
        /// <include file='Doc/Plugins.xml' path='ServerDBInfo/hostname/item'/>
        public string hostname
        {
            get { return (_Hostname); }
            set { _Hostname = value; }
        }
    }
}
