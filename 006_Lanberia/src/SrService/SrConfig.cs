using System;
using System.Collections.Generic;

namespace Lanberia.SrService
{
    /// <summary>
    /// Trace session configuration, serialized to XML for the "traces" module of the service.
    /// </summary>
    public class SrConfig
    {
        public class Module
        {
            public string Name;
            public Guid Guid;
            public int Level;
        }

        public uint maxFileSize;
        public string logFilename;
        public int logType;
        public List<Module> modules;
    }
}
