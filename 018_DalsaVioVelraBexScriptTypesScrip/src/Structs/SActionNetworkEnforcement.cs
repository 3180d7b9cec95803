/*
 * String constants for the network enforcement action, grouped in structs that have no instance
 * fields. The nested struct holds one constant for each ENetworkEnforcement outcome.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Structs
{
    #region SActionNetworkEnforcement

    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct SActionNetworkEnforcement
    {
        /// <summary>
        /// Holds the same text as SActionNetworkEnforcement.Arg1 in the ActionTypes namespace, so a
        /// change to either string has to be made in both.
        /// </summary>
        public const string Arg = "__param_action_networkenforcemnt1__";

        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public struct SNetworkEnforcement
        {
            public const string Allow = "__enum_networkenforcement_allow__";
            public const string Isolate = "__enum_networkenforcement_isolate__";
            public const string NoAccess = "__enum_networkenforcement_noaccess__";
            public const string NoRecommendation = "__enum_networkenforcement_norecommendation__";
        }
    }

    #endregion
}
