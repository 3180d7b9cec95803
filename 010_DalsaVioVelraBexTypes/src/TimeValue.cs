/*
 * Represents a duration as days, hours, minutes and seconds, where flags in the format choose
 * which parts exist. FromSeconds splits a raw count in the format's smallest unit into parts,
 * FromString parses text into parts with FromCompactString as its fallback, and ToString renders
 * the parts. The part setters clamp each value depending on which larger unit the format includes.
 * Text parsing sets the parts without updating Time, except that a bare number goes through
 * FromSeconds.
 */
using System;
using System.Text;
using DalsaVio._Types;
using DalsaVio;
using DalsaVio._Localization;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace DalsaVio.VelraBex._Types
{
    public sealed class TimeValue
    {
        /// <summary>
        /// Parts of the duration; each is shown, and counted by ToSeconds, only when its flag is in
        /// _Format.
        /// </summary>
        private int _days, _hours, _minutes, _seconds;
        /// <summary>
        /// Raw count from FromSeconds or the Time setter, in the format's smallest unit (seconds
        /// for InitFromSeconds); the text parsers do not keep it in step with the parts.
        /// </summary>
        private int _Time;
        private string _strTime = "0";

        private eTimeValueFormat _Format = eTimeValueFormat.DHMS;

        public TimeValue(eTimeValueFormat format)
        {
            _Format = format;
        }

        public TimeValue(int time, eTimeValueFormat format)
            : this(format)
        {
            FromSeconds(time);
        }


        /// <summary>
        /// Smallest-format units per day, multiplying in only the factors for units the format has:
        /// DHMS gives 60*60*24 = 86400, days and hours gives 24, hours and minutes gives 60*24 =
        /// 1440.
        /// </summary>
        private int DaysRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                    ratio *= 60;
                if (IsMinutes)
                    ratio *= 60;
                if (IsHours)
                    ratio *= 24;
                return ratio;
            }
        }

        /// <summary>
        /// Smallest-format units per hour, e.g. 3600 in DHMS and 60 in an hours-and-minutes format.
        /// </summary>
        private int HoursRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                    ratio *= 60;
                if (IsMinutes)
                    ratio *= 60;
                return ratio;
            }
        }

        private int MinutesRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                    ratio *= 60;
                return ratio;
            }
        }


        private bool IsDays
        {
            get
            {
                if ((_Format & eTimeValueFormat.Days) == eTimeValueFormat.Days)
                    return true;
                return false;
            }
        }

        private bool IsHours
        {
            get
            {
                if ((_Format & eTimeValueFormat.Hours) == eTimeValueFormat.Hours)
                    return true;
                return false;
            }
        }

        private bool IsMinutes
        {
            get
            {
                if ((_Format & eTimeValueFormat.Minutes) == eTimeValueFormat.Minutes)
                    return true;
                return false;
            }
        }

        private bool IsSeconds
        {
            get
            {
                if ((_Format & eTimeValueFormat.Seconds) == eTimeValueFormat.Seconds)
                    return true;
                return false;
            }
        }


        [Browsable(false)]
        public int Days
        {
            get { return _days; }
            // Clamped to 0..365 whatever the format.
            set
            {
                _days = Math.Max(0, value);
                _days = Math.Min(_days, 365);
            }
        }

        [Browsable(false)]
        public int Hours
        {
            get { return _hours; }
            // Capped at 23 only when days exist to take the overflow; without days, hours can hold
            // any total, e.g. 30 in an hours-and-minutes format.
            set
            {
                _hours = Math.Max(0, value);
                if (IsDays)
                    _hours = Math.Min(_hours, 23);
            }
        }

        [Browsable(false)]
        public int Minutes
        {
            get { return _minutes; }
            // Capped at 59 only when the format has hours; otherwise minutes may exceed an hour,
            // and seconds below follow the same rule with minutes.
            set
            {
                _minutes = Math.Max(0, value);
                if (IsHours)
                    _minutes = Math.Min(_minutes, 59);
            }
        }

        [Browsable(false)]
        public int Seconds
        {
            get { return _seconds; }
            set
            {
                _seconds = Math.Max(0, value);
                if (IsMinutes)
                    _seconds = Math.Min(_seconds, 59);
            }
        }

        private string days
        {
            get
            {
                // Two-digit padded count, then the localized day word and two spaces, or nothing
                // when the format lacks days.
                if (IsDays)
                    return ((_days < 10) ? "0" + _days.ToString() : _days.ToString()) + " " + Messages.GetString("day(s)") + "  ";
                return string.Empty;
            }
        }

        private string hours
        {
            get
            {
                // Zero-padded to two digits with an h suffix; minutes and seconds below use m and
                // s the same way.
                if (IsHours)
                    return ((_hours < 10) ? "0" + _hours.ToString() : _hours.ToString()) + "h";
                return string.Empty;
            }
        }

        private string minutes
        {
            get
            {
                if (IsMinutes)
                    return ((_minutes < 10) ? "0" + _minutes.ToString() : _minutes.ToString()) + "m";
                return string.Empty;
            }
        }

        private string seconds
        {
            get
            {
                if (IsSeconds)
                    return ((_seconds < 10) ? "0" + _seconds.ToString() : _seconds.ToString()) + "s";
                return string.Empty;
            }
        }

        [Browsable(false)]
        public int Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        public string strTime
        {
            get
            {
                // Rebuilt on every read, so text stored through the setter is replaced before it
                // is returned.
                _strTime = ToString();
                return _strTime;
            }
            set { _strTime = value; }
        }

        public override string ToString()
        {
            // Joins only the parts in the format, e.g. 1 h 2 m 3 s in an hours-minutes-seconds
            // format gives 01h02m03s.
            return days + hours + minutes + seconds;
        }

        /// <summary>
        /// Totals real seconds whatever the format's smallest unit, counting only parts in the
        /// format: days 1 and hours 2 in a days-and-hours format give 86400 + 7200 = 93600.
        /// </summary>
        public int ToSeconds()
        {
            int d = 0;
            int h = 0;
            int m = 0;
            int s = 0;
            if (IsDays)
                d = _days * 24 * 60 * 60;
            if (IsHours)
                h = _hours * 60 * 60;
            if (IsMinutes)
                m = _minutes * 60;
            if (IsSeconds)
                s = _seconds;

            return d + h + m + s;
        }

        /// <summary>
        /// Splits a count that is always in seconds, using fixed unit sizes instead of the ratios.
        /// In DHMS, 90061 gives 1 day, 1 hour, 1 minute and 1 second. Parts outside the format keep
        /// their values but are still subtracted.
        /// </summary>
        internal void InitFromSeconds(int seconds)
        {
            _Time = seconds;
            if ((_Format & eTimeValueFormat.Days) == eTimeValueFormat.Days)
                Days = _Time / (24 * 60 * 60);
            if ((_Format & eTimeValueFormat.Hours) == eTimeValueFormat.Hours)
                Hours = (_Time - _days * 24 * 60 * 60) / (60 * 60);
            if ((_Format & eTimeValueFormat.Minutes) == eTimeValueFormat.Minutes)
                Minutes = (_Time - _days * 24 * 60 * 60 - Hours * 60 * 60) / (60);
            if ((_Format & eTimeValueFormat.Seconds) == eTimeValueFormat.Seconds)
                Seconds = _Time - _days * 24 * 60 * 60 - _hours * 60 * 60 - _minutes * 60;
        }

        public void FromSeconds(string seconds)
        {
            // Text that does not parse leaves Time as it was, so the parts are re-derived from the
            // previous count.
            try
            {
                _Time = int.Parse(seconds);
            }
            catch (Exception)
            {
            }
            FromSeconds(_Time);
        }

        /// <summary>
        /// Splits a count in the format's smallest unit, subtracting the larger parts through the
        /// ratios. In an hours-and-minutes format, 125 gives Hours 125/60 = 2 and Minutes 125 -
        /// 2*60 = 5.
        /// </summary>
        public void FromSeconds(int seconds)
        {
            _Time = seconds;
            if ((_Format & eTimeValueFormat.Days) == eTimeValueFormat.Days)
                Days = _Time / DaysRatio;
            if ((_Format & eTimeValueFormat.Hours) == eTimeValueFormat.Hours)
                Hours = (_Time - _days * DaysRatio) / HoursRatio;
            // Reads Hours and Minutes back through their getters, so the subtraction uses values
            // after the setters' clamps.
            if ((_Format & eTimeValueFormat.Minutes) == eTimeValueFormat.Minutes)
                Minutes = (_Time - _days * DaysRatio - Hours * HoursRatio) / (MinutesRatio);
            if ((_Format & eTimeValueFormat.Seconds) == eTimeValueFormat.Seconds)
                Seconds = _Time - _days * DaysRatio - Hours * HoursRatio - Minutes * MinutesRatio;
        }

        public static string ToString(TimeValue time)
        {
            return time.ToString();
        }

        // no days separator
        private void FromCompactString(String time)
        {
            // 00j00h00m00s | 00d00h00m00s
            Regex r1 = new Regex("^((\\d\\d?)[dj](\\d\\d?)h(\\d\\d?)m(\\d\\d?)s?)$");
            // Each number is one or two digits, d and j are both accepted as the day letter, and
            // group 1 is the whole text, so captures start at group 2. Parts the text does not
            // name keep their earlier values.
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                Minutes = int.Parse(m.Groups[4].ToString());
                Seconds = int.Parse(m.Groups[5].ToString());
                return;
            }
            // 00h00m00s
            r1 = new Regex("^((\\d\\d?)h(\\d\\d?)m(\\d\\d?)s?)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Hours = int.Parse(m.Groups[2].ToString());
                Minutes = int.Parse(m.Groups[3].ToString());
                Seconds = int.Parse(m.Groups[4].ToString());
                return;
            }
            // 00j00h00m
            r1 = new Regex("^((\\d\\d?)[jd](\\d\\d?)h(\\d\\d?)m?)$");
            // The last unit letter is optional here, so 1d2h3 and 1d2h3m both give 1 day, 2 hours,
            // 3 minutes.
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                Minutes = int.Parse(m.Groups[4].ToString());
                return;
            }
            // 00m00s
            r1 = new Regex("^((\\d\\d?)m(\\d\\d?)s?)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Minutes = int.Parse(m.Groups[2].ToString());
                Seconds = int.Parse(m.Groups[3].ToString());
                return;
            }
            // 00j00h
            r1 = new Regex("^((\\d\\d?)[jd]\\s*(\\d\\d?)h?)$");
            // Whitespace may follow the day letter, so 2d 5 gives 2 days and 5 hours.
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                return;
            }
            // 00h00m
            r1 = new Regex("^((\\d\\d?)h(\\d\\d?)m?)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Hours = int.Parse(m.Groups[2].ToString());
                Minutes = int.Parse(m.Groups[3].ToString());
                return;
            }
            // 00s
            r1 = new Regex("^((\\d\\d?)s)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Seconds = int.Parse(m.Groups[2].ToString());
                return;
            }
            // 00j
            r1 = new Regex("^((\\d\\d?)[jd])$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                return;
            }
            // 00h
            r1 = new Regex("^((\\d\\d?)h)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Hours = int.Parse(m.Groups[2].ToString());
                return;
            }
            // 00m
            r1 = new Regex("^((\\d\\d?)m)$");
            if (r1.IsMatch(time))
            {
                Match m = r1.Match(time);
                Minutes = int.Parse(m.Groups[2].ToString());
                return;
            }
            // Reached when no form matches, e.g. 5x, or 100h since each number allows at most two
            // digits.
            throw new DalsaVioException(Messages.GetString("Invalid Time Format"));
        }

        /// <summary>
        /// Adds days and hours without checking the format, unlike ToSeconds.
        /// </summary>
        public int GetTotalHours()
        {
            return ((_days * 24) + _hours);
        }

        /// <summary>
        /// Builds on GetTotalHours: 1 day, 2 h, 3 m, 4 s gives 26*3600 + 180 + 4 = 93784.
        /// </summary>
        public int GetTotalSecond()
        {
            return (GetTotalHours() * 3600) + (_minutes * 60) + (_seconds);
        }

        // days / hours / minutes / seconds
        public void FromString(String time)
        {
            // Kept to tell, further down, whether a day-word prefix was removed.
            string original = time;
            // days
            Regex r1 = new Regex("^\\s*(\\d+)\\s*" + "day(s)".Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex r2 = new Regex("^\\s*(\\d+)\\s*" + "jour(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex r3 = new Regex("^\\s*(\\d+)\\s*" + "tag(e)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex r4 = new Regex("^\\s*(\\d+)\\s*" + "día(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex r5 = new Regex("^\\s*(\\d+)\\s*" + "dia(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            // A leading count followed by one of the five day words, in any letter case and with
            // its literal parentheses as in day(s), is taken as days and removed. The count goes
            // straight into _days, skipping the 0..365 clamp. Example: 2 Jour(s) 03h sets 2 days
            // and leaves 03h.
            if (r1.IsMatch(time.ToLower()))
            {
                string sdays = (time.Substring(0, time.IndexOf("day(s)", StringComparison.OrdinalIgnoreCase)).Trim());
                _days = int.Parse(sdays);
                time = time.Substring(time.IndexOf("day(s)", StringComparison.OrdinalIgnoreCase) + "day(s)".Length).Trim();
            }
            else if (r2.IsMatch(time.ToLower()))
            {
                string sdays = (time.Substring(0, time.IndexOf("jour(s)", StringComparison.OrdinalIgnoreCase)).Trim());
                _days = int.Parse(sdays);
                time = time.Substring(time.IndexOf("jour(s)", StringComparison.OrdinalIgnoreCase) + "jour(s)".Length).Trim();
            }
            else if (r3.IsMatch(time.ToLower()))
            {
                string sdays = (time.Substring(0, time.IndexOf("Tag(e)", StringComparison.OrdinalIgnoreCase)).Trim());
                _days = int.Parse(sdays);
                time = time.Substring(time.IndexOf("Tag(e)", StringComparison.OrdinalIgnoreCase) + "Tag(e)".Length).Trim();
            }
            else if (r4.IsMatch(time.ToLower()))
            {
                string sdays = (time.Substring(0, time.IndexOf("día(s)", StringComparison.OrdinalIgnoreCase)).Trim());
                _days = int.Parse(sdays);
                time = time.Substring(time.IndexOf("día(s)", StringComparison.OrdinalIgnoreCase) + "día(s)".Length).Trim();
            }
            else if (r5.IsMatch(time.ToLower()))
            {
                string sdays = (time.Substring(0, time.IndexOf("Dia(s)", StringComparison.OrdinalIgnoreCase)).Trim());
                _days = int.Parse(sdays);
                time = time.Substring(time.IndexOf("Dia(s)", StringComparison.OrdinalIgnoreCase) + "Dia(s)".Length).Trim();
            }

            // Only a day count was given: the other parts keep their values and the final clamps
            // are not reapplied.
            if (string.IsNullOrEmpty(time)) return;

            // Accepts one to four colon-separated groups of one or two digits, or a single digit
            // run of any length; anything else, such as 02h03m, goes to FromCompactString.
            Regex r = new Regex("^(\\d\\d?:\\d\\d?:\\d\\d?:\\d\\d?|\\d\\d?:\\d\\d?:\\d\\d?|\\d\\d?:\\d\\d?|\\d\\d?|\\d+)$");
            if (!r.IsMatch(time))
            {
                FromCompactString(time);
                return;
            }

            string[] split = time.Split(':');
            // A bare number is a raw count in the format's smallest unit, e.g. 90 in an
            // hours-and-minutes format gives 1 h 30 m.
            if (split.Length == 1)
            {
                int s = int.Parse(split[0]);
                FromSeconds(s);
            }
            else if (split.Length == 2)
            {
                // Two groups fill the largest adjacent pair the format has: in DHMS 3:15 means 3
                // days and 15 hours, in an hours-minutes-seconds format 3 h 15 m.
                int d = int.Parse(split[1]);
                int m = int.Parse(split[0]);
                if (IsDays && IsHours)
                {
                    Days = m;
                    Hours = d;
                }
                else if (IsHours && IsMinutes)
                {
                    Hours = m;
                    Minutes = d;
                }
                else if (IsMinutes && IsSeconds)
                {
                    Minutes = m;
                    Seconds = d;
                }
            }
            else if (split.Length == 3)
            {
                // Three groups mean days:hours:minutes when the format has those units, e.g. 1:2:3
                // in DHMS, otherwise hours:minutes:seconds; in a smaller format the first two fill
                // a pair and the third is dropped.
                int s = int.Parse(split[2]);
                int m = int.Parse(split[1]);
                int h = int.Parse(split[0]);
                // After a day-word prefix the days are already set, so in a format with seconds
                // the three groups are hours, minutes and seconds.
                if (IsDays && IsHours && IsMinutes && !(IsSeconds && time != original))
                {
                    Days = h;
                    Hours = m;
                    Minutes = s;
                }
                else if (IsHours && IsMinutes && IsSeconds)
                {
                    Hours = h;
                    Minutes = m;
                    Seconds = s;
                }
                else if (IsDays && IsHours)
                {
                    Days = h;
                    Hours = m;
                }
                else if (IsHours && IsMinutes)
                {
                    Hours = h;
                    Minutes = m;
                }
                else if (IsMinutes && IsSeconds)
                {
                    Minutes = h;
                    Seconds = m;
                }
            }
            else if (split.Length == 4)
            {
                // Four groups are always days, hours, minutes and seconds, whatever the format.
                Seconds = int.Parse(split[3]);
                Minutes = int.Parse(split[2]);
                Hours = int.Parse(split[1]);
                Days = int.Parse(split[0]);
            }

            // Runs the three smaller parts through their setters again, so every colon or
            // bare-number path ends with the format's caps; days are not re-clamped.
            Hours = _hours;
            Minutes = _minutes;
            Seconds = _seconds;
        }

        /// <summary>
        /// Starts from a zeroed instance, so parts the text omits are 0. Unrecognised text throws
        /// DalsaVioException, and int.Parse can throw on an oversized plain number.
        /// </summary>
        public static TimeValue ConvertFrom(string time, eTimeValueFormat format)
        {
            TimeValue tv = new TimeValue(format);
            tv.FromString(time);
            return tv;
        }

        /// <summary>
        /// Copies every field including the format; reading time.strTime first refreshes the
        /// source's cached text from its parts.
        /// </summary>
        public TimeValue(TimeValue time)
        {
            _strTime = time.strTime;
            _Time = time.Time;
            _seconds = time._seconds;
            _minutes = time._minutes;
            _hours = time._hours;
            _days = time._days;
            _Format = time._Format;
        }
    }
}
