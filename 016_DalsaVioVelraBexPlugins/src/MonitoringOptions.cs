/*
 * Holds the log-monitoring settings shown in a property grid, each instance seeded from
 * Core.Instance.Configuration and clamped on assignment to ThreadedRequest limits. A static
 * constructor builds one colour map shared by all instances. It reads lines shaped like COLOR_name
 * = "r g b" from an embedded resource and makes an opaque brush for each name. A DEFAULT entry
 * exists once loading ends, even if it failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DalsaVio.VelraBex.Wizards;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins.Properties;

using DalsaVio._Controls;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    public class MonitoringOptions
    {
        /// <summary>
        /// Each instance copies these configuration values once, when it is constructed; the fields
        /// do not track the configuration afterwards.
        /// </summary>
        public int _AlertMonitotingInterval = Core.Instance.Configuration._AlertMonitotingInterval;
        private int _AlertsPerPage = Core.Instance.Configuration.AlertsPerPage;
        private string _Db = Core.Instance.Configuration.Db;

        [LocalizableNameAttribute("Monitoring Database")]
        [LocalizableCategoryAttribute("Misc Options", 0, 37)]
        [TypeConverterAttribute(typeof(DalsaVio.VelraBex._Types.MonitoringDatabaseConverter))]
        [BrowsableAttribute(false)]
        [RankAttribute(2)]
        [EnumDisplayControlAttribute(null, typeof(DalsaVio.VelraBex._Types.eMonitoringDatabase), typeof(EnumDisplayControl), true, false, false, false)]
        public string Db
        {
            get { return _Db; }
            set { _Db = value; }
        }

        [LocalizableNameAttribute("Number of Logs per Page")]
        [LocalizableCategoryAttribute("Misc Options", 0, 37)]
        [RankAttribute(0)]
        public int AlertsPerPage
        {
            get { return _AlertsPerPage; }
            set
            {
                _AlertsPerPage = value;
                // Clamps to the range MinPerPage to MaxPerPage, so a value below the minimum
                // becomes MinPerPage and one above the maximum becomes MaxPerPage.
                _AlertsPerPage = Math.Max(ThreadedRequest.MinPerPage, Math.Min(_AlertsPerPage, ThreadedRequest.MaxPerPage));
            }
        }

        [LocalizableNameAttribute("Log Monitoring Refresh Time (ms)")]
        [LocalizableCategoryAttribute("Misc Options", 0, 37)]
        [RankAttribute(1)]
        public int AlertMonitotingInterval
        {
            get { return _AlertMonitotingInterval; }
            set
            {
                _AlertMonitotingInterval = value;
                // Clamps the same way, between MinInterval and MaxInterval.
                _AlertMonitotingInterval = Math.Max(ThreadedRequest.MinInterval, Math.Min(_AlertMonitotingInterval, ThreadedRequest.MaxInterval));
            }
        }

        private const string FILEPATH = "DalsaVio.VelraBex.Plugins._2_LogMonitoring.Color.txt";

        private static Dictionary<string, SolidBrush> m_ColorMap;
        private static System.Text.RegularExpressions.Regex m_reg;

        /// <summary>
        /// Returns the shared dictionary itself, so a change made by any caller is seen by all of
        /// them.
        /// </summary>
        public static IDictionary<string, SolidBrush> ColorMap
        {
            get
            {
                return m_ColorMap;
            }
        }
        static MonitoringOptions()
        {
            m_ColorMap = new Dictionary<string, SolidBrush>();

            // Captures the name and three digit runs, allowing one whitespace character on each
            // side of the equals sign: COLOR_ERROR = "255 0 0" yields ERROR, 255, 0, 0.
            m_reg = new System.Text.RegularExpressions.Regex(@"COLOR_([^ ]+)\s=\s""(\d+)\s*(\d+)\s*(\d+)\s*""");
            
            try
            {
                using (Stream S = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(FILEPATH))
                {
                    if (S != null)
                    {
                        TextReader reader = new StreamReader(S);

                        while (reader.Peek() > 0)
                        {
                            string line = reader.ReadLine();

                            System.Text.RegularExpressions.MatchCollection mc = m_reg.Matches(line);

                            // Lines with no match or with several matches are skipped, and when a
                            // name repeats, the first entry is kept.
                            if (mc.Count == 1 && mc[0].Groups.Count == 5
                                && !m_ColorMap.ContainsKey(mc[0].Groups[1].Value))
                            {
                                // Alpha is fixed at 255. A component above 255 makes FromArgb
                                // throw, and the catch below then ends loading for all later
                                // lines.
                                m_ColorMap[mc[0].Groups[1].Value] = new SolidBrush(Color.FromArgb(255, int.Parse(mc[0].Groups[2].Value), int.Parse(mc[0].Groups[3].Value), int.Parse(mc[0].Groups[4].Value)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The map keeps the entries parsed before the failure.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Log);
            }
            finally
            {
                // This runs in finally, so DEFAULT is present even when the resource is missing or
                // parsing stopped early.
                if (!m_ColorMap.ContainsKey("DEFAULT"))
                {
                    m_ColorMap["DEFAULT"] = new SolidBrush(Color.FromArgb(255, 233, 233, 233));
                }
            }
        }
    }
}
