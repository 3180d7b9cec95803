/*
 * Holds a GUID, an integer ID and a file name as plain read-write properties. The constructor
 * starts them at Guid.Empty, 0 and an empty string, so FileName is non-null until a caller assigns
 * null.
 */
using System;

namespace DalsaVio.VelraBex.Plugins
{
    internal sealed class MonitorFiles
    {
        private Guid _Identifier;
        private int _Id;
        private string _FileName;

        public Guid Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public int ID
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        #region Constructors
        public MonitorFiles()
        {
            _FileName = string.Empty;
            _Identifier = Guid.Empty;
            _Id = 0;
        }
        #endregion

    }
}
