/*
 * SoftwareLog adds module name, log text and a sender code to a log entry. The code "S" means
 * server and anything else means agent, which drives both the display text and LogSender. GetValue
 * exposes each software column by eSoftwareInfo, so filter tests can read values generically.
 */
namespace DalsaVio.VelraBex._Types {
    using System;
    using System.Data;
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex.Plugins;
    
    public class SoftwareLog : Log {
        
        protected string _ModName = String.Empty;
        
        protected string _Log = String.Empty;
        
        /// <summary>
        /// Holds the raw sender code; the Type getter returns display text, not this value.
        /// </summary>
        protected String _Type = String.Empty;
        
        public SoftwareLog() : 
                base() {
        }
        
        public string ModName {
            get {
                return _ModName;
            }
            set {
                _ModName = value;
            }
        }
        
        public string Log {
            get {
                return _Log;
            }
            set {
                _Log = value;
            }
        }
        
        public String Type {
            get {
                // The code is uppercased first, so "s" and "S" both mean server; an empty or any
                // other code counts as agent.
                if(_Type.ToUpper().Equals("S")) {
                    return Messages.GetString("Server");
                }
                else {
                    return "Agent";
                }
            }
            set {
                _Type = value;
            }
        }
        
        public eLogSender LogSender {
            get {
                if(_Type.ToUpper().Equals("S")) {
                    return eLogSender.Server;
                }
                else {
                    return eLogSender.Agent;
                }
            }
        }

        public override string Description {
            get {
                string descr = base.Description;
                // An empty template falls back to "%LOG%", so the description is then the log text
                // alone; e.g. Log "disk full" gives "disk full".
                if (String.IsNullOrEmpty(descr))
                    descr = "%LOG%";
                return descr.Replace("%LOG%", this.Log);
            }
        }
        
        /// <summary>
        /// Type is answered with the LogSender enum name, "Server" or "Agent", not the localized
        /// Type text; LogMode uses ToString, and a value not in the switch returns null.
        /// </summary>
        public String GetValue(eSoftwareInfo softwareInfo) {
            switch (softwareInfo) {
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.Action:
                    return Action;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.AD:
                    return AD;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.HostName:
                    return Hostname;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.IP:
                    return IP;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.Log:
                    return Log;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.LogMode:
                    return AgentMode.ToString();
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.Status:
                    return Status;
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.Type:
                    return LogSender.ToString();
                case DalsaVio.VelraBex.Plugins.eSoftwareInfo.UserName:
                    return UserName;
            }
            return null;
        }
    }
}
