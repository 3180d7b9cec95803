using System;

namespace DalsaVio.VelraBex
{
    /// <summary>
    /// Static class containing reserved GUIDs used throughout the VelraBex system
    /// </summary>
    public static class ReservedGuid
    {
        /// <summary>
        /// Default test GUID value
        /// </summary>
        public static readonly Guid DEFAULT_TEST_GUID = new Guid("00000000-0000-0000-0000-000000000001");
        
        /// <summary>
        /// GUID used for connected state tests
        /// </summary>
        public static readonly Guid CONNECTED_TEST_GUID = new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");
        
        /// <summary>
        /// GUID used for disconnected state tests
        /// </summary>
        public static readonly Guid DISCONNECTED_TEST_GUID = new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFE");
    }
}
