/*
 * Abstract base for monitoring log records. It holds the fields that DeviceLog, NetworkLog and
 * SoftwareLog share: identifiers, host data, user, action, status, timestamp and LogMode.
 * Subclasses override GetValue and GetDisplayValue to expose fields by their own enum key, and
 * they must implement ReplaceLogWildcard. The base versions of the two getters throw
 * NotImplementedException. GetAgentModeDisplayValue is static so that each subclass can turn
 * LogMode into the same localized label.
 */
namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using DalsaVio._Utils;
    using System.Globalization;
    using DalsaVio.VelraBex.Types.CommonConfiguration;
    using DalsaVio._Localization;

    /// <summary>
    /// Description of the class Log
    /// </summary>
    public abstract class Log
    {
        public long Id
        {
            get;
            set;
        }

        public uint Rid
        {
            get;
            set;
        }

        /// <summary>
        /// Reinterprets the unsigned Rid as a signed int. In the default unchecked context, values
        /// above int.MaxValue wrap: 4294967295 gives "-1".
        /// </summary>
        public String URid
        {
            get
            {
                return ((int)Rid).ToString(CultureInfo.InvariantCulture);
            }
        }

        public int Index
        {
            get;
            set;
        }

        public String AD
        {
            get;
            set;
        } = String.Empty;

        public String HostName
        {
            get;
            set;
        } = String.Empty;

        public String IP
        {
            get;
            set;
        } = String.Empty;

        public String HostId
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// Defaults to "0" rather than empty, so a %MD5% placeholder shows "0" when no hash was
        /// set.
        /// </summary>
        public String MD5
        {
            get;
            set;
        } = "0";

        /// <summary>
        /// Each new record starts with the local time at construction, until SetDateFromTimestamp
        /// or the setter replaces it.
        /// </summary>
        public DateValue Date
        {
            get;
            set;
        } = new DateValue(DateTime.Now);

        [Browsable(false)]
        public virtual String ShortDescription
        {
            get;
            set;
        }

        [Browsable(false)]
        public virtual String LongDescription
        {
            get;
            set;
        }

        public String Action
        {
            get;
            set;
        } = "";

        public String Status
        {
            get;
            set;
        } = String.Empty;

        public String UserName
        {
            get;
            set;
        } = String.Empty;

        [LocalizableEnumTypeConverter(new String[] {"__cnx_state_normal__", 
            "__cnx_state_warning__", "__cnx_state_standby__", "__cnx_state_rulewarning__"}, typeof(ECnxStates))]
        public ECnxStates LogMode
        {
            get;
            set;
        } = ECnxStates.Normal;

        /// <summary>
        /// Converts the value from Unix time, then from local time to UTC, both through DateUtils.
        /// The result overwrites Time on the existing Date object instead of assigning a new
        /// DateValue.
        /// </summary>
        public void SetDateFromTimestamp(Int64 value)
        {
            Date.Time = DateUtils.DateTimeLocalToUtc(DateUtils.DateTimeFromUnixTime(value));
        }

        /// <summary>
        /// Maps the four ECnxStates members to the same localization keys listed on LogMode's type
        /// converter, so a new state must be added in both places. Any other value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        public static String GetAgentModeDisplayValue(ECnxStates logMode)
        {
            switch (logMode)
            {
                case ECnxStates.Normal:
                    return Messages.GetString("__cnx_state_normal__", true);
                case ECnxStates.Warning:
                    return Messages.GetString("__cnx_state_warning__", true);
                case ECnxStates.Standby:
                    return Messages.GetString("__cnx_state_standby__", true);
                case ECnxStates.RuleWarning:
                    return Messages.GetString("__cnx_state_rulewarning__", true);
                default:
                    throw new InvalidEnumArgumentException("LogMode");
            }
        }

        /// <summary>
        /// The base throws, so every subclass that is read by key has to override this and
        /// GetDisplayValue.
        /// </summary>
        public virtual String GetValue(Enum value)
        {
            throw new NotImplementedException();
        }

        public virtual String GetDisplayValue(Enum value)
        {
            throw new NotImplementedException();
        }


        public abstract String ReplaceLogWildcard(String description);
    }
}
