/*
 * Choices for service tests: how a service is started and whether it is stopped or running. The
 * suppressions let the members keep their Windows-style names with underscores.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Service
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EService")]
    public enum EServiceType
    {
        /// <summary>
        /// These values are positions in this list, from SERVICE_AUTO_START 0 to
        /// SERVICE_SYSTEM_START 4. They are not the numbers of the same-named Windows start-type
        /// constants, so any conversion between the two has to map them by name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SERVICE_AUTO_START = 0,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SERVICE_BOOT_START,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SERVICE_DEMAND_START,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SERVICE_DISABLED,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SERVICE_SYSTEM_START
    }

    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EService")]
    public enum EServiceState
    {
        /// <summary>
        /// ServiceRunning is 1.
        /// </summary>
        ServiceStopped = 0,
        ServiceRunning
    }
}
