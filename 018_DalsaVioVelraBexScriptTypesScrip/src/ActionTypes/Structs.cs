/*
 * Enums for action lifetime and list mode, plus structs that hold only string constants and act as
 * named groups for them. The suppressed CA1815 warnings concern equality on value types, which
 * does not matter for structs that have no instance fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    #region EActionType

    public enum EActionType
    {
        /// <summary>
        /// Temporary follows as 1.
        /// </summary>
        Permanent = 0,

        Temporary
    }

    #endregion

    #region EWhitelistBlacklist

    public enum EWhitelistBlacklist
    {
        /// <summary>
        /// Blacklist follows as 1.
        /// </summary>
        Whitelist = 0,

        Blacklist
    }

    #endregion

    #region SWhitelistBlacklist

    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct SWhitelistBlacklist
    {
        public const string Whitelist = "__enum_whitelist__";
        public const string Blacklist = "__enum_blacklist__";
    }

    #endregion

    #region SActionNetworkEnforcement

    /// <summary>
    /// The same network enforcement strings are also declared in
    /// ScriptConfiguration.Structs.SActionNetworkEnforcement, where the key constant is named Arg
    /// instead of Arg1. Editing one copy does not change the other.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct SActionNetworkEnforcement
    {
        public const string Arg1 = "__param_action_networkenforcemnt1__";

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        public struct SNetworkEnforcement
        {
            /// <summary>
            /// These four constants follow the same order as the members of ENetworkEnforcement.
            /// </summary>
            public const string Allow = "__enum_networkenforcement_allow__";
            public const string Isolate = "__enum_networkenforcement_isolate__";
            public const string NoAccess = "__enum_networkenforcement_noaccess__";
            public const string NoRecommendation = "__enum_networkenforcement_norecommendation__";
        }
    }

    #endregion
}
