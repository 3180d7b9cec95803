using System;

namespace NepRecovery
{
    /// <summary>
    /// Switches of the command line, handed to the native library before each action.
    /// </summary>
    [Flags]
    internal enum NepGlobalFlags : uint
    {
        None = 0,
        Simulation = 1,
        CheckSectors = 2,
        LogWrites = 4,
        FaultTolerant = 8
    }

    /// <summary>
    /// Flags the native library reports for each physical disk.
    /// </summary>
    [Flags]
    internal enum NepDriveFlags : uint
    {
        None = 0,
        System = 1
    }
}
