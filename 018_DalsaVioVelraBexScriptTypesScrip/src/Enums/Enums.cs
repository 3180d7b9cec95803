/*
 * Enums that classify script content: condition keywords, statement kinds, every action and check
 * kind, batch kinds and network enforcement outcomes. Only the first member of each enum is given
 * a value, so the rest are numbered by position.
 */
using System;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums
{
    #region EKeyword

    public enum EKeyword
    {
        /// <summary>
        /// IfOr is 1 and IfNot is 2.
        /// </summary>
        IfAnd = 0,
        IfOr,
        IfNot
    }

    #endregion

    #region EWaitForExecution

    public enum EWaitForExecution
    {
        /// <summary>
        /// A two-valued enum used in place of bool; True is 1.
        /// </summary>
        False = 0,

        True
    }

    #endregion

    #region EStatement

    public enum EStatement
    {
        Test = 0,
        Action,
        Batch,
        Conf,
        Policy
    }

    #endregion

    #region EAction

    public enum EAction
    {
        /// <summary>
        /// Numbered by position, for example AVSetMode is 6 and AllowNepBoot is 23. Inserting or
        /// reordering members shifts the value of every member after that point.
        /// </summary>
        Policy = 0,
        RestorePolicy,
        ReloadPolicy,
        Configuration,
        RestoreConfiguration,
        ReloadConfiguration,
        AVSetMode,
        AVForceUpdate,
        AVLaunchScan,
        AVStopScan,
        RunProcess,
        RunService,
        ReloadBatch,
        CopyFile,
        RenameFile,
        DeleteFile,
        Message,
        Log,
        Sleep,
        DownInterfaces,
        FlushDownInterfaces,
        NetworkEnforcement,
        LockEncryptFiles,
        AllowNepBoot
    }

    #endregion

    #region ECheck

    public enum ECheck
    {
        /// <summary>
        /// The blank lines only group the members and do not reset the numbering. RegContent is 5,
        /// AVScanFinished is 20 and CheckFalse is 26.
        /// </summary>
        File = 0,
        FileDate,
        FileSize,
        FileContent,

        Reg,
        RegContent,

        Service,
        ServiceStatus,
        ServiceType,

        CheckIP,
        CheckDefaultIP,
        CheckIPGate,
        CheckIPDns,
        CheckNetIfIds,
        CheckConnection,
        CheckNameDns,

        UserAD,
        GroupAD,

        AVGetCurrentState,
        AVCheckSignatureVersion,
        AVScanFinished,

        Process,
        RunProcess,

        CheckHostName,
        CheckNetworkEnforcement,

        CheckTrue,
        CheckFalse

    }

    #endregion

    #region EBatchType

    public enum EBatchType
    {
        /// <summary>
        /// AntivirusDeprecated keeps its slot (5), so Collection stays at 6.
        /// </summary>
        Test = 0,
        Action,
        Enforcement,
        Config,
        Cipher,
        AntivirusDeprecated,
        Collection
    }

    #endregion

    #region ENetworkEnforcement

    public enum ENetworkEnforcement
    {
        /// <summary>
        /// Same order as the SNetworkEnforcement string constants: Allow 0, Isolate 1, NoAccess 2,
        /// NoRecommendation 3.
        /// </summary>
        Allow = 0,
        Isolate,
        NoAccess,
        NoRecommendation,
    }

    #endregion


}
