/*
 * Represents a duration split into days, hours, minutes and seconds, where a format flag set fixed
 * at construction decides which units are active. The unit setters clamp as they go: days to
 * 0..365, and each lower unit to its natural maximum only when the next larger unit is active, so
 * the largest active unit takes the overflow. Input arrives either as one integer through
 * FromSeconds, counted in the smallest active unit, or as text through FromString. FromString
 * strips an optional day keyword, reads colon-separated fields and hands anything else to
 * FromCompactString's unit-letter patterns. ToString and ToSeconds read back only the active
 * units.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio._Localization;


namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public sealed class TimeValue 
    { 
        /// <summary>
        /// The unit fields go through the clamping setters except in the copy constructor and in
        /// FromString's day-keyword branch, which assign them directly.
        /// </summary>
        private int _days = 0;
        private int _hours = 0;
        private int _minutes = 0;
        private int _seconds = 0;
        /// <summary>
        /// The last raw integer given to FromSeconds or InitFromSeconds; it is not recomputed when
        /// a unit changes.
        /// </summary>
        private int _time = 0;
        /// <summary>
        /// Only constructors set the format, so the setter caps below keep one meaning for the life
        /// of an instance.
        /// </summary>
        private ETimeValueFormats _format = ETimeValueFormats.DHMS;

        [Browsable(false)] 
        public int Days { 
            get { return _days; } 
            set {
                // Out-of-range input is clamped without an exception: -3 is stored as 0 and 400 as
                // 365.
                _days = Math.Max(0, value);
                _days = Math.Min(_days, 365);
            }
        }
        [Browsable(false)] 
        public int Hours{ 
            get { return _hours; }  
            set { 
                _hours = Math.Max(0, value);
                // Hours are capped at 23 only when days are active; in an hours-minutes-seconds
                // format, 30 stays 30.
                if (IsDays)
                {
                    _hours = Math.Min(_hours, 23);
                }
            }
        }
        [Browsable(false)] 
        public int Minutes{ 
            get { return _minutes; }  
            set {
                _minutes = Math.Max(0, value);
                // Same rule one level down: with hours active, 75 becomes 59; without hours it
                // stays 75.
                if (IsHours)
                {
                    _minutes = Math.Min(_minutes, 59);
                }

            }
        }
        [Browsable(false)] 
        public int Seconds{ 
            get { return _seconds; }  
            set {
                _seconds = Math.Max(0, value);
                if (IsMinutes)
                {
                    _seconds = Math.Min(_seconds, 59);
                }

            }
        }
        [Browsable(false)] 
        public int Time { get { return _time; }  set { _time = value; } }

        /// <summary>
        /// Both totals read the stored fields whatever the format, unlike ToSeconds; 1 day and 2 h
        /// give 26 hours and 93600 seconds.
        /// </summary>
        public int GetTotalHours { get { return (_days*24 + _hours); } }

        public int GetTotalSecond { get { return GetTotalHours*3600 + _minutes*60+_seconds; } }

        public TimeValue(ETimeValueFormats format)
        {
            _format = format;
        }
        public TimeValue(int time, ETimeValueFormats format)
            : this( format)
        {
            FromSeconds(time);
        }

        /// <summary>
        /// Counts the steps of the smallest active unit in one day: 86400 with hours, minutes and
        /// seconds active, 1440 with hours and minutes, and 24 with hours only.
        /// </summary>
        private int DaysRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                {
                    ratio *= 60;
                }
                if (IsMinutes)
                {
                    ratio *= 60;
                }
                if (IsHours)
                {
                    ratio *= 24;
                }
                return ratio;
            }
        }
        /// <summary>
        /// Counts the steps of the smallest active unit in one hour: 3600 with minutes and seconds,
        /// 60 with minutes only, otherwise 1.
        /// </summary>
        private int HoursRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                {
                    ratio *= 60;
                }
                if (IsMinutes)
                {
                    ratio *= 60;
                }
                return ratio;
            }
        }
        /// <summary>
        /// A minute is 60 steps when seconds are active, otherwise 1.
        /// </summary>
        private int MinutesRatio
        {
            get
            {
                int ratio = 1;
                if (IsSeconds)
                {
                    ratio *= 60;
                }
                return ratio;
            }
        }
        private bool IsDays
        {
            get
            {
                if ((_format & ETimeValueFormats.Days) == ETimeValueFormats.Days)
                {
                    return true;
                }
                return false;
            }
        }
        private bool IsHours
        {
            get
            {
                if ((_format & ETimeValueFormats.Hours) == ETimeValueFormats.Hours)
                {
                    return true;
                }
                return false;
            }
        }
        private bool IsMinutes
        {
            get
            {
                if ((_format & ETimeValueFormats.Minutes) == ETimeValueFormats.Minutes)
                {
                    return true;
                }
                return false;
            }
        }
        private bool IsSeconds
        {
            get
            {
                if ((_format & ETimeValueFormats.Seconds) == ETimeValueFormats.Seconds)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each unit's text is padded to at least two digits and is empty when that unit is
        /// inactive; values over 99 print in full.
        /// </summary>
        private string days
        {
            get
            {
                if (IsDays)
                {
                    return _days.ToString("00", CultureInfo.CurrentCulture) + " " + Messages.GetString("day(s)", true);
                }
                return String.Empty;
            }
        }

        private string hours
        {
            get { 
                if (IsHours) {  
                    return _hours.ToString("00", CultureInfo.CurrentCulture) + "h"; 
                }
                return String.Empty;
            }
        }
        private string minutes
        {
            get { 
                if (IsMinutes) {  
                    return _minutes.ToString("00", CultureInfo.CurrentCulture) + "m"; 
                }
                return String.Empty;
            }
        }
        private string seconds
        {
            get { 
                if (IsSeconds) { 
                    return _seconds.ToString("00", CultureInfo.CurrentCulture) + "s"; 
                }
                return String.Empty;
            }
        }
        
        public override string ToString()
        {
            // Parts are joined with no separator, so 2 days, 5 h, 3 min and 0 s in the full format
            // give "02 ", the localized day label, then "05h03m00s".
            return days + hours + minutes + seconds;
        }

        public static string ToString(TimeValue time)
        {
            if (time == null) throw new ArgumentNullException("time");

            return time.ToString();
        }

        /// <summary>
        /// Counts only the active units and always returns seconds, whatever the smallest active
        /// unit is; an hours-minutes value of 1 h 30 min gives 5400.
        /// </summary>
        public int ToSeconds()
        {
            int d = 0;
            int h = 0;
            int m = 0;
            int s = 0;

            if (IsDays)
            {
                d = _days *24*60*60; 
            }
            
            if (IsHours)
            {
                h = _hours *60*60; 
            }
            
            if (IsMinutes)
            {
                m = _minutes*60; 
            }
            if (IsSeconds)
            {
                s = _seconds;
            }
            return d+h+m+s;
        }

        /// <summary>
        /// Always reads the input as seconds, with fixed divisors, so 90061 in the full format
        /// gives 1 d, 1 h, 1 min and 1 s. Each step subtracts the fields as the setters have
        /// already clamped them.
        /// </summary>
        internal void InitFromSeconds(int seconds)
        {
            _time = seconds;
            if ((_format & ETimeValueFormats.Days ) == ETimeValueFormats.Days)
            {
                Days = _time / 86400;
            }
            if ((_format & ETimeValueFormats.Hours) == ETimeValueFormats.Hours)
            {
                Hours = (_time - _days * 24 * 60 * 60) / 3600;
            }
            if ((_format & ETimeValueFormats.Minutes) == ETimeValueFormats.Minutes)
            {
                Minutes = (_time - _days * 24 * 60 * 60 - Hours * 60 * 60) / 60;
            }
            if ((_format & ETimeValueFormats.Seconds) == ETimeValueFormats.Seconds)
            {
                Seconds = _time - _days*24*60*60 - _hours*60*60 - _minutes*60;
            }
        }
        /// <summary>
        /// Reads the input in the smallest active unit and peels off each larger active unit by
        /// dividing by the ratios. In an hours-minutes format, 135 gives 2 h 15 min; in the full
        /// format, 90061 gives 1 d, 1 h, 1 min and 1 s.
        /// </summary>
        public void FromSeconds(int seconds)
        {
            _time = seconds;
            if ( (_format & ETimeValueFormats.Days ) == ETimeValueFormats.Days )
            {
                Days = _time / DaysRatio;
            }
            if ( (_format & ETimeValueFormats.Hours ) == ETimeValueFormats.Hours )
            {
                Hours = (_time - _days * DaysRatio) / HoursRatio ;    
            }
            if ((_format & ETimeValueFormats.Minutes) == ETimeValueFormats.Minutes)
            {
                Minutes = (_time - _days * DaysRatio - Hours * HoursRatio) / MinutesRatio;
            }
            
            if ( (_format & ETimeValueFormats.Seconds ) == ETimeValueFormats.Seconds )
            {
                Seconds = _time - _days*DaysRatio - Hours * HoursRatio - Minutes * MinutesRatio;    
            }
        }

        /// <summary>
        /// Tries the unit-letter patterns in a fixed order and applies the first that matches,
        /// setting only the units it names and leaving the others as they were. "j" works like "d",
        /// each number has one or two digits, and in several patterns the last unit letter is
        /// optional, so "2h30" reads as 2 h 30 min. Values go through the clamping setters even for
        /// inactive units.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.Parse(System.String)")]
        private void FromCompactString(string time)
        {
            // xxdxxhxxmxxs
            Regex re = new Regex("^((\\d\\d?)[dj](\\d\\d?)h(\\d\\d?)m(\\d\\d?)s?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                Minutes = int.Parse(m.Groups[4].ToString());
                Seconds = int.Parse(m.Groups[5].ToString());
                return;
            }
            // xxhxxmxxs
            re = new Regex("^((\\d\\d?)h(\\d\\d?)m(\\d\\d?)s?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Hours = int.Parse(m.Groups[2].ToString());
                Minutes = int.Parse(m.Groups[3].ToString());
                Seconds = int.Parse(m.Groups[4].ToString());
                return;
            }
            // xxdxxhxxm
            re = new Regex("^((\\d\\d?)[jd](\\d\\d?)h(\\d\\d?)m?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Days= int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                Minutes = int.Parse(m.Groups[4].ToString());
                return;
            }
            // xxmxxs
            re = new Regex("^((\\d\\d?)m(\\d\\d?)s?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Minutes = int.Parse(m.Groups[2].ToString());
                Seconds = int.Parse(m.Groups[3].ToString());
                return;
            }
            // xxdxxh
            re = new Regex("^((\\d\\d?)[jd]\\s*(\\d\\d?)h?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                Hours = int.Parse(m.Groups[3].ToString());
                return;
            }
            // xxhxxm
            re = new Regex("^((\\d\\d?)h(\\d\\d?)m?)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Hours = int.Parse(m.Groups[2].ToString());
                Minutes = int.Parse(m.Groups[3].ToString());
                return;
            }

            // xx
            re = new Regex("^((\\d\\d?)s)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Seconds = int.Parse(m.Groups[2].ToString());
                return;
            }
            // xx
            re = new Regex("^((\\d\\d?)[jd])$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Days = int.Parse(m.Groups[2].ToString());
                return;
            }
            // xx
            re = new Regex("^((\\d\\d?)h)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Hours= int.Parse(m.Groups[2].ToString());
                return;
            }
            // xx
            re = new Regex("^((\\d\\d?)m)$");
            if (re.IsMatch(time)) {
                Match m = re.Match(time);
                Minutes = int.Parse(m.Groups[2].ToString());
                return;
            }
            // Text that matches no pattern, e.g. "5x", throws DalsaVioException with the localized
            // "Invalid Time Format" message.
            throw new DalsaVioException(Messages.GetString("Invalid Time Format", true));
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower"), SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.Parse(System.String)"), SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)")]
        public void FromString(string time)
        {
            // Nothing is reset before parsing, so null or empty text leaves every unit as it was,
            // and units the text does not name keep their earlier values.
            if (String.IsNullOrEmpty(time)){
                return;
            }

            string original = time;
            // Each keyword regex needs a number followed by the literal keyword, parentheses
            // included, as in "2 day(s) 03:00:00". Matching runs on the lower-cased text and
            // allows anything after the keyword.
            Regex reDKeywords = new Regex("^\\s*(\\d+)\\s*" + "day(s)".Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex reJKeywords = new Regex("^\\s*(\\d+)\\s*" + "jour(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex reDEKeywords = new Regex("^\\s*(\\d+)\\s*" + "Tag(e)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex reDaKeywords = new Regex("^\\s*(\\d+)\\s*" + "día(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");
            Regex reDiKeywords = new Regex("^\\s*(\\d+)\\s*" + "dia(s)".ToLower().Replace("(", "\\(").Replace(")", "\\)") + ".*$");

            if (reDKeywords.IsMatch(time.ToLower())){
                // The regex tests the lower-cased string, so IndexOf ignores case as well.
                string d = time.Substring(0, time.IndexOf("day(s)", StringComparison.OrdinalIgnoreCase)).Trim();
                // This bypasses the 0..365 clamp, and a number too large for Int32 throws
                // OverflowException.
                _days = int.Parse(d);
                // Only the trimmed text after the keyword goes on to the later stages.
                time = time.Substring(time.IndexOf("day(s)", StringComparison.OrdinalIgnoreCase) + "day(s)".Length).Trim();
            }
            else if (reJKeywords.IsMatch(time.ToLower())){
                string j = time.Substring(0, time.IndexOf("jour(s)", StringComparison.OrdinalIgnoreCase)).Trim();
                _days = int.Parse(j);
                time = time.Substring(time.IndexOf("jour(s)", StringComparison.OrdinalIgnoreCase) + "jour(s)".Length).Trim();
            }
            else if (reDEKeywords.IsMatch(time.ToLower())){
                string de = time.Substring(0, time.IndexOf("Tag(e)", StringComparison.OrdinalIgnoreCase)).Trim();
                _days = int.Parse(de);
                time = time.Substring(time.IndexOf("Tag(e)", StringComparison.OrdinalIgnoreCase) + "Tag(e)".Length).Trim();
            }
            else if (reDaKeywords.IsMatch(time.ToLower())){
                string da = time.Substring(0, time.IndexOf("día(s)", StringComparison.OrdinalIgnoreCase)).Trim();
                _days = int.Parse(da);
                time = time.Substring(time.IndexOf("día(s)", StringComparison.OrdinalIgnoreCase) + "día(s)".Length).Trim();
            }
            else if (reDiKeywords.IsMatch(time.ToLower())){
                string di = time.Substring(0, time.IndexOf("Dia(s)", StringComparison.OrdinalIgnoreCase)).Trim();
                _days = int.Parse(di);
                time = time.Substring(time.IndexOf("Dia(s)", StringComparison.OrdinalIgnoreCase) + "Dia(s)".Length).Trim();
            }
            // Text that held only a day keyword stops here with just the days changed.
            if (String.IsNullOrEmpty(time))
            {
                return;
            }

            // Accepts one to four colon-separated fields of one or two digits, or one number of
            // any length; anything else, such as "1h30m", goes to the compact parser.
            Regex reStandard = new Regex("^(\\d\\d?:\\d\\d?:\\d\\d?:\\d\\d?|\\d\\d?:\\d\\d?:\\d\\d?|\\d\\d?:\\d\\d?|\\d\\d?|\\d+)$");

            if (!reStandard.IsMatch(time)){
                FromCompactString(time);
                return;
            }
            // try to parse into days/hours/minutes/seconds
            String[] parsed = time.Split(':');
            if (parsed.Length == 1){
                // A lone number counts the smallest active unit, so in an hours-minutes format
                // "90" gives 1 h 30 min.
                int seconds = int.Parse(parsed[0]);
                FromSeconds(seconds);
            }
            else if (parsed.Length == 2) {
                // Two fields fill the first active adjacent pair, checked in the order days-hours,
                // hours-minutes, minutes-seconds. In an hours-minutes-seconds format "01:30" is 1
                // h 30 min; if none of these pairs is active, nothing is set.
                int right = int.Parse(parsed[1]);
                int left = int.Parse(parsed[0]);
                if (IsDays && IsHours) {
                    Days = left;
                    Hours = right;
                }          
                else if (IsHours && IsMinutes) {
                    Hours = left;
                    Minutes = right;
                }
                else if (IsMinutes && IsSeconds) {
                    Minutes = left;
                    Seconds = right;
                }
            }
            else if (parsed.Length == 3) {
                // In the full format, "1:02:03" gives 1 d 2 h 3 min and leaves the seconds as they
                // were, while "3 day(s) 1:02:03" keeps 3 days and gives 1 h 2 min 3 s. Formats
                // with just one active adjacent pair read the first two fields and ignore the
                // third.
                int right = int.Parse(parsed[2]);
                int center = int.Parse(parsed[1]);
                int left = int.Parse(parsed[0]);
                // After a day keyword the days are already set, so in a format with seconds the
                // three fields are hours, minutes and seconds.
                if (IsDays && IsHours && IsMinutes && !(IsSeconds && time != original)) {
                    Days = left;
                    Hours = center;
                    Minutes = right;
                }
                else if (IsHours && IsMinutes && IsSeconds) {
                    Hours = left;
                    Minutes = center;
                    Seconds = right;
                }
                else if (IsDays && IsHours) {
                    Days = left;
                    Hours = center;
                }
                else if (IsHours && IsMinutes) {
                    Hours = left;
                    Minutes = center;
                }
                else if (IsMinutes && IsSeconds) {
                    Minutes = left;
                    Seconds = center;
                }
            }
            else if (parsed.Length == 4) {
                // Four fields are always days, hours, minutes and seconds, whatever the format.
                Days = int.Parse(parsed[0]);
                Hours = int.Parse(parsed[1]);
                Minutes = int.Parse(parsed[2]);
                Seconds = int.Parse(parsed[3]);
            }
            // Sends hours, minutes and seconds through their setters again so every branch ends
            // within the format's caps; days are not re-set, so a day count from a keyword keeps
            // its unclamped value.
            Hours = _hours;
            Minutes = _minutes;
            Seconds = _seconds;
        }

        /// <summary>
        /// Null or empty text gives an instance with every unit at 0.
        /// </summary>
        public static TimeValue ConvertFrom(string time, ETimeValueFormats format)
        {
            TimeValue tv = new TimeValue(format);
            tv.FromString(time);
            return tv;
        }

        /// <summary>
        /// Copies the raw fields and the format directly, without the setters' clamping.
        /// </summary>
        public TimeValue(TimeValue time)
        {
            if (time == null) 
                throw new ArgumentNullException("time");

            _time = time.Time;
            _seconds = time._seconds;
            _minutes = time._minutes;
            _hours = time._hours;
            _days = time._days;
            _format = time._format;
        }
    }  
}
