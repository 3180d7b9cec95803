/*
 * Plain enums for plugin code, each numbered from 0 in declaration order. They cover conditions,
 * comparisons, log state, a log filter source and the fields of four kinds of info. The
 * suppression attributes only silence naming warnings and do not change any values.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Plugins
{

    public enum ECondition
    {
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "AND")]
        IF_AND,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        IF_OR,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NOT")]
        IF_NOT,
    }

    public enum EComparison
    {
        LIKE,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        NOT_LIKE,
        EQUALS,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        NOT_EQUALS,
    }


    /// <summary>
    /// Shared names sit at different positions in each info enum. UserName is 15 here, 8 in
    /// ENetworkInfo, 5 in ESoftwareInfo and 8 in ESystemInfo, so a number only has meaning together
    /// with its enum. ESoftwareInfo has no Rid, and HostId is always the last member.
    /// </summary>
    public enum EDeviceInfo
    {
        Action,
        Status,
        Source,
        Dest1,
        Dest2,
        Size,
        Type,
        ClassId,
        EnrollmentState,
        OwnerName,
        VendorId,
        ProductId,
        SerialId,
        VendorName,
        ProductName,
        UserName,
        LogMode,
        Rid,
        IP,
        HostName,
        AD,
        HostId,
    };

    public enum ENetworkInfo
    {
        Action,
        Status,
        Metadata,
        IpDst,
        IpSrc,
        Code,
        Proto1,
        Proto2,
        UserName,
        LogMode,
        Rid,
        IP,
        HostName,
        AD,
        HostId,
    };

    public enum ESoftwareInfo
    {
        Action,
        Status,
        Type,
        ModName,
        Log,
        UserName,
        LogMode,
        IP,
        HostName,
        AD,
        HostId,
    };

    public enum ESystemInfo
    {
        Action,
        Status,
        SourcePath,
        SourceMd5,
        SourceSHA1,
        SourceIssuer,
        Destination,
        Option,
        UserName,
        LogMode,
        Rid,
        IP,
        HostName,
        AD,
        HostId,
    };

    public enum ELogState
    {
        Enabled,
        Disabled
    };

    /// <summary>
    /// Server is 0 and Agent is 1 here, while ELogSender has the opposite order, so numbers must
    /// not be cast from one to the other.
    /// </summary>
    public enum ELogSoftFilter
    {
        Server,
        Agent,
    };

}
