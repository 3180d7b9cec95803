/*
 * Keeps one shared instance that loads the log filter lists per alert type from the database and
 * uses them to fill a log's short and long descriptions. The instance is built when the class is
 * first used. The field initializer resolves the console language before the constructor body runs
 * RefreshLogsFilters. FillLogDescriptions picks the list for the log's runtime type, takes the
 * first matching filter, and writes its message for that language with wildcards and variables
 * replaced.
 */
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring
{
    class LogDescriptionManager
    {
        private static LogDescriptionManager _Instance = new LogDescriptionManager();

        public static LogDescriptionManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Computed once per instance. The enum value pt_br becomes "pt-BR", the culture name under
        /// which the translations are stored.
        /// </summary>
        private readonly string ConsoleLanguage = new System.Globalization.CultureInfo(Core.Instance.Configuration.Language.ToString().Replace("_", "-")).Name;

        /// <summary>
        /// One list per alert type, each replaced as a whole on refresh and searched in order by
        /// FillLogDescriptions.
        /// </summary>
        private List<FilterParams> _SoftwareFilters = new List<FilterParams>();
        private List<FilterParams> _SystemFilters = new List<FilterParams>();
        private List<FilterParams> _NetworkFilters = new List<FilterParams>();
        private List<FilterParams> _DeviceFilters = new List<FilterParams>();

        private LogDescriptionManager()
        {
            RefreshLogsFilters();
        }

        /// <summary>
        /// Reloads the filter lists; if the stored procedure returns a nonzero code, all lists stay
        /// as they were.
        /// </summary>
        public void RefreshLogsFilters()
        {
            ArrayList alarray = new ArrayList();
            ELegacyDBState state = ELegacyDBState.None;
            String version = String.Empty;
            int errorcode = DalsaVio.VelraBex._Utils.CtxStoredProcedures.GetLogsCategories(Core.Instance.DatabaseConnection, ref alarray, ref state, ref version);
            if (errorcode != 0)
                return;

            // A list is cleared only when a category of its type is returned, so a type missing
            // from the result keeps its old filters. If a type comes back twice, the later
            // category wins, and other alert types are ignored.
            foreach (LogCategory logCategory in alarray)
            {
                switch (logCategory.LogType)
                {
                    case EAlertType.Software:
                        _SoftwareFilters.Clear();
                        _SoftwareFilters.AddRange(logCategory.Filters.ToList());
                        break;
                    case EAlertType.System:
                        _SystemFilters.Clear();
                        _SystemFilters.AddRange(logCategory.Filters.ToList());
                        break;
                    case EAlertType.Network:
                        _NetworkFilters.Clear();
                        _NetworkFilters.AddRange(logCategory.Filters.ToList());
                        break;
                    case EAlertType.Device:
                        _DeviceFilters.Clear();
                        _DeviceFilters.AddRange(logCategory.Filters.ToList());
                        break;
                }
            }
        }

        public void FillLogDescriptions(Log log)
        {
            FilterParams logFilter = null;
            SoftwareLog softwareLog = log as SoftwareLog;
            SystemLog systemLog = log as SystemLog;
            NetworkLog networkLog = log as NetworkLog;
            DeviceLog deviceLog = log as DeviceLog;

            // The first cast that succeeds chooses the list, and Find returns the first filter in
            // list order whose Matches is true.
            if (softwareLog != null)
                logFilter = _SoftwareFilters.Find(logFilter2 => logFilter2.Matches(softwareLog));
            else if (systemLog != null)
                logFilter = _SystemFilters.Find(logFilter2 => logFilter2.Matches(systemLog));
            else if (networkLog != null)
                logFilter = _NetworkFilters.Find(logFilter2 => logFilter2.Matches(networkLog));
            else if (deviceLog != null)
                logFilter = _DeviceFilters.Find(logFilter2 => logFilter2.Matches(deviceLog));

            // With no matching filter, or below with no FilterMessage for the console language,
            // the log's descriptions are left unchanged.
            if (logFilter == null)
                return;

            FilterMessage msg = logFilter.TranslationCollection[ConsoleLanguage] as FilterMessage;
            if (msg == null)
                return;

            // Wildcards from the log are substituted first, and the result then goes through
            // Messages.ReplaceVariables.
            log.ShortDescription = Messages.ReplaceVariables(log.ReplaceLogWildcard(msg.ShortMessage));
            log.LongDescription = Messages.ReplaceVariables(log.ReplaceLogWildcard(msg.LongMessage));
        }
    }
}
