using System;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Type used to store monitored files information.
    /// This class is used for policies and configuration stroage.
    /// </summary>
	/// <include file='Doc/Plugins.xml' path='MonitoreFiles/doc/item'/> 
    public sealed class MonitoreFiles
    {
        private System.Guid _Identifier;
        /// <summary>
        /// Get/Set the file GUID.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='MonitoreFiles/Identifier/item'/> 
        public System.Guid Identifier
        {
            get { return (_Identifier); }
            set { _Identifier = value; }
        }

        /// <summary>
        /// Used as the dictionary key when lists are filled, so rows sharing an ID overwrite each
        /// other.
        /// </summary>
        private int _Id;
        /// <summary>
        /// Get/Set the file ID.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='MonitoreFiles/ID/item'/> 
        public int ID
        {
            get { return (_Id); }
            set { _Id = value;  }
        }

        private string _FileName;
        /// <summary>
        /// Get/Set the file name.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='MonitoreFiles/FileName/item'/> 
        public string FileName
        {
            get { return (_FileName); }
            set { _FileName = value; }
        }

		/// <summary>
        /// Default constructor.
        /// </summary>
		/// <include file='Doc/Plugins.xml' path='MonitoreFiles/constructor/item'/> 
        public MonitoreFiles()
        {
            _FileName = string.Empty;
            _Identifier = System.Guid.Empty;
            _Id = 0;
        }
    }
}
