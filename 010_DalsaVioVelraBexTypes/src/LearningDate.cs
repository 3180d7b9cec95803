using System;
using System.ComponentModel;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Class defines a date for the learning time.
	/// </summary>
	public sealed class LearningDate
	{
		private DateTime _Time = new DateTime(1970, 1, 1);
		[Browsable(false)]
		public DateTime Time
		{
			get
			{
				return _Time;
			}

			set
			{
				// Earlier dates are clamped up to 1970-01-01.
				DateTime dt = new DateTime(1970, 1, 1);
				if (value >= dt)
					_Time = value;
				else
					_Time = dt;
			}
		}

		public override string ToString()
		{
			return ToString(ConsoleConfiguration.sTimeFormat);
		}
		public string ToString(string format)
		{
			// The stored time is treated as UTC and shown in local time.
			return DateUtils.DateTimeUtcToLocal(_Time).ToString(format);
		}
		public string ToString(IFormatProvider info)
		{
			// Unlike the other overloads, this one formats the stored value with no conversion to
			// local time.
			return _Time.ToString(info);
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LearningDate(DateTime time)
		{
			Time = time;
		}

		/// <summary>
		/// Instantiate a LearningDate from an existing one.
		/// </summary>
		/// <param name="learningdate">The existing instance.</param>
		public LearningDate(LearningDate learningdate)
		{
			Time = learningdate._Time;
		}
	}
}
