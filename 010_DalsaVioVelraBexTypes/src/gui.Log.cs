/*
 * SystemLog adds source, destination and option text to a log entry and substitutes the first two
 * into the description template. It also exposes every system column by eSystemInfo, so filter
 * tests can read a value generically.
 */
namespace DalsaVio.VelraBex._Types {
    using System;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex.Plugins;
    using DalsaVio._Utils;
    
    public class SystemLog : Log {
        
        /// <summary>
        /// The three text fields start empty, so an unset source or destination replaces its
        /// placeholder with nothing.
        /// </summary>
        protected string _Destination = String.Empty;
        
        protected string _Source = String.Empty;
        
        protected string _Option = string.Empty;
        
        public SystemLog() : 
                base() {
        }
        
        public string Destination {
            get {
                return _Destination;
            }
            set {
                _Destination = value;
            }
        }
        
        public string Source {
            get {
                return _Source;
            }
            set {
                _Source = value;
            }
        }
        
        public string Option {
            get {
                return _Option;
            }
            set {
                _Option = value;
            }
        }
        
        public override string Description {
            get {
                string descr = base.Description;
                // Example: "Moved %SOURCE% to %DETAIL%" with Source "A" and Destination "B"
                // becomes "Moved A to B"; Option is never substituted.
                descr = descr.Replace("%SOURCE%", Source);
                descr = descr.Replace("%DETAIL%",
                                      Destination);
                return descr;
            }
        }
        
        /// <summary>
        /// Each column maps to one property; LogMode and Rid are turned into text with ToString,
        /// and a value not listed in the switch returns null.
        /// </summary>
        public String GetValue(eSystemInfo systemInfo) {
            switch (systemInfo) {
                case eSystemInfo.Action:
                    return Action;
                case eSystemInfo.AD:
                    return AD;
                case eSystemInfo.Destination:
                    return Destination;
                case eSystemInfo.HostName:
                    return Hostname;
                case eSystemInfo.IP:
                    return IP;
                case eSystemInfo.LogMode:
                    return AgentMode.ToString();
                case eSystemInfo.Option:
                    return Option;
                case eSystemInfo.Rid:
                    return Rid.ToString();
                case eSystemInfo.Source:
                    return Source;
                case eSystemInfo.Status:
                    return Status;
                case eSystemInfo.UserName:
                    return UserName;
            }
            return null;
        }
    }
}
