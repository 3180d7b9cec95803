/*
 * Widens a TrustedApplication rule from a SystemLog entry by enabling the permission flag that
 * matches the logged action name. It only ever enables flags, never clears them, and its return
 * value reports whether the action was recognized.
 */
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    internal sealed class TrustActionLog
    {
        /// <summary>
        /// Private constructor: the class is used only through its static method.
        /// </summary>
        private TrustActionLog()
        {
        }

        public static bool AddTrustOnRule(TrustedApplication rule, SystemLog log)
        {
            bool oRet = true;

            // Any action starting with SOCK-, in any letter case, enables sockets; for example,
            // sock-connect matches.
            if (log.Action.StartsWith("SOCK-", System.StringComparison.InvariantCultureIgnoreCase))
            {
                rule.Socket = eTrustEnabledDisabled.Enabled;
            }
            else
            {
                // The remaining names must match exactly, including case, so OPEN enables Files
                // while open falls through to default.
                switch (log.Action)
                {
                    case "ATTACH-PROCESS":
                        rule.Attachement = eTrustEnabledDisabled.Enabled;
                        rule.AttachementDst = eTrustEnabledDisabled.Enabled;
                        break;
                    case "LOAD-OBJECT":
                        rule.Dll = eTrustEnabledDisabled.Enabled;
                        break;
                    case "ACCESS-REG":
                        rule.Registry = eTrustEnabledDisabled.Enabled;
                        break;
                    case "SU":
                    case "PROCESS-INFORMATION":
                        rule.Privileges = eTrustEnabledDisabled.Enabled;
                        break;
                    case "CREATE":
                    case "OPEN":
                        rule.Files = eTrustEnabledDisabled.Enabled;
                        break;
                    case "KEYLOG":
                    case "HOOK":
                        rule.Windows = eTrustEnabledDisabled.Enabled;
                        break;
                    case "OVERFLOW":
                        rule.OverFlow = eTrustEnabledDisabled.Enabled;
                        break;
                    case "REBOOT":
                        rule.Reboot = eTrustEnabledDisabled.Enabled;
                        break;
                    default:
                        // Unknown actions leave the rule unchanged and return false.
                        oRet = false;
                        break;
                }
            }
            return oRet;
        }
    }
}
