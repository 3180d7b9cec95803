using System;

namespace DalsaVio._Utils
{
    #region Enums

    #region eMonths
    /// <summary>
    /// Mounths for time/date management
    /// </summary>
    public enum eMonths
    {
        /// <summary> Jan </summary>
        Jan,
        /// <summary> Feb </summary>
        Feb,
        /// <summary> Mar </summary>
        Mar,
        /// <summary> Apr </summary>
        Apr,
        /// <summary> May </summary>
        May,
        /// <summary> Jun </summary>
        Jun,
        /// <summary> Jul </summary>
        Jul,
        /// <summary> Aug </summary>
        Aug,
        /// <summary> Sep </summary>
        Sep,
        /// <summary> Oct </summary>
        Oct,
        /// <summary> Nov </summary>
        Nov,
        /// <summary> Dec </summary>
        Dec
    };
    #endregion

    #region eDays
    /// <summary>
    /// Days for time/date management
    /// </summary>
    public enum eDays
    {
        /// <summary> Sun </summary>
        Sunday,
        /// <summary> Mon </summary>
        Monday,
        /// <summary> Tue </summary>
        Tuesday,
        /// <summary> Wed </summary>
        Wednesday,
        /// <summary> Thu </summary>
        Thursday,
        /// <summary> Fri </summary>
        Friday,
        /// <summary> Sat </summary>
        Saturday
    };
    #endregion

    #region eUpDown
    /// <summary>
    /// Direction
    /// </summary>
    public enum eUpDown
    {
        /// <summary> Direction up </summary>
        Up = -1,
        /// <summary> Direction down </summary>
        Down = 1,
        /// <summary> Non Value </summary>
        None = 2
    };
    #endregion

    #region eSendAction
    /// <summary>
    /// Status for Admin Console
    /// </summary>
    public enum eSendAction
    {
        /// <summary> Update </summary>
        Update,
        /// <summary> Send all </summary>
        SendAll
    }
    #endregion

    #region eAllowedDenied
    /// <summary>
    /// Enum for permission
    /// </summary>
    public enum eAllowedDenied
    {
        /// <summary> Allowed </summary>
        Allowed,
        /// <summary> Denied </summary>
        Denied
    };
    #endregion

    #region eAllowedCDW
    /// <summary>
    /// Enum for permission with Deny with Escalation
    /// </summary>
    public enum eAllowedCDW
    {
        /// <summary> Allowed </summary>
        Allowed,
        /// <summary> Denied </summary>
        Denied,
        /// <summary> DeniedWE </summary>
        DeniedWE
    };
    #endregion

    #region eEnabledDisabledUndefined
    /// <summary>
    /// Enabled/Disabled/Undefined
    /// </summary>
    public enum eEnabledDisabledUndefined
    {
        /// <summary> Enabled </summary>
        Enabled,
        /// <summary> Disabled </summary>
        Disabled,
        /// <summary> Undefined </summary>
        Undefined
    };
    #endregion

    #region eEnableDisableDelete
    /// <summary>
    /// Values start at zero, so default is Enable.
    /// </summary>
    public enum eEnableDisableDelete
    {
        Enable,
        Disable,
        Delete
    }

    #endregion

    #region eEnableDisable
    /// <summary>
    /// Values start at zero, so default is Enable.
    /// </summary>
    public enum eEnableDisable
    {
        Enable,
        Disable
    }

    #endregion

    #region eAcceptDeny
    /// <summary>
    /// Values start at zero, so default is Accept.
    /// </summary>
    public enum eAcceptDeny
    {
        Accept,
        Deny
    }

    #endregion

    #region eEnabledDisabled
    /// <summary>
    /// Enabled/Disabled
    /// </summary>
    public enum eEnabledDisabled
    {
        /// <summary> Enabled </summary>
        Enabled,
        /// <summary> Disabled </summary>
        Disabled
    };
    #endregion

    #region eEnabledDisabledSetting
    /// <summary>
    /// Enabled/Disabled
    /// </summary>
    public enum eEnabledDisabledSetting
    {
        /// <summary> Enabled </summary>
        Enabled,
        /// <summary> Disabled </summary>
        Disabled
    };
    #endregion

    #region eMessageSeverity
    /// <summary>
    /// Message Severity Enum
    /// </summary>
    public enum eMessageSeverity
    {
        /// <summary>
        /// Explicit values out of severity order: Warning is lowest numerically, so never compare
        /// severities with &lt; or &gt;.
        /// </summary>
        Notification = 12,
        Warning = 3,
        Error = 13,
        // Other names the callers use
        eUserInformation = Notification, Succeeded = Notification, notify = Notification, information = Notification, info = Notification, eInformationLow = Notification,
        Info = Notification, severityInfo = Notification, messageSev_Information = Notification, MSG_INFORM = Notification, Informative = Notification, Information = Notification,
        INFORMATION = Notification, log = Notification, informational = Notification, Valid = Notification, INFORMATIONAL = Notification, messageSev_Debug = Notification,
        k_Success = Notification, TRACE_MESSAGE = Notification, Status = Notification, Notice = Notification, MSG_SUCCESS = Notification, MSG_INFO_CONSEQUENCES = Notification,
        Lowest = Notification, INFO = Notification, GenericInfo = Notification,
        warning = Warning, WARNING = Warning, eImportant = Warning, severityWarning = Warning, eWarning = Warning, MSG_WARNING = Warning,
        log_warning = Warning, MESSAGE_WARNING = Warning, SEVERITY_MEDIUM = Warning, Alert = Warning, severityMinor = Warning, eSevMinor = Warning,
        Misconfiguration = Warning, incorrect_data = Warning,
        error = Error, ERROR = Error, MSG_ERROR = Error, messageSev_Error = Error, eError = Error, Critical = Error,
        severityEmergency = Error, Fatal = Error, eDanger = Error, SilentError = Error, Severe = Error, Critical_Action = Error,
        severityError = Error, SevErrorUser = Error, SevError = Error, MESSAGE_ERROR = Error, GenericError = Error, log_error = Error,
        high = Error, e_ERROR = Error, eSevFailure = Error, eDangerHigh = Error, critical = Error, UserError = Error,
        SEVERITY_HIGH = Error, FatalError = Error, ErrorCrit = Error, CriticalError = Error, CRITICAL = Error, Bug = Error,
        Highest = Error
    }
    #endregion

    #endregion
}
