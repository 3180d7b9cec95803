using System;

namespace Lanberia.Common
{
    // Class containing flags that describe network trace properties
    public class NetworkProperties
    {
        public Boolean IpConfig { get; set; }
        
        public Boolean RoutePrint { get; set; }
        
        public Boolean NetshTrace { get; set; }
        
        public Boolean CabFile { get; set; }
    }
}
