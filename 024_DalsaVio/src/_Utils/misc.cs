/*
 * Small shared enums for on and off, allow and deny, send, and direction choices, plus the message
 * severity codes that UserMessageEventArgs stores as an int.
 */
namespace DalsaVio._Utils
{
    public enum eEnabledDisabledSetting
    {
        Enabled,
        Disabled
    }

    public enum eEnabledDisabled
    {
        Enabled,
        Disabled
    }

    public enum eEnabledDisabledUndefined
    {
        Enabled,
        Disabled,
        Undefined
    }

    public enum eAllowedDenied
    {
        Allowed,
        Denied
    }

    public enum eEnableDisable
    {
        Enable,
        Disable
    }

    public enum eSendAction
    {
        Update,
        SendAll
    }

    public enum eEnableDisableDelete
    {
        Enable,
        Disable,
        Delete
    }

    public enum eAllowedCDW
    {
        Allowed,
        Denied,
        DeniedWE
    }

    /// <summary>
    /// Up and Down cast to -1 and +1, so a cast value can be added to an index: 5 + (int)eUpDown.Up
    /// gives 4.
    /// </summary>
    public enum eUpDown
    {
        Up = -1,
        Down = +1,
        None = 2
    }

    public enum eAcceptDeny
    {
        Accept = 0,
        Deny = 1
    }

    /// <summary>
    /// The values do not rise in listed order: Warning is 3, below Notification at 12, so comparing
    /// them numerically does not rank them as listed.
    /// </summary>
    public enum eMessageSeverity
    {
        Notification = 12,
        Warning = 3, 
        Error = 13
    }
}
