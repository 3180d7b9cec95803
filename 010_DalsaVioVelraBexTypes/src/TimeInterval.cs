/*
 * Holds a start and an end TimeValue sharing one format, and reads or writes them as text of the
 * form start-end. Construction keeps the end no earlier than the start, and parsing restores that
 * order by copying the start over the end when needed.
 */
using System;
using System.Text;
using DalsaVio._Types;
using DalsaVio;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    public sealed class TimeInterval
    {
        private TimeValue _Time1, _Time2;

        public TimeValue Time1
        {
            get { return this._Time1; }
        }

        public TimeValue Time2
        {
            get { return this._Time2; }
        }

        public TimeInterval(eTimeValueFormat format)
        {
            _Time1 = new TimeValue(0, format);
            _Time2 = new TimeValue(0, format);
        }

        public TimeInterval(int time1, int time2, eTimeValueFormat format)
        {
            _Time1 = new TimeValue(Math.Max(0, time1), format);
            // The end is raised to the start's count: (50, 20) gives 50 and 50, and a negative
            // start becomes 0.
            _Time2 = new TimeValue(Math.Max(_Time1.Time, time2), format);
        }

        public string ToString()
        {
            return _Time1.ToString() + "-" + _Time2.ToString();
        }

        public static string ToString(TimeInterval time)
        {
            return time.ToString();
        }

        public void FromString(string time, eTimeValueFormat format)
        {
            string[] times = time.Split('-');
            // Exactly one hyphen is required; each half is parsed into the existing value, so
            // parts a half leaves out keep their old contents.
            if (times.Length == 2)
            {
                try
                {
                    _Time1.FromString(times[0]);
                    _Time2.FromString(times[1]);
                    // Compared in seconds recomputed from the parts, not from Time.
                    if (_Time1.ToSeconds() > _Time2.ToSeconds())
                        _Time2 = new TimeValue(_Time1);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                throw new DalsaVioException(Messages.GetString("Invalid Format"));
            }
        }

        public static TimeInterval ConvertFrom(string time, eTimeValueFormat format)
        {
            TimeInterval g = new TimeInterval(format);
            g.FromString(time, format);
            return g;
        }
        public TimeInterval(TimeInterval time)
        {
            _Time1 = new TimeValue(time._Time1);
            _Time2 = new TimeValue(time._Time2);
        }
    }
}
