using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Stores a date.
	/// </summary>
	public sealed class DateValue
	{
		/// <summary>
		/// Date creation
		/// </summary>
		/// <param name="time"></param>
		public DateValue(DateTime time)
		{
			// Goes through the Time setter, so the 1970 clamp applies here too.
			Time = time;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="date"></param>
		public DateValue(DateValue date)
		{
			if (date == null)
			{
				throw new ArgumentNullException("date");
			}

			// The source is already clamped; the setter keeps it unchanged.
			Time = date._Time;
		}
		/// <summary>
		/// Get the localized time/date representation of the current time
		/// </summary>
		/// <returns>localized text of the current time</returns>
		public override string ToString()
		{
			return ToString(DalsaVio.VelraBex._Types.ConsoleConfiguration.sTimeFormat);
		}
		/// <summary>
		/// Get the localized time/date representation of the current time
		/// </summary>
		/// <returns>localized text of the current time</returns>
		public string ToString(string format)
		{
			// Converts the stored UTC value to local time before formatting. The IFormatProvider
			// overload below does not convert.
			return DateUtils.DateTimeUtcToLocal(_Time).ToString(format, CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Date text to string
		/// </summary>
		/// <param name="info">Info</param>
		/// <returns>Date text</returns>
		public string ToString(IFormatProvider info)
		{
			return _Time.ToString(info);
		}
		/// <summary>
		/// Get time
		/// </summary>
		[Browsable(false)]
		public DateTime Time
		{
			get { return _Time; }
			set
			{
				// Values earlier than 1970-01-01 are clamped to it; DateTime.MinValue, for
				// example, is stored as 1970-01-01 00:00. The comparison ignores DateTimeKind.
				DateTime unixEpoch = new DateTime(1970, 1, 1);
				if (value >= unixEpoch)
				{
					_Time = value;
				}
				else
				{
					_Time = unixEpoch;
				}
			}
		}

		/// <summary>
		/// Default is 1970-01-01, the lowest value the setter allows.
		/// </summary>
		private DateTime _Time = new DateTime(1970, 1, 1);
	}
}
