/*
 * Builds, once in the static constructor, a color table for log entries from an embedded text
 * resource and a fixed table of agent status colors, then serves lookups from both. The resource
 * is read line by line with a regular expression, and a DEFAULT entry is ensured so every lookup
 * has a fallback.
 */
using static DalsaVio._Controls.Drawing;
using DalsaVio._Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring
{
    public static class LogEvents
    {
        private const string FILEPATH = "DalsaVio.VelraBex.Plugins._2_LogMonitoring.ssmonRes-colors.sro";

        static LogEvents()
        {
            _ColorMap = new Dictionary<string, SolidBrush>();
            LogEvents.s_AgentStatusColorMap = new Dictionary<string, System.Drawing.Color>();
            // Matches a line such as COLOR_ABC = "10 20 30": group 1 is the name after COLOR_,
            // groups 2 to 4 are the three numbers.
            m_reg = new Regex("COLOR_([^ ]+)\\s=\\s\"(\\d+)\\s*(\\d+)\\s*(\\d+)\\s*\"");
            LogEvents.LoadEventsColors();
        }

        private static void LoadEventsColors()
        {
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FILEPATH))
                {
                    if (stream != null)
                    {
                        TextReader textReader = new StreamReader(stream);
                        // Reading stops as soon as Peek returns zero or less, which includes the
                        // end of the stream.
                        while (textReader.Peek() > 0)
                        {
                            string line = textReader.ReadLine();
                            MatchCollection matches = m_reg.Matches(line);
                            // Only lines with exactly one match are used, and the first line for a
                            // given name wins. For the example line, key ABC gets a brush with
                            // alpha 200 and red, green, blue 10, 20, 30.
                            if (matches.Count == 1 && matches[0].Groups.Count == 5 && !_ColorMap.ContainsKey(matches[0].Groups[1].Value))
                            {
                                _ColorMap[matches[0].Groups[1].Value] = new SolidBrush(Color.FromArgb(200, Int32.Parse(matches[0].Groups[2].Value), Int32.Parse(matches[0].Groups[3].Value), Int32.Parse(matches[0].Groups[4].Value)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A number that Int32.Parse or Color.FromArgb rejects ends the loading here;
                // entries read before it are kept.
                Logger.Instance.ShowException(ex, Logger.eLogMode.tracelog, false);
            }
            finally
            {
                // Runs even after a failure, so the DEFAULT key, light grey at full opacity, is
                // present for the fallbacks below.
                if (!_ColorMap.ContainsKey("DEFAULT"))
                {
                    _ColorMap["DEFAULT"] = new SolidBrush(Color.FromArgb(255, 233, 233, 233));
                }
            }

            LogEvents.s_AgentStatusColorMap.Add("CONNECTED", Colors.LoadEvent_Connected);
            LogEvents.s_AgentStatusColorMap.Add("DISCONNECTED", Colors.LoadEvent_Disconnected);
            LogEvents.s_AgentStatusColorMap.Add("OLD_CONF", Colors.LoadEvent_OldConf);
            LogEvents.s_AgentStatusColorMap.Add("NO_CONF", Colors.LoadEvent_NoConf);
            LogEvents.s_AgentStatusColorMap.Add("ERROR", Colors.LoadEvent_Error);
        }

        private static Dictionary<string, SolidBrush> _ColorMap;

        /// <summary>
        /// Tries the key action_status, then action alone, then status alone, then DEFAULT; for
        /// action A and status B the first key tried is A_B.
        /// </summary>
        public static SolidBrush ResolveLogColor(string action, string status)
        {
            string click = string.Format("{0}_{1}", action, status);
            if (_ColorMap.ContainsKey(click))
            {
                return _ColorMap[click];
            }
            if (_ColorMap.ContainsKey(action))
            {
                return _ColorMap[action];
            }
            if (_ColorMap.ContainsKey(status))
            {
                return _ColorMap[status];
            }
            return _ColorMap["DEFAULT"];
        }

        private static readonly Dictionary<string, Color> s_AgentStatusColorMap;

        public static Color ResolveAgentStatusColor(string status)
        {
            if (s_AgentStatusColorMap.ContainsKey(status))
            {
                return s_AgentStatusColorMap[status];
            }
            // An unknown agent status falls back to the color of the DEFAULT brush.
            return _ColorMap["DEFAULT"].Color;
        }

        private static Regex m_reg;
    }
}
