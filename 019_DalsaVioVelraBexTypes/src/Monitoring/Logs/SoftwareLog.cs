/*
 * Extends Log with a module name, a log text and a sender code. The raw code is kept in _LogType,
 * and two properties read it: an "S" in either case means the server sent the log, and any other
 * value means an agent. GetDisplayValue localizes only LogMode and sends other ESoftwareInfo keys
 * to GetValue. ReplaceLogWildcard substitutes just the log text and the module name.
 */
namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
    using System;
    using System.Text;
    using DalsaVio.VelraBex.Plugins;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
    using DalsaVio._Localization;

    /// <summary>
    /// Description of the class SoftwareLog
    /// </summary>
    public class SoftwareLog : Log
    {
        public String ModName
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// Inside this class the simple name Log refers to this string property. That is why the
        /// base static GetAgentModeDisplayValue is called without the Log. prefix.
        /// </summary>
        public String Log
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// The raw sender code, set through LogType. An empty default reads as Agent. If null is
        /// assigned, both getters fail on ToUpper.
        /// </summary>
        private String _LogType = String.Empty;

        public ELogSender LogSender
        {
            get
            {
                // The whole string is compared after upper-casing, so "s" or "S" means Server, but
                // "Server" means Agent.
                if (_LogType.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Equals("S"))
                    return ELogSender.Server;

                return ELogSender.Agent;
            }
        }

        public String LogType
        {
            get
            {
                // The server label is localized, but "Agent" is returned as a literal.
                if (_LogType.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Equals("S"))
                    return Messages.GetString("Server", true);

                return "Agent";
            }
            set
            {
                _LogType = value;
            }
        }

        public override string GetDisplayValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(ESoftwareInfo), value))
                return String.Empty;

            switch ((ESoftwareInfo)value)
            {
                case ESoftwareInfo.LogMode:
                    return GetAgentModeDisplayValue(this.LogMode);
                default:
                {
                    return GetValue(value);
                }
            }
        }

        public override string GetValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(ESoftwareInfo), value))
                return String.Empty;

            switch ((ESoftwareInfo)value)
            {
                case ESoftwareInfo.Action:
                    return Action;
                case ESoftwareInfo.AD:
                    return AD;
                case ESoftwareInfo.HostName:
                    return HostName;
                case ESoftwareInfo.IP:
                    return IP;
                case ESoftwareInfo.HostId:
                    return HostId;
                case ESoftwareInfo.Log:
                    return this.Log;
                case ESoftwareInfo.LogMode:
                    return LogMode.ToString();
                case ESoftwareInfo.Status:
                    return Status;
                case ESoftwareInfo.Type:
                    // Returns the LogSender enum name, "Server" or "Agent", not the localized
                    // LogType text.
                    return LogSender.ToString();
                case ESoftwareInfo.UserName:
                    return UserName;
                case ESoftwareInfo.ModName:
                    return ModName;
                default:
                    // A defined key with no case here returns null.
                    return null;
            }
        }

        /// <summary>
        /// Only %LOG% and %MODNAME% are replaced. Shared Log fields such as %USERNAME% stay
        /// literal.
        /// </summary>
        public override string ReplaceLogWildcard(string description)
        {
            if (String.IsNullOrEmpty(description))
                return String.Empty;

            return description.Replace("%LOG%", Log).
                Replace("%MODNAME%", ModName);
        }
    }
}
