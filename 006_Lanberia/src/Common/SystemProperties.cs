using System;

namespace Lanberia.Common
{
    // Class containing flags that describe system trace properties
    public class SystemProperties
    {
        public Boolean MSinfo32 { get; set; }
        
        public Boolean Psr { get; set; }
    }
}
